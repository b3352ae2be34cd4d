/*
 * A work order's custom data value with no scope beyond the work order, stored in the
 * WorkOrderCustomDataGlobal table. It converts to a global DTO using only the shared fields.
 */
using Ixrolia.Xamarin.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace FieldSheet.Models.WorkOrderDeep
{
    [Table("WorkOrderCustomDataGlobal")]
    public class CustomDataGlobal : CustomDataBase
    {
        public CustomDataGlobal() : base()
        {
        }

        public CustomDataGlobal(WorkOrderCustomDataGlobalDTO source) : base((WorkOrderCustomDataBaseDTO)source)
        {
        }

        /// <summary>
        /// Computed from its parts, with a setter that ignores writes. For example, WorkOrderId
        /// "105" and field "Depth" give "105|Depth".
        /// </summary>
        [PrimaryKey]
        public string PrimaryKey
        {
            get => $"{WorkOrderId}|{CustomFieldName}";
            set
            {
                //here for serialization
            }
        }

        /// <summary>
        /// There is no scope field to add, so the DTO holds only what PopulateDTO writes.
        /// </summary>
        public WorkOrderCustomDataGlobalDTO ToDTO()
        {
            var dto = new WorkOrderCustomDataGlobalDTO();
            PopulateDTO(dto);
            return dto;
        }
    }
}
