/*
 * Lets the user add a new comment or edit an existing one on a work order, stores it in the local
 * database and then tries to upload it. The constructor builds the view model in Add or Edit mode
 * and keeps the caller's callback. The cancel and submit handlers share one flag that ignores
 * repeat taps until a handler either returns to the page or pops it. Submit saves the work order
 * with its children before any upload attempt. If the upload fails, the local change is undone and
 * the page stays open; after a successful or offline save, the callback receives the comment and
 * the page is popped.
 */
using FieldSheet.Services;
using FieldSheet.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrolia.Xamarin.Behaviors;
using SQLite;
using System.Threading.Tasks;
using Xamarin.Essentials;
using FieldSheet.CustomControls;
using FieldSheet.Models.WorkOrderDeep;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCommentPage : BasePage
    {
        AddCommentViewModel _model;
        /// <summary>
        /// Awaited with null on cancel and with the saved comment on submit, each time just before
        /// the page is popped.
        /// </summary>
        Func<Comment, Task<object>> _callback;
        /// <summary>
        /// Set at the start of both tap handlers so a second tap during an alert or upload is
        /// ignored. It is cleared only on paths that keep the page open.
        /// </summary>
        bool _disableNavigationControls = false;

        public AddCommentPage(Comment comment, WorkOrder workOrder, int taskIndex, Func<Comment, Task<object>> callback) 
        : base(false, false, true)
        {
            InitializeComponent();

            // A null comment selects Add mode. In Edit mode the comment's values are copied into
            // the model, and CommentToEdit keeps the original so cancel can compare text and
            // submit can update it in place.
            if (comment == null)
            {
                _model = new AddCommentViewModel
                {
                    WorkOrder = workOrder, 
                    TaskIndex = taskIndex,
                    EditMode = AddCommentViewModel.EditModeEnum.Add
                };
            }
            else
            {
                _model = new AddCommentViewModel
                {
                    DateTime = comment.Date,
                    ClerkName = comment.ClerkName,
                    EnteredText = comment.Text,
                    CommentToEdit = comment,
                    WorkOrder = workOrder,
                    TaskIndex = taskIndex,
                    EditMode = AddCommentViewModel.EditModeEnum.Edit
                };
            }

            Content.BindingContext = _model;
            _callback = callback;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (_model.EditMode == AddCommentViewModel.EditModeEnum.Add)
                CommentEditor.Focus();
        }

        async void cancel_Tapped(object sender, EventArgs e)
        {
            // Runs before the flag check, so even an ignored tap dismisses the keyboard.
            KeyboardUtility.HideKeyboard();
            if (_disableNavigationControls)
                return;
            _disableNavigationControls = true;

            // Confirmation is asked only when text would be lost: any non-blank text in Add mode,
            // or text that differs from the original in Edit mode.
            if ((_model.EditMode == AddCommentViewModel.EditModeEnum.Add && !string.IsNullOrWhiteSpace(_model.EnteredText))
                  || (_model.EditMode == AddCommentViewModel.EditModeEnum.Edit && _model.EnteredText != _model.CommentToEdit.Text))
            {
                var okToDiscardChanges = await DisplayAlert("", "Leave this screen and lose your entered text?", "Yes", "No");
                if (!okToDiscardChanges)
                {
                    _disableNavigationControls = false;
                    return;
                }   
            }

            await _callback(null);
            await Navigation.PopAsync();
        }

        async void submit_Tapped(object sender, EventArgs e)
        {
            KeyboardUtility.HideKeyboard();
            if (_disableNavigationControls)
                return;
            _disableNavigationControls = true;

            if (string.IsNullOrWhiteSpace(_model.EnteredText))
            {
                await DisplayAlert("", "Text is required.", "Ok");
                _disableNavigationControls = false;
                return;
            }

            Comment comment;
            if (_model.EditMode == AddCommentViewModel.EditModeEnum.Edit)
                comment = _model.CommentToEdit;
            else if (_model.WorkOrder.Tasks.Count() == 1)
            {
                comment = new WorkOrderComment 
                { 
                    Id = "offline_" + DateTime.Now.Ticks
                };

                _model.WorkOrder.Comments.Add((WorkOrderComment)comment);
                ((WorkOrderComment)comment).WorkOrder = _model.WorkOrder;
            }
            else
            {
                comment = new TaskComment
                {
                    Id = "offline_" + DateTime.Now.Ticks
                };

                _model.WorkOrder.Tasks[_model.TaskIndex].Comments.Add((TaskComment)comment);
                ((TaskComment)comment).Task = _model.WorkOrder.Tasks[_model.TaskIndex];
            }

            comment.Text = _model.EnteredText;
            // Overwritten on every submit, so an edited comment also takes the submit time.
            _model.DateTime = DateTime.Now;
            comment.Date = _model.DateTime;
            comment.IsSavedToServer = false;
            _model.WorkOrder.IsInteractive = true;
            _model.ShowActivityIndicator = true;

            // Saved locally before connectivity is checked, so the comment is kept even when the
            // upload cannot happen now.
            DbManager.SaveWithChildren(_model.WorkOrder);

            var loggedInOnline = await LoggedInAndOnline(60);
            if (loggedInOnline)
            {
                // A false result counts as a failed upload, and the local change is rolled back.
                if (!await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true, false))
                {
                    // In Add mode the new comment is detached from its parent and removed from the
                    // database. In Edit mode its values are restored from the server copy and
                    // saved.
                    if (_model.EditMode == AddCommentViewModel.EditModeEnum.Add)
                    {
                        comment.IsSavedToServer = true;
                        DbManager.UpdateNoChildren(_model.WorkOrder);

                        if (_model.WorkOrder.Tasks.Count() == 1)
                            _model.WorkOrder.Comments.Remove(((WorkOrderComment)comment));
                        else
                            _model.WorkOrder.Tasks[_model.TaskIndex].Comments.Remove((TaskComment)comment);
                        
                        DbManager.Remove(comment);
                        DbManager.Update(_model.WorkOrder);
                    }
                    else
                    {
                        _model.CommentToEdit.RestoreValuesFromServer();
                        DbManager.Update(_model.CommentToEdit);
                        DbManager.Update(_model.WorkOrder);
                    }

                    // For example, "Error adding comment", followed on a new line by
                    // LastMobileAppError when the comment has one.
                    string errorMsg = $"Error {(_model.EditMode == AddCommentViewModel.EditModeEnum.Add ? "adding" : "updating")} comment";
                    if (!string.IsNullOrWhiteSpace(comment.LastMobileAppError))
                        errorMsg = $"{errorMsg}\n{comment.LastMobileAppError}";

                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", errorMsg, "OK");
                    _disableNavigationControls = false;
                    return;
                }
            }
            else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
            {
                _model.WorkOrder.IsInteractive = false;
                _model.ShowActivityIndicator = false;
                await DisplayAlert("", "No network available. Comment will be automatically uploaded when back online.", "OK");
            }
            else
                return;

            await _callback(comment);
            await Navigation.PopAsync();
        }
    }
}
