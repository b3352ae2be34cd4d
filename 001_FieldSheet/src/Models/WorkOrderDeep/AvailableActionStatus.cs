/*
 * Stores one status value tied to a work order through WorkOrderId, as a SQLite row with an
 * auto-increment key. The status starts as NullStatus unless the StatusEnum constructor sets it.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class AvailableActionStatus : RemoteDataSynchronizationTracker
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        public WorkOrder.StatusEnum Status { get; set; } = WorkOrder.StatusEnum.NullStatus;

        WorkOrder _workOrder;
        [ManyToOne]
        public WorkOrder WorkOrder
        {
            get { return _workOrder; }
            // Also stores the same object in the inherited Parent, so the two match after this
            // setter runs.
            set
            {
                _workOrder = value;
                Parent = _workOrder;
            }
        }

        public AvailableActionStatus() { }

        public AvailableActionStatus(WorkOrder.StatusEnum statusEnum)
        {
            Status = statusEnum;
        }
    }
}
