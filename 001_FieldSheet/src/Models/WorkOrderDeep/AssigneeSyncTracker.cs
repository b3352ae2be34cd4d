/*
 * Stores one assignee, as an id and a free-text type, against one work order in the
 * WorkOrderAssigneeSyncTracker table. It gets an auto-numbered key, links to the work order
 * through the WorkOrderId foreign key, and copies the linked work order into the inherited Parent.
 */
using SQLite;
using Xamarin.Forms;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    /// <summary>
    /// Keeps track of the sync tracker the work order
    /// </summary>
    [Table("WorkOrderAssigneeSyncTracker")]
    public class AssigneeSyncTracker : RemoteDataSynchronizationTracker
    {
        private WorkOrder _workOrder;

        public AssigneeSyncTracker()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int AssigneeId { get; set; }
        public string AssigneeType { get; set; }

        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        [OneToOne]
        public WorkOrder WorkOrder
        {
            get { return _workOrder; }
            set
            {
                _workOrder = value;
                // Parent is reassigned on every set, so it follows the WorkOrder property,
                // including when that is set to null.
                this.Parent = _workOrder;
            }
        }
    }
}
