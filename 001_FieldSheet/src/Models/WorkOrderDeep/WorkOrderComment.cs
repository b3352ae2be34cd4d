/*
 * Ties a Comment to the work order it belongs to. It adds a constructor that fills the comment and
 * its server snapshot from a WorkOrderCommentDTO, and a many-to-one link that also sets the
 * inherited Parent.
 */
using FieldSheet.Droid;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class WorkOrderComment : Comment
    {
        private WorkOrder _workOrder;

        public WorkOrderComment()
        {
        }

        /// <summary>
        /// An id of 17 gives Id "17" and GalrotiaId 17. Date and Text are written both as current
        /// values and as FromServer_ values, so a later restore has something to return to.
        /// </summary>
        public WorkOrderComment(FieldSheet.Droid.GalrotiaMobileWorkOrderService.WorkOrderCommentDTO source)
        {
            this.Id = source.Id + "";
            this.GalrotiaId = source.Id;
            this.ClerkName = source.ClerkName;
            this.Date = source.Date;
            this.Text = source.Text;
            this.FromServer_Date = source.Date;
            this.FromServer_Text = source.Text;
            IsSavedToServer = true;
        }

        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        [ManyToOne]
        public WorkOrder WorkOrder
        {
            get { return _workOrder; }
            set
            {
                _workOrder = value;
                // Parent always matches WorkOrder, including when it is set to null.
                this.Parent = _workOrder;
            }
        }
    }
}
