/*
 * A work order's custom data value for one activity, stored in the WorkOrderCustomDataActivity
 * table. It is keyed by work order, activity and field name, and converts back into the activity
 * DTO.
 */
using Ixrolia.Xamarin.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace FieldSheet.Models.WorkOrderDeep
{
    [Table("WorkOrderCustomDataActivity")]
    public class CustomDataActivity : CustomDataBase
    {
        public CustomDataActivity() : base()
        {
        }

        public CustomDataActivity(WorkOrderCustomDataActivityDTO source) : base((WorkOrderCustomDataBaseDTO)source)
        {
            ActivityId = source.ActivityId;
        }

        /// <summary>
        /// The key is always computed from its parts, and the empty setter lets serialization write
        /// to it without effect. For example, WorkOrderId "105", ActivityId 3 and field "Depth"
        /// give "105|3|Depth". Changing any part changes the key.
        /// </summary>
        [PrimaryKey]
        public string PrimaryKey
        {
            get => $"{WorkOrderId}|{ActivityId}|{CustomFieldName}";
            set
            {
                //here for serialization
            }
        }

        public int ActivityId { get; set; }

        /// <summary>
        /// Fills the shared fields first through PopulateDTO, then adds ActivityId and marks it as
        /// specified.
        /// </summary>
        public WorkOrderCustomDataActivityDTO ToDTO()
        {
            var dto = new WorkOrderCustomDataActivityDTO();
            PopulateDTO(dto);
            dto.ActivityId = ActivityId;
            dto.ActivityIdSpecified = true;
            return dto;
        }
    }
}
