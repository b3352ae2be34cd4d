/*
 * Adds or edits the comment on one checklist item of a work order. The constructor picks Add or
 * Edit mode from whether the item already has a comment, and binds a view model to the page
 * content. Cancel asks the user to confirm, passes null to the caller's callback and pops the
 * page. Submit saves the text locally as unsaved and tries an upload when online. If the upload
 * fails it restores the server values; it then passes the editor text to the callback and pops.
 * One flag blocks repeated taps while either handler runs.
 */
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixrolia.Xamarin.Models;

namespace FieldSheet.Pages {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddChecklistCommentPage : BasePage {
		private AddChecklistCommentViewModel _model;

		/// <summary>
		/// Called before the page pops: it receives null on cancel and the editor text on submit.
		/// </summary>
		private Func<string, Task<object>> _callback;

		/// <summary>
		/// Set on the first cancel or submit tap so that later taps return early; it is cleared
		/// only when the user chooses not to leave.
		/// </summary>
		private bool _disableNavigationControls;

		public AddChecklistCommentPage(ChecklistItemDeep checklistItemDeep, WorkOrder workOrder, int taskIndex, Func<string, Task<object>> callback) : base (showOverflowMenu: false, enableBackNavigation: false, enableLoggedInStateDetection: true) {
			InitializeComponent ();

            // A null or empty comment counts as no comment, so the page opens in Add mode;
            // otherwise the editor starts with the existing text, which is also kept as
            // CommentToEdit.
            if (!string.IsNullOrEmpty(checklistItemDeep.Comment)) {
                _model = new AddChecklistCommentViewModel
                {
                    EnteredText = checklistItemDeep.Comment,
                    CommentToEdit = checklistItemDeep.Comment,
                    ChecklistItemDeep = checklistItemDeep,
                    WorkOrder = workOrder,
                    TaskIndex = taskIndex,
                    EditMode = AddChecklistCommentViewModel.EditModeEnum.Edit
                };
            }
			else {
                _model = new AddChecklistCommentViewModel
                {
                    ChecklistItemDeep = checklistItemDeep,
                    WorkOrder = workOrder,
                    TaskIndex = taskIndex,
                    EditMode = AddChecklistCommentViewModel.EditModeEnum.Add
                };
            }

			Content.BindingContext = _model;
			_callback = callback;
		}

		protected override void OnAppearing () {
			base.OnAppearing ();

			// The keyboard gets focus automatically only when adding a new comment.
			if (_model.EditMode == AddChecklistCommentViewModel.EditModeEnum.Add) {
				CommentEditor.Focus ();
			}
		}

		async void cancel_Tapped (object sender, EventArgs e) {
			// The keyboard is hidden even when the tap is then ignored.
			KeyboardUtility.HideKeyboard ();
			if (_disableNavigationControls) { return; }
			_disableNavigationControls = true;

			var answer = await DisplayAlert ("", "Leave this screen and lose your entered text?", "Yes", "No");
			if (!answer) {
				_disableNavigationControls = false;
				return;
			}

			await _callback.Invoke (null);
			await Navigation.PopAsync ();
		}



        async void submit_Tapped(object sender, EventArgs e)
        {
            KeyboardUtility.HideKeyboard();
            if (_disableNavigationControls) { return; }
            _disableNavigationControls = true;

            // The comment is saved locally first, with IsSavedToServer set to false, so the change
            // is kept whether or not an upload happens next.
            _model.ChecklistItemDeep.Comment = _model.EnteredText;
            _model.ChecklistItemDeep.Task.WorkOrder.IsInteractive = true;

            _model.ChecklistItemDeep.IsSavedToServer = false;
            DbManager.Update(_model.ChecklistItemDeep);
            DbManager.UpdateNoChildren(_model.WorkOrder);

            // Uploads only if the login token stays valid for at least 60 more seconds.
            var online = await LoggedInAndOnline(minimumSecondsUntilTokenExpiration: 60);
            if (online)
            {
                var wasUploadSuccessful = await DataCache.ProcessWorkOrderNeedingUploadForChecklistItem(_model.ChecklistItemDeep);

                if (!wasUploadSuccessful)
                {
                    // Reset the comment and status back to the checklist item deep.
                    _model.ChecklistItemDeep.CompletedStatus = _model.ChecklistItemDeep.CompletedStatusFromServer;
                    _model.ChecklistItemDeep.Comment = _model.ChecklistItemDeep.CommentFromServer;

                    // Once the server values are restored, the item is marked saved, its error
                    // fields are cleared and it is written back, so the local copy matches the
                    // server again.
                    _model.ChecklistItemDeep.IsSavedToServer = true;
                    _model.ChecklistItemDeep.LastMobileAppError = "";
                    _model.ChecklistItemDeep.MobileAppErrorCount = 0;
                    DbManager.Update(_model.ChecklistItemDeep);
                    DbManager.UpdateNoChildren(_model.WorkOrder);

                    var message = "Error updating checklist";
                    if (!string.IsNullOrWhiteSpace(_model.ChecklistItemDeep.LastMobileAppError))
                    {
                        message = $"{message}\n{_model.ChecklistItemDeep.LastMobileAppError}";
                    }
                    await DisplayAlert("", message, "OK");
                }
            } else {
				// When offline, the user is told the upload will happen later only if logged in or
				// offline login is deferred; otherwise the handler returns without calling back or
				// leaving the page.
				if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred) {
                    await DisplayAlert("", "No network available. Checklist will be automatically uploaded when back online.", "OK");
                }
                else
                {
					return;
				}
			}

			// Runs after an online submit, whether or not the upload succeeded, and after an
			// offline notice.
			await _callback.Invoke (CommentEditor.Text);
			await Navigation.PopAsync ();
		}
}
}
