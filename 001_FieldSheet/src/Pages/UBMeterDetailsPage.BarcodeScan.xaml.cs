/*
 * Takes the result of a meter barcode scan, closes the scanner and looks up the scanned text among
 * the cached available meters. The StyleId of the tap recognizer on the layout that opened the
 * scanner decides whether the read meter or the other meter slot is filled. Several matches go to
 * a search page with a callback, no match shows an alert, and a single match is put into the
 * chosen slot. The busy indicator and navigation lock are cleared before the method returns.
 */
using System;
using System.Linq;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace FieldSheet.Pages
{
    public partial class UBMeterDetailsPage : BasePage
    {
        private async void HandleBarcodeScanResult(Result result)
        {
            // A null result leaves this blank, so the method only closes the scanner and clears
            // the busy state.
            string scannedUBAvailableMeterSerialNumber = "";
            if (result != null)
            {
                scannedUBAvailableMeterSerialNumber = result.Text;
            }

            // The scanner modal is closed first so that later alerts or pushed pages appear above
            // this page.
            await Navigation.PopModalAsync();
            _model.ShowActivityIndicator = true;

            if (!string.IsNullOrWhiteSpace(scannedUBAvailableMeterSerialNumber))
            {
                // The match is a case-insensitive substring test, so scanning "12" matches both
                // "a123" and "X912".
                var matchingMeters = DataCache.UBAvailableMeters
                    .Where(meter => meter.SerialNumber.ToUpper().Contains(scannedUBAvailableMeterSerialNumber.ToUpper()))
                    .OrderBy(meter => meter.SerialNumber)
                    .ToList();

                var tapGestureRecognizer = _stackLayoutCallingQRScanner.GestureRecognizers[0] as TapGestureRecognizer;
                var readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Read;
                // An unrecognized StyleId keeps the Read default.
                switch (tapGestureRecognizer.StyleId)
                {
                    case "readMeterBarcodeScanGestureRecognizer":
                        readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Read;
                        break;
                    case "otherMeterBarcodeScanGestureRecognizer":
                        readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Other;
                        break;
                }

                // The callback passes the meter picked on the search page, and its slot, to
                // MeterAssignedCallback.
                if (matchingMeters.Count > 1)
                {
                    _disableNavigationControls = false;
                    _model.ShowActivityIndicator = false;
                    // State is cleared before the push because this method returns right after it.
                    await Navigation.PushAsync(new UBMeterSearchPage(
                        scannedUBAvailableMeterSerialNumber,
                        readOrOther,
                        (readOrOtherParm, newMeter) => MeterAssignedCallback(readOrOtherParm, newMeter)));
                    return;
                }

                if (matchingMeters.Count == 0)
                {
                    _disableNavigationControls = false;
                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", string.Format("No matching meter found for {0}", scannedUBAvailableMeterSerialNumber), "OK");
                    return;
                }

                switch (readOrOther)
                {
                    case UBWorkOrderServiceMeter.ReadOrOtherEnum.Read:
                        _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.Clone(matchingMeters[0]);
                        break;
                    case UBWorkOrderServiceMeter.ReadOrOtherEnum.Other:
                        _model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.Clone(matchingMeters[0]);
                        break;
                }
                // The refresh is told which slot received the meter.
                _model.RefreshNewUBMeter(readOrOther);
            }

            _disableNavigationControls = false;
            _model.ShowActivityIndicator = false;
        }
    }
}
