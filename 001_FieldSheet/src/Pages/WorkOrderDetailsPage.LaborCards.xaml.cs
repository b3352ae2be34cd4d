/*
 * Builds and manages the labor cards on the work order details page, with one CustomFrame per
 * DailyLaborEntries, and rebuilds the equipment card list. PopulateLaborCard creates a card in
 * either read-only or edit mode. A tap on a card reaches EnableLaborCardEditMode, which swaps that
 * card for a newly built one in the requested mode after first rebuilding any other edited card as
 * disabled, so only one card is edited at a time. The swap depends on child i of
 * laborEntriesStackLayout matching _model.DailyLaborEntriesForTask[i]. In edit mode each entry row
 * can be tapped to open AddLaborPage or swiped to delete, and a delete reloads the model and the
 * labor list.
 */
using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Xamarin.Forms;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.ViewModels;
using Ixrolia.Xamarin;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SwipeView = Ixrolia.Xamarin.CustomControls.SwipeView;

namespace FieldSheet.Pages {
    public partial class WorkOrderDetailsPage : BasePage {
        /// <summary>
        /// Builds the card as a header row showing weekday, date and total hours, followed by one
        /// row per labor entry. Edit mode adds dividers, and each row sits in a SwipeView with a
        /// delete panel. The frame's own tap recognizer carries the opposite mode, so every tap
        /// asks to toggle.
        /// </summary>
        private CustomFrame PopulateLaborCard(DailyLaborEntries dailyLaborEntries, CustomFrame.EditModeEnum editMode) {
            const double topMarginEditMode = 2;
            // The 2-unit top margin depends on Count when the card is built, so only a card added
            // to an empty stack gets it. A card rebuilt later to replace an existing child gets 0,
            // even at index 0.
            int topMargin = laborEntriesStackLayout.Children.Count == 0 ? (int)topMarginEditMode : 0;

            CustomFrame customFrame = new CustomFrame { HasShadow = true, Margin = new Thickness(10, topMargin, 15, 5), 
                Padding = new Thickness(10, 10, 10, 10), HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true) };
            StackLayout stackLayout = new StackLayout {
                Spacing = 0, Orientation = StackOrientation.Vertical,
                VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true)
            };
            // The star widths are proportional shares that sum to 1.0. On 300 units of width this
            // gives roughly 96, 150 and 54.
            Grid laborHeaderGrid = new Grid {
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(.32, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.18, GridUnitType.Star) }
                }
            };
            // DateTime.MinValue is treated as "no date" and leaves both date labels blank. "dddd"
            // gives the full weekday name in the current culture.
            Label dateDayOfWeekLabel = new Label {
                Text = (dailyLaborEntries.Date == DateTime.MinValue) ? "" : dailyLaborEntries.Date.ToString("dddd"),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                Style = (Style)Application.Current.Resources["IxroliaListBoldText"]
            };
            // The arguments are left, right, top, bottom, so this occupies column 0 of row 0 only.
            // The other header labels use columns 1 and 2.
            laborHeaderGrid.Children.Add(dateDayOfWeekLabel, 0, 1, 0, 1);
            Label dateLabel = new Label {
                Text = (dailyLaborEntries.Date == DateTime.MinValue) ? "" : dailyLaborEntries.Date.ToString("MM/dd/yyyy"),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                Style = (Style)Application.Current.Resources["IxroliaListBoldText"]
            };
            laborHeaderGrid.Children.Add(dateLabel, 1, 2, 0, 1);
            // "F2" always shows two decimals, so 7.5 hours displays as "7.50", with the current
            // culture's decimal separator.
            Label totalHoursLabel = new Label {
                Text = dailyLaborEntries.TotalHours.ToString("F2"),
                HorizontalOptions = new LayoutOptions(LayoutAlignment.End, false),
                Style = (Style)Application.Current.Resources["IxroliaListBoldText"]
            };
            laborHeaderGrid.Children.Add(totalHoursLabel, 2, 3, 0, 1);
            stackLayout.Children.Add(laborHeaderGrid);
            // Both branches show the same name and quantity labels. Only the edit branch adds
            // dividers, tap and swipe handling, and a fixed height.
            foreach (var laborEntry in dailyLaborEntries.LaborEntries) {
                if (editMode == CustomFrame.EditModeEnum.Enabled) {
                    // Each edit-mode row gets a divider above it, and one more is added after the
                    // loop. So n entries produce n + 1 dividers.
                    BoxView dividerLine = new BoxView {
                        HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                        Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"]
                    };
                    stackLayout.Children.Add(dividerLine);
                    Grid laborGrid = new Grid {
                        HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                        VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) }
                        },
                        ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength(.85, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) }
                        },
                        BackgroundColor = Color.FromHex(UIUtilities.SwipeDeleteMovableBackgroundColor)
                    };
                    Label employeeNameLabel = new Label {
                        Text = laborEntry.EmployeeFullName,
                        HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true),
                        Style = (Style)Application.Current.Resources["IxroliaListText"]
                    };
                    laborGrid.Children.Add(employeeNameLabel, 0, 1, 0, 1);
                    Label quantityLabel = new Label {
                        Text = laborEntry.Quantity.ToString("F2"),
                        HorizontalOptions = new LayoutOptions(LayoutAlignment.End, false),
                        LineBreakMode = LineBreakMode.NoWrap,
                        Style = (Style)Application.Current.Resources["IxroliaListText"]
                    };
                    laborGrid.Children.Add(quantityLabel, 1, 2, 0, 1);
                    // The LaborEntry travels as CommandParameter and is read back from
                    // TappedEventArgs.Parameter in EditLaborTapGestureRecognizer_Tapped.
                    var editLaborTapGestureRecognizer = new TapGestureRecognizer();
                    editLaborTapGestureRecognizer.CommandParameter = laborEntry;
                    editLaborTapGestureRecognizer.Tapped += EditLaborTapGestureRecognizer_Tapped;
                    laborGrid.GestureRecognizers.Add(editLaborTapGestureRecognizer);
                    var deleteStackLayout = CreateDeleteStackLayout();
                    // The delete panel gets its own recognizer carrying the same entry. The
                    // handler can then act on that entry without searching the list.
                    var deleteLaborTapGestureRecognizer = new TapGestureRecognizer();
                    deleteLaborTapGestureRecognizer.CommandParameter = laborEntry;
                    deleteLaborTapGestureRecognizer.Tapped += DeleteLaborTapGestureRecognizer_Tapped;
                    deleteStackLayout.GestureRecognizers.Add(deleteLaborTapGestureRecognizer);
                    // Swipe rows have a fixed 50-unit height, while read-only rows size to their
                    // content.
                    SwipeView swipeView = new SwipeView(laborGrid, deleteStackLayout) {
                        HeightRequest = 50
                    };
                    stackLayout.Children.Add(swipeView);
                }
                else {
                    Grid laborGrid = new Grid {
                        HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                        VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) }
                        },
                        ColumnDefinitions = {
                            new ColumnDefinition { Width = new GridLength(.85, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) }
                        }
                    };
                    Label employeeNameLabel = new Label {
                        Text = laborEntry.EmployeeFullName,
                        HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true),
                        Style = (Style)Application.Current.Resources["IxroliaListText"]
                    };
                    laborGrid.Children.Add(employeeNameLabel, 0, 1, 0, 1);
                    Label quantityLabel = new Label {
                        Text = laborEntry.Quantity.ToString("F2"),
                        HorizontalOptions = new LayoutOptions(LayoutAlignment.End, false),
                        LineBreakMode = LineBreakMode.NoWrap,
                        Style = (Style)Application.Current.Resources["IxroliaListText"]
                    };
                    laborGrid.Children.Add(quantityLabel, 1, 2, 0, 1);
                    stackLayout.Children.Add(laborGrid);
                }
            }
            if (editMode == CustomFrame.EditModeEnum.Enabled) {
                //This line will be a divider line at the bottom when a 'CustomFrame' is in edit mode
                BoxView dividerLine = new BoxView {
                    HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                    Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"]
                };
                stackLayout.Children.Add(dividerLine);
            }
            customFrame.Content = stackLayout;
            // The mode stored on the frame is what EnableLaborCardEditMode and
            // DisableAllLaborCardsEditMode read to decide whether a card must be rebuilt.
            customFrame.EditMode = editMode;
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += EnableLaborCardEditMode;
            if (editMode == CustomFrame.EditModeEnum.Disabled) {
                tapGestureRecognizer.CommandParameter = CustomFrame.EditModeEnum.Enabled;
            }
            else {
                tapGestureRecognizer.CommandParameter = CustomFrame.EditModeEnum.Disabled;
            }
            customFrame.GestureRecognizers.Add(tapGestureRecognizer);
            return customFrame;
        }

        /// <summary>
        /// Ignores the request if the material/equipment/labor details are not editable/deletable for the current tab 
        /// since there will nothing to edit/delete with this frame. Will disable edit mode for the other frame when 
        /// the provided frame is being enabled for edit mode since it is assumed only one can be in edit mode at a time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnableLaborCardEditMode(object sender, EventArgs e) {
            // Taps are ignored when the selected tab allows no add/edit, or when the edit/delete
            // details service is unavailable. The card then stays in its current mode.
            if (!_model.IsAddOrEditEnabledForSelectedTab || !_model.IsEditAndDeleteDetailsServiceAvailable) {
                return;
            }
            //Determine which frame in the stack layout was tapped
            CustomFrame customFrame = sender as CustomFrame;
            // Both casts rely on the recognizer built in PopulateLaborCard, whose parameter is
            // always an EditModeEnum.
            TappedEventArgs tappedEventArgs = (TappedEventArgs) e;
            CustomFrame.EditModeEnum editModeEnum = (CustomFrame.EditModeEnum) tappedEventArgs.Parameter;
            // The parameter is the opposite of the mode the card was built with, so this check
            // only matches if the card's EditMode was changed after it was built.
            if (customFrame.EditMode == editModeEnum) 
                return; //Do nothing, the selected already has edit mode in the requested value
            int indexOfFrameToChange = -1;
            int i = 0;
            // The card is found by reference. Its position is then used as an index into
            // _model.DailyLaborEntriesForTask, so the stack and the model list must stay in the
            // same order.
            foreach (var child in laborEntriesStackLayout.Children) {
                if (child == customFrame) {
                    indexOfFrameToChange = i;
                    break;
                }
                i += 1;
            }
            // Other cards are disabled before the tapped card is rebuilt. Replacing a child keeps
            // its position, so indexOfFrameToChange stays valid after DisableAllLaborCardsEditMode
            // swaps another card.
            if (editModeEnum == CustomFrame.EditModeEnum.Enabled) {
                DisableAllLaborCardsEditMode();
            }
            //Update the edit mode for selected frame
            if (indexOfFrameToChange != -1) {
                // The card is replaced rather than modified in place, because the mode decides the
                // whole row layout and the tap parameter. Example: card 2 in Disabled mode is
                // rebuilt from DailyLaborEntriesForTask[2] in Enabled mode, with a tap parameter
                // of Disabled.
                laborEntriesStackLayout.Children[indexOfFrameToChange] =
                    PopulateLaborCard(_model.DailyLaborEntriesForTask[indexOfFrameToChange], editModeEnum);
            }
        }

        private void DisableAllLaborCardsEditMode() {
            //Determine which CustomFrame has edit mode
            int indexOfFrameToChange = -1;
            // The cast assumes every child is a CustomFrame. The loop stops at the first card in
            // edit mode, since the toggle logic keeps at most one enabled.
            for (int i = 0; i < laborEntriesStackLayout.Children.Count; i++) {
                if ((laborEntriesStackLayout.Children[i] as CustomFrame).EditMode == CustomFrame.EditModeEnum.Enabled) {
                    indexOfFrameToChange = i;
                    break;
                }
            }
            //Update the edit mode for other CustomFrame
            if (indexOfFrameToChange != -1) {
                laborEntriesStackLayout.Children[indexOfFrameToChange] =
                    PopulateLaborCard(_model.DailyLaborEntriesForTask[indexOfFrameToChange], CustomFrame.EditModeEnum.Disabled);
            }
        }

        /// <summary>
        /// Deletes are recorded locally first, so the request survives if no upload happens. When
        /// online an immediate upload is tried, and a failed upload restores the entry's previous
        /// state.
        /// </summary>
        private async void DeleteLaborTapGestureRecognizer_Tapped(object sender, EventArgs e) {
            _model.ShowActivityIndicator = true;
            TappedEventArgs tappedEventArgs = (TappedEventArgs) e;
            LaborEntry laborEntry = (LaborEntry) tappedEventArgs.Parameter;
            // Entries that already have a payroll record are refused before any flag is changed or
            // saved.
            if (laborEntry.HasPayrollRecord) {
                _model.ShowActivityIndicator = false;
                await DisplayAlert("", "Unable to delete time entry since there's already an " +
                        "associated payroll record", "OK");
                return;
            }
            // Both the entry and the work order are saved before any network call. If the app is
            // offline or the call fails afterwards, the stored pending delete reflects the
            // request.
            laborEntry.IsMarkedForDelete = true;
            laborEntry.IsSavedToServer = false;
            DbManager.Update(laborEntry);
            DbManager.Update(_model.WorkOrder);
            // IsInteractive is true only during this attempt. It is reset to false on every later
            // path: the rollback, the offline path and the normal end.
            laborEntry.Task.WorkOrder.IsInteractive = true;
            bool loggedInAndOnline = await LoggedInAndOnline();
            if (loggedInAndOnline) {
                //Attempt to real-time delete the labor entry
                bool succeeded = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true);
                // On failure the server error, if any, is appended to the alert. Then the entry's
                // flags, error count and error text are restored and saved, so it shows as
                // undeleted with no pending request.
                if (!succeeded) {
                    var errorMessage = "Error deleting labor entry";
                    if (!string.IsNullOrWhiteSpace(laborEntry.LastMobileAppError)) {
                        errorMessage = $"{errorMessage}\n{laborEntry.LastMobileAppError}";
                    }
                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", errorMessage, "OK");
                    laborEntry.IsMarkedForDelete = false;
                    laborEntry.IsSavedToServer = true;
                    laborEntry.MobileAppErrorCount = 0;
                    laborEntry.LastMobileAppError = "";
                    DbManager.Update(laborEntry);
                    DbManager.Update(_model.WorkOrder);
                    laborEntry.Task.WorkOrder.IsInteractive = false;
                    return;
                }
            }
            else {
                // When neither logged in nor offline-login-deferred, no alert is shown; the entry
                // stays marked for delete and the list below is refreshed without it.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred) {
                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", "No network available. Deletion request will be automatically sent " +
                                           "when back online.", "OK");
                }
            }
            // Both the successful online path and the offline path end here. The model's labor
            // lists are reloaded first and then the cards are rebuilt from them, which drops the
            // deleted entry from the display.
            _model.ShowActivityIndicator = false;
            laborEntry.Task.WorkOrder.IsInteractive = false;
            _model.PopulateLaborEntries();
            PopulateLaborEntries();
        }

        private async void EditLaborTapGestureRecognizer_Tapped(object sender, EventArgs e) {
            Grid grid = sender as Grid;
            // This handler is attached only to edit-mode grids, which are passed into a SwipeView.
            // The code relies on the grid's Parent being that SwipeView.
            var swipeView = grid.Parent as SwipeView;
            if (swipeView.IsSwipeInProgress) {
                return; //Do not follow through navigate to edit page when there's a 'SwipeView' in-progress, since the gesture would follow-through to the grid
            }
            _model.ShowActivityIndicator = true;
            TappedEventArgs tappedEventArgs = (TappedEventArgs) e;
            LaborEntry laborEntry = (LaborEntry) tappedEventArgs.Parameter;
            // TaskIndex is held as a string and parsed here, so a non-numeric value makes
            // int.Parse throw. AddOrEditLaborCallback receives the entry when the labor page
            // reports an edit.
            await Navigation.PushAsync(new AddLaborPage(laborEntry, _model.WorkOrder.Tasks[int.Parse(_model.TaskIndex)],
                editedLaborEntry => AddOrEditLaborCallback(editedLaborEntry)));
            WriteDiagnosticMessage($"EditLaborTapGestureRecognizer_Tapped(): done");
            // The indicator is cleared once PushAsync completes, which means when the edit page
            // has been pushed, not when the user leaves it.
            _model.ShowActivityIndicator = false;
        }

        private void PopulateEquipmentEntries() {
            // All equipment cards are cleared and rebuilt from _model.DailyEquipmentEntriesForTask
            // in read-only mode. Any equipment card that was being edited therefore returns to
            // disabled.
            equipmentEntriesStackLayout.Children.Clear();
            foreach (var dailyEquipmentEntries in _model.DailyEquipmentEntriesForTask) {
                var equipmentCustomFrame = PopulateEquipmentCard(dailyEquipmentEntries, CustomFrame.EditModeEnum.Disabled);
                equipmentEntriesStackLayout.Children.Add(equipmentCustomFrame);
            }
            // The stack is made visible after the rebuild, even when the model list is empty and
            // no cards were added.
            if (!equipmentEntriesStackLayout.IsVisible) {
                equipmentEntriesStackLayout.IsVisible = true;
            }
        }
    }
}
