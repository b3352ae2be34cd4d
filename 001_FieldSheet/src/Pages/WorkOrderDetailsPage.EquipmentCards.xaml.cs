/*
 * Builds and refreshes the page's equipment cards, one CustomFrame per day, and handles the taps
 * on them. A card shows a day header and its entries: read-only in Editing mode, or as swipeable
 * rows that can be tapped to edit or delete in Editable mode. Tapping a card's frame switches its
 * mode by rebuilding that card in the same position. Cards are matched to the model's
 * DailyEquipmentEntriesForTask by their position in equipmentEntriesStackLayout, so the two must
 * stay in the same order. Deleting marks the entry locally, tries an upload, then rebuilds the
 * model list and the cards; editing pushes AddEquipmentPage with a callback.
 */
using FieldSheet.CustomControls;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.ViewModels;
using System;
using System.Threading.Tasks;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Ixrolia.Xamarin.CustomControls.CustomFrame;
using SwipeView = Ixrolia.Xamarin.CustomControls.SwipeView;

namespace FieldSheet.Pages
{
	public partial class WorkOrderDetailsPage : BasePage
	{
        #region UI Population Methods
		/// <summary>
		/// Builds one day's card: a three-column header with weekday, date and the day's total,
		/// followed by one row per entry. The frame's own tap carries the opposite mode as its
		/// parameter, and EnableEquipmentCardEditMode uses that parameter to toggle the card.
		/// </summary>
		private CustomFrame PopulateEquipmentCard(DailyEquipmentEntries dailyEquipmentEntries, EditModeEnum editMode)
        {
			int topMargin = 0;
			// Only a card built while the layout is still empty gets the 2-unit top margin. A card
			// built later, including one rebuilt in place by the mode handlers, gets 0.
			if (equipmentEntriesStackLayout.Children.Count == 0)
            {
				topMargin = 2;
            }

			CustomFrame customFrame = new CustomFrame
            {
				HasShadow = true,
				Margin = new Thickness(10, topMargin, 15, 5),
				Padding = new Thickness(10, 10, 10, 10),
				HorizontalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.Fill,
					Expands = true
				}
			};

			StackLayout stackLayout = new StackLayout
            {
				Spacing = 0,
				Orientation = StackOrientation.Vertical,
				VerticalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.Fill,
					Expands = true
				}
			};

			// The star widths .32, .51 and .17 add up to 1, so the columns take 32%, 51% and 17%
			// of the width. For example, a 300-unit grid gives about 96, 153 and 51.
			Grid headerGrid = new Grid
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
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition
					{
						Height = new GridLength(0, GridUnitType.Auto)
					},
				},
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition {Width = new GridLength(.32, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(.51, GridUnitType.Star)},
					new ColumnDefinition {Width = new GridLength(.17, GridUnitType.Star)}
				}
			};

			// A Date of DateTime.MinValue is treated as unset, and both the weekday and date
			// labels then show an empty string.
			Label dayLabel = new Label
			{
				Text = dailyEquipmentEntries.Date == DateTime.MinValue ? "" : dailyEquipmentEntries.Date.ToString("dddd"),
				HorizontalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.Start
				},
				Style = (Style)Application.Current.Resources["IxroliaListBoldText"]
			};
			headerGrid.Children.Add(dayLabel, 0, 1, 0, 1);

			Label dateLabel = new Label
			{
				Text = dailyEquipmentEntries.Date == DateTime.MinValue ? "" : dailyEquipmentEntries.Date.ToString("MM/dd/yyyy"),
				HorizontalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.Start
				},
				Style = (Style)Application.Current.Resources["IxroliaListBoldText"]
			};
			headerGrid.Children.Add(dateLabel, 1, 2, 0, 1);

			// F2 always shows two decimals, so a total of 3.5 shows as 3.50. The entry quantities
			// below use the same format.
			Label quantityLabel = new Label
			{
				Text = dailyEquipmentEntries.TotalQuantity.ToString("F2"),
				HorizontalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.End
				},
				Style = (Style)Application.Current.Resources["IxroliaListBoldText"]
			};
			headerGrid.Children.Add(quantityLabel, 2, 3, 0, 1);
			stackLayout.Children.Add(headerGrid);

			foreach (EquipmentEntry equipmentEntry in dailyEquipmentEntries.EquipmentEntries)
            {
				// Editable rows get dividers, an edit tap and a swipe-to-delete area. The else
				// branch has the same text layout but no gestures, so a card in Editing mode
				// cannot edit or delete its entries.
				if (editMode == EditModeEnum.Editable)
                {
					BoxView topBoxViewDivider = new BoxView
					{
						HorizontalOptions = new LayoutOptions
						{
							Alignment = LayoutAlignment.Fill,
							Expands = true
						},
						Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"]

					};
					stackLayout.Children.Add(topBoxViewDivider);

					//Create a grid for the swipe view
					Grid equipmentEntryGrid = new Grid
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
						RowDefinitions = new RowDefinitionCollection
						{
							new RowDefinition
							{
								Height = new GridLength(0, GridUnitType.Auto)
							},
						},
						ColumnDefinitions = new ColumnDefinitionCollection
						{
							new ColumnDefinition {Width = new GridLength(.85, GridUnitType.Star)},
							new ColumnDefinition {Width = new GridLength(.15, GridUnitType.Star)}
						},
						BackgroundColor = Color.FromHex(UIUtilities.SwipeDeleteMovableBackgroundColor)
					};

					Label equipmentLabel = new Label
					{
						Text = $"{equipmentEntry.Description} {FieldSheetApp.FieldSeparator} {equipmentEntry.EquipmentCode}",
						HorizontalOptions = new LayoutOptions
						{
							Alignment = LayoutAlignment.Start,
							Expands = true
						},
						Style = (Style)Application.Current.Resources["IxroliaListText"]
					};
					equipmentEntryGrid.Children.Add(equipmentLabel, 0, 1, 0, 1);

					Label quantityLabel2 = new Label
					{
						Text = equipmentEntry.Quantity.ToString("F2"),
						HorizontalOptions = new LayoutOptions
						{
							Alignment = LayoutAlignment.End
						},
						LineBreakMode = LineBreakMode.NoWrap,
						Style = (Style)Application.Current.Resources["IxroliaListText"]
					};
					equipmentEntryGrid.Children.Add(quantityLabel2, 1, 2, 0, 1);
					// The entry itself travels as the CommandParameter, so the edit and delete
					// handlers read it back from TappedEventArgs.Parameter without a lookup.
					TapGestureRecognizer tapGestureRecognizerEquipment = new TapGestureRecognizer
                    {
						CommandParameter = equipmentEntry
					};
					tapGestureRecognizerEquipment.Tapped += EditEquipmentTapGestureRecognizer_Tapped;
					equipmentEntryGrid.GestureRecognizers.Add(tapGestureRecognizerEquipment);

					// The delete area gets its own tap carrying the same entry. It is passed to
					// the SwipeView together with the row grid.
					StackLayout deleteBackgroundStackLayout = CreateDeleteStackLayout();
					TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer
					{
						CommandParameter = equipmentEntry
					};
					tapGestureRecognizer.Tapped += DeleteEquipmentTapGestureRecognizer_Tapped;
					deleteBackgroundStackLayout.GestureRecognizers.Add(tapGestureRecognizer);

					//use the custom control SwipeView
					SwipeView customSwipeView = new SwipeView(equipmentEntryGrid, deleteBackgroundStackLayout)
					{
						HeightRequest = 50
					};
					stackLayout.Children.Add(customSwipeView);
				}
				else
                {
					Grid equipmentEntryGrid = new Grid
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
						RowDefinitions = new RowDefinitionCollection
						{
							new RowDefinition
							{
								Height = new GridLength(0, GridUnitType.Auto)
							},
						},
						ColumnDefinitions = new ColumnDefinitionCollection
						{
							new ColumnDefinition {Width = new GridLength(.85, GridUnitType.Star)},
							new ColumnDefinition {Width = new GridLength(.15, GridUnitType.Star)}
						}
					};

					Label equipmentLabel = new Label
					{
						Text = $"{equipmentEntry.Description} {FieldSheetApp.FieldSeparator} {equipmentEntry.EquipmentCode}",
						HorizontalOptions = new LayoutOptions
						{
							Alignment = LayoutAlignment.Start,
							Expands = true
						},
						Style = (Style)Application.Current.Resources["IxroliaListText"]
					};
					equipmentEntryGrid.Children.Add(equipmentLabel, 0, 1, 0, 1);

					Label quantityLabel2 = new Label
					{
						Text = equipmentEntry.Quantity.ToString("F2"),
						HorizontalOptions = new LayoutOptions
						{
							Alignment = LayoutAlignment.End
						},
						LineBreakMode = LineBreakMode.NoWrap,
						Style = (Style)Application.Current.Resources["IxroliaListText"]
					};
					equipmentEntryGrid.Children.Add(quantityLabel2, 1, 2, 0, 1);
					stackLayout.Children.Add(equipmentEntryGrid);
				}
			}

			// A closing divider goes under the last row, because each row only adds a divider
			// above itself.
			if (editMode == EditModeEnum.Editable)
			{
				BoxView bottomBoxViewDivider = new BoxView
				{
					HorizontalOptions = new LayoutOptions
					{
						Alignment = LayoutAlignment.Fill,
						Expands = true
					},
					Style = (Style)Application.Current.Resources["IxroliaEditModeDividerBoxView"]

				};
				stackLayout.Children.Add(bottomBoxViewDivider);
			}

			customFrame.Content = stackLayout;
			customFrame.EditMode = editMode;
			TapGestureRecognizer tapGestureRecognizerCustomFrame = new TapGestureRecognizer();
			tapGestureRecognizerCustomFrame.Tapped += EnableEquipmentCardEditMode;
			// The frame tap asks for the other mode: an Editing card requests Editable and an
			// Editable card requests Editing, so repeated taps toggle the card.
			if (editMode == EditModeEnum.Editing)
            {
				tapGestureRecognizerCustomFrame.CommandParameter = EditModeEnum.Editable;
            }
			else
            {
				tapGestureRecognizerCustomFrame.CommandParameter = EditModeEnum.Editing;
			}
			customFrame.GestureRecognizers.Add(tapGestureRecognizerCustomFrame);
			return customFrame;
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Rebuilds the tapped card in the mode carried by the tap. It returns early when adding or
		/// editing is off for the selected tab, or when the edit-and-delete service is unavailable.
		/// </summary>
		private void EnableEquipmentCardEditMode(object sender, EventArgs e)
        {
			if (!_model.IsAddOrEditEnabledForSelectedTab || !_model.IsEditAndDeleteDetailsServiceAvailable)
            {
				return;
            }

			CustomFrame customFrame = sender as CustomFrame;
			TappedEventArgs tappedEventArgs = (TappedEventArgs)e;
			EditModeEnum paramEditModeEnum = (EditModeEnum)tappedEventArgs.Parameter;
			// A card already in the requested mode is left as it is.
			if (customFrame.EditMode == paramEditModeEnum)
            {
				return;
            }

			int customFrameIndex = -1;
			int i = 0;
			// The frame's position among the layout's children is also its index into
			// DailyEquipmentEntriesForTask. Every child is cast to CustomFrame, so the layout is
			// expected to hold only cards.
			foreach (CustomFrame customFrameLoop in equipmentEntriesStackLayout.Children)
			{
                if (customFrameLoop == customFrame)
                {
					customFrameIndex = i;
					break;
                }
				i++;
            }

			// Before this card becomes Editable, the card that is currently Editable goes back to
			// Editing, which keeps at most one card Editable. That replacement keeps its position,
			// so customFrameIndex still points at the tapped card.
			if (paramEditModeEnum == EditModeEnum.Editable)
            {
				DisableAllEquipmentCardsEditMode();
			}
			// A value of -1 means the sender was not found among the children, and nothing is
			// rebuilt.
			if (customFrameIndex != -1)
            {
				equipmentEntriesStackLayout.Children[customFrameIndex] = PopulateEquipmentCard(_model.DailyEquipmentEntriesForTask[customFrameIndex], paramEditModeEnum);
			}
		}

		/// <summary>
		/// Finds the first Editable card and rebuilds it in Editing mode from the model entry at
		/// the same index. Handling only one card is enough while EnableEquipmentCardEditMode keeps
		/// at most one card Editable.
		/// </summary>
		private void DisableAllEquipmentCardsEditMode()
        {
			int customFrameIndex = -1;
			int i = 0;
			foreach (CustomFrame customFrameLoop in equipmentEntriesStackLayout.Children)
			{
				if (customFrameLoop.EditMode == EditModeEnum.Editable)
                {
					customFrameIndex = i;
					break;
                }
				i++;
			}

			if (customFrameIndex != -1)
			{
				equipmentEntriesStackLayout.Children[customFrameIndex] = PopulateEquipmentCard(_model.DailyEquipmentEntriesForTask[customFrameIndex], EditModeEnum.Editing);
			}
		}

		/// <summary>
		/// The delete mark and IsSavedToServer = false are persisted for both the entry and the
		/// work order before any network wait. That way the deletion is stored even when no upload
		/// happens now.
		/// </summary>
		private async void DeleteEquipmentTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
			_model.ShowActivityIndicator = true;
			TappedEventArgs tappedEventArgs = (TappedEventArgs)e;
			EquipmentEntry equipmentEntry = (EquipmentEntry)tappedEventArgs.Parameter;
			equipmentEntry.IsMarkedForDelete = true;
			equipmentEntry.IsSavedToServer = false;
			DbManager.Update(equipmentEntry);
			DbManager.Update(_model.WorkOrder);
			// IsInteractive stays true while the deletion is processed and is set back to false on
			// both exit paths.
			equipmentEntry.Task.WorkOrder.IsInteractive = true;

			// Waits for a login and network, with 60.0 passed in. A false result leads to the
			// offline alert, or, when there is no login at all, straight to the refresh.
			bool loggedInAndOnline = await LoggedInAndOnline(60.0);
			if (loggedInAndOnline)
            {
				bool successful = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, isInteractive: true, doOverridePreviousErrorCondition: false);
				if (!successful)
                {
					string errorMessage = "Error deleting equipment entry";
					// The entry's last error is read here, before the rollback below clears it.
					// The alert then shows "Error deleting equipment entry", a newline, and that
					// error.
					if (!string.IsNullOrWhiteSpace(equipmentEntry.LastMobileAppError))
                    {
						errorMessage = $"{errorMessage}\n{equipmentEntry.LastMobileAppError}";
					}

					_model.ShowActivityIndicator = false;
					await DisplayAlert("", errorMessage, "OK");

					// On failure the local mark is rolled back: the flags are restored, the error
					// count and message are cleared, and both records are persisted again. The
					// return skips the refresh, so the card keeps showing the entry.
					equipmentEntry.IsMarkedForDelete = false;
					equipmentEntry.IsSavedToServer = true;
					equipmentEntry.MobileAppErrorCount = 0;
					equipmentEntry.LastMobileAppError = "";
					DbManager.Update(equipmentEntry);
					DbManager.Update(_model.WorkOrder);
					equipmentEntry.Task.WorkOrder.IsInteractive = false;
					return;
				}
            }
			else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
            {
				_model.ShowActivityIndicator = false;
				await DisplayAlert("", "No network available. Deletion request will be automatically sent when back online.", "OK");
			}

			// Reached after a successful upload, an offline queue or, with no login at all, a
			// local mark alone. The model's list is rebuilt first, then the cards from it.
			_model.ShowActivityIndicator = false;
			equipmentEntry.Task.WorkOrder.IsInteractive = false;
			_model.PopulateEquipmentEntries();
			PopulateEquipmentEntries();
        }

		/// <summary>
		/// Opens the tapped entry in AddEquipmentPage. The sender's parent is cast to SwipeView, so
		/// this handler only fits rows built in Editable mode.
		/// </summary>
		private async void EditEquipmentTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
			Grid tappedGrid = sender as Grid;
			SwipeView swipeView = tappedGrid.Parent as SwipeView;
			// A tap that arrives during a swipe is ignored, so revealing the delete area does not
			// also open the editor.
			if (swipeView.IsSwipeInProgress)
            {
				return;
            }

			_model.ShowActivityIndicator = true;
			TappedEventArgs tappedEventArgs = (TappedEventArgs)e;
			EquipmentEntry equipmentEntry = (EquipmentEntry)tappedEventArgs.Parameter;
			// TaskIndex is parsed from a string to pick the task. The edited entry returns through
			// AddOrEditEquipmentCallback. The indicator below is cleared once the push completes,
			// not when the pushed page closes.
			await Navigation.PushAsync(new AddEquipmentPage(equipmentEntry, _model.WorkOrder.Tasks[int.Parse(_model.TaskIndex)], editedEquipmentEntry => AddOrEditEquipmentCallback(editedEquipmentEntry)));
			WriteDiagnosticMessage($"EditEquipmentTapGestureRecognizer_Tapped(): done");
			_model.ShowActivityIndicator = false;
		}

		#endregion

		#region UI Helper Methods

		/// <summary>
		/// Rebuilds every inventory card from the model's DailyInventoryEntriesForLocationForTask,
		/// each in Editing mode, so no card stays Editable after a refresh.
		/// </summary>
		private void PopulateInventoryEntries()
        {
			inventoryEntriesStackLayout.Children.Clear();
			foreach (DailyInventoryEntriesForLocation dailyInventoryEntriesForLocation in _model.DailyInventoryEntriesForLocationForTask)
            {
				CustomFrame customFrame = PopulateInventoryCard(dailyInventoryEntriesForLocation, EditModeEnum.Editing);
				inventoryEntriesStackLayout.Children.Add(customFrame);
			}

			// The layout may start hidden, so it is made visible once it has been filled, even
			// when the model list is empty.
			if (!inventoryEntriesStackLayout.IsVisible)
            {
				inventoryEntriesStackLayout.IsVisible = true;
			}
		}
		#endregion
	}
}
