/*
 * A custom code tied to an activity. The DTO constructor passes the shared fields to
 * CustomCodeBase, then copies ActivityId, which is 0 by default.
 */
namespace FieldSheet.Models
{
    public class WorkOrderCustomCodeActivity : CustomCodeBase
    {
        public WorkOrderCustomCodeActivity() : base()
        {
        }

        public WorkOrderCustomCodeActivity(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomCodeActivityDTO source) : base((Droid.GalrotiaMobileWorkOrderService.CustomCodeBaseDTO)source)
        {
            ActivityId = source.ActivityId;
        }

        public int ActivityId { get; set; }
    }
}
