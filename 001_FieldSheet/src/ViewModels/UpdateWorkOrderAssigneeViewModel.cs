/*
 * Carries the inputs for reassigning a work order: search definition, order number, and current
 * assignee id and type, with no change notification.
 */
using FieldSheet.Models;

namespace FieldSheet.ViewModels
{
    class UpdateWorkOrderAssigneeViewModel : BaseViewModel
    {

		public AssigneeSearchDefinition AssigneeSearchDefinition { get; set; }

		public string WorkOrderNumber { get; set; }

		public int CurrentAssigneeId { get; set; }

		public string CurrentAssigneeType { get; set; }

		public UpdateWorkOrderAssigneeViewModel()
        {
        }
    }
}
