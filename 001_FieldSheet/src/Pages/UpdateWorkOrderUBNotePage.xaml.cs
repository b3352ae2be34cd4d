/*
 * Lets the user edit a work order's UB note in an editor bound to a view model seeded with the
 * note's current text. Cancel asks for confirmation only when the text changed. Submit writes the
 * text into the note and saves the work order locally, then uploads it if the user is logged in
 * and online within 60 seconds. A shared flag blocks repeat taps while an alert or save is
 * pending.
 */
using System;
using Xamarin.Forms.Xaml;
using FieldSheet.ViewModels;
using Ixrolia.Xamarin;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;

namespace FieldSheet.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UpdateWorkOrderUBNotePage : BasePage
	{
		UpdateWorkOrderUBNoteViewModel _model;

		/// <summary>
		/// Set on entry by either handler so a second tap is ignored; it is cleared only on paths
		/// that keep the page open.
		/// </summary>
		bool _disableNavigationControls;

		public UpdateWorkOrderUBNotePage(WorkOrder workOrder) : base(false, false, true)
		{
			InitializeComponent();

			_model = new UpdateWorkOrderUBNoteViewModel()
			{
				EnteredText = workOrder.UBNote.Text,
				WorkOrder = workOrder
			};

			Content.BindingContext = _model;
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			NoteEditor.Focus();
		}

		async void cancel_Tapped(object sender, EventArgs e)
		{
			KeyboardUtility.HideKeyboard();

			if (_disableNavigationControls)
				return;

			_disableNavigationControls = true;

			// Compares against the stored note text, so unchanged text pops without a prompt.
			if (_model.EnteredText != _model.WorkOrder.UBNote.Text)
			{
				var leaveScreen = await DisplayAlert(
					"",
					"Leave this screen and lose your edits?",
					"Yes", 
					"No");

				if (!leaveScreen)
				{
					_disableNavigationControls = false;
					return;
				}
			}

			await Navigation.PopAsync();
		}

		async void submit_Tapped(object sender, EventArgs e)
		{
			KeyboardUtility.HideKeyboard();
			if (_disableNavigationControls)
				return;
			_disableNavigationControls = true;

			var localNote = _model.WorkOrder.UBNote;

			localNote.Text = _model.EnteredText;
			localNote.IsSavedToServer = false;

			_model.WorkOrder.IsInteractive = true;
			_model.ShowActivityIndicator = true;

			// Saved before the network check, so the edit is kept locally even when no upload
			// happens.
			DbManager.SaveWithChildren(_model.WorkOrder);

			var hasNetwork = await LoggedInAndOnline(60);
			if (hasNetwork)
			{
				var uploaded = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true, false);

				// On a failed upload the note is reverted to its server values and both rows are
				// re-saved, so the local store drops the rejected text.
				if (!uploaded)
				{
					localNote.RestoreValuesFromServer();
					DbManager.Update(localNote);
					DbManager.Update(_model.WorkOrder);

					var alertText = "Error updating note";
					if (!string.IsNullOrWhiteSpace(localNote.LastMobileAppError))
					{
						alertText += "\n" + localNote.LastMobileAppError;
					}

					_model.ShowActivityIndicator = false;
					await DisplayAlert("", alertText, "OK");
					_disableNavigationControls = false;
					return;
				}
			}
			else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
			{
				_model.WorkOrder.IsInteractive = false;
				_model.ShowActivityIndicator = false;

				await DisplayAlert("",
				"No network available. Updated note will be automatically uploaded when back online.",
				"OK");
			}
			else
			{
				// Neither logged in nor deferred: the flag stays set, the indicator stays on and
				// the page stays open.
				return;
			}

			await Navigation.PopAsync();
		}
	}
}
