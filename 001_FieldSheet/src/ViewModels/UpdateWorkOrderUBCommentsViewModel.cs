/*
 * Keeps the text of four UB comment lines for an edit page, each set through the base class's
 * SetProperty like the other view models, plus the work order the page edits.
 */
using FieldSheet.Models.WorkOrderDeep;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// The four UB comment lines being edited; the page copies them into WorkOrder.UBComments on
    /// submit.
    /// </summary>
    public class UpdateWorkOrderUBCommentsViewModel : BaseViewModel
    {
        /// <summary>
        /// All four start empty rather than null, so bound entries show no text until the page
        /// fills them.
        /// </summary>
        private string _comment1EnteredText = string.Empty;
        private string _comment2EnteredText = string.Empty;
        private string _comment3EnteredText = string.Empty;
        private string _comment4EnteredText = string.Empty;

        public string Comment1EnteredText
        {
            get { return _comment1EnteredText; }
            set { SetProperty(ref _comment1EnteredText, value); }
        }

        public string Comment2EnteredText
        {
            get { return _comment2EnteredText; }
            set { SetProperty(ref _comment2EnteredText, value); }
        }

        public string Comment3EnteredText
        {
            get { return _comment3EnteredText; }
            set { SetProperty(ref _comment3EnteredText, value); }
        }

        public string Comment4EnteredText
        {
            get { return _comment4EnteredText; }
            set { SetProperty(ref _comment4EnteredText, value); }
        }

        /// <summary>
        /// Plain auto-property: unlike the comment texts, assigning it raises no change
        /// notification.
        /// </summary>
        public WorkOrder WorkOrder { get; set; }
    }
}
