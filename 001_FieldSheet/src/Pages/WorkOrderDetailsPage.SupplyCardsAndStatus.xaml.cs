/*
 * Renders one vendor's daily supply entries as a card and handles the page's status-change action
 * sheet. PopulateSupplyCard builds a CustomFrame whose rows are either read-only grid rows or, in
 * edit mode, swipeable rows. Tapping a row opens AddSupplyPage, and the delete view revealed by
 * swiping marks the entry for deletion and uploads it. Tapping a card rebuilds it in place in the
 * opposite edit mode, and another card already in edit mode is switched back first. Card positions
 * in supplyEntriesStackLayout are taken to match indexes in
 * _model.DailySupplyEntriesForVendorForTask. openStatusActionPicker validates a chosen status,
 * saves it locally, uploads it when online and reverts it if the upload fails.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixrolia.Xamarin.CustomControls;
using System.Linq;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using System.Threading.Tasks;
using FieldSheet.Models;
using FieldSheet.ViewModels;
using FieldSheet.Utilities;
using Ixrolia.Xamarin.Utilities;
using System.Web.Services;
using static FieldSheet.Models.WorkOrderDeep.WorkOrder;
using System.ComponentModel;
using static Ixrolia.Xamarin.CustomControls.CustomFrame;
using Xamarin.Essentials;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        /// <summary>
        /// Builds the whole card from scratch for the given mode. The card's own tap recognizer
        /// always carries the opposite mode as its parameter, so each tap toggles the card.
        /// EnableSupplyCardEditMode and DisableAllSupplyCardsEditMode call this to rebuild a card
        /// in place.
        /// </summary>
        private CustomFrame PopulateSupplyCard(DailySupplyEntriesForVendor dailySupplyEntriesForVendor,
                                               CustomFrame.EditModeEnum editMode)
        {
            // The margin depends on the stack's child count at build time, not on where the card
            // ends up. Only a card built while the stack is empty gets the 2-unit top margin; a
            // card rebuilt in place while others exist gets 0.
            int extraTopMargin = supplyEntriesStackLayout.Children.Count == 0 ? 2 : 0;

            CustomFrame supplyEntryCustomFrame = new CustomFrame
            {
                HasShadow = true,
                Margin = new Thickness(10, extraTopMargin, 15, 5),
                Padding = new Thickness(10, 10, 10, 10),
                HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true }
            };

            StackLayout stackLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true }
            };

            // Counts the entries so that the date label is placed only with the first entry of the
            // card.
            int x = 0;
            foreach (SupplyEntry supplyEntry in dailySupplyEntriesForVendor.SupplyEntries)
            {
                Label qtyLabel = new Label
                {
                    Text = supplyEntry.Quantity.ToString("F2"),
                    HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Start, Expands = true },
                    LineBreakMode = LineBreakMode.NoWrap,
                    Style = (Style)Application.Current.Resources["IxroliaListText"]
                };

                Label descriptionLabel = new Label
                {
                    Text = supplyEntry.Description,
                    HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Start, Expands = true },
                    Style = (Style)Application.Current.Resources["IxroliaListText"]
                };

                Label dateLabel = new Label
                {
                    Text = supplyEntry.Date == DateTime.MinValue ? "" : supplyEntry.Date.ToString("MM/dd/yyyy"),
                    HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.End },
                    Style = (Style)Application.Current.Resources["IxroliaListBoldText"]
                };

                // In edit mode the date sits above all rows, a divider precedes each row, and each
                // row is wrapped in a SwipeView.
                if (editMode == CustomFrame.EditModeEnum.Editable)
                {
                    if (x == 0)
                    {
                        stackLayout.Children.Add(dateLabel);
                    }

                    BoxView boxView = new BoxView
                    {
                        HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
                        Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"]
                    };
                    stackLayout.Children.Add(boxView);

                    // Edit rows have only a quantity and a description column in a 15/85 star
                    // split; the date has already been placed above the rows.
                    Grid innerGrid = new Grid
                    {
                        HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
                        VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
                        RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) } },
                        ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = new GridLength(.15, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(.85, GridUnitType.Star) }
                        },
                        BackgroundColor = Color.FromHex(UIUtilities.SwipeDeleteMovableBackgroundColor)
                    };
                    innerGrid.Children.Add(qtyLabel, 0, 1, 0, 1);
                    // Truncating the description keeps the text on one line inside the SwipeView's
                    // fixed HeightRequest of 50.
                    descriptionLabel.LineBreakMode = LineBreakMode.TailTruncation;
                    innerGrid.Children.Add(descriptionLabel, 1, 2, 0, 1);

                    // The entry travels as CommandParameter, and the handler reads it back from
                    // TappedEventArgs.Parameter with a cast.
                    TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer
                    {
                        CommandParameter = supplyEntry
                    };
                    tapGestureRecognizer.Tapped += EditSupplyTapGestureRecognizer_Tapped;
                    innerGrid.GestureRecognizers.Add(tapGestureRecognizer);

                    // This is the second view handed to the SwipeView; its own tap recognizer
                    // carries the same entry to the delete handler.
                    StackLayout deleteStackLayout = CreateDeleteStackLayout();

                    TapGestureRecognizer deleteTapGestureRecognizer = new TapGestureRecognizer
                    {
                        CommandParameter = supplyEntry
                    };
                    deleteTapGestureRecognizer.Tapped += DeleteSupplyTapGestureRecognizer_Tapped;
                    deleteStackLayout.GestureRecognizers.Add(deleteTapGestureRecognizer);

                    Ixrolia.Xamarin.CustomControls.SwipeView swipeView = new Ixrolia.Xamarin.CustomControls.SwipeView(innerGrid, deleteStackLayout)
                    {
                        HeightRequest = 50
                    };
                    stackLayout.Children.Add(swipeView);
                }
                else
                {
                    // Read-only rows use three star columns of 15/53/32. The third column holds
                    // the date on the first row only, and it is left empty on later rows.
                    Grid grid = new Grid
                    {
                        HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
                        VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
                        RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) } },
                        ColumnDefinitions = new ColumnDefinitionCollection
                        {
                           new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                           new ColumnDefinition { Width = new GridLength(0.53, GridUnitType.Star) },
                           new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) }
                        }
                    };
                    grid.Children.Add(qtyLabel, 0, 1, 0, 1);
                    grid.Children.Add(descriptionLabel, 1, 2, 0, 1);
                    if (x == 0)
                    {
                        grid.Children.Add(dateLabel, 2, 3, 0, 1);
                    }

                    stackLayout.Children.Add(grid);
                }

                x++;
            }

            // A closing divider after the last row means each edit row sits between two dividers.
            if (editMode == CustomFrame.EditModeEnum.Editable)
            {
                BoxView boxView = new BoxView
                {
                    HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
                    Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"]
                };
                stackLayout.Children.Add(boxView);
            }

            // The vendor name is added last, so it appears at the bottom of the card below every
            // entry row.
            Label vendorLabel = new Label
            {
                Text = dailySupplyEntriesForVendor.VendorName,
                HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Start },
                Style = (Style)Application.Current.Resources["IxroliaListText"]
            };
            stackLayout.Children.Add(vendorLabel);

            supplyEntryCustomFrame.Content = stackLayout;
            supplyEntryCustomFrame.EditMode = editMode;

            // The parameter is the mode the card should switch to, i.e. the opposite of the mode
            // it is built in. EnableSupplyCardEditMode uses it as the target.
            TapGestureRecognizer tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += EnableSupplyCardEditMode;
            if (editMode == CustomFrame.EditModeEnum.NotEditable)
            {
                tapGestureRecognizer2.CommandParameter = CustomFrame.EditModeEnum.Editable;
            }
            else
            {
                tapGestureRecognizer2.CommandParameter = CustomFrame.EditModeEnum.NotEditable;
            }
            supplyEntryCustomFrame.GestureRecognizers.Add(tapGestureRecognizer2);

            return supplyEntryCustomFrame;
        }

        /// <summary>
        /// Ignores taps entirely when the selected tab does not allow add/edit or the edit/delete
        /// service is unavailable. In that case cards stay in whatever mode they have.
        /// </summary>
        private void EnableSupplyCardEditMode(object sender, EventArgs e)
        {
            if (!_model.IsAddOrEditEnabledForSelectedTab || !_model.IsEditAndDeleteDetailsServiceAvailable)
            {
                return;
            }
            
            // The sender is the tapped card, and the parameter is the mode the card was built to
            // switch to.
            CustomFrame customFrame = sender as CustomFrame;
            TappedEventArgs tappedEventArgs = (TappedEventArgs)e;
            EditModeEnum toEditMode = (EditModeEnum)tappedEventArgs.Parameter;

            // Nothing is rebuilt when the card is already in the requested mode.
            if (customFrame.EditMode == toEditMode)
            {
                return;
            }

            // Finds the tapped card's position by reference. The foreach casts every child to
            // CustomFrame, so a child of any other type would throw InvalidCastException.
            int supplyEntryForVendorIndex = -1;
            int x = 0;
            foreach (CustomFrame customFrame2 in supplyEntriesStackLayout.Children)
            {
                if (customFrame2 == customFrame)
                {
                    supplyEntryForVendorIndex = x;
                    break;
                }
                x++;
            }

            // Switches the other editable card back first. This only replaces a child at the same
            // position, so the index found above stays valid.
            if (toEditMode == EditModeEnum.Editable)
            {
                DisableAllSupplyCardsEditMode();
            }
            // The index stays -1 when the tapped frame is no longer in the stack, e.g. it was
            // already replaced; nothing is rebuilt then.
            if (supplyEntryForVendorIndex != -1)
            {
                supplyEntriesStackLayout.Children[supplyEntryForVendorIndex] =
                    PopulateSupplyCard(_model.DailySupplyEntriesForVendorForTask[supplyEntryForVendorIndex],
                                       toEditMode);
            }
        }

        /// <summary>
        /// Stops at the first card in edit mode and rebuilds only that one as read-only, using the
        /// model entry at the same index. If no card is editable, nothing changes.
        /// </summary>
        private void DisableAllSupplyCardsEditMode()
        {
            int supplyEntryForVendorIndex = -1;

            int x = 0;
            foreach (CustomFrame customFrame2 in supplyEntriesStackLayout.Children)
            {
                if (customFrame2.EditMode == EditModeEnum.Editable)
                {
                    supplyEntryForVendorIndex = x;
                    break;
                }
                x++;
            }

            if (supplyEntryForVendorIndex != -1)
            {
                supplyEntriesStackLayout.Children[supplyEntryForVendorIndex] =
                    PopulateSupplyCard(_model.DailySupplyEntriesForVendorForTask[supplyEntryForVendorIndex],
                                       EditModeEnum.NotEditable);
            }
        }

        /// <summary>
        /// Deletion is recorded locally first and then uploaded through DataCache. The flags are
        /// restored if the server upload fails while online.
        /// </summary>
        private async void DeleteSupplyTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _model.ShowActivityIndicator = true;

            TappedEventArgs tappedEventArgs = (TappedEventArgs)e;
            SupplyEntry supplyEntry = (SupplyEntry)tappedEventArgs.Parameter;
            // These flags are saved before any network check, so an offline delete stays pending
            // in the local database.
            supplyEntry.IsMarkedForDelete = true;
            supplyEntry.IsSavedToServer = false;
            DbManager.Update(supplyEntry);
            DbManager.Update(_model.WorkOrder);
            // IsInteractive is set for the duration of the attempt and cleared again on both the
            // failure and the normal exit paths.
            supplyEntry.Task.WorkOrder.IsInteractive = true;

            bool networkReachable = await LoggedInAndOnline();
            if (networkReachable)
            {
                // A false result triggers the error alert and the local rollback below. The
                // entry's LastMobileAppError, when present, is appended to the message.
                bool deleteSuccessful = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true);
                if (!deleteSuccessful)
                {
                    string errorMessage = "Error deleting supply entry";
                    if (!string.IsNullOrWhiteSpace(supplyEntry.LastMobileAppError))
                    {
                        errorMessage = String.Format("{0}\n{1}", errorMessage, supplyEntry.LastMobileAppError);
                    }

                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", errorMessage, "OK");

                    // The rollback marks the entry as saved and not deleted, and it clears its
                    // error count and message. This restores the stored state from before the tap.
                    supplyEntry.IsMarkedForDelete = false;
                    supplyEntry.IsSavedToServer = true;
                    supplyEntry.MobileAppErrorCount = 0;
                    supplyEntry.LastMobileAppError = "";
                    DbManager.Update(supplyEntry);
                    DbManager.Update(_model.WorkOrder);
                    supplyEntry.Task.WorkOrder.IsInteractive = false;
                    return;
                }
            }
            else
            {
                // When neither logged in nor offline-login-deferred, no alert is shown; the
                // activity indicator and IsInteractive are still cleared and the list refreshed.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", "No network available. Deletion request will be automatically sent when back online.", "OK");
                }
            }

            // Runs after a successful upload or an offline attempt. The model's supply list is
            // refreshed before the page rebuilds its cards, so a deleted entry drops out of view.
            _model.ShowActivityIndicator = false;
            supplyEntry.Task.WorkOrder.IsInteractive = false;
            _model.PopulateSupplyEntries();
            PopulateSupplyEntries();
        }

        /// <summary>
        /// Ignores the tap while the row is being swiped, so that a swipe toward the delete view
        /// does not also open the edit page.
        /// </summary>
        private async void EditSupplyTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Grid grid = sender as Grid;
            // The sender is the row's inner grid, and its Parent is expected to be the SwipeView
            // built in PopulateSupplyCard.
            Ixrolia.Xamarin.CustomControls.SwipeView swipeView = grid.Parent as Ixrolia.Xamarin.CustomControls.SwipeView;
            if (swipeView.IsSwipeInProgress)
            {
                return;
            }

            _model.ShowActivityIndicator = true;

            TappedEventArgs tappedEventArgs = (TappedEventArgs)e;
            SupplyEntry supplyEntry = (SupplyEntry)tappedEventArgs.Parameter;
            
            // TaskIndex is a string and int.Parse throws if it is not an integer.
            // AddOrEditSupplyCallback receives the edited entry. The activity indicator is cleared
            // once PushAsync completes, not when editing finishes.
            await Navigation.PushAsync(new AddSupplyPage(supplyEntry, _model.WorkOrder.Tasks[int.Parse(_model.TaskIndex)],
                (editedSupplyEntry) => AddOrEditSupplyCallback(editedSupplyEntry)));

            WriteDiagnosticMessage(String.Format("EditSupplyTapGestureRecognizer_Tapped(): done"));

            _model.ShowActivityIndicator = false;
        }

        /// <summary>
        /// Rebuilds every task-dependent section only when the picker index actually changes. The
        /// index is recorded after the rebuild, so a repeat event with the same index returns
        /// early.
        /// </summary>
        private void taskPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (taskPicker.SelectedIndex == _previousTaskIndex)
            {
                return;
            }

            PopulateComments();
            PopulateLaborEntries();
            PopulateEquipmentEntries();
            PopulateSupplyEntries();
            PopulateInventoryEntries();
            _model.RefreshUIComponentsDoneInCode();

            _previousTaskIndex = taskPicker.SelectedIndex;
        }

        /// <summary>
        /// Runs the status-change flow: guards and validation, optional prompts, then a local save
        /// and an upload. Every guard failure returns before the work order is modified.
        /// </summary>
        private async void openStatusActionPicker()
        {
            // Status changes are blocked while Custom Data edits are unsaved.
            if (_model.HasDirtyCustomData)
            {
                await DisplayAlert("", "You must save or cancel your Custom Data edits before status changes are allowed", "OK");
                return;
            }

            string[] actionSheetButtons = _model.StatusActions.ToArray();
            var action = await DisplayActionSheet("Select Action", "Cancel", null, actionSheetButtons);
            // A cancelled action sheet is detected by comparing against the "Cancel" button text
            // passed above.
            if (action == "Cancel")
            {
                return;
            }

            // The discard action is honoured only while the local status differs from the server's
            // status. It restores the server values, saves without children and re-enables the
            // writable features.
            if (_model.WorkOrder.Status != _model.WorkOrder.Status_FromServer && action == _model.DiscardPendingStatusChangeActionText)
            {
                _model.WorkOrder.RestoreValuesFromServer();
                DbManager.UpdateNoChildren(_model.WorkOrder);
                _model.ResetStatusActions();
                _model.EnableWritableFeatures();
                return;
            }

            // Action text that maps to no status yields NullStatus, and the method then does
            // nothing.
            StatusEnum newWorkOrderStatusEnum = _model.GetStatusForActionText(action);
            if (newWorkOrderStatusEnum == StatusEnum.NullStatus)
            {
                return;
            }

            if (CustomDataUtilities.HasMissingRequiredCustomData(_model.WorkOrder))
            {
                await DisplayAlert("", "All required Custom Data fields must be entered", "OK");
                return;
            }

            // For a required checklist, the items of every task are checked in order. An empty
            // status, "INCOMPLETE" in any letter case, or a changed value not yet saved to the
            // server stops the flow at the first such item, with an alert.
            if (newWorkOrderStatusEnum == StatusEnum.WorkComplete && _model.WorkOrder.IsChecklistRequired)
            {
                foreach (FieldSheet.Models.WorkOrderDeep.Task task in _model.WorkOrder.Tasks)
                {
                    foreach (ChecklistItemDeep checklistItem in task.ChecklistItems)
                    {
                        if (checklistItem.CompletedStatus == null || checklistItem.CompletedStatus.Length == 0)
                        {
                            await DisplayAlert("", "All checklist items must be completed before this work order can be completed.", "OK");
                            return;
                        }
                        if (checklistItem.CompletedStatus.ToUpper() == "INCOMPLETE")
                        {
                            await DisplayAlert("", "All checklist items must be completed before this work order can be completed.", "OK");
                            return;
                        }
                        if (checklistItem.IsCompletedValueDifferentThanServer && !checklistItem.IsSavedToServer)
                        {
                            await DisplayAlert("", "Updates to completed checklist items must be uploaded to the server before this work order can be completed.", "OK");
                            return;
                        }
                    }
                }
            }

            // Two cases are handed to UBWorkOrderCompletionPage instead of being applied here: a
            // READ or FINL type code going to WorkComplete, or any non-empty type code going to
            // FieldComplete.
            if ((new string[] { "READ", "FINL" }.Contains(_model.WorkOrder.UBWorkOrderTypeCode) && (newWorkOrderStatusEnum == StatusEnum.WorkComplete)) || 
                (!string.IsNullOrEmpty(_model.WorkOrder.UBWorkOrderTypeCode) && (newWorkOrderStatusEnum == StatusEnum.FieldComplete)))
            {
                await Navigation.PushAsync(new UBWorkOrderCompletionPage(_model.WorkOrder));
                return;
            }

            // A snapshot is taken so that the status and comment can be restored if the upload
            // fails.
            StatusEnum oldStatus = _model.WorkOrder.Status;
            string oldComment = _model.WorkOrder.Comment;

            bool promptForReason = false;
            bool promptForResolutionCode = false;
            WorkOrderComment comment = null;
            // OnHold and Canceled ask for a reason. WorkComplete asks for a resolution code only
            // when none is set yet and resolution codes are enabled.
            if (newWorkOrderStatusEnum == StatusEnum.OnHold ||
                newWorkOrderStatusEnum == StatusEnum.Canceled)
            {
                promptForReason = true;
            }
            if (newWorkOrderStatusEnum == StatusEnum.WorkComplete && _model.WorkOrder.ResolutionCodeId == null &&
                ResolutionCodeUtilities.ResolutionCodesAreEnabled())
            {
                promptForResolutionCode = true;
            }

            if (newWorkOrderStatusEnum == StatusEnum.OnHold ||
                newWorkOrderStatusEnum == StatusEnum.Canceled ||
                newWorkOrderStatusEnum == StatusEnum.WorkComplete)
            {
                var promptForText = new PromptForText();
                // The first task's ActivityId is passed to the prompt, so Tasks[0] must exist. A
                // false result means the prompt was abandoned and nothing changes.
                var complete = await promptForText.Display(Navigation, "Reason", promptForReason, promptForResolutionCode, _model.WorkOrder.Tasks[0].ActivityId, -1);

                if (!complete)
                {
                    return;
                }

                if (promptForText.EnteredText != null)
                {
                    // The "offline_" prefix plus the current tick count gives a local id for a
                    // comment that has not been sent yet.
                    comment = new WorkOrderComment
                    {
                        Id = "offline_" + DateTime.Now.Ticks.ToString(),
                        Text = promptForText.EnteredText,
                        Date = DateTime.Now,
                        WorkOrderId = _model.WorkOrder.Id
                    };
                    _model.WorkOrder.Comments.Add(comment);
                    comment.WorkOrder = _model.WorkOrder;
                    _model.WorkOrder.Comment = promptForText.EnteredText;
                }

                // A ResolutionCodeId of 0 means no code was chosen. A chosen code is applied only
                // when this flow asked for one.
                if (promptForText.ResolutionCodeId != 0)
                {
                    if (promptForResolutionCode)
                    {
                        _model.WorkOrder.ResolutionCodeId = promptForText.ResolutionCodeId;
                    }
                }
            }

            // The new status is saved locally and marked unsaved before the network check, so it
            // stays queued if the device is offline.
            _model.WorkOrder.Status = newWorkOrderStatusEnum;
            _model.WorkOrder.IsInteractive = true;
            _model.WorkOrder.IsSavedToServer = false;
            DbManager.UpdateNoChildren(_model.WorkOrder);

            bool networkReachable = await LoggedInAndOnline();
            if (networkReachable)
            {
                detailsModeActivityIndicator.IsRunning = true;
                bool uploaded = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder);
                detailsModeActivityIndicator.IsRunning = false;

                // On success the status actions are reset, the resolution text is rebuilt when a
                // code is set, and the writable features are enabled again.
                if (uploaded)
                {
                    _model.ResetStatusActions();
                    if (_model.WorkOrder.ResolutionCodeId != null)
                    {
                        // Find returns null when the code id is not in the cached ResolutionCodes;
                        // the code and description are then left blank.
                        string resolutionCodeText = DataCache.ResolutionCodes.Find(x => x.Id == _model.WorkOrder.ResolutionCodeId)?.Code;
                        string resolutionCodeDescription = DataCache.ResolutionCodes.Find(x => x.Id == _model.WorkOrder.ResolutionCodeId)?.Description;
                        // Formats code, FieldSheetApp.FieldSeparator and description, separated by
                        // spaces. A code "A1" with description "Fixed" would read "A1", the
                        // separator, then "Fixed".
                        _model.ResolutionCodeAndDescription = String.Format("{0} {1} {2}", resolutionCodeText,
                                                                            FieldSheetApp.FieldSeparator,
                                                                            resolutionCodeDescription);
                    }
                    _model.EnableWritableFeatures();
                }
                else
                {
                    // On failure the alert shows first, then the snapshot is restored. The
                    // resolution code is cleared only if it was set here, and the added comment is
                    // removed. The record is marked saved with its errors cleared, so it is not
                    // queued again.
                    string errorMessage = "Error updating status";
                    if (!string.IsNullOrWhiteSpace(_model.WorkOrder.LastMobileAppError))
                    {
                        errorMessage = String.Format("{0}\n{1}", errorMessage, _model.WorkOrder.LastMobileAppError);
                    }
                    await DisplayAlert("", errorMessage, "OK");
                    _model.WorkOrder.Status = oldStatus;
                    _model.WorkOrder.Comment = oldComment;
                    if (promptForResolutionCode)
                    {
                        _model.WorkOrder.ResolutionCodeId = null;
                    }
                    if (comment != null)
                    {
                        _model.WorkOrder.Comments.Remove(comment);
                    }
                    _model.WorkOrder.IsSavedToServer = true;
                    _model.WorkOrder.LastMobileAppError = "";
                    _model.WorkOrder.MobileAppErrorCount = 0;
                    DbManager.UpdateNoChildren(_model.WorkOrder);
                }
            }
            else
            {
                // Offline, the status stays pending locally with IsSavedToServer false. The alert,
                // and clearing IsInteractive, happen only when the user is logged in or offline
                // login is deferred.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    _model.WorkOrder.IsInteractive = false;
                    await DisplayAlert("", "No network available. Work order status will be automatically updated when back online.", "OK");
                }
            }
        }

        /// <summary>
        /// Switches to the Details tab and hides the add-item control.
        /// </summary>
        private void DetailsModeActivated()
        {
            ActivateMode(WorkOrderDetailsViewModel.TabEnum.Details);
            AddItemStackLayout.IsVisible = false;
        }
    }
}
