/*
 * Holds one inventory line of a Task as received from the server. Unlike the other entry types
 * here, it keeps no FromServer_ copy and has no RestoreValuesFromServer, so local edits cannot be
 * rolled back on the entry itself. The DTO constructor copies the fields and marks the entry
 * saved. Task links it to its parent and also sets the inherited Parent.
 */
using System;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep {
    public class InventoryEntry : RemoteDataSynchronizationTracker {

        public int GalrotiaId { get; set; } = -1;

        [PrimaryKey]
        public string Id { get; set; }

        public string InventoryCode { get; set; }

        public DateTime Date { get; set; }

        public string Description { get; set; }

        public double Quantity { get; set; }

        public string LocationCode { get; set; }

        public string LocationDescription { get; set; }

        public string Comment { get; set; }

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

        /// <summary>
        /// sqlite-net builds rows through this constructor; Id stays null and GalrotiaId stays -1.
        /// </summary>
        public InventoryEntry() {
        }

        public InventoryEntry(InventoryEntryDTO source) {
            // The id text is the server id, and the numeric id stays in GalrotiaId.
            Id = source.Id.ToString() ?? "";
            GalrotiaId = source.Id;
            InventoryCode = source.InventoryCode;
            Date = source.Date;
            Description = source.Description;
            Quantity = source.Quantity;
            LocationCode = source.LocationCode;
            LocationDescription = source.LocationDescription;
            this.Comment = source.Comment;
            IsSavedToServer = true;
        }
    }
}
