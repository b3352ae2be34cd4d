/*
 * Holds the bindable state for a page that adds or updates a Comment on one task of a WorkOrder.
 * EditMode picks the wording of the submit link and subtitle. The date setter also announces the
 * derived FormattedDateTime so that display text stays in step with it.
 */
using System;
using FieldSheet.Models.WorkOrderDeep;

namespace FieldSheet.ViewModels
{
    class AddCommentViewModel : BaseViewModel
    {
        private string _enteredText = string.Empty;
        private string _clerkName;
        /// <summary>
        /// DateTime.MinValue marks a date that has not been set, and FormattedDateTime shows it as
        /// "Unknown".
        /// </summary>
        private DateTime _date = DateTime.MinValue;
        private int _taskIndex;
        public enum EditModeEnum { Add, Edit }

        /// <summary>
        /// This plain auto-property raises no change notification, so the two label properties
        /// below are not refreshed when it changes after binding.
        /// </summary>
        public EditModeEnum EditMode { get; set; }

        public string SubmitLinkText
        {
            get
            {
                // Returns an empty string for any EditMode value other than Add or Edit.
                string tmp = "";
                switch (EditMode)
                {
                    case EditModeEnum.Add:
                        tmp = "Add";
                        break;
                    case EditModeEnum.Edit:
                        tmp = "Update";
                        break;
                }
                return tmp;
            }
        }

        public string PageSubtitleText
        {
            get
            {
                string tmp = "";
                switch (EditMode)
                {
                    case EditModeEnum.Add:
                        tmp = "Add Comment";
                        break;
                    case EditModeEnum.Edit:
                        tmp = "Update Comment";
                        break;
                }
                return tmp;
            }
        }

        public string EnteredText
        {
            get { return _enteredText; }
            set { SetProperty(ref _enteredText, value); }
        }

        public string ClerkName
        {
            get { return _clerkName; }
            set { SetProperty(ref _clerkName, value); }
        }

        public DateTime DateTime
        {
            get { return _date; }
            // FormattedDateTime has no backing field, so it is announced by hand here; without
            // this, bound text would keep the old date.
            set { SetProperty(ref _date, value); NotifyPropertyChanged(nameof(FormattedDateTime)); }
        }

        public string FormattedDateTime
        {
            get
            {
                if (_date == DateTime.MinValue) return "Unknown";
                // Month and day have no leading zeros, and the time is on a 12-hour clock with
                // seconds and an AM/PM designator from the current culture.
                return _date.ToString("M/d/yyyy h:mm:ss tt");
            }
        }


        public WorkOrder WorkOrder { get; set; }

        public int TaskIndex
        {
            get { return _taskIndex; }
            set { SetProperty(ref _taskIndex, value); }
        }
        public Comment CommentToEdit { get; set; }

        public AddCommentViewModel()
        {
        }
    }
}
