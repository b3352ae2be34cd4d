/*
 * Links a Comment to its Task through TaskId, and the Task setter also sets the inherited Parent.
 * The DTO constructor fills the current and FromServer_ date and text from the server values and
 * marks the comment saved, so Task.HasPendingActivity does not count it.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep {
    public class TaskComment : Comment {

        [ForeignKey(typeof(Task))]
        public string TaskId { get; set; }

        private Task _task;
        [ManyToOne]
        public Task Task {
            get { return this._task; }
            set {
                this._task = value;
                this.Parent = this._task;
            }
        }

        public TaskComment() {
        }

        public TaskComment(TaskCommentDTO source) {
            // The id text is the server id, and GalrotiaId keeps the number for sending back.
            Id = source.Id.ToString() ?? "";
            GalrotiaId = source.Id;
            ClerkName = source.ClerkName;
            Date = source.Date;
            Text = source.Text;
            FromServer_Date = source.Date;
            FromServer_Text = source.Text;
            this.IsSavedToServer = true;
        }
    }
}
