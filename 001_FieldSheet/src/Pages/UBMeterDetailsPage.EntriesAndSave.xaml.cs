/*
 * Validates numeric meter-reading entries on the UB meter details page and runs the checks and the
 * save that follow a tap on the update/submit/next button. Unfocused handlers call the validators,
 * refocus the entry when a value is rejected, and otherwise write the parsed number into _model's
 * ReadWorkOrderServiceMeter and refresh the matching override picker. In completion mode the
 * submit handler walks an ordered list of required-field checks; each failing check shows an
 * alert, may switch to the relevant meter tab, and clears _disableNavigationControls before
 * returning. When all checks pass, it copies view-model values into the model and either pushes a
 * page for the next service info or saves and pops. Save writes the work order to the local
 * database before any upload attempt, and _disableNavigationControls is the shared flag that stops
 * a second tap from starting a parallel save or navigation.
 */
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.Utilities;
using FieldSheet.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FieldSheet.Pages
{
    public partial class UBMeterDetailsPage : BasePage
    {
        #region Validators

        /// <summary>
        /// Turns an empty box into "0". It rejects text containing a decimal point, text
        /// int.TryParse can't read, and negative values, showing one alert for the first failure.
        /// On rejection it returns false and leaves the text unchanged, so the caller can refocus
        /// the entry. The decimal-point test runs before parsing, so "1.5" gets that message rather
        /// than "must be numeric".
        /// </summary>
        async Task<bool> validateIntEntry(Ixrolia.Xamarin.CustomControls.CustomEntry entry)
        {
            if (entry.Text == "")
            {
                entry.Text = "0";
            }
            else
            {
                if (entry.Text.Contains("."))
                {
                    await DisplayAlert("", "Value may not contain a decimal point.", "OK");
                    return false;
                }
                else
                {
                    int intValue = 0;
                    if (int.TryParse(entry.Text, out intValue) == false)
                    {
                        await DisplayAlert("", "Value must be numeric.", "OK");
                        return false;
                    }
                    if (intValue < 0)
                    {
                        await DisplayAlert("", "Value must be greater than or equal to zero.", "OK");
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks a KVAR(H) reading against fixed limits of 7 integer digits and 4 decimals. On
        /// success it rewrites the text to exactly four decimals, so "12.5" becomes "12.5000". An
        /// empty box becomes "0.0000", which kilovarHourEntry_Focused clears again when the entry
        /// gains focus.
        /// </summary>
        async Task<bool> validateKVARHReadingEntry(Ixrolia.Xamarin.CustomControls.CustomEntry entry)
        {
            if (entry.Text == "")
            {
                entry.Text = "0.0000";
            }
            else
            {
                double doubleValue;
                if (double.TryParse(entry.Text, out doubleValue) == false)
                {
                    await DisplayAlert("", "Value must be numeric.", "OK");
                    return false;
                }
                if (doubleValue < 0d)
                {
                    await DisplayAlert("", "Value must be greater than or equal to zero.", "OK");
                    return false;
                }
                // The length limits below count characters of the raw text, so the decimal point
                // and any leading zeros count toward them.
                var decimalIndex = entry.Text.IndexOf(".");
                if (decimalIndex > 0)
                {
                    // 7 integer digits, the point and 4 decimals make 12 characters, the length of
                    // "9999999.9999".
                    if (entry.Text.Length > 7 + 1 + 4)
                    {
                        await DisplayAlert("", "KVAR(H) entry exceeds max system precision of 9,999,999.9999.", "OK");
                        return false;
                    }

                    // Takes everything after the first point: "1.23456" yields "23456", which has
                    // length 5 and is rejected.
                    var decimalsStrValue = entry.Text.Substring(decimalIndex + 1);
                    if (decimalsStrValue.Length > 4)
                    {
                        await DisplayAlert("", "KVAR(H) entry exceeds system max digits after the decimal point of 4.", "OK");
                        return false;
                    }
                }
                else
                {
                    // With no point the whole text must fit in 7 characters, so "9999999" passes
                    // and "10000000" fails.
                    if (entry.Text.Length > 7)
                    {
                        await DisplayAlert("", "KVAR(H) entry exceeds max system precision of 9,999,999.9999.", "OK");
                        return false;
                    }
                }

                // Pads or rounds the accepted value to four decimals, so later double.Parse calls
                // read the formatted text.
                entry.Text = string.Format("{0:0.0000}", doubleValue);
            }
            return true;
        }

        /// <summary>
        /// Always uses the existing read service meter's demand limits, whatever the work order
        /// type; the old-meter demand entry calls this.
        /// </summary>
        public async Task<bool> ValidateOldMeterDemandReadingEntry(string strValue)
        {
            var oldMeter_DecimalPlaces = _model.UBWorkOrderServiceInfo.ReadServiceMeter.UBMeter.DemandDecimals;
            var oldMeter_DemandPositions = _model.UBWorkOrderServiceInfo.ReadServiceMeter.UBMeter.DemandPositions;

            return await ValidateDemandMeterReadingEntry(strValue, oldMeter_DemandPositions, oldMeter_DecimalPlaces);
        }

        /// <summary>
        /// Chooses whose demand limits apply from the work order type. TON, TOFF, READ and FINL use
        /// the existing read service meter. CON and REPL use the work-order meter, but only once it
        /// has a non-blank serial number. For any other type, or a CON/REPL order with no serial
        /// yet, both limits stay 0, and the three-argument overload then falls back to 7 positions
        /// and 4 decimals.
        /// </summary>
        public async Task<bool> ValidateDemandMeterReadingEntry(string strValue)
        {
            var meter_DecimalPlaces = 0;
            var meter_DemandPositions = 0;

            switch (_model.WorkOrder.UBWorkOrderTypeCode) 
            {
                case "TON":
                case "TOFF":
                case "READ":
                case "FINL":
                    meter_DecimalPlaces = _model.UBWorkOrderServiceInfo.ReadServiceMeter.UBMeter.DemandDecimals;
                    meter_DemandPositions = _model.UBWorkOrderServiceInfo.ReadServiceMeter.UBMeter.DemandPositions;
                    break;

                case "CON":
                case "REPL":
                    if (!string.IsNullOrWhiteSpace(_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber))
                    {
                        meter_DecimalPlaces = _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.DemandDecimals;
                        meter_DemandPositions = _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.DemandPositions;
                    }
                    break;
            }

            return await ValidateDemandMeterReadingEntry(strValue, meter_DemandPositions, meter_DecimalPlaces);
        }

        /// <summary>
        /// Parses and range-checks strValue, then checks the meter's own limits before the fixed
        /// system limits, alerting on the first failure. It only validates and never rewrites the
        /// text; callers format it through _model afterwards.
        /// </summary>
        public async Task<bool> ValidateDemandMeterReadingEntry(string strValue, int demandPositions, int decimalPlaces)
        {
            double doubleValue;
            if (double.TryParse(strValue, out doubleValue) == false)
            {
                await DisplayAlert("", "Value must be numeric.", "OK");
                return false;
            }
            if (doubleValue < 0d)
            {
                await DisplayAlert("", "Value must be greater than or equal to zero.", "OK");
                return false;
            }

            // A zero limit is replaced by the system maximum, so a meter with no configured
            // positions or decimals gets 7 and 4.
            if (demandPositions == 0)
                demandPositions = 7;
            if (decimalPlaces == 0)
                decimalPlaces = 4;

            var decimalIndex = strValue.IndexOf(".");
            if (decimalIndex > 0)
            {
                // With a point, the whole text, point included, must fit in demandPositions + 1
                // characters. For demandPositions 5, "123.45" (6 characters) passes and "123.456"
                // (7) fails.
                if (strValue.Length > demandPositions + 1)
                {
                    await DisplayAlert("", $"Demand entry exceeds max digits for this meter of {demandPositions}.", "OK");
                    return false;
                }
                // This runs after the meter limit, so when both limits are exceeded the
                // meter-specific message is the one shown.
                if (strValue.Length > 7 + 1 + 4)
                {
                    await DisplayAlert("", "Demand entry exceeds max system precision of 9,999,999.9999.", "OK");
                    return false;
                }

                var decimalsStrValue = strValue.Substring(decimalIndex + 1);
                // For decimalPlaces 2, "1.234" leaves "234", whose length 3 triggers the meter
                // message before the fixed 4-decimal check is reached.
                if (decimalsStrValue.Length > decimalPlaces)
                {
                    await DisplayAlert("", $"Demand entry exceeds max digits after the decimal point for this meter of {decimalPlaces}.", "OK");
                    return false;
                }

                if (decimalsStrValue.Length > 4)
                {
                    await DisplayAlert("", "Demand entry exceeds system max digits after the decimal point of 4.", "OK");
                    return false;
                }
            }
            else
            {
                // Without a point the character count is compared directly: for demandPositions 5,
                // "12345" passes and "123456" fails.
                if (strValue.Length > demandPositions)
                {
                    await DisplayAlert("", $"Demand entry exceeds max digits for this meter of {demandPositions}.", "OK");
                    return false;
                }
                if (strValue.Length > 7)
                {
                    await DisplayAlert("", "Demand entry exceeds max system precision of 9,999,999.9999.", "OK");
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Events

        /// <summary>
        /// Calling Focus on failure returns the user to the field until the value passes; the
        /// handler writes nothing to the model.
        /// </summary>
        private async void intEntry_Unfocused(Ixrolia.Xamarin.CustomControls.CustomEntry entry, EventArgs e)
        {
            var isValid = await validateIntEntry(entry);
            if (!isValid)
            {
                entry.Focus();
                return;
            }
        }

        /// <summary>
        /// Clears a lone "0" so the user can type without deleting it first; validateIntEntry puts
        /// "0" back if the box is left empty.
        /// </summary>
        private void intEntry_Focused(object sender, EventArgs e)
        {
            Entry entry = sender as Entry;
            if (entry.Text == "0")
            {
                entry.Text = "";
            }
        }

        /// <summary>
        /// Only validates and formats the text; unlike the two kilovar-hour handlers below, it
        /// stores nothing in the model.
        /// </summary>
        private async void KVARHReadingEntry_Unfocused(Ixrolia.Xamarin.CustomControls.CustomEntry entry, EventArgs e)
        {
            var isValid = await validateKVARHReadingEntry(entry);
            if (!isValid)
            {
                entry.Focus();
                return;
            }
        }

        /// <summary>
        /// Empty text becomes "0" first because this demand validator, unlike the KVAR(H) one, has
        /// no empty-input case, and double.TryParse would reject "" as non-numeric.
        /// </summary>
        private async void oldReadMeterDemandEntry_Unfocused(Ixrolia.Xamarin.CustomControls.CustomEntry entry, EventArgs e)
        {
            if (entry.Text == "")
                entry.Text = "0";
            var isValid = await ValidateOldMeterDemandReadingEntry(entry.Text);
            if (!isValid)
            {
                entry.Focus();
                return;
            }

            // The model's formatter rewrites the text before it is parsed, so the stored
            // OldMeterDemand comes from the formatted text. The refresh call then re-evaluates
            // whether the demand override picker is shown.
            entry.Text = _model.FormatOldMeterDemand(entry.Text);
            _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterDemand = double.Parse(entry.Text);
            _model.RefreshShowReadMeterDemandValidationOverridePicker();
        }

        /// <summary>
        /// Follows the same sequence as the old-meter handler, but its limits come from the
        /// type-based meter choice, the text goes through FormatMeterDemand, and the value is
        /// stored in Demand.
        /// </summary>
        private async void readMeterDemandEntry_Unfocused(Ixrolia.Xamarin.CustomControls.CustomEntry entry, EventArgs e)
        {
            if (entry.Text == "")
                entry.Text = "0";
            var isValid = await ValidateDemandMeterReadingEntry(entry.Text);
            if (!isValid)
            {
                entry.Focus();
                return;
            }

            entry.Text = _model.FormatMeterDemand(entry.Text);
            _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.Demand = double.Parse(entry.Text);
            _model.RefreshShowReadMeterDemandValidationOverridePicker();
        }

        /// <summary>
        /// validateKVARHReadingEntry has already rewritten the text to four decimals, so
        /// double.Parse reads that formatted value into OldMeterKVARH before the override picker is
        /// refreshed.
        /// </summary>
        private async void oldReadMeterKilovarHourEntry_Unfocused(Ixrolia.Xamarin.CustomControls.CustomEntry entry, EventArgs e)
        {
            var isValid = await validateKVARHReadingEntry(entry);
            if (!isValid)
            {
                entry.Focus();
                return;
            }

            _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterKVARH = double.Parse(entry.Text);
            _model.RefreshShowReadMeterKilovarHourValidationOverridePicker();
        }

        /// <summary>
        /// Same steps as the old-meter KVAR(H) handler, but the value is stored in KVARH.
        /// </summary>
        private async void readMeterKilovarHourEntry_Unfocused(Ixrolia.Xamarin.CustomControls.CustomEntry entry, EventArgs e)
        {
            var isValid = await validateKVARHReadingEntry(entry);
            if (!isValid)
            {
                entry.Focus();
                return;
            }

            _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.KVARH = double.Parse(entry.Text);
            _model.RefreshShowReadMeterKilovarHourValidationOverridePicker();
        }

        /// <summary>
        /// Clears any text that parses to zero, so "0", "0.0" and "0.0000" all empty the box, while
        /// non-numeric text is left as is.
        /// </summary>
        private void demandReadingEntry_Focused(object sender, EventArgs e)
        {
            Entry entry = sender as Entry;
            double doubleValue = 0d;
            if (double.TryParse(entry.Text, out doubleValue))
            {
                if (doubleValue == 0d)
                {
                    entry.Text = "";
                }
            }
        }

        /// <summary>
        /// Clears only the exact text "0.0000" that validateKVARHReadingEntry produces; "0" or
        /// "0.0" stays.
        /// </summary>
        private void kilovarHourEntry_Focused(object sender, EventArgs e)
        {
            Entry entry = sender as Entry;
            if (entry.Text == "0.0000")
            {
                entry.Text = "";
            }
        }

        /// <summary>
        /// Changing the post-read answer re-evaluates whether the existing read meter's inputs are
        /// enabled.
        /// </summary>
        private void postReadToServerRadioButton_ValueChanged(object sender, EventArgs e)
        {
            _model.RefreshIsExistingReadMeterInputEnabled();
        }

        /// <summary>
        /// Does not call SetModelFromViewModel or Save, and does not check
        /// _disableNavigationControls.
        /// </summary>
        private async void previous_Tapped(object sender, EventArgs e)
        {
            // behave like the "back" button
            await Navigation.PopAsync();
        }

        /// <summary>
        /// A repeated tap returns at once; the flag is set and not cleared here because the page is
        /// popped afterwards. It restores the server values of the completion info and of every
        /// service info on the work order, not just the one shown, before unwinding to
        /// WorkOrderDetailsPage.
        /// </summary>
        private async void cancel_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
                return;
            _disableNavigationControls = true;

            // UBCompletionInfo can be null, so it is restored only when present.
            if (_model.WorkOrder.UBCompletionInfo != null)
                _model.WorkOrder.UBCompletionInfo.RestoreValuesFromServer();

            foreach (var serviceInfo in _model.WorkOrder.UBWorkOrderServiceInfos.Items)
            {
                serviceInfo.RestoreValuesFromServer();
            }

            await PopUntilDestination(typeof(WorkOrderDetailsPage));
        }

        /// <summary>
        /// The keyboard is hidden before the guard so every tap dismisses it. The handler then
        /// claims _disableNavigationControls, and every early return in the checks below sets it
        /// back to false so the user can fix the field and tap again.
        /// </summary>
        private async void updateSubmitOrNext_Tapped(object sender, EventArgs e)
        {
            KeyboardUtility.HideKeyboard();
            if (_disableNavigationControls)
                return;
            _disableNavigationControls = true;

            // perform some summary validation
            if (_model.IsCompletionMode)
            {
                // The checks run in a fixed order and stop at the first failure, so the user sees
                // one missing field at a time. The order is read-meter fields, then other-meter
                // fields, then route, service status and reason.
                if (_model.ShowRemoveMeterPrompt)
                {
                    // These flags are nullable booleans: null means the yes/no prompt is
                    // unanswered, while false is an accepted answer.
                    if (_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterRemoveFlag == null)
                    {
                        await DisplayAlert("", @"Required field: ""Remove this Read meter?""", "OK");
                        await switchToReadMeterTab();
                        _disableNavigationControls = false;
                        return;
                    }
                }
                if (_model.ShowPostReadToServerPrompt)
                {
                    if (_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.DoPostReadToServer == null)
                    {
                        await DisplayAlert("", @"Required field: ""Post this meter's read?""", "OK");
                        _disableNavigationControls = false;
                        return;
                    }
                }
                if (_model.ShowReadCode)
                {
                    // Picker index 0 counts as no selection. A read code is required only when the
                    // read will be posted, so a DoPostReadToServer of false or null skips this
                    // check.
                    if (_model.ExistingReadMeterReadCodeNamesIndex == 0 && _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.DoPostReadToServer == true)
                    {
                        await DisplayAlert("", @"Required field: ""Read Code""", "OK");
                        existingReadMeterReadCodePicker.Focus();
                        _disableNavigationControls = false;
                        return;
                    }
                }
                if (_model.ShowExistingReadMeterReason)
                {
                    if (_model.ReadReasonNamesIndex == 0)
                    {
                        var redundantFieldLabel = "";
                        if (_model.WorkOrder.UBWorkOrderTypeCode == "REPL")
                        {
                            redundantFieldLabel = "Old ";
                        }

                        // The read-meter reason is required for TOFF and TON orders, and for REMV
                        // and REPL orders where the read meter is being removed. For REPL the
                        // alert label is prefixed with "Old ".
                        if (((_model.WorkOrder.UBWorkOrderTypeCode == "REMV" || _model.WorkOrder.UBWorkOrderTypeCode == "REPL") && _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterRemoveFlag == true) || _model.WorkOrder.UBWorkOrderTypeCode == "TOFF" || _model.WorkOrder.UBWorkOrderTypeCode == "TON")
                        {
                            await DisplayAlert("", $@"Required field: {redundantFieldLabel}Read Meter: ""Reason""", "OK");
                            await switchToReadMeterTab();
                            readMeterReasonPicker.Focus();
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                }
                if (_model.ShowExistingReadMeter)
                {
                    if (_model.ShowExistingMeterStatus)
                    {
                        // An out-meter status is demanded only for a meter flagged for removal.
                        if (_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.OldMeterRemoveFlag == true)
                        {
                            if (_model.OldReadMeterStatusNamesIndex == 0)
                            {
                                await DisplayAlert("", @"Required field: Old Read Meter's ""Out Meter Status""", "OK");
                                await switchToReadMeterTab();
                                oldReadMeterStatusPicker.Focus();
                                _disableNavigationControls = false;
                                return;
                            }
                        }
                    }
                }
                // Whether each of these three override pickers is shown is recomputed by the
                // Refresh calls in the unfocused handlers; once a picker is shown, a reason must
                // be chosen.
                if (_model.ShowReadMeterReadingValidationOverridePicker)
                {
                    if (_model.ReadingMeterValidationOverrideNamesIndex == 0)
                    {
                        await DisplayAlert("", @"Required field: ""Reading Override Reason""", "OK");
                        await switchToReadMeterTab();
                        readMeterReadingValidationOverridePicker.Focus();
                        _disableNavigationControls = false;
                        return;
                    }
                }
                if (_model.ShowReadMeterDemandValidationOverridePicker)
                {
                    if (_model.DemandMeterValidationOverrideNamesIndex == 0)
                    {
                        await DisplayAlert("", @"Required field: ""Demand Override Reason""", "OK");
                        await switchToReadMeterTab();
                        readMeterDemandValidationOverridePicker.Focus();
                        _disableNavigationControls = false;
                        return;
                    }
                }
                if (_model.ShowReadMeterKilovarHourValidationOverridePicker)
                {
                    if (_model.KilovarHourMeterValidationOverrideNamesIndex == 0)
                    {
                        await DisplayAlert("", @"Required field: ""KVAR(H) Override Reason""", "OK");
                        await switchToReadMeterTab();
                        readMeterKilovarHourValidationOverridePicker.Focus();
                        _disableNavigationControls = false;
                        return;
                    }
                }
                if (_model.ShowConnectMeterPrompt)
                {
                    if (_model.ShowNewReadMeter)
                    {
                        if (_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ConnectMeterFlag == null)
                        {
                            await DisplayAlert("", @"Required field: ""Connect this Read meter?""", "OK");
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                }
                // A chosen new meter shows up as a non-blank serial number, and one is required
                // only when the user answered yes to connecting it.
                if (_model.ShowNewReadMeter && string.IsNullOrWhiteSpace(_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber))
                {
                    if (_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ConnectMeterFlag == true)
                    {
                        await DisplayAlert("", "Need to choose new Read meter.", "OK");
                        await switchToReadMeterTab();
                        _disableNavigationControls = false;
                        return;
                    }
                }

                if (_model.ShowRemoveMeterPrompt)
                {
                    if (_model.ShowExistingOtherMeter)
                    {
                        if (_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.OldMeterRemoveFlag == null)
                        {
                            await DisplayAlert("", @"Required field: ""Remove this Other meter?""", "OK");
                            await switchToOtherMeterTab();
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                }
                // Applies the reason rule to the other meter, but only for REMV and REPL orders
                // where that meter is being removed.
                if (_model.ShowExistingReadMeterReason)
                {
                    if (_model.ReadReasonNamesIndex == 0)
                    {
                        var redundantFieldLabel = "";
                        if (_model.WorkOrder.UBWorkOrderTypeCode == "REPL")
                        {
                            redundantFieldLabel = "Old ";
                        }

                        if (_model.WorkOrder.UBWorkOrderTypeCode == "REMV" || _model.WorkOrder.UBWorkOrderTypeCode == "REPL")
                        {
                            if (_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.OldMeterRemoveFlag == true)
                            {
                                await DisplayAlert("", $@"Required field: {redundantFieldLabel}Other Meter: ""Reason""", "OK");
                                await switchToOtherMeterTab();
                                otherMeterReasonPicker.Focus();
                                _disableNavigationControls = false;
                                return;
                            }
                        }
                    }
                }
                if (_model.ShowConnectMeterPrompt)
                {
                    if (_model.ShowNewOtherMeter)
                    {
                        if (_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.ConnectMeterFlag == null)
                        {
                            await DisplayAlert("", @"Required field: ""Connect this Other meter?""", "OK");
                            await switchToOtherMeterTab();
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                }
                if (_model.ShowExistingOtherMeter)
                {
                    if (_model.ShowExistingMeterStatus)
                    {
                        if (_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.OldMeterRemoveFlag == true)
                        {
                            if (_model.OldOtherMeterStatusNamesIndex == 0)
                            {
                                await DisplayAlert("", @"Required field: Old Other Meter's ""Out Meter Status""", "OK");
                                await switchToOtherMeterTab();
                                oldOtherMeterStatusPicker.Focus();
                                _disableNavigationControls = false;
                                return;
                            }
                        }
                    }
                }
                if (_model.ShowNewOtherMeter && string.IsNullOrWhiteSpace(_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber))
                {
                    if (_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.ConnectMeterFlag == true)
                    {
                        await DisplayAlert("", "Need to choose new Other meter.", "OK");
                        await switchToOtherMeterTab();
                        _disableNavigationControls = false;
                        return;
                    }
                }

                // Route is read from ReadWorkOrderServiceMeter, yet the check fires for whichever
                // new meter is being connected, read meter first, and focuses that meter's route
                // entry.
                if (_model.ShowNewRouteAndReadSequence && string.IsNullOrWhiteSpace(_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.Route))
                {
                    if (_model.ShowNewReadMeter)
                    {
                        if (_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ConnectMeterFlag == true)
                        {
                            await DisplayAlert("", @"Required field: ""Route""", "OK");
                            await switchToReadMeterTab();
                            newMeterRouteEntry.Focus();
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                    if (_model.ShowNewOtherMeter)
                    {
                        if (_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.ConnectMeterFlag == true)
                        {
                            await DisplayAlert("", @"Required field: ""Route""", "OK");
                            await switchToOtherMeterTab();
                            newOtherMeterRouteEntry.Focus();
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                }

                // A shown existing service status is always required. A new meter's status is
                // required only for a meter being connected. Both checks read
                // ReadServiceMeterStatusNamesIndex.
                if (_model.ShowExistingServiceMeterStatus && _model.ReadServiceMeterStatusNamesIndex == 0)
                {
                    await DisplayAlert("", @"Required field: ""Service Status""", "OK");
                    await switchToReadMeterTab();
                    existingReadServiceMeterStatusPicker.Focus();
                    _disableNavigationControls = false;
                    return;
                }
                if (_model.ShowNewMeterServiceStatus && _model.ReadServiceMeterStatusNamesIndex == 0)
                {
                    if (_model.ShowNewReadMeter)
                    {
                        if (_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ConnectMeterFlag == true)
                        {
                            await DisplayAlert("", @"Required field: ""Service Status""", "OK");
                            await switchToReadMeterTab();
                            newReadServiceMeterStatusPicker.Focus();
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                    if (_model.ShowNewOtherMeter)
                    {
                        if (_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.ConnectMeterFlag == true)
                        {
                            await DisplayAlert("", @"Required field: ""Service Status""", "OK");
                            await switchToOtherMeterTab();
                            newOtherServiceMeterStatusPicker.Focus();
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                }

                // The new-meter reason follows the same pattern: it is required only for a new
                // read or other meter being connected, and the read meter is checked first.
                if (_model.ShowNewReadMeterReason)
                {
                    if (_model.ReadReasonNamesIndex == 0)
                    {
                        if (_model.ShowNewReadMeter)
                        {
                            if (_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.ConnectMeterFlag == true)
                            {
                                await DisplayAlert("", @"Required field: ""Reason""", "OK");
                                await switchToReadMeterTab();
                                newReadMeterReasonPicker.Focus();
                                _disableNavigationControls = false;
                                return;
                            }
                        }
                        if (_model.ShowNewOtherMeter)
                        {
                            if (_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.ConnectMeterFlag == true)
                            {
                                await DisplayAlert("", @"Required field: ""Reason""", "OK");
                                await switchToOtherMeterTab();
                                newOtherMeterReasonPicker.Focus();
                                _disableNavigationControls = false;
                                return;
                            }
                        }
                    }
                }
                
                // On the last service info the whole work order is saved and the stack is unwound
                // to WorkOrderDetailsPage. Otherwise the model is updated and a page for the next
                // index is pushed, which leaves this page on the stack and
                // _disableNavigationControls still set.
                if (_model.ServiceInfoIndex == _model.WorkOrder.UBWorkOrderServiceInfos.Items.Count - 1)
                {
                    // save to store locally
                    _model.SetModelFromViewModel();

                    // If Save returns false it has already cleared _disableNavigationControls, so
                    // the user can tap again.
                    var success = await Save();
                    if (success)
                    {
                        // return to the main work order details page
                        await PopUntilDestination(typeof(WorkOrderDetailsPage));
                    }
                }
                else
                {
                    // save to store locally
                    _model.SetModelFromViewModel();

                    // show the next meter
                    await Navigation.PushAsync(new UBMeterDetailsPage(true, _model.WorkOrder, _model.ServiceInfoIndex + 1));
                }
            }
            else
            {
                // save to store locally
                _model.SetModelFromViewModel();

                // Outside completion mode there are no required-field checks; the edits are saved
                // and one page is popped on success.
                var success = await Save();
                if (success)
                {
                    // return to the meter selection page
                    await Navigation.PopAsync();
                }
            }
        }

        /// <summary>
        /// These two handlers only set the model flag; nothing is awaited despite the async
        /// signature.
        /// </summary>
        private async void expandUBCompletionErrors_Tapped(object sender, EventArgs e)
        {
            _model.AreCompletionErrorsExpanded = true;
        }

        private async void collapseUBCompletionErrors_Tapped(object sender, EventArgs e)
        {
            _model.AreCompletionErrorsExpanded = false;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns true when the caller may navigate on. It saves locally first, so the data is
        /// kept even if the upload fails or no network is found. It clears
        /// _disableNavigationControls on every path except the offline path that returns true.
        /// </summary>
        async Task<bool> Save()
        {
            // always assume updating has to be done again
            _model.WorkOrder.UBWorkOrderServiceInfos.IsSavedToServer = false;
            
            // Reset any error messages.
            _model.WorkOrder.UBCompletionErrors.Clear();
            // In completion mode the completion info is also marked unsaved, so its upload is
            // pending as well.
            if (_model.IsCompletionMode)
            {
                _model.WorkOrder.UBCompletionInfo.IsSavedToServer = false;
            }

            // Mark the work order as having been started.
            _model.WorkOrder.IsInteractive = true;

            // Set before the synchronous database write and the network wait, and set back to
            // false on every return path below.
            _model.ShowActivityIndicator = true;

            // save work order to database
            DbManager.SaveWithChildren(_model.WorkOrder);

            // Passes 60d to the wait; a false result leads to the offline branch, where the
            // locally saved work order is kept.
            var success = await LoggedInAndOnline(60d);
            if (success)
            {
                // try to upload if possible
                var isAllUploaded = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true, false);
                // An upload can finish and still leave completion errors on the work order, which
                // was cleared of errors above. In completion mode any such error makes Save return
                // false, so the user stays on this page.
                if (isAllUploaded)
                {
                    if (_model.IsCompletionMode && _model.WorkOrder.UBCompletionErrors.Count > 0)
                    {
                        _model.ShowActivityIndicator = false;
                        _disableNavigationControls = false;
                        return false;
                    }
                    else
                    {
                        _model.ShowActivityIndicator = false;

                        _disableNavigationControls = false;
                        return true;
                    }
                }
                else
                {
                    // Both error messages are read before the stored error fields are reset below.
                    // The alert then joins them under a fixed heading, as in "Error updating meter
                    // readings\n<service error>\n<completion error>", and skips any blank one.
                    var errMsg = "";
                    // The upload attempt failed, so let the user know.  But we're not deferring offline login, because we're online
                    errMsg = _model.WorkOrder.UBWorkOrderServiceInfos.LastMobileAppError;
                    var completionErrMsg = "";
                    if (_model.WorkOrder.UBCompletionInfo != null)
                    {
                        completionErrMsg = _model.WorkOrder.UBCompletionInfo.LastMobileAppError;
                    }

                    if (_model.IsCompletionMode)
                    {
                        _model.WorkOrder.UBCompletionInfo.IsSavedToServer = true;
                        _model.WorkOrder.UBCompletionInfo.LastMobileAppError = "";
                        _model.WorkOrder.UBCompletionInfo.MobileAppErrorCount = 0;
                    }
                    _model.WorkOrder.UBWorkOrderServiceInfos.IsSavedToServer = true;
                    _model.WorkOrder.UBWorkOrderServiceInfos.LastMobileAppError = "";
                    _model.WorkOrder.UBWorkOrderServiceInfos.MobileAppErrorCount = 0;

                    // Writes the reset flags and cleared errors to the local database before the
                    // alert is shown.
                    DbManager.Update(_model.WorkOrder);

                    var userMsg = "Error updating meter readings";
                    if (!string.IsNullOrWhiteSpace(errMsg))
                        userMsg = $"{userMsg}\n{errMsg}";
                    if (!string.IsNullOrWhiteSpace(completionErrMsg))
                        userMsg = $"{userMsg}\n{completionErrMsg}";

                    _model.ShowActivityIndicator = false;

                    await DisplayAlert("", userMsg, "OK");
                    _disableNavigationControls = false;
                    return false;
                }
            }
            else
            {
                // If the user is logged in or offline login has been deferred, IsInteractive is
                // set back to false and stored, and true is returned with
                // _disableNavigationControls still set, so the caller goes on to navigate.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    // Since we couldn't upload at the time, update the server to let it know we're not done.
                    _model.WorkOrder.IsInteractive = false;

                    DbManager.Update(_model.WorkOrder);

                    _model.ShowActivityIndicator = false;

                    await DisplayAlert("", "No network available. Updated work order will be automatically uploaded when back online.", "OK");
                    // return true if user wants to move on to the remaining meters
                    return true;
                }
                else
                {
                    // do not have an existing valid cached login token
                    _model.ShowActivityIndicator = false;
                    // Returns false and clears the flag so the submit button works again.
                    _disableNavigationControls = false;
                    return false;
                }
            }
        }
        #endregion
    }
}
