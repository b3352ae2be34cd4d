/*
 * Handles the work-order page's custom-data saving and builds, toggles, edits and deletes the
 * comment cards, plus the list of labor-entry cards. A save checks the form, writes it to the work
 * order and the local database, then uploads it when online; if the upload fails, the server
 * values are put back. Comment cards are built one per day from _model.DailyCommentsForTask.
 * Tapping a card swaps it for a fresh card in the other edit mode. In edit mode each comment sits
 * in a SwipeView with edit and delete taps. Card swapping relies on a card's position in
 * commentsStackLayout matching its position in DailyCommentsForTask, which PopulateComments sets
 * up by adding cards in list order.
 */
using FieldSheet.Services;
using System;
using System.Linq;
using FieldSheet.ViewModels;
using FieldSheet.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FieldSheet.Models;
using Ixrolia.Xamarin.Utilities;
using Ixrolia.Xamarin.CustomControls;
using System.Timers;
using FieldSheet.Models.WorkOrderDeep;
using SwipeView = Ixrolia.Xamarin.CustomControls.SwipeView;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        /// <summary>
        /// Saves the custom-data form. _disableNavigationControls works as a re-entry guard: once
        /// this method sets it, each of its return paths clears it again. A second tap while an
        /// await is still pending therefore returns at once.
        /// </summary>
        async void SaveCustomDataButton_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
            {
                return;
            }
            _disableNavigationControls = true;
            // Gets the first view that lacks a required value, or null when every required field
            // is filled. The guard is released before the alert so the user can fix the field and
            // tap again.
            View missingRequiredCustomDataView = CustomDataUtilities.HasMissingRequiredCustomDataInForm(customDataStackLayout);
            if (missingRequiredCustomDataView != null) {
                _disableNavigationControls = false;
                await DisplayAlert("", "All required Custom Data fields must have values", "OK");
                missingRequiredCustomDataView.Focus();
                return;
            }
            // The form values are copied into the work order and saved locally with its children
            // before any network check, so the edit is kept even when offline.
            CustomDataUtilities.CustomDataFormToWorkOrder(customDataStackLayout, _model, _model.WorkOrder);
            DbManager.SaveWithChildren(_model.WorkOrder);
            // IsInteractive stays true during the upload attempt. The failure, offline and
            // logged-out paths set it back to false.
            _model.WorkOrder.IsInteractive = true;
			// The result picks one of three paths: upload now; keep the local save for later when
			// logged in or login is deferred; or give up when neither holds.
			bool loggedInAndOnline = await LoggedInAndOnline(60);
			if (loggedInAndOnline == true) {
                _model.ShowActivityIndicator = true;
                // The activity indicator is shown only around the upload call itself.
                bool uploaded = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true, false);
                _model.ShowActivityIndicator = false;
                if (!uploaded)
                {
                    // On a failed upload, the server values are put back and NeedsUpload is
                    // cleared so the change is not queued again. The alert text gains the
                    // tracker's error on a second line when it is not blank, e.g. "Error updating
                    // custom data\n" followed by that error.
                    CustomDataUtilities.RestoreValuesFromServer(_model.WorkOrder);
                    _model.WorkOrder.NeedsUpload = false;
                    DbManager.Update(_model.WorkOrder);
                    string msg = string.Format("Error updating custom data");
                    if (!string.IsNullOrWhiteSpace(_model.WorkOrder.CustomDataSyncTracker.LastMobileAppError))
                        msg = string.Format("{0}\n{1}", msg, _model.WorkOrder.CustomDataSyncTracker.LastMobileAppError);
                    await DisplayAlert("", msg, "OK");

                    // After the alert, the sync tracker is reset to a saved state with no error
                    // count and no error text, and the rolled-back work order is stored that way.
                    _model.WorkOrder.CustomDataSyncTracker.IsSavedToServer = true;
                    _model.WorkOrder.CustomDataSyncTracker.MobileAppErrorCount = 0;
                    _model.WorkOrder.CustomDataSyncTracker.LastMobileAppError = "";
                    DbManager.Update(_model.WorkOrder);
                    _model.WorkOrder.IsInteractive = false;
                    _disableNavigationControls = false;
                    return;
                }
                // On success the page is rebuilt from the DataCache.WorkOrders entry with the same
                // Id. FirstOrDefault passes null when no entry matches.
                Initialize(DataCache.WorkOrders.Where((wo) => wo.Id == _model.WorkOrder.Id).FirstOrDefault());
                NavigationPage.SetHasBackButton(this, true);
            } else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred) {
                _model.WorkOrder.IsInteractive = false;
                DbManager.Update(_model.WorkOrder);
                await DisplayAlert("", "No network available. Custom data will be automatically uploaded when back online.", "OK");
                _model.HasDirtyCustomData = false;
                NavigationPage.SetHasBackButton(this, true);
            } else {
                // When not logged in, this resets IsInteractive and clears _disableNavigationControls
                // before returning.
                _model.WorkOrder.IsInteractive = false;
                _disableNavigationControls = false;
                return;
            }
            // Reached only by the success and offline paths.
            _disableNavigationControls = false;
        }

        /// <summary>
        /// Rebuilds every comment card from scratch. Clearing first keeps child i lined up with
        /// DailyCommentsForTask[i], which the edit-mode toggling depends on. The layout is made
        /// visible once a card is added; with an empty list its visibility is left as it was.
        /// </summary>
        void PopulateComments()
        {
            commentsStackLayout.Children.Clear();
            foreach (DailyComments dailyComments in _model.DailyCommentsForTask)
            {
                CustomFrame frame = PopulateCommentCard(dailyComments, CustomFrame.EditModeEnum.NoEdit);
                commentsStackLayout.Children.Add(frame);
                if (!commentsStackLayout.IsVisible)
                    commentsStackLayout.IsVisible = true;
            }
        }

        /// <summary>
        /// Builds one card for a day's comments: a date header, then one entry per comment. In Edit
        /// mode the entries get dividers, tap-to-edit and swipe-to-delete; in NoEdit mode they are
        /// plain, wrapped text.
        /// </summary>
        CustomFrame PopulateCommentCard(DailyComments dailyComments, CustomFrame.EditModeEnum editMode)
        {
            // Only a card built while the layout is still empty gets a top margin of 2. During
            // PopulateComments the first card sees Count 0 and gets 2. A card rebuilt later while
            // three cards are present sees Count 3 and gets 0.
            int marginTop = (commentsStackLayout.Children.Count == 0) ? 2 : 0;

            CustomFrame frame = new CustomFrame
            {
                HasShadow = true,
                Margin = new Thickness(10, marginTop, 15, 5),
                Padding = new Thickness(10, 10, 10, 10),
            };
            frame.HorizontalOptions = new LayoutOptions
            {
                Alignment = LayoutAlignment.Fill,
                Expands = true
            };

            var stackLayout = new StackLayout()
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };
            stackLayout.VerticalOptions = new LayoutOptions
            {
                Alignment = LayoutAlignment.Fill,
                Expands = true
            };

            // One auto-height row with two star columns sized 0.32 and 0.68, holding the weekday
            // and the date.
            var dateLabelsGrid = new Grid
            {
                HorizontalOptions = new LayoutOptions
                {
                    Alignment = LayoutAlignment.Fill,
                    Expands = true
                },
                VerticalOptions = new LayoutOptions
                {
                    Alignment = LayoutAlignment.Fill,
                    Expands = true
                },
                RowDefinitions =
                {
                    new RowDefinition{Height = new GridLength(0, GridUnitType.Auto)},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.68, GridUnitType.Star) }
                }
            };

            // A date of DateTime.MinValue means no date, so both labels are blank. Otherwise
            // "dddd" gives the full weekday name and "MM/dd/yyyy" the numeric date, both formatted
            // with the current culture.
            Label weekDayLabel = new Label()
            {
                Text = (dailyComments.Date == DateTime.MinValue) ? "" : dailyComments.Date.ToString("dddd"),
                HorizontalOptions = new LayoutOptions
                {
                    Alignment = LayoutAlignment.Start
                }
            };
            weekDayLabel.Style = (Style)Application.Current.Resources["IxroliaListBoldText"];
            // Children.Add(view, left, right, top, bottom) spans column 0 to 1 and row 0 to 1,
            // which is the first cell only.
            dateLabelsGrid.Children.Add(weekDayLabel, 0, 1, 0, 1);
            Label dateLabel = new Label()
            {
                Text = (dailyComments.Date == DateTime.MinValue) ? "" : dailyComments.Date.ToString("MM/dd/yyyy"),
                HorizontalOptions = new LayoutOptions
                {
                    Alignment = LayoutAlignment.Start
                }
            };
            dateLabel.Style = (Style)Application.Current.Resources["IxroliaListBoldText"];
            dateLabelsGrid.Children.Add(dateLabel, 1, 2, 0, 1);
            stackLayout.Children.Add(dateLabelsGrid);

            foreach (Comment comment in dailyComments.Comments)
            {
                // In Edit mode, each comment is preceded by a divider. Its text is cut off at the
                // end of the line instead of wrapped, and its grid uses the swipe-delete
                // background color.
                if (editMode == CustomFrame.EditModeEnum.Edit)
                {
                    //add divider
                    var boxView = new BoxView
                    {
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Fill,
                            Expands = true
                        },
                        Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"]
                    };
                    stackLayout.Children.Add(boxView);

                    Grid commentGrid = new Grid
                    {
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Fill,
                            Expands = true
                        },
                        VerticalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Fill,
                            Expands = true
                        },
                        RowDefinitions =
                        {
                            new RowDefinition{Height = new GridLength(0, GridUnitType.Auto)},
                            new RowDefinition{Height = new GridLength(0, GridUnitType.Auto)},
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
                        },
                        BackgroundColor = Color.FromHex(UIUtilities.SwipeDeleteMovableBackgroundColor)
                    };
                    Label clerkNameLabel = new Label
                    {
                        Text = comment.ClerkName,
                        Margin = new Thickness(0, 3, 0, 0),
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Start,
                            Expands = true
                        }
                    };
                    clerkNameLabel.Style = (Style)Application.Current.Resources["IxroliaListText"];
                    commentGrid.Children.Add(clerkNameLabel, 0, 1, 0, 1);

                    Label label = new Label
                    {
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Start,
                            Expands = true
                        },
                        Text = "  " + comment.Text,
                        LineBreakMode = LineBreakMode.TailTruncation,
                    };
                    label.Style = (Style)Application.Current.Resources["IxroliaDataText"];
                    commentGrid.Children.Add(label, 0, 1, 1, 2);
                    // The Comment rides along as CommandParameter, and the handlers read it back
                    // from TappedEventArgs.Parameter.
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.CommandParameter = comment;
                    tapGestureRecognizer.Tapped += (sender, e) => EditCommentTapGestureRecognizer_Tapped(sender, e);
                    commentGrid.GestureRecognizers.Add(tapGestureRecognizer);

                    StackLayout deleteStackLayout = CreateDeleteStackLayout();
                    var tapGestureRecognizer2 = new TapGestureRecognizer();
                    tapGestureRecognizer2.CommandParameter = comment;
                    tapGestureRecognizer2.Tapped += (sender, e) => DeleteCommentTapGestureRecognizer_Tapped(sender, e);
                    deleteStackLayout.GestureRecognizers.Add(tapGestureRecognizer2);
                    
                    // The comment grid is the SwipeView's first view and the delete layout its
                    // second. The edit handler reads grid.Parent as this SwipeView to ignore taps
                    // made while swiping.
                    SwipeView swipeView = new SwipeView(commentGrid, deleteStackLayout);
                    stackLayout.Children.Add(swipeView);
                }
                else
                {
                    // In read-only mode there is no divider and no gesture, and the text wraps at
                    // word boundaries so the full comment shows.
                    Grid commentGrid = new Grid
                    {
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Fill,
                            Expands = true
                        },
                        VerticalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Fill,
                            Expands = true
                        },
                        RowDefinitions =
                        {
                            new RowDefinition{Height = new GridLength(0, GridUnitType.Auto)},
                            new RowDefinition{Height = new GridLength(0, GridUnitType.Auto)},
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
                        },
                    };
                    Label clerkNameLabel = new Label
                    {
                        Text = comment.ClerkName,
                        Margin = new Thickness(0, 3, 0, 0),
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Start,
                            Expands = true
                        }
                    };
                    clerkNameLabel.Style = (Style)Application.Current.Resources["IxroliaListText"];
                    commentGrid.Children.Add(clerkNameLabel, 0, 1, 0, 1);

                    Label label = new Label
                    {
                        HorizontalOptions = new LayoutOptions
                        {
                            Alignment = LayoutAlignment.Start,
                            Expands = true
                        },
                        Text = "  " + comment.Text,
                        LineBreakMode = LineBreakMode.WordWrap,
                    };
                    label.Style = (Style)Application.Current.Resources["IxroliaDataText"];
                    commentGrid.Children.Add(label, 0, 1, 1, 2);

                    stackLayout.Children.Add(commentGrid);
                }
            }

            // A closing divider after the last comment means each comment in Edit mode sits
            // between two dividers.
            if (editMode == CustomFrame.EditModeEnum.Edit)
            {
                //add divider
                var boxView = new BoxView
                {
                    HorizontalOptions = new LayoutOptions
                    {
                        Alignment = LayoutAlignment.Fill,
                        Expands = true
                    },
                    Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"]
                };
                stackLayout.Children.Add(boxView);
            }

            frame.Content = stackLayout;
            frame.EditMode = editMode;

            // The card's tap asks for the opposite mode: a NoEdit card sends Edit and an Edit card
            // sends NoEdit, so each tap toggles it.
            var tapGestureRecognizer3 = new TapGestureRecognizer();
            tapGestureRecognizer3.Tapped += EnableCommentCardEditMode;
            if (editMode == CustomFrame.EditModeEnum.NoEdit)
                tapGestureRecognizer3.CommandParameter = CustomFrame.EditModeEnum.Edit;
            else
                tapGestureRecognizer3.CommandParameter = CustomFrame.EditModeEnum.NoEdit;
            frame.GestureRecognizers.Add(tapGestureRecognizer3);
            return frame;
        }

        /// <summary>
        /// Handles a card tap. It returns early when adding or editing is off for the tab, when the
        /// edit/delete service is unavailable, or when the card is already in the requested mode.
        /// Otherwise it finds the card's position by reference and puts in its place a new card
        /// built from the DailyCommentsForTask entry at that same position.
        /// </summary>
        void EnableCommentCardEditMode(object sender, EventArgs e)
        {
            if (!_model.IsAddOrEditEnabledForSelectedTab || !_model.IsEditAndDeleteDetailsServiceAvailable)
                return;
            CustomFrame customFrame = (sender as CustomFrame);
            TappedEventArgs args = (TappedEventArgs)e;
            CustomFrame.EditModeEnum editModeParam = (CustomFrame.EditModeEnum)args.Parameter;
            if ((customFrame.EditMode == editModeParam))
                return;

            int childrenIndex = -1;
            int i = 0;
            // The foreach casts every child to CustomFrame, which holds because PopulateComments
            // adds only cards to this layout.
            foreach (CustomFrame cardChild in commentsStackLayout.Children)
            {
                if ((cardChild == customFrame))
                {
                    childrenIndex = i;
                    break;
                }
                i++;
            }

            //disable edit mode of any comment card that has it turned on before enabling edit mode for the selected comment card
            if ((editModeParam == CustomFrame.EditModeEnum.Edit))
                DisableAllCommentCardsEditMode();

            // The position is found before other cards are closed. Replacing a child in place does
            // not shift positions, so it stays valid. Example: three cards with card 1 in edit
            // mode, then card 2 is tapped. Position 2 is found, card 1 is rebuilt as NoEdit, and
            // card 2 is rebuilt as Edit.
            if ((childrenIndex != -1))
                commentsStackLayout.Children[childrenIndex] = PopulateCommentCard((_model.DailyCommentsForTask[childrenIndex]), editModeParam);
        }

        /// <summary>
        /// Rebuilds the first card found in Edit mode as NoEdit. Edit mode is only turned on after
        /// this runs, so at most one card is expected to be open. When none is open, nothing
        /// changes.
        /// </summary>
        void DisableAllCommentCardsEditMode()
        {
            int childrenIndex = -1;
            int i = 0;
            foreach (CustomFrame cardChild in commentsStackLayout.Children)
            {
                if ((cardChild.EditMode == CustomFrame.EditModeEnum.Edit))
                {
                    childrenIndex = i;
                    break;
                }
                i++;
            }

            if ((childrenIndex != -1))
                commentsStackLayout.Children[childrenIndex] = PopulateCommentCard((_model.DailyCommentsForTask[childrenIndex]), CustomFrame.EditModeEnum.NoEdit);
        }

        /// <summary>
        /// Deletes a comment. It is marked for deletion and unsaved, stored locally, then uploaded
        /// when online. IsInteractive is true during the attempt.
        /// </summary>
        async void DeleteCommentTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _model.ShowActivityIndicator = true;
            TappedEventArgs args = (TappedEventArgs)e;
            Comment comment = (Comment)args.Parameter;
            comment.IsMarkedForDelete = true;
            comment.IsSavedToServer = false;
            // The delete mark is stored before the network check, so the request is kept for later
            // sending when offline.
            DbManager.Update(comment);
            DbManager.Update(_model.WorkOrder);
            _model.WorkOrder.IsInteractive = true;
            bool loggedInAndOnline = await LoggedInAndOnline(60);
            if (loggedInAndOnline == true) {
                // On failure, the delete mark is undone and the error fields are cleared so the
                // comment counts as saved again. The early return skips the refresh, so the card
                // stays as it was.
                if (!await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true, false))
                {
                    string msg = string.Format("Error deleting comment");
                    if (!string.IsNullOrWhiteSpace(comment.LastMobileAppError))
                        msg = string.Format("{0}\n{1}", msg, comment.LastMobileAppError);
                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", msg, "OK");

                    comment.IsMarkedForDelete = false;
                    comment.IsSavedToServer = true;
                    comment.MobileAppErrorCount = 0;
                    comment.LastMobileAppError = "";
                    DbManager.Update(comment);
                    DbManager.Update(_model.WorkOrder);
                    _model.WorkOrder.IsInteractive = false;
                    return;
                }
            } else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred) {
                _model.ShowActivityIndicator = false;
                await DisplayAlert("", "No network available. Comment deletion request will be automatically sent when back online.", "OK");
            } else {
                // When not logged in, this turns off the activity indicator, resets IsInteractive
                // and refreshes the comments before returning.
                _model.ShowActivityIndicator = false;
                _model.WorkOrder.IsInteractive = false;
                _model.PopulateComments();
                PopulateComments();
                return;
            }
            // The model's PopulateComments runs before the page's, which reads
            // _model.DailyCommentsForTask to rebuild the cards.
            _model.ShowActivityIndicator = false;
            _model.WorkOrder.IsInteractive = false;
            _model.PopulateComments();
            PopulateComments();
        }

        /// <summary>
        /// Opens a comment for editing. The sender is the tapped comment grid, whose parent is its
        /// SwipeView; a tap made during a swipe is ignored. Int32.Parse throws when TaskIndex is
        /// not numeric. The indicator is turned off once PushAsync has finished pushing the page,
        /// not when that page closes.
        /// </summary>
        async void EditCommentTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Grid grid = sender as Grid;
            SwipeView swipeView = grid.Parent as SwipeView;
            if(swipeView.IsSwipeInProgress)
            {
                return;
            }
            _model.ShowActivityIndicator = true;
            TappedEventArgs args = (TappedEventArgs)e;
            Comment selectedComment = (Comment)args.Parameter;
            await Navigation.PushAsync(new AddCommentPage(selectedComment, _model.WorkOrder, Int32.Parse(_model.TaskIndex), (editedComment) =>
            {
                return AddOrEditCommentCallback(editedComment);
            }));
            WriteDiagnosticMessage($"EditCommentTapGestureRecognizer_Tapped(): done");
            _model.ShowActivityIndicator = false;
        }

        /// <summary>
        /// Follows the same pattern as PopulateComments, but builds labor cards from
        /// DailyLaborEntriesForTask.
        /// </summary>
        void PopulateLaborEntries()
        {
            laborEntriesStackLayout.Children.Clear();
            foreach (DailyLaborEntries dailyLaborEntries in _model.DailyLaborEntriesForTask)
            {
                CustomFrame frame = PopulateLaborCard(dailyLaborEntries, CustomFrame.EditModeEnum.NoEdit);
                laborEntriesStackLayout.Children.Add(frame);
                if (!laborEntriesStackLayout.IsVisible)
                    laborEntriesStackLayout.IsVisible = true;
            }
        }
    }
}
