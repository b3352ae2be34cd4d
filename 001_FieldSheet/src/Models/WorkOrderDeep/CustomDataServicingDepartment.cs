/*
 * A work order's custom data value for one servicing department, stored in the
 * WorkOrderCustomDataServicingDepartment table. It is keyed by work order, department and field
 * name.
 */
using Ixrolia.Xamarin.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace FieldSheet.Models.WorkOrderDeep
{
    [Table("WorkOrderCustomDataServicingDepartment")]
    public class CustomDataServicingDepartment : CustomDataBase
    {
        public CustomDataServicingDepartment() : base()
        {
        }

        public CustomDataServicingDepartment(WorkOrderCustomDataServicingDepartmentDTO source) : base((WorkOrderCustomDataBaseDTO)source)
        {
            ServicingDepartmentId = source.ServicingDepartmentId;
        }

        /// <summary>
        /// Computed from its parts, and the empty setter discards writes. For example, "105", 4 and
        /// "Depth" give "105|4|Depth". A default department id produces "105|0|Depth".
        /// </summary>
        [PrimaryKey]
        public string PrimaryKey
        {
            get => $"{WorkOrderId}|{ServicingDepartmentId}|{CustomFieldName}";
            set
            {
                //here for serialization
            }
        }

        public int ServicingDepartmentId { get; set; }

        /// <summary>
        /// Fills the shared fields through PopulateDTO, then sets ServicingDepartmentId and marks
        /// it as specified, as the activity version does.
        /// </summary>
        public WorkOrderCustomDataServicingDepartmentDTO ToDTO()
        {
            var dto = new WorkOrderCustomDataServicingDepartmentDTO();
            PopulateDTO(dto);
            dto.ServicingDepartmentId = ServicingDepartmentId;
            dto.ServicingDepartmentIdSpecified = true;
            return dto;
        }
    }
}
