/*
 * Holds one supply line of a Task, with a FromServer_ copy of every editable field: date,
 * description, quantity, vendor code and name, part number, rate and comment.
 * RestoreValuesFromServer copies all eight back and clears the delete mark and error state. The
 * DTO constructor fills the working fields first, then the copies, and marks the entry saved.
 */
using System;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep {
    public class SupplyEntry : RemoteDataSynchronizationTracker {

        public int GalrotiaId { get; set; } = -1;

        [PrimaryKey]
        public string Id { get; set; }

        public DateTime Date { get; set; }

        public string Description { get; set; }

        public double Quantity { get; set; }

        public string VendorCode { get; set; }

        public string VendorName { get; set; }

        public string PartNumber { get; set; }

        public double Rate { get; set; }

        public string Comment { get; set; }

        public DateTime FromServer_Date { get; set; } // We create and store a copy of the values returned from the server.

        public string FromServer_Description { get; set; }

        public double FromServer_Quantity { get; set; }

        public string FromServer_VendorCode { get; set; }

        public string FromServer_VendorName { get; set; }

        public string FromServer_PartNumber { get; set; }

        public double FromServer_Rate { get; set; }

        public string FromServer_Comment { get; set; }

        /// <summary>
        /// After this call IsSavedToServer is true, so Task.HasPendingActivity no longer counts
        /// this entry.
        /// </summary>
        public void RestoreValuesFromServer() {
            this.Date = FromServer_Date;
            this.Description = FromServer_Description;
            this.Quantity = FromServer_Quantity;
            this.VendorCode = FromServer_VendorCode;
            this.VendorName = FromServer_VendorName;
            this.PartNumber = FromServer_PartNumber;
            this.Rate = FromServer_Rate;
            this.Comment = FromServer_Comment;
            this.IsMarkedForDelete = false;
            this.LastMobileAppError = string.Empty;
            this.MobileAppErrorCount = 0;
            IsSavedToServer = true;
        }

        [ForeignKey(typeof(Task))]
        public string TaskId { get; set; }

        private Task _task;
        [ManyToOne]
        public Task Task {
            get { return this._task; }
            // Setting Task also sets the inherited Parent; writing TaskId alone changes neither.
            set {
                this._task = value;
                this.Parent = this._task;
            }
        }

        /// <summary>
        /// sqlite-net builds rows through this constructor, leaving Id null and GalrotiaId at -1.
        /// </summary>
        public SupplyEntry() {
        }

        public SupplyEntry(SupplyEntryDTO source) {
            Id = source.Id.ToString() ?? "";
            GalrotiaId = source.Id;
            Date = source.Date;
            Description = source.Description;
            Quantity = source.Quantity;
            VendorCode = source.VendorCode;
            VendorName = source.VendorName;
            PartNumber = source.PartNumber;
            Rate = source.Rate;
            this.Comment = source.Comment;

            // The copies are read from the properties just set rather than from source, so this
            // block must stay after the assignments above. If it were moved earlier, it would
            // store defaults such as 0 and null.
            FromServer_Date = Date;
            FromServer_Description = Description;
            FromServer_Quantity = Quantity;
            FromServer_VendorCode = VendorCode;
            FromServer_VendorName = VendorName;
            FromServer_PartNumber = PartNumber;
            FromServer_Rate = Rate;
            FromServer_Comment = this.Comment;
            IsSavedToServer = true;
        }
    }
}
