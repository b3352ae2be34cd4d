/*
 * Runs the add-inventory page's submit and cancel actions and its item search. The shared
 * `_disableNavigationControls` flag blocks repeated taps while awaits are pending. Submit checks
 * online and login state, the required fields and the quantity, and may ask for confirmation when
 * the quantity exceeds the quantity on hand. It then calls
 * `WorkOrderProvider.AddOrUpdateInventory`; on success it awaits `_callback(true)` and pops the
 * page, otherwise it clears the flag so the user can retry. Search handlers filter
 * `InventoryItemsForLocation` into `InventoryItemsSearchResults`, and selecting or cancelling
 * swaps the search layout back to the normal one.
 */
using FieldSheet.Droid;
using GalrotiaMobileWorkOrderService = FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services;
using FieldSheet.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    public partial class AddInventoryPage : BasePage
    {
        private async void submit_Tapped(object sender, EventArgs e)
        {
            // Every early return below clears the flag again. It stays set only when the page is
            // popped, so a second tap during the upload or an alert is ignored.
            if (_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;
            _model.ShowActivityIndicator = true;

            // Check online
            if (!await LoggedInAndOnline())
            {
                // When neither flag is set, no alert is shown; the flag and the indicator are
                // cleared either way, so the page is not left locked.
                _model.ShowActivityIndicator = false;
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    await DisplayAlert("", "Adding or Updating inventory only supported when online and logged in", "OK");
                }
                _disableNavigationControls = false;
                return;
            }

            string fields = "";

            // Check required fields
            if (string.IsNullOrWhiteSpace(_model.CodeAndDescription))
            {
                // Builds a comma-separated list of the missing fields; when both are missing the
                // alert reads "Required fields: Item, Location".
                fields += (fields != "" ? ", " : "") + "Item";
            }
            // An index of -1 means no location has been picked.
            if (_model.LocationNamesIndex == -1)
            {
                fields += (fields != "" ? ", " : "") + "Location";
            }
            if (!string.IsNullOrWhiteSpace(fields))
            {
                _model.ShowActivityIndicator = false;
                await DisplayAlert("", $"Required fields: {fields}", "OK");
                _disableNavigationControls = false;
                return;
            }

            // The NaN test is needed because NaN <= 0 is false, so NaN would otherwise pass this
            // check.
            if (_model.Quantity <= 0 || double.IsNaN(_model.Quantity))
            {
                _model.ShowActivityIndicator = false;
                await DisplayAlert("", "Quantity must be greater than 0.", "OK");
                _disableNavigationControls = false;
                return;
            }

            // Perform here at local level since GALROTIA cannot handle an allowance if the PI.AL parm is set to policy for inserts
            // Can use the quantity on hand at the location if posting method is Transfers or Both and
            // "CanOverrideQuantityOnHand" is true
            if (_model.EditMode == AddInventoryViewModel.EditModeEnum.Add && !string.IsNullOrWhiteSpace(_model.InventoryItem.Code))
            {
                // The entered quantity comes from the entry's text here, not from
                // `_model.Quantity`. A failed parse leaves 0, so an unparsable on-hand value
                // counts as 0 and any positive entry is larger.
                _ = double.TryParse(quantityEntry.Text, out double quantityEntered);
                _ = double.TryParse(_model.InventoryItem.Quantity, out double quantityOnHand);

                if (_model.InventoryPostingConfiguration.Method == "T" || _model.InventoryPostingConfiguration.Method == "B")
                {
                    // For example, entered 5, on hand "3", method "T", override allowed: the user
                    // is prompted. When override is not allowed, no prompt appears and the
                    // submission goes ahead.
                    if (quantityEntered > quantityOnHand && _model.InventoryPostingConfiguration.CanOverrideQuantityOnHand)
                    {
                        _model.ShowActivityIndicator = false;

                        // Answering "No" cancels the submission. The indicator is already off at
                        // this point.
                        if (!await DisplayAlert(
                            "",
                            $"Warning:\n\nQuantity entered, \"{quantityEntered}\", is greater than Quantity On Hand, \"{_model.InventoryItem.Quantity}\"\n\nProceed?",
                            "Yes",
                            "No"))
                        {
                            _disableNavigationControls = false;
                            return;
                        }
                    }
                }
            }

            string providerErrorMessage = "";
            bool wasInventoryItemUploaded = false;

            try
            {
                // Add mode sends -1 as the id, and edit mode sends the existing entry's
                // `GalrotiaId`. If the call throws, `wasInventoryItemUploaded` stays false and the
                // error text is kept for the alert.
                wasInventoryItemUploaded = await WorkOrderProvider.AddOrUpdateInventory(
                        _model.Task.WorkOrder.Number,
                        _model.Task.Number,
                        _model.EditMode == AddInventoryViewModel.EditModeEnum.Add ? -1 : _model.InventoryEntryToEdit.GalrotiaId,
                        _model.InventoryItem.Code,
                        _model.LocationNamesIndexToCode(),
                        _model.Quantity,
                        _model.Comment,
                        _model.AssignmentDate);
            }
            catch (Exception ex)
            {
                WriteDiagnosticMessage($"add_Tapped(): Exception: {ex}");
                // Formats the exception for the alert, which shows it under the generic error
                // line.
                providerErrorMessage = Formatters.FormatExceptionTree(ex);
            }
            finally
            {
                _model.ShowActivityIndicator = false;
            }

            // A false return without an exception shows only the generic message.
            if (!wasInventoryItemUploaded)
            {
                string message = $"Error adding or updating inventory item";

                if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    message = $"{message}\n{providerErrorMessage}";
                }

                _model.ShowActivityIndicator = false;
                await DisplayAlert("", message, "OK");
                _disableNavigationControls = false;
                return;
            }

            // The caller is told of the change before the page is popped.
            await _callback(true);
            await Navigation.PopAsync();
        }

        private async void cancel_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
            {
                return;
            }

            // The flag is never cleared here, because the page is leaving.
            _disableNavigationControls = true;
            await _callback(false);
            await Navigation.PopAsync();
        }

        private void assignmentDatePicker_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker from a tap on its surrounding element opens the date selection.
            assignmentDatePicker.Focus();
        }

        private async void SearchInventoryItems(string searchString)
        {
            // A null searchString, as a cleared search bar reports, counts as empty.
            string searchStringUppered = (searchString ?? string.Empty).ToUpper();
            // Matching ignores case because both sides are upper-cased. An empty search returns
            // every item for the location, sorted by description.
            var filteredList = (!String.IsNullOrEmpty(searchStringUppered)) ?
                _model.InventoryItemsForLocation.Where(inventoryItem => inventoryItem.Description.ToUpper().Contains(searchStringUppered) || inventoryItem.Code.ToUpper().Contains(searchStringUppered)).OrderBy(inventoryItem => inventoryItem.Description)
                : _model.InventoryItemsForLocation.OrderBy(inventoryItem => inventoryItem.Description);

            // A new collection is assigned rather than the old one being changed, so bindings see
            // a replaced results list.
            _model.InventoryItemsSearchResults = new System.Collections.ObjectModel.ObservableCollection<GalrotiaMobileWorkOrderService.InventoryItem>(filteredList);
        }

        private async void inventoryItemsSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchInventoryItems(e.NewTextValue);
        }

        private async void inventoryItemsSearchResultsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing a non-empty text raises `TextChanged`, which resets the results to the full
            // sorted list for the next search.
            inventoryItemsSearchBar.Text = "";
            // The tapped row is the `InventoryItem` chosen for submission.
            _model.InventoryItem = (GalrotiaMobileWorkOrderService.InventoryItem)e.Item;
            normalStackLayout.IsVisible = true;
            inventoryItemsSearchStackLayout.IsVisible = false;
            inventoryItemsSearchBar.Unfocus();
        }

        private async void inventoryItemsSearchCancel_Tapped(object sender, EventArgs e)
        {
            // Same reset as selecting a result, but the current `InventoryItem` is left unchanged.
            inventoryItemsSearchBar.Text = "";
            normalStackLayout.IsVisible = true;
            inventoryItemsSearchStackLayout.IsVisible = false;
            inventoryItemsSearchBar.Unfocus();
        }
    }
}
