/*
 * Builds the cards that show a task's daily inventory entries, one card per location, and manages
 * their edit mode and the deleting and editing of entries. A tap on a card rebuilds it through
 * PopulateInventoryCard in the opposite mode and writes it back at the same position in
 * inventoryEntriesStackLayout. That position is also used as the index into
 * _model.DailyInventoryEntriesForLocationForTask, so card order and model order must match.
 * Turning a card's edit mode on first turns off the first card found in edit mode, so normally
 * only one card is editable at a time. In edit mode each entry row is a SwipeView: tapping the row
 * opens AddInventoryPage, and tapping the revealed delete area removes the entry on the server and
 * then locally.
 */
using System;
using FieldSheet.Models;
using FieldSheet.Services;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using InventoryEntry = FieldSheet.Models.WorkOrderDeep.InventoryEntry;
using SwipeView = Ixrolia.Xamarin.CustomControls.SwipeView;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        /// <summary>
        /// Always returns a new frame and never changes an existing one; callers place it into the
        /// stack layout themselves. The frame's own tap recognizer carries the mode opposite to
        /// editMode, so each tap on the card toggles it.
        /// </summary>
        private CustomFrame PopulateInventoryCard(DailyInventoryEntriesForLocation dailyInventoryEntriesForLocation, CustomFrame.EditModeEnum editMode)
        {
            // The child count is read when the card is built, so only a card built while the stack
            // is still empty gets the 2-unit top margin.
            var topMargin = (inventoryEntriesStackLayout.Children.Count == 0) ? 2 : 0;

            var inventoryCard = new CustomFrame() { HasShadow = true, Margin = new Thickness(10, topMargin, 15, 5), Padding = new Thickness(10, 10, 10, 10),
                HorizontalOptions = new LayoutOptions() {Alignment = LayoutAlignment.Fill, Expands = true}};

            var cardStackLayout = new StackLayout() {Spacing = 0, Orientation = StackOrientation.Vertical, 
                VerticalOptions = new LayoutOptions() {Alignment = LayoutAlignment.Fill, Expands = true}};

            // Counts rows so the date label is placed only with the first entry of the card.
            int inventoryRowCounter = 0;
            foreach (var inventoryEntry in dailyInventoryEntriesForLocation.InventoryEntries)
            {
                // "F2" always shows two decimals, for example 3 becomes "3.00" and 2.5 becomes
                // "2.50", using the current culture's decimal separator.
                var quantityLabel = new Label() { Text = inventoryEntry.Quantity.ToString("F2"), HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Start, Expands = true}, LineBreakMode = LineBreakMode.NoWrap, Style = (Style)Application.Current.Resources["IxroliaListText"] };
                var inventoryDescriptionLabel = new Label() { Text = inventoryEntry.Description, HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Start, Expands = true}, Style = (Style)Application.Current.Resources["IxroliaListText"] };
                // DateTime.MinValue is treated as no date and shown as an empty label.
                var dateLabel = new Label() { Text = (inventoryEntry.Date == DateTime.MinValue) ? "" : inventoryEntry.Date.ToString("MM/dd/yyyy"), HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.End}, Style = (Style)Application.Current.Resources["IxroliaListBoldText"] };

                // Edit mode puts the date on its own line above the first row, puts a divider
                // above every row, and wraps each row in a swipe view. Read-only mode uses plain
                // grids instead.
                if (editMode == CustomFrame.EditModeEnum.Enabled)
                {
                    if (inventoryRowCounter == 0)
                    {
                        cardStackLayout.Children.Add(dateLabel);
                    }
                    cardStackLayout.Children.Add(new BoxView() {HorizontalOptions = new LayoutOptions() {Alignment = LayoutAlignment.Fill, Expands = true}, Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"] });

                    // Only two columns here, quantity at 15% and description at 85%. There is no
                    // date column because the date was already placed above the first row.
                    var editEntryContentGrid = new Grid() { HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Fill, Expands = true }, VerticalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Fill, Expands = true },
                        RowDefinitions = new RowDefinitionCollection()
                        {
                            new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto)}
                        },
                        ColumnDefinitions = new ColumnDefinitionCollection()
                        {
                            new ColumnDefinition() { Width = new GridLength(.15, GridUnitType.Star) },
                            new ColumnDefinition() { Width = new GridLength(.85, GridUnitType.Star) }
                        },
                        BackgroundColor = Color.FromHex(UIUtilities.SwipeDeleteMovableBackgroundColor)
                    };

                    editEntryContentGrid.Children.Add(quantityLabel, 0, 1, 0, 1);

                    // Truncating keeps the description on one line so it fits the 50-unit swipe
                    // row.
                    inventoryDescriptionLabel.LineBreakMode = LineBreakMode.TailTruncation;
                    editEntryContentGrid.Children.Add(inventoryDescriptionLabel, 1, 2, 0, 1);

                    // The entry travels as CommandParameter and is read back from
                    // TappedEventArgs.Parameter by the tap handlers.
                    var editEntryTapGestureRecognizer = new TapGestureRecognizer() { CommandParameter = inventoryEntry };
                    editEntryTapGestureRecognizer.Tapped += EditInventoryTapGestureRecognizer_Tapped;
                    editEntryContentGrid.GestureRecognizers.Add(editEntryTapGestureRecognizer);
                    
                    var deleteEntryTapGestureRecognizer = new TapGestureRecognizer() { CommandParameter = inventoryEntry };
                    deleteEntryTapGestureRecognizer.Tapped += DeleteInventoryTapGestureRecognizer_Tapped;
                    var deleteEntryStackLayout = CreateDeleteStackLayout();
                    deleteEntryStackLayout.GestureRecognizers.Add(deleteEntryTapGestureRecognizer);

                    // The grid is the visible content and the delete layout is what a swipe
                    // uncovers. EditInventoryTapGestureRecognizer_Tapped relies on this SwipeView
                    // being the grid's Parent.
                    var swipeView = new SwipeView(editEntryContentGrid, deleteEntryStackLayout) { HeightRequest = 50 };
                    cardStackLayout.Children.Add(swipeView);
                }
                else
                {
                    // Read-only rows split the width 15/53/32 across quantity, description and
                    // date.
                    var inventoryContentGrid = new Grid() { HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Fill, Expands = true }, VerticalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Fill, Expands = true },
                        RowDefinitions = new RowDefinitionCollection()
                        {
                            new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto)}
                        },
                        ColumnDefinitions = new ColumnDefinitionCollection()
                        {
                            new ColumnDefinition() { Width = new GridLength(.15, GridUnitType.Star) },
                            new ColumnDefinition() { Width = new GridLength(.53, GridUnitType.Star) },
                            new ColumnDefinition() { Width = new GridLength(.32, GridUnitType.Star) }
                        },
                    };

                    inventoryContentGrid.Children.Add(quantityLabel, 0, 1, 0, 1);
                    inventoryContentGrid.Children.Add(inventoryDescriptionLabel, 1, 2, 0, 1);

                    // show the date on the first row of the card only
                    if (inventoryRowCounter == 0)
                    {
                        inventoryContentGrid.Children.Add(dateLabel, 2, 3, 0, 1);
                    }

                    cardStackLayout.Children.Add(inventoryContentGrid);
                }
                inventoryRowCounter++;
            }
            
            // Closing divider, so in edit mode the last row also has a divider below it.
            if (editMode == CustomFrame.EditModeEnum.Enabled)
            {
                cardStackLayout.Children.Add(new BoxView() {HorizontalOptions = new LayoutOptions() {Alignment = LayoutAlignment.Fill, Expands = true}, Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"] });
            }
            
            var locationDescriptionLabel = new Label() { Text = dailyInventoryEntriesForLocation.LocationDescription, 
                HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Start},
                Style = (Style)Application.Current.Resources["IxroliaListText"]
            };

            cardStackLayout.Children.Add(locationDescriptionLabel);

            inventoryCard.Content = cardStackLayout;

            // The mode is stored on the frame so EnableInventoryCardEditMode and
            // DisableAllInventoryCardsEditMode can read it later.
            inventoryCard.EditMode = editMode;
            var editModeTapGestureRecognizer = new TapGestureRecognizer();
            editModeTapGestureRecognizer.Tapped += EnableInventoryCardEditMode;
            
            // For example, a disabled card's tap asks for Enabled, and an enabled card's tap asks
            // for Disabled.
            if (editMode == CustomFrame.EditModeEnum.Disabled)
            {
                editModeTapGestureRecognizer.CommandParameter = CustomFrame.EditModeEnum.Enabled;
            }
            else
            {
                editModeTapGestureRecognizer.CommandParameter = CustomFrame.EditModeEnum.Disabled;
            }

            inventoryCard.GestureRecognizers.Add(editModeTapGestureRecognizer);

            return inventoryCard;
        }

        /// <summary>
        /// Ignores the tap unless the selected tab allows add or edit and the edit-and-delete
        /// service is available.
        /// </summary>
        private void EnableInventoryCardEditMode(object sender, EventArgs e)
        {
            if (!_model.IsAddOrEditEnabledForSelectedTab || !_model.IsEditAndDeleteDetailsServiceAvailable)
            {
                return;
            }

            var customFrame = sender as CustomFrame;
            var eventArgs = e as TappedEventArgs;
            CustomFrame.EditModeEnum editMode = (CustomFrame.EditModeEnum)eventArgs.Parameter;

            // Nothing to do when the card is already in the requested mode.
            if (customFrame.EditMode == editMode)
            {
                return;
            }

            int index = -1;
            int count = 0;

            // Finds the tapped card's position. The loop casts every child to CustomFrame, so the
            // stack must hold only cards.
            foreach (CustomFrame customFrameLoop in inventoryEntriesStackLayout.Children)
            {
                if (customFrameLoop == customFrame)
                {
                    index = count;
                    break;
                }

                count++;
            }

            // The index is found before this call. That is still valid afterwards because the
            // other card is replaced through the indexer, which neither inserts nor removes
            // children.
            if (editMode == CustomFrame.EditModeEnum.Enabled)
            {
                DisableAllInventoryCardsEditMode();
            }

            if (index != -1)
            {
                // Uses the same index for the model list, so the rebuilt card shows that
                // location's current entries.
                inventoryEntriesStackLayout.Children[index] = PopulateInventoryCard(_model.DailyInventoryEntriesForLocationForTask[index], editMode);
            }
        }

        /// <summary>
        /// Stops at the first card in edit mode and rebuilds only that one as disabled.
        /// </summary>
        private void DisableAllInventoryCardsEditMode()
        {
            int index = -1;
            int count = 0;

            foreach (CustomFrame customFrameLoop in inventoryEntriesStackLayout.Children)
            {
                if (customFrameLoop.EditMode == CustomFrame.EditModeEnum.Enabled)
                {
                    index = count;
                    break;
                }

                count++;
            }

            if (index != -1)
            {
                inventoryEntriesStackLayout.Children[index] = PopulateInventoryCard(_model.DailyInventoryEntriesForLocationForTask[index], CustomFrame.EditModeEnum.Disabled);
            }
        }

        /// <summary>
        /// Server deletion comes first. The local database, the task's list and both refreshes run
        /// only after the server returns an empty response. A non-blank response string is treated
        /// as an error message.
        /// </summary>
        private async void DeleteInventoryTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _model.ShowActivityIndicator = true;

            var eventArgs = e as TappedEventArgs;
            InventoryEntry inventoryEntry = (InventoryEntry)eventArgs.Parameter;

            // Make sure we're logged in and online
            var ok = await LoggedInAndOnline(60);

            if (ok)
            {
                string errorMessage = "";

                try
                {
                    var responseString = await WorkOrderProvider.DeleteDetail(inventoryEntry.GalrotiaId);
                    errorMessage = responseString;
                }
                catch (Exception exception)
                {
                    // A thrown exception is turned into a message and reported in the same way as
                    // an error response.
                    errorMessage = Formatters.FormatExceptionTree(exception);
                }

                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    // For example, a server reply "Not found" produces "Error deleting inventory
                    // entry", a newline, "Server response:", a newline, then "Not found".
                    var message = "Error deleting inventory entry";

                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        message = $"{message}\nServer response:\n{errorMessage}";
                    }

                    // The indicator is cleared before the alert, so it does not stay on while the
                    // user reads it.
                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", message, "OK");
                    return;
                }

                // Deletes in order: database row, the entry in its task's in-memory list, then the
                // model refresh before the page-level refresh.
                DbManager.DeleteInventoryEntry(inventoryEntry);
                inventoryEntry.Task.InventoryEntries.Remove(inventoryEntry);
                _model.PopulateInventoryEntries();
                PopulateInventoryEntries();
            }
            else
            {
                // The alert appears only when a session exists, whether logged in or deferred
                // offline login. In any other case the login check is relied on to have already
                // dealt with the user. The activity indicator is cleared either way.
                _model.ShowActivityIndicator = false;
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    await DisplayAlert("", "Inventory deletion only supported when online and logged in", "OK");
                }
                return;
            }

            // Reached only after a successful delete, since both failure paths return early.
            _model.ShowActivityIndicator = false;
        }

        /// <summary>
        /// Opens the editor for the tapped entry, using AddOrEditInventoryCallback to learn the
        /// outcome.
        /// </summary>
        private async void EditInventoryTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var tappedGrid = sender as Grid;
            var swipeView = tappedGrid.Parent as SwipeView;
            // A tap that ends a swipe would otherwise also open the editor.
            if (swipeView.IsSwipeInProgress)
            { 
                return;
            }

            _model.ShowActivityIndicator = true;

            var eventArgs = e as TappedEventArgs;
            InventoryEntry inventoryEntry = (InventoryEntry)eventArgs.Parameter;
            // TaskIndex is a string, so int.Parse throws if it is not numeric. PushAsync completes
            // once the page is shown, not when it closes, so the indicator is cleared right after
            // navigation.
            await Navigation.PushAsync(new AddInventoryPage(inventoryEntry, _model.WorkOrder.Tasks[int.Parse(_model.TaskIndex)], wasInventoryAdded => AddOrEditInventoryCallback(wasInventoryAdded)));

            WriteDiagnosticMessage($"EditInventoryTapGestureRecognizer_Tapped(): done");

            _model.ShowActivityIndicator = false;
        }

        /// <summary>
        /// Rebuilds every supply card from the model, all in read-only mode. The stack is shown
        /// once a card is added. With no vendors, its visibility is left as it was.
        /// </summary>
        private void PopulateSupplyEntries()
        {
            supplyEntriesStackLayout.Children.Clear();
            foreach(var dailySupplyEntriesForVendor in _model.DailySupplyEntriesForVendorForTask)
            {
                var supplyCard = PopulateSupplyCard(dailySupplyEntriesForVendor, CustomFrame.EditModeEnum.Disabled);
                supplyEntriesStackLayout.Children.Add(supplyCard);

                if (!supplyEntriesStackLayout.IsVisible)
                {
                    supplyEntriesStackLayout.IsVisible = true;
                }
            }
        }
    }
}
