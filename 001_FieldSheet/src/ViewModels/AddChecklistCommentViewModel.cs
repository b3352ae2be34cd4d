/*
 * Holds the state of a page for adding or editing a checklist comment. EditMode selects the
 * submit-link and subtitle wording. EnteredText and TaskIndex are set through the base SetProperty
 * helper. WorkOrder, ChecklistItemDeep and CommentToEdit are plain auto-properties that callers
 * fill in.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.Utilities;
using Newtonsoft.Json;

namespace FieldSheet.ViewModels
{
    public class AddChecklistCommentViewModel : BaseViewModel
    {
        public enum EditModeEnum
        {
            Add,
            Edit
        }

        private string _enteredText = string.Empty;
        private int _taskIndex;

        public AddChecklistCommentViewModel()
        {
        }
        
        /// <summary>
        /// A plain auto-property that doesn't go through SetProperty, so set it before
        /// SubmitLinkText and PageSubtitleText are read; changing it later doesn't refresh either
        /// label on its own.
        /// </summary>
        public EditModeEnum EditMode { get; set; }

        public string SubmitLinkText
        {
            get
            {
                var text = "";
                // Each enum member has a case, so the empty string is returned only for a value
                // cast outside Add and Edit.
                switch (EditMode)
                {
                    case EditModeEnum.Add:
                        text = "Add";
                        break;
                    case EditModeEnum.Edit:
                        text = "Update";
                        break;
                }
                return text;
            }
        }

        public string PageSubtitleText
        {
            get
            {
                var text = "";
                switch (EditMode)
                {
                    case EditModeEnum.Add:
                        text = "Add Comment";
                        break;
                    case EditModeEnum.Edit:
                        text = "Update Comment";
                        break;
                }
                return text;
            }
        }

        public string EnteredText
        {
            get { return _enteredText; }
            set
            {
                SetProperty(ref _enteredText, value);
            }
        }

        public int TaskIndex
        {
            get { return _taskIndex; }
            set { SetProperty(ref _taskIndex, value); }
        }

        public WorkOrder WorkOrder { get; set; }
        public ChecklistItemDeep ChecklistItemDeep { get; set; }

        public string CommentToEdit { get; set; }
    }
}
