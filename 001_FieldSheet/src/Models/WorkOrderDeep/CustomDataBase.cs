/*
 * A work-order layer over the general custom data base. It holds the owning work order's id and
 * object. Assigning WorkOrder sets Parent, which links the sync tracking of this data to the work
 * order's tree.
 */
using System;
using Ixrolia.Xamarin.Models;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class CustomDataBase : Models.CustomDataBase
    {
        private WorkOrder _workOrder;

        public CustomDataBase() : base()
        {
        }

        public CustomDataBase(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomDataBaseDTO source) : base((Droid.GalrotiaMobileWorkOrderService.CustomDataBaseDTO)source)
        {
            WorkOrderId = source.WorkOrderId.ToString() ?? "";
        }

        /// <summary>
        /// Fills the general fields first, then parses the stored string id. For example, "42" sets
        /// 42 and marks it as specified. A non-numeric id is caught and leaves both untouched. A
        /// null id throws ArgumentNullException, and an out-of-range value throws
        /// OverflowException; neither is caught.
        /// </summary>
        public void PopulateDTO(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomDataBaseDTO dto)
        {
            base.PopulateDTO(dto);
            try
            {
                dto.WorkOrderId = int.Parse(WorkOrderId);
                dto.WorkOrderIdSpecified = true;
            }
            catch (FormatException)
            { 
                //no need
            }
        }

        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        /// <summary>
        /// Assigning the navigation object does not change WorkOrderId. It also makes the work
        /// order the Parent, so upload and error changes on this data reach the work order's root.
        /// </summary>
        [ManyToOne]
        public WorkOrder WorkOrder
        {
            get => _workOrder;
            set
            {
                _workOrder = value;
                Parent = _workOrder;
            }
        }
    }
}
