/*
 * A custom code with no scoping field of its own. All of its data comes through CustomCodeBase.
 */
namespace FieldSheet.Models
{
    public class WorkOrderCustomCodeGlobal : CustomCodeBase
    {
        public WorkOrderCustomCodeGlobal() : base()
        {
        }

        public WorkOrderCustomCodeGlobal(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomCodeGlobalDTO source) : base((Droid.GalrotiaMobileWorkOrderService.CustomCodeBaseDTO)source)
        {
        }
    }
}
