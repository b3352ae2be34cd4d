/*
 * The shared base for work-order custom field definitions. It adds a group link through a foreign
 * key and a navigation property.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models
{
    public class WorkOrderCustomFieldBase : CustomFieldBase
    {
        private WorkOrderCustomFieldGroup _workOrderCustomFieldGroup;

        /// <summary>
        /// Set to -1 so that a field means "no group" until the DTO constructor supplies a real id.
        /// </summary>
        [ForeignKey(typeof(WorkOrderCustomFieldGroup))]
        public int WorkOrderCustomFieldGroupId { get; set; } = -1;

        public WorkOrderCustomFieldBase() : base()
        {
        }

        public WorkOrderCustomFieldBase(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomFieldBaseDTO source) : base((Droid.GalrotiaMobileWorkOrderService.CustomFieldBaseDTO)source)
        {
            WorkOrderCustomFieldGroupId = source.WorkOrderCustomFieldGroupId;
        }

        /// <summary>
        /// Assigning the navigation object does not update WorkOrderCustomFieldGroupId. Unlike the
        /// work-order custom data classes, it does not set Parent either.
        /// </summary>
        [ManyToOne]
        public WorkOrderCustomFieldGroup WorkOrderCustomFieldGroup
        {
            get => _workOrderCustomFieldGroup;
            set
            {
                _workOrderCustomFieldGroup = value;
            }
        }
    }
}
