using FieldSheet.Models.WorkOrderDeep;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// The UB note being edited and the work order it belongs to; the page writes EnteredText back
    /// into WorkOrder.UBNote on submit.
    /// </summary>
    public class UpdateWorkOrderUBNoteViewModel : BaseViewModel
    {
        private string _enteredText = string.Empty;

        public string EnteredText
        {
            get { return _enteredText; }
            set { SetProperty(ref _enteredText, value); }
        }

        public WorkOrder WorkOrder { get; set; }
    }
}
