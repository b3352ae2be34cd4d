/*
 * A custom code tied to a servicing department. The DTO constructor passes the shared fields to
 * the base class, then copies ServicingDepartmentId, which is 0 by default.
 */
namespace FieldSheet.Models
{
    public class WorkOrderCustomCodeServicingDepartment : CustomCodeBase
    {
        public WorkOrderCustomCodeServicingDepartment() : base()
        {
        }

        public WorkOrderCustomCodeServicingDepartment(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomCodeServicingDepartmentDTO source) : base((Droid.GalrotiaMobileWorkOrderService.CustomCodeBaseDTO)source)
        {
            ServicingDepartmentId = source.ServicingDepartmentId;
        }

        public int ServicingDepartmentId { get; set; }
    }
}
