/*
 * Lets the user edit a work order's four UB comments, then either uploads them now or leaves them
 * queued for later upload. The constructor fills a view model with the current comments. Cancel
 * compares the edited text against the work order and asks before discarding. Submit writes the
 * text back, saves it locally and, when online, uploads it, rolling back on failure. A shared flag
 * ignores repeat taps while an action is awaiting.
 */
namespace FieldSheet.Pages
{
    using System;
    using Services;
    using Ixrolia.Xamarin;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateWorkOrderUBCommentsPage : BasePage
    {
        private ViewModels.UpdateWorkOrderUBCommentsViewModel _model;
        /// <summary>
        /// Set when cancel or submit starts. It is cleared only on paths that keep the page open,
        /// so taps during an await are dropped.
        /// </summary>
        private bool _disableNavigationControls = false;

        public UpdateWorkOrderUBCommentsPage(Models.WorkOrderDeep.WorkOrder workOrder)
            : base(showOverflowMenu: false, enableBackNavigation: false, enableLoggedInStateDetection: true)
        {
            InitializeComponent();

            // The entered text starts as copies of the stored values, and cancel relies on this to
            // detect edits.
            this._model = new ViewModels.UpdateWorkOrderUBCommentsViewModel
            {
                Comment1EnteredText = workOrder.UBComments.Comment1,
                Comment2EnteredText = workOrder.UBComments.Comment2,
                Comment3EnteredText = workOrder.UBComments.Comment3,
                Comment4EnteredText = workOrder.UBComments.Comment4,
                WorkOrder = workOrder
            };
            this.Content.BindingContext = this._model;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void cancel_Tapped(object sender, EventArgs e)
        {
            this.KeyboardUtility.HideKeyboard();
            if (_disableNavigationControls) { return; }
            _disableNavigationControls = true;

            // The stored values change only in submit, so any difference here means unsaved
            // typing. For example, Comment2 edited from "A" to "B" triggers the prompt.
            if (_model.Comment1EnteredText != _model.WorkOrder.UBComments.Comment1
                || _model.Comment2EnteredText != _model.WorkOrder.UBComments.Comment2
                || _model.Comment3EnteredText != _model.WorkOrder.UBComments.Comment3
                || _model.Comment4EnteredText != _model.WorkOrder.UBComments.Comment4)
            {
                // Entry has been changed
                var shouldLeave = await this.DisplayAlert("", "Leave this screen and lose your edits?", "Yes", "No");
                if (!shouldLeave)
                {
                    // The user chose to stay, so the buttons are re-enabled.
                    _disableNavigationControls = false;
                    return;
                }
            }

            await this.Navigation.PopAsync();
        }

        private async void submit_Tapped(object sender, EventArgs e)
        {
            this.KeyboardUtility.HideKeyboard();
            if (_disableNavigationControls) { return; }
            _disableNavigationControls = true;

            var ubComments = _model.WorkOrder.UBComments;
            ubComments.Comment1 = _model.Comment1EnteredText;
            ubComments.Comment2 = _model.Comment2EnteredText;
            ubComments.Comment3 = _model.Comment3EnteredText;
            ubComments.Comment4 = _model.Comment4EnteredText;
            // Marked as not on the server before the local save, so the pending edit is persisted
            // as still needing upload.
            ubComments.IsSavedToServer = false;
            _model.WorkOrder.IsInteractive = true;
            _model.ShowActivityIndicator = true;
            // Saved locally before any network check, so the edit survives even if the upload
            // cannot happen now.
            DbManager.SaveWithChildren(_model.WorkOrder);

            var isNetworkOnline = await LoggedInAndOnline(60d);
            if (isNetworkOnline)
            {
                var result = await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, true, false);
                if (!result)
                {
                    // The upload failed. The server values are restored and written to the
                    // database, so the rejected edit is not kept locally.
                    ubComments.RestoreValuesFromServer();
                    DbManager.Update(ubComments);
                    DbManager.Update(_model.WorkOrder);

                    var message = "Error updating comments";
                    if (!string.IsNullOrWhiteSpace(ubComments.LastMobileAppError))
                    {
                        message = $"{message}\n{ubComments.LastMobileAppError}";
                    }
                    _model.ShowActivityIndicator = false;
                    await this.DisplayAlert("", message, "OK");
                    _disableNavigationControls = false;

                    return;
                }
            }
            else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
            {
                // Offline but logged in. The comments stay flagged as unsaved for a later upload,
                // and the page still closes.
                _model.WorkOrder.IsInteractive = false;
                _model.ShowActivityIndicator = false;
                await this.DisplayAlert("", "No network available. Updated comments will be automatically uploaded when back online.", "OK");
            }
            else
            {
                // Neither online nor logged in. The local save stands, and the page stays open
                // with its controls enabled again.
                _model.ShowActivityIndicator = false;
                _disableNavigationControls = false;
                return;
            }

            // Reached after a successful upload or an offline deferral. The flag stays set because
            // the page is leaving.
            await this.Navigation.PopAsync();
        }
    }
}
