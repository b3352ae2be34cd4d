/*
 * A work-order custom field definition with no scope beyond WorkOrderCustomFieldBase. All of its
 * data comes through that base.
 */
namespace FieldSheet.Models
{
    public class WorkOrderCustomFieldGlobal : WorkOrderCustomFieldBase
    {
        public WorkOrderCustomFieldGlobal() : base()
        {
        }

        public WorkOrderCustomFieldGlobal(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomFieldGlobalDTO source) : base((Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomFieldBaseDTO)source)
        {
        }
    }
}
