/*
 * Holds one labor line of a Task. Only Date, Quantity and Comment have FromServer_ copies, so
 * RestoreValuesFromServer can undo only those three; it also clears the delete mark and errors and
 * marks the entry saved. The DTO constructor copies the server values, including the payroll flag
 * and employee name, fills the three copies and marks the entry saved.
 */
using System;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep {
    public class LaborEntry : RemoteDataSynchronizationTracker {

        public int GalrotiaId { get; set; } = -1;

        [PrimaryKey]
        public string Id { get; set; }

        public DateTime Date { get; set; }

        public double Quantity { get; set; }

        public bool HasPayrollRecord { get; set; }

        public string RateCode { get; set; }

        public string EmployeeFullName { get; set; }

        public string EmployeeNumber { get; set; }

        public string PayInfoClassCode { get; set; }

        public string PayInfoPayTypeCode { get; set; }

        public string Comment { get; set; }

        public DateTime FromServer_Date { get; set; } // We create and store a copy of the values returned from the server.

        public double FromServer_Quantity { get; set; }

        public string FromServer_Comment { get; set; }

        /// <summary>
        /// RateCode, EmployeeNumber, the pay info codes, HasPayrollRecord and EmployeeFullName are
        /// not touched here.
        /// </summary>
        public void RestoreValuesFromServer() {
            this.Date = FromServer_Date;
            this.Quantity = FromServer_Quantity;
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
            // Task and the inherited Parent stay in step only when they are changed through this
            // setter.
            set {
                this._task = value;
                this.Parent = this._task;
            }
        }

        public LaborEntry() {
        }

        /// <summary>
        /// RateCode, EmployeeNumber and the pay info codes are not filled here and keep their
        /// defaults.
        /// </summary>
        public LaborEntry(LaborEntryDTO source) {
            Id = source.Id.ToString() ?? "";
            GalrotiaId = source.Id;
            Date = source.Date;
            Quantity = source.Quantity;
            HasPayrollRecord = source.HasPayrollRecord;
            EmployeeFullName = source.EmployeeFullName;
            this.Comment = source.Comment;

            FromServer_Date = source.Date;
            FromServer_Quantity = source.Quantity;
            FromServer_Comment = source.Comment;
            IsSavedToServer = true;
        }
    }
}
