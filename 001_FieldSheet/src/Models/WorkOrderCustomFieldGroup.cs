/*
 * A custom field group for work orders. Both constructors only pass through to
 * CustomFieldGroupBase.
 */
namespace FieldSheet.Models
{
    public class WorkOrderCustomFieldGroup : CustomFieldGroupBase
    {
        public WorkOrderCustomFieldGroup() : base()
        {
        }

        public WorkOrderCustomFieldGroup(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomFieldGroupDTO source) : base((Droid.GalrotiaMobileWorkOrderService.CustomFieldGroupBaseDTO)source)
        {
        }
    }
}
