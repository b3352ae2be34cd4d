/*
 * Marks the custom data of one work order for sync. It stores one auto-numbered row in the
 * WorkOrderCustomDataSyncTracker table, linked to the work order by WorkOrderId. It has no data
 * fields of its own beyond the inherited tracking state.
 */
using SQLite;
using Xamarin.Forms;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    /// <summary>
    /// Keeps track of the sync tracker the work order custom data
    /// </summary>
    [Table("WorkOrderCustomDataSyncTracker")]
    public class CustomDataSyncTracker : RemoteDataSynchronizationTracker
    {
        private WorkOrder _workOrder;

        public CustomDataSyncTracker()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        [OneToOne]
        public WorkOrder WorkOrder
        {
            get { return _workOrder; }
            set
            {
                _workOrder = value;
                // Keeps the inherited Parent equal to the linked work order on every assignment.
                this.Parent = _workOrder;
            }
        }
    }
}
