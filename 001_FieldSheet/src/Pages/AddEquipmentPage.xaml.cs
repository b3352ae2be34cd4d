/*
 * Lets the user add an equipment entry to a work order task, or edit an existing one, and then
 * save and upload it. The constructor builds an AddEquipmentViewModel in Add or Edit mode and
 * binds it to the page. On first appearance, OnAppearing loads the picker lists from DataCache off
 * the UI thread. In edit mode it then restores the saved selections in order (department, asset
 * class, equipment, rate), and locks the form if any stored code no longer resolves. Equipment is
 * picked in a search panel that is swapped in place of the main layout. Submit validates the
 * input, writes the values into the entry, saves the work order locally and tries an upload; on
 * failure it rolls back. Submit and cancel both report to the caller's callback and pop the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services;
using FieldSheet.ViewModels;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AddEquipmentPage : BasePage
    {
        //--------------------------------------------------------------------------
        // Private data

        AddEquipmentViewModel _model = null;
        /// <summary>
        /// Called with the saved entry after a submit, or with null on cancel, and awaited before
        /// the page is popped.
        /// </summary>
        Func<EquipmentEntry, Task<object>> _callback = null;

        /// <summary>
        /// Set as soon as submit or cancel starts, so repeated taps are ignored while awaits are
        /// pending. Submit clears it on every early return so the user can try again; cancel leaves
        /// it set because the page is being popped.
        /// </summary>
        bool _disableNavigationControls = false;

        //--------------------------------------------------------------------------
        // Public constructors

        public AddEquipmentPage (EquipmentEntry equipmentEntry, FieldSheet.Models.WorkOrderDeep.Task task, Func<EquipmentEntry, Task<object>> callback)
            : base (false, false, true)
        {
            // Must run before Content is used below, since Content comes from the compiled XAML.
            InitializeComponent ();

            // Populate model

            if (equipmentEntry != null) {
                // Only the plain fields are copied here. Department, asset class, equipment and
                // rate are selected in OnAppearing, because their lists are not loaded yet.
                _model = new AddEquipmentViewModel {
                    Date = equipmentEntry.Date,
                    Quantity = equipmentEntry.Quantity,
                    Task = task,
                    Comment = equipmentEntry.Comment,

                    EquipmentEntryToEdit = equipmentEntry,
                    EditMode = AddEquipmentViewModel.EditModeEnum.Edit,
                };
            } else {
                // Add mode sets only the task; every other field keeps the view model's defaults.
                _model = new AddEquipmentViewModel {
                    Task = task,

                    EditMode = AddEquipmentViewModel.EditModeEnum.Add,
                };
            }

            // The binding context is set on Content rather than the page, so the bindings in the
            // page's layout resolve against this model.
            Content.BindingContext = _model;
            _callback = callback;
        }

        //--------------------------------------------------------------------------
        // Overrides

        protected override async void OnAppearing ()
        {
            // The Departments null check keeps list loading and edit restoration to the first
            // appearance, as long as loading leaves Departments non-null. Later appearances skip
            // the whole block.
            base.OnAppearing ();

            // Validate

            if (_model.Departments == null) {
                // LoadLists runs inside Task.Run on a pool thread while the indicator shows. Its
                // body has no await, so the population work happens entirely there.
                _model.ShowActivityIndicator = true;

                // Load data lists

                await System.Threading.Tasks.Task.Run (()
                    => LoadLists ());

                _model.ShowActivityIndicator = false;

                // Populate Equipment picker

                if (_model.EquipmentAssetsForDepartmentAndAssetClass == null || _model.EquipmentAssetsForDepartmentAndAssetClass.Count == 0) {
                    // The equipment label stays disabled when the filtered asset list is empty or
                    // missing; its tap handler checks IsEnabled.
                    equipmentPseudoPickerLabel.IsEnabled = false;
                } else {
                    equipmentPseudoPickerLabel.IsEnabled = true;
                }

                // If we're editing, populate selections

                if (_model.EditMode == AddEquipmentViewModel.EditModeEnum.Edit) {

                    // Select the department

                    _model.DepartmentNamesIndex = _model.DepartmentCodeToDepartmentNamesIndex (_model.EquipmentEntryToEdit.DepartmentCode);
                    // The lookups return -1 for a code that is not in the current list. Each step
                    // depends on the one before it, so the first code that fails stops the chain
                    // and locks the form.
                    if (_model.DepartmentNamesIndex == -1) {
                        await DisplayAlert ("", $"Department code {_model.EquipmentEntryToEdit.DepartmentCode} no longer valid. Editing is disabled.", "OK");
                        DisableAllControlsExceptCancel ();
                    } else {

                        // Select the asset class (the department picker changed the list of asset classes, so we can find it in the second list)

                        _model.AssetClassNamesIndex = _model.AssetClassCodeToAssetClassNamesIndex (_model.EquipmentEntryToEdit.EquipmentAssetClassCode);
                        if (_model.AssetClassNamesIndex == -1) {
                            await DisplayAlert ("", $"Type code {_model.EquipmentEntryToEdit.EquipmentAssetClassCode} no longer valid. Editing is disabled.", "OK");
                            DisableAllControlsExceptCancel ();
                        } else {

                            // Select the equipment
                            foreach (EquipmentAsset equipmentAsset in _model.EquipmentAssetsSearchResults) {
                                // Matches on EquipmentCode within EquipmentAssetsSearchResults,
                                // and the first match wins. The label is re-enabled because a
                                // match proves there is something to select.
                                if (equipmentAsset.EquipmentCode == _model.EquipmentEntryToEdit.EquipmentCode) {
                                    _model.EquipmentAsset = equipmentAsset;
                                    equipmentPseudoPickerLabel.IsEnabled = true;
                                    break;
                                }
                            }
                            // A missing asset, or an asset with a blank code, counts as not found.
                            if (_model.EquipmentAsset == null || String.IsNullOrWhiteSpace (_model.EquipmentAsset.EquipmentCode)) {
                                await DisplayAlert ("", $"Equipment code {_model.EquipmentEntryToEdit.EquipmentCode} no longer valid. Editing is disabled", "OK");
                                DisableAllControlsExceptCancel ();
                            } else {

                                // Rate
                                _model.RateNamesIndex = _model.RateCodeToRateNamesIndex (_model.EquipmentEntryToEdit.EquipmentRateCode);
                                if (_model.RateNamesIndex == -1) {
                                    await DisplayAlert ("", $"Rate code {_model.EquipmentEntryToEdit.EquipmentRateCode} no longer valid. Editing is disabled", "OK");
                                    DisableAllControlsExceptCancel ();
                                } else {

                                    // Quantity
                                    _model.Quantity = _model.EquipmentEntryToEdit.Quantity;
                                }
                            }
                        }
                    }
                }

                // The numeric keyboard is only assigned inside this first-load block.
                quantityEntry.Keyboard = Keyboard.Numeric;
            }
        }

        /// <summary>
        /// Disables every control in the page content, hides submit so the stale entry cannot be
        /// saved, and then re-enables cancel so it is the only way out.
        /// </summary>
        void DisableAllControlsExceptCancel ()
        {
            UIUtilities.DisableAllControls ((Layout<View>)Content);
            submitButton.IsVisible = false;
            cancelButton.IsEnabled = true;
        }

        //--------------------------------------------------------------------------
        // Diagnostics

        void WriteDiagnosticMessage (string message)
        {
            // Prefixes every message with the class name so log lines can be traced back to this
            // page.
            FieldSheetApp.WriteDiagnostic ($"{nameof (AddEquipmentPage)}: {message}");
        }

        //--------------------------------------------------------------------------
        // Initialization handling

        async Task<object> LoadLists ()
        {
            // Fills the view model lists from DataCache. Both the equipment assets and the asset
            // classes are built from the same DataCache.EquipmentAssets collection.
            WriteDiagnosticMessage ("LoadLists(): Enter");

            // Load data

            _model.PopulateEquipmentAssets (DataCache.EquipmentAssets);
            _model.PopulateAssetClasses (DataCache.EquipmentAssets);
            _model.PopulateRateDictionaries (DataCache.EquipmentRates);
            _model.PopulateDepartments (DataCache.DepartmentNamesByCode);

            WriteDiagnosticMessage ("LoadLists(): Exit");

            // The returned TaskCompletionSource is only a result value; OnAppearing ignores it.
            return new TaskCompletionSource<object> ();
        }

        //--------------------------------------------------------------------------
        // UI events

        void assetClassPicker_SelectedIndexChanged (object sender, EventArgs e)
        {
            // Previously selected equipment asset might not be valid.
            // Need to choose into a valid selection or restore to a valid selection

            // Turn on or off Equipment selection box

            if (_model.EquipmentAssetsForDepartmentAndAssetClass != null && _model.EquipmentAssetsForDepartmentAndAssetClass.Count > 0) {
                // Runs after the asset class changes and enables the equipment label only when the
                // department-and-class filter leaves at least one asset.
                equipmentPseudoPickerLabel.IsEnabled = true;
            } else {
                equipmentPseudoPickerLabel.IsEnabled = false;
            }
        }

        void equipmentPseudoPickerLabel_Tapped (object sender, EventArgs e)
        {
            // Returns early while the label is disabled, so the search panel opens only when there
            // are assets to choose from.
            if (!((CustomLabel)sender).IsEnabled)
                return;

            // Swaps the main layout for the search panel. If the bar held text, clearing it raises
            // TextChanged, which reruns the search with an empty string and lists every asset.
            normalStackLayout.IsVisible = false;
            equipmentAssetsSearchStackLayout.IsVisible = true;
            equipmentAssetsSearchBar.Text = "";
        }

        void dateDatePicker_Tapped (object sender, EventArgs e)
        {
            // Focusing the date picker brings up its selector when the surrounding label is
            // tapped.
            dateDatePicker.Focus ();
        }

        async void quantityEntry_Unfocused (Entry quantityEntry, EventArgs e)
        {
            // Leaving the field empty turns it into "0"; any other text goes to numeric
            // validation. This pairs with quantityEntry_Focused, which clears a zero so the user
            // can type straight over it.
            if (quantityEntry.Text == "")
                quantityEntry.Text = "0";
            else
                await ValidateQuantityEntry (quantityEntry, e);
        }

        void quantityEntry_Focused (object sender, EventArgs e)
        {
            // Tests the bound model value rather than the text, so "0.0" is cleared as well.
            if (_model.Quantity == 0)
                quantityEntry.Text = "";
        }

        /// <summary>
        /// The parameter shares its name with the page's control, so the body uses
        /// this.quantityEntry to reach the control. On a parse failure it alerts and puts focus
        /// back in the field; the returned object is unused.
        /// </summary>
        async Task<object> ValidateQuantityEntry (Entry quantityEntry, EventArgs e)
        {
            // Validate

            if (!Double.TryParse (this.quantityEntry.Text, out double quantityDouble)) {
                await DisplayAlert ("", $"Quantity must be numeric.", "OK");
                this.quantityEntry.Focus ();
            }

            return new TaskCompletionSource<object> ();
        }

        async void submit_Tapped (object sender, EventArgs e)
        {
            if (_disableNavigationControls)
                return;
            // Set before the first await, so a second tap during validation or upload returns at
            // the check above.
            _disableNavigationControls = true;

            _model.ShowActivityIndicator = true;

            // Validate

            string missingFieldNames = "";

            // Builds a comma-separated list of missing fields. For example, with no department and
            // no rate chosen the alert reads "Required fields: Department, Rate".
            if (_model.DepartmentNamesIndex == -1) {
                missingFieldNames += (missingFieldNames != "" ? ", " : "") + "Department";
            }
            if (_model.AssetClassNamesIndex == -1) {
                missingFieldNames += (missingFieldNames != "" ? ", " : "") + "Type";
            }
            // Equipment is checked through its display string rather than an index, because it is
            // chosen in the search panel and not in a picker.
            if (String.IsNullOrWhiteSpace (_model.EquipmentAssetEquipmentCodeAndDescription)) {
                missingFieldNames += (missingFieldNames != "" ? ", " : "") + "Equipment";
            }

            if (_model.RateNamesIndex == -1) {
                missingFieldNames += (missingFieldNames != "" ? ", " : "") + "Rate";
            }

            if (!String.IsNullOrWhiteSpace (missingFieldNames)) {
                _model.ShowActivityIndicator = false;
                await DisplayAlert ("", $"Required fields: {missingFieldNames}", "OK");
                _disableNavigationControls = false;
                return;
            }

            // The NaN test is needed because NaN <= 0 is false, so a NaN quantity would otherwise
            // pass.
            if (_model.Quantity <= 0 || Double.IsNaN (_model.Quantity)) {
                _model.ShowActivityIndicator = false;
                await DisplayAlert ("", $"Quantity must be greater than 0.", "OK");
                _disableNavigationControls = false;
                return;
            }

            // Resolved only after validation, so both indices are known to be valid here.
            AssetClass assetClass = _model.AssetClassNamesIndexToAssetClass ();
            Rate rate = _model.RateNamesIndexToRate ();

            // Equipment entries

            EquipmentEntry equipmentEntry;
            // Edit mode changes the existing entry object in place. The rollback below restores
            // its values if the upload fails.
            if (_model.EditMode == AddEquipmentViewModel.EditModeEnum.Edit) {
                equipmentEntry = _model.EquipmentEntryToEdit;
            } else {

                // Adding new equipment entry

                // First allocate in-memory to prevent inconsistencies

                equipmentEntry = new EquipmentEntry () {
                    // Prefix with "offline_" to indicate it hasn't been sent to server.
                    Id = "offline_" + DateTime.Now.Ticks.ToString (),
                };
                // A new entry gets an "offline_" id made from the current clock ticks. It is added
                // to the task and linked back before its fields are filled, so the work order save
                // further down includes it.
                _model.Task.EquipmentEntries.Add (equipmentEntry);

                // Associate
                equipmentEntry.Task = _model.Task;
            }

            // Copies the chosen asset's id, code, asset number and description, together with the
            // selected department code.
            equipmentEntry.EquipmentId = _model.EquipmentAsset.EquipmentId;
            equipmentEntry.EquipmentCode = _model.EquipmentAsset.EquipmentCode;
            equipmentEntry.DepartmentCode = _model.DepartmentNamesIndexToCode ();
            equipmentEntry.EquipmentAssetNumber = _model.EquipmentAsset.AssetNumber;

            // Stores the asset class code, department and description on the entry.
            equipmentEntry.EquipmentAssetClassCode = assetClass.Code;
            equipmentEntry.EquipmentAssetClassDepartmentCode = assetClass.DepartmentCode;
            equipmentEntry.EquipmentAssetClassDescription = assetClass.Description;

            // Stores the rate amount, calculation type and code from the selected rate.
            equipmentEntry.EquipmentRateAmount = rate.Amount;
            equipmentEntry.EquipmentRateCalculationCode = rate.Calctype;
            equipmentEntry.EquipmentRateCode = rate.Code;

            // Quantity and date come from the bound model.
            equipmentEntry.Quantity = _model.Quantity;
            equipmentEntry.Date = _model.Date;

            equipmentEntry.Description = _model.EquipmentAsset.Description;

            equipmentEntry.Comment = _model.Comment;

            // Reset server flag
            equipmentEntry.IsSavedToServer = false;

            // Save equipment entries
            DbManager.SaveWithChildren (_model.Task.WorkOrder);

            // Since its possible we couldn't upload the first time, we temporarily set interactive
            // during the synchronous upload
            equipmentEntry.Task.WorkOrder.IsInteractive = true;
            // IsInteractive was set to true just before this. The online path leaves it true; only
            // the offline path below sets it back to false. When online, the work order is
            // uploaded, and a false result triggers the rollback.
            bool online = await LoggedInAndOnline (60);
            if (online) {

                // Tell server
                if (!await DataCache.ProcessWorkOrderNeedingUpload (_model.Task.WorkOrder, true, false)) {

                    // Remove if we're adding since we assume fail due to network issues
                    if (_model.EditMode == AddEquipmentViewModel.EditModeEnum.Add) {

                        // Remove from in-memory model
                        _model.Task.EquipmentEntries.Remove (equipmentEntry);

                        // Remove from DB
                        DbManager.Remove (equipmentEntry);
                        // After the new entry is removed from memory and the database, the work
                        // order row is updated to match.
                        DbManager.Update (_model.Task.WorkOrder);

                    } else {

                        // If we fail to update an existing entry, we should restore it to its server state

                        _model.EquipmentEntryToEdit.RestoreValuesFromServer ();
                        // The edited entry is reverted to its server values and stored, then the
                        // work order is updated.
                        DbManager.Update (_model.EquipmentEntryToEdit);
                        DbManager.Update (_model.Task.WorkOrder);

                    }

                    // For example "Error adding equipment", with the entry's LastMobileAppError on
                    // the next line when one is present.
                    string message = $"Error {(_model.EditMode == AddEquipmentViewModel.EditModeEnum.Add ? "adding" : "updating")} equipment";
                    if (!String.IsNullOrWhiteSpace (equipmentEntry.LastMobileAppError))
                        message = $"{message}\n{equipmentEntry.LastMobileAppError}";

                    _model.ShowActivityIndicator = false;
                    await DisplayAlert ("", message, "OK");
                    _disableNavigationControls = false;
                    return;
                }
            } else {

                // If the user is opening the form without being logged in and gets here
                // because the corresponding field is disabled, we don't want to show a
                // pop up

                if (!FieldSheetApp.IsLoggedIn && !FieldSheetApp.IsOfflineLoginDeferred) {
                    // Returns with no alert, no callback and no navigation, so the page stays open
                    // with the entry saved locally.
                    _model.ShowActivityIndicator = false;
                    _disableNavigationControls = false;
                    return;
                }

                // NO network. We'll get it next time

                // Back to non-interactive
                equipmentEntry.Task.WorkOrder.IsInteractive = false;

                _model.ShowActivityIndicator = false;

                // With no network the entry stays saved locally with IsSavedToServer false. After
                // the alert, the code carries on to the callback and pops the page, just like a
                // successful upload.
                await DisplayAlert ("", "No network available. Equipment entry will be automatically uploaded when back online.", "OK");
            }

            // Pass back change

            await _callback.Invoke (equipmentEntry);

            // Done with page
            await Navigation.PopAsync ();
        }

        /// <summary>
        /// Uses the same guard as submit, so cancel cannot run while a submit is in progress.
        /// </summary>
        async void cancel_Tapped (object sender, EventArgs e)
        {
            if (_disableNavigationControls)
                return;
            _disableNavigationControls = true;

            // No change
            await _callback.Invoke (null);
            // The null passed to the callback tells the caller that nothing changed.
            await Navigation.PopAsync ();
        }

        //--------------------------------------------------------------------------
        // Search events

        void SearchEquipmentAssets (string searchString)
        {
            // Perform the search.

            string searchStringUppered = (searchString ?? string.Empty).ToUpper ();
            // Matching ignores case by upper-casing both sides and checks the description or the
            // equipment code. Results are sorted by description. For example, "pump" matches
            // "Water Pump" and also any code containing PUMP.
            IEnumerable<EquipmentAsset> searchResults;
            if (!String.IsNullOrEmpty (searchStringUppered)) {
                // An empty or null search string takes the else branch and lists every asset for
                // the current department and class.
                searchResults = from equipmentAsset in _model.EquipmentAssetsForDepartmentAndAssetClass
                                where equipmentAsset.Description.ToUpper ().Contains (searchStringUppered) ||
                                equipmentAsset.EquipmentCode.ToUpper ().Contains (searchStringUppered)
                                orderby equipmentAsset.Description
                                select equipmentAsset;
            } else {
                searchResults = from equipmentAsset in _model.EquipmentAssetsForDepartmentAndAssetClass
                                orderby equipmentAsset.Description
                                select equipmentAsset;
            }
            // Replaces the whole results collection rather than editing it, so the bound list gets
            // a fresh collection.
            _model.EquipmentAssetsSearchResults = new ObservableCollection<EquipmentAsset> (searchResults);
        }

        // SEARCH SCREEN VERSIONS ------------

        async void equipmentAssetsSearchBar_TextChanged (object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Every keystroke reruns the search over the filtered assets.
            SearchEquipmentAssets (e.NewTextValue);
        }

        async void equipmentAssetsSearchResultsListView_ItemTapped (object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Stores the tapped asset as the selection, swaps the main layout back in, and takes
            // focus off the search bar.
            _model.EquipmentAsset = (EquipmentAsset)e.Item;

            normalStackLayout.IsVisible = true;
            equipmentAssetsSearchStackLayout.IsVisible = false;

            equipmentAssetsSearchBar.Unfocus ();
        }

        async void equipmentAssetsSearchCancel_Tapped (object sender, EventArgs e)
        {
            // Closes the search panel and leaves any earlier selection unchanged.
            normalStackLayout.IsVisible = true;
            equipmentAssetsSearchStackLayout.IsVisible = false;

            equipmentAssetsSearchBar.Unfocus ();
        }
    }
}
