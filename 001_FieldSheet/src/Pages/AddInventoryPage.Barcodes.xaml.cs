/*
 * Records a new Inventory entry from a form. Once page access is ready, it fills the location
 * picker, builds the list of active inventory items, and then takes one of two paths. Items passed
 * to the constructor are preselected directly or wired to barcode scans. With no items passed, a
 * search bar is attached to the list instead. A matched barcode builds an Inventory that passes
 * through a hypothetical-save difference check before Submit saves it, raises NewInventoryAdded
 * and closes the modal page.
 */
using FieldSheet.DataSolution;
using FieldSheet.Models;
using FieldSheet.Utilities;
using Plugin.InputKit.Shared.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.FormHelpers;
using Ixrolia.Xamarin.FormHelpers.ChildForm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddInventoryPage : BasePage
    {
        /// <summary>
        /// Active inventory items, newest first, excluding any passed item by Pkey.
        /// AddToBarcodeList falls back to this list when no items were passed.
        /// </summary>
        private List<InventoryItem> availableInventoryList { get; set; }
        /// <summary>
        /// Only locations whose TrackInventory is true, shown in locationPicker by Description with
        /// no blank entry.
        /// </summary>
        private List<Location> availableLocationList { get; set; }

        /// <summary>
        /// Passed in Inventory Items
        /// </summary>
        private List<InventoryItem> passedInventoryItems { get; set; } = new List<InventoryItem>();

        /// <summary>
        /// Invoked by Submit only after a successful save, before the modal page is popped.
        /// </summary>
        public Action<Inventory> NewInventoryAdded { get; set; }

        /// <summary>
        /// Its type, not an instance, is handed to the quantity entry's CustomEntryBehavior;
        /// nothing in this class sets these properties.
        /// </summary>
        private class QuantityConstraint
        {
            public int MinValue { get; set; }
            public int MaxValue { get; set; }
            public bool PermitZeroException { get; set; }
        }

        /// <summary>
        /// With no passed items, the ready handler takes the search-bar path and leaves the item
        /// picker enabled.
        /// </summary>
        public AddInventoryPage() : base(PageSource.AddInventoryPage, Utilities.Mode.Light, Utilities.PageAccess.Internet | Utilities.PageAccess.Database | Utilities.PageAccess.NovaApi | Utilities.PageAccess.SecuredNovaApi, RequiredPageFeatures.Form)
        {
            InitializeComponent();

            InitializeMainForm();
        }

        /// <summary>
        /// The list is assigned after InitializeMainForm, which only stores the PageAccessReady
        /// delegate; the delegate reads passedInventoryItems when it runs. Calling with no
        /// arguments gives an empty list, which behaves like the parameterless constructor.
        /// </summary>
        public AddInventoryPage(params InventoryItem[] inventoryItems) : base(PageSource.AddInventoryPage, Utilities.Mode.Light, Utilities.PageAccess.Internet | Utilities.PageAccess.Database | Utilities.PageAccess.NovaApi | Utilities.PageAccess.SecuredNovaApi, RequiredPageFeatures.Form)
        {
            InitializeComponent();

            InitializeMainForm();

            passedInventoryItems = inventoryItems.ToList();
        }

        /// <summary>
        /// Each cell shows Code at the left and Quantity at the right of a header row, with
        /// Description indented 20 units beneath. Bindings are by property-name strings, so renamed
        /// properties show blank text rather than failing.
        /// </summary>
        private DataTemplate CreateInventoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                Label codeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                codeLabel.SetBinding(Label.TextProperty, "Code");
                codeLabel.SetDynamicResource(VisualElement.StyleProperty, "IxroliaListLesserText");

                Label quantityValueLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                quantityValueLabel.SetBinding(Label.TextProperty, "Quantity");
                quantityValueLabel.SetDynamicResource(VisualElement.StyleProperty, "IxroliaListLesserText");

                StackLayout headerStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                headerStackLayout.Children.Add(codeLabel);
                headerStackLayout.Children.Add(quantityValueLabel);

                Label descriptionLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "IxroliaListText");

                StackLayout descriptionStackLayout = new StackLayout
                {
                    Margin = new Thickness(20, 0, 0, 0)
                };
                descriptionStackLayout.Children.Add(descriptionLabel);

                StackLayout cellStackLayout = new StackLayout
                {
                    Spacing = 0
                };
                cellStackLayout.Children.Add(headerStackLayout);
                cellStackLayout.Children.Add(descriptionStackLayout);

                return new ViewCell { View = cellStackLayout };
            });
        }

        private void InitializeMainForm()
        {
            // Everything that reads the database or configuration waits for this callback, so the
            // form stays unpopulated until page access is ready.
            PageAccessReady = () =>
            {
                //Populate Available Locations List
                availableLocationList = new DS_Location().Locations.Where(l => l.TrackInventory == true).ToList();
                locationPicker.SetItems(availableLocationList, l => l.Description, null, includeBlank: false);

                // Clears the quantity and enables Submit on every selection. The on-hand count
                // appears only for items whose display option is Clipped; a null item formats to
                // an empty string.
                Action<bool, InventoryItem> setQuantityFunction = (bool needsQuantity, InventoryItem selectedItem) =>
                {
                    //Reset Quantity
                    quantityEntry.Text = "";

                    //Enable Button
                    submitButton.IsEnabled = true;

                    if (needsQuantity)
                    {
                        quantityLabel.IsVisible = true;
                        quantityEntry.IsVisible = true;

                        inventoryItemQuantityOnHandLabel.IsVisible = selectedItem?.InventoryDisplayOption == InventoryItemDisplayOption.Clipped;
                        inventoryItemQuantityOnHandLabel.Text = string.Format("{0:n0}", selectedItem?.QuantityOnHand);
                    }
                    else
                    {
                        quantityLabel.IsVisible = false;
                        quantityEntry.IsVisible = false;
                        inventoryItemQuantityOnHandLabel.IsVisible = false;
                    }
                };

                //Populate Available Inventory List
                bool hasPassedItems = passedInventoryItems.Count > 0;
                // Passed items are excluded by Pkey. For example, if an item with Pkey 7 was
                // passed, the item with Pkey 7 is left out of this list. When nothing was passed,
                // hasPassedItems is false and the Pkey test is skipped.
                availableInventoryList = BL2.GetInventoryItems().Where(i => i.IsActive == true && (!hasPassedItems || passedInventoryItems.Where(p => p.Pkey == i.Pkey).Count() == 0)).OrderByDescending(i => i.DateCreated).ToList();

                // Each passed item is handled in turn, so with several passed items the quantity
                // settings of the last one remain on screen.
                foreach (InventoryItem item in passedInventoryItems)
                {
                    Action selectPassedItem = () =>
                    {
                        inventoryItemPseudoPickerLabel.Text = item.Description;
                        inventoryItemPseudoPickerLabel.SelectedObject = item;
                        inventoryItemPseudoPickerLabel.HasUnsavedChanges = false;
                        inventoryItemPseudoPickerLabel.IsEnabled = true;
                    };

                    if (item.CanBeBarcoded)
                        this.barcodeScanStackLayout.AddDefaultBarcodeScan(taskResultText => AddToBarcodeList(BarcodeUtil.HandleBarcodeText(taskResultText), newValue => selectPassedItem()), this);
                    else
                        selectPassedItem();

                    // Runs at setup for every passed item, whether it is barcoded or selected
                    // immediately.
                    setQuantityFunction(item.DisplayQuantity, item);
                }

                if (passedInventoryItems.Count == 0)
                {
                    // The stored setting is changed, not only this page's view. For example,
                    // Clipped with 3 active items becomes Unlimited for later reads of the
                    // configuration.
                    if (new DS_Configuration().Config_InventoryDisplayOption == InventoryItemDisplayOption.Clipped && this.availableInventoryList.Count < 5)
                        new DS_Configuration().Config_InventoryDisplayOption = InventoryItemDisplayOption.Unlimited;

                    SearchBarHelper searchBarHelper = new SearchBarHelper
                    {
                        RetrievingView = retrievingInventoryStackLayout,
                        ResultView = inventoryItemsSearchResultsListView,
                        ResultLabel = inventoryItemsSearchResultsNoRowsLabel
                    };
                    // Taps on anything other than an InventoryItem are ignored. A tapped item
                    // fills the picker label and resets the quantity controls.
                    searchBarHelper.ExcuteSearchBar(inventoryItemsSearchBar, availableInventoryList, (object sender, ItemTappedEventArgs e) =>
                    {
                        if (!(e.Item is InventoryItem selectedInventoryItem))
                            return;

                        inventoryItemPseudoPickerLabel.Text = selectedInventoryItem.Description;
                        inventoryItemPseudoPickerLabel.SelectedObject = selectedInventoryItem;
                        inventoryItemPseudoPickerLabel.HasUnsavedChanges = false;

                        setQuantityFunction(selectedInventoryItem.DisplayQuantity, selectedInventoryItem);
                    });
                }

                // Non-barcoded passed items were already selected above, so they end up disabled.
                // A later scan runs selectPassedItem, which re-enables the label.
                if (passedInventoryItems.Count > 0) inventoryItemPseudoPickerLabel.IsEnabled = false;

                //Quantity Entry
                quantityEntry.AddCustomBehavior(new CustomEntryBehavior(typeof(QuantityConstraint), getKeyboardType: () => KeyboardType.Numeric) { PermitCustomCharacters = new[] { '-' } });
            };
        }

        private void AddToBarcodeList(string barcode, Action<Inventory> newInventory)
        {
            // Barcodes are matched only against the passed items when there are any, otherwise
            // against the whole available list.
            List<InventoryItem> allInventoryItems = passedInventoryItems.Count > 0 ? passedInventoryItems : availableInventoryList;
            // An empty barcode gets a fixed placeholder only when a barcodable item of type "qr"
            // exists among the candidates; otherwise it stays empty and reaches the exception
            // below.
            if (StringH.IsNull(barcode))
            {
                //Is there an available QR Barcode Item?
                InventoryItem qrBarcodeItem = allInventoryItems.Where(i => i.InventoryTypeCode.ToLower().Equals("qr") && i.CanBeBarcoded).FirstOrDefault();

                if (qrBarcodeItem != null)
                {
                    barcode = "--TODO--Untracked QR Code--TODO--";
                }
            }

            if (!StringH.IsNull(barcode))
            {
                // The match uses exact, case-sensitive string equality, and only the first
                // matching candidate is used.
                if (allInventoryItems.Where(i => i.Barcode == barcode).FirstOrDefault() is InventoryItem matchedInventoryItem)
                {
                    inventoryItemPseudoPickerLabel.Text = matchedInventoryItem.Description;
                    inventoryItemPseudoPickerLabel.SelectedObject = matchedInventoryItem;
                    inventoryItemPseudoPickerLabel.HasUnsavedChanges = false;

                    // Each scan records a quantity of 1. Location, assignment date and notes
                    // become null when unset or invalid, and coordinates default to 0.0 without a
                    // device location.
                    Inventory newInventory_trackedByBarcode = new Inventory()
                    {
                        InventoryTypePkey = matchedInventoryItem.InventoryTypePkey,
                        Barcode = matchedInventoryItem.Barcode,
                        Quantity = 1,
                        DocumentPkey = null,
                        LocationPkey = locationPicker.SelectedItemB<Location>()?.Pkey,
                        AssignmentDate = assignmentDatePicker.HasBeenSet ? assignmentDatePicker.Date : (DateTime?)null,
                        Latitude = TMDevice.Location?.Latitude ?? 0.0,
                        Longitude = TMDevice.Location?.Longitude ?? 0.0,
                        Notes = !CommentEditorLengthValidator.IsValid ? null : StringH.NullCheckTrim(CommentEditor.Text)
                    };

                    // A hypothetical save that returns no Inventory passes null to the check. If
                    // the check's result has any entries, the first non-null error message is
                    // thrown and routed to ProcessError; otherwise the callback runs before
                    // Submit.
                    base.ProceedIf_DifferenceCheckPasses(BL2.HypotheticalSave_Inventory(newInventory_trackedByBarcode) is Inventory hypotheticalInventory_trackedByBarcode ? new Inventory[] { hypotheticalInventory_trackedByBarcode } : null, hypotheticalResult => true, hypotheticalResult => { if (hypotheticalResult.Any()) { throw new InvalidOperationException(hypotheticalResult.Select(ia => ia.TryGenerateErrorMessage()).FirstOrDefault(s => StringH.NotNull(s))); } else { newInventory(newInventory_trackedByBarcode); Submit(newInventory_trackedByBarcode); } }, error => App.CurrentPage.ProcessError(error));

                    // Submit runs only once the difference check passes, so the save waits for
                    // that check's outcome.
                    return;
                }
            }

            // Given to manual entry as the failure handler, so an unmatched barcode ends in an
            // exception naming that barcode.
            Action<string> noMatch = _ => throw new Exception($"There is no (available) Inventory Item associated with Barcode '{barcode}'");

            // Reached when the barcode stays empty or matches no candidate; the empty case stops
            // here, before manual entry.
            if (StringH.IsNull(barcode))
                throw new InvalidOperationException("A Barcode could not be created or found.");

            // A non-empty barcode that matched nothing is passed to manual entry, with noMatch
            // handling failure.
            new BarcodeHelper(Navigation).EnterManually(barcode, noMatch);
        }

        /// <summary>
        /// Calling this writes to storage. Listeners hear of the entry only when Save returns true;
        /// on failure the page stays open and an alert is shown.
        /// </summary>
        private void Submit(Inventory inventory)
        {
            if (inventory.Save())
            {
                this.NewInventoryAdded?.Invoke(inventory);
                // Closes the modal page without animation; the pop is started but not awaited.
                Navigation.PopModalAsync(false);
            }
            else
            {
                DisplayAlert(AppConstants.DataErrorText, "Unable to save Inventory.", AppConstants.OkText);
                return;
            }
        }

        /// <summary>
        /// Mirrors NavigationHasBeenRepaired, so the base page's handling of this override follows
        /// that flag.
        /// </summary>
        public override bool suppressNavigationWhenPopped { get => NavigationHasBeenRepaired; }
    }
}
