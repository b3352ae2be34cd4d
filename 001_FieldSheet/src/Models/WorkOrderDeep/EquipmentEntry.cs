/*
 * Holds one equipment line of a Task, with a FromServer_ copy of the fields the device may edit so
 * that local changes can be undone. The DTO constructor fills the working fields and the copies
 * from the same source values and marks the entry saved. RestoreValuesFromServer later copies the
 * snapshot back and clears the delete mark and errors. Task links the entry to its parent through
 * TaskId and also sets the inherited Parent.
 */
using System;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep {
    public class EquipmentEntry : RemoteDataSynchronizationTracker {

        /// <summary>
        /// Stays -1 until assigned. The DTO constructor stores the server's numeric id here and the
        /// same number as text in Id.
        /// </summary>
        public int GalrotiaId { get; set; } = -1;


        [PrimaryKey]
        public string Id { get; set; }

        public DateTime Date { get; set; }

        public string Description { get; set; }

        public double Quantity { get; set; }

        public int EquipmentId { get; set; }

        public string EquipmentCode { get; set; }

        public string EquipmentAssetNumber { get; set; }

        public string EquipmentAssetClassCode { get; set; }

        public string EquipmentAssetClassDepartmentCode { get; set; }

        public string EquipmentAssetClassDescription { get; set; }

        public string EquipmentRateCode { get; set; }

        public string EquipmentRateAmount { get; set; }

        public string EquipmentRateCalculationCode { get; set; }

        public string DepartmentCode { get; set; }

        public string Comment { get; set; }

        public DateTime FromServer_Date { get; set; } // We create and store a copy of the values returned from the server.

        public string FromServer_Description { get; set; }

        public double FromServer_Quantity { get; set; }

        public string FromServer_EquipmentCode { get; set; }

        public string FromServer_DepartmentCode { get; set; }

        public string FromServer_EquipmentRateCode { get; set; }

        public string FromServer_EquipmentAssetClassCode { get; set; }

        public string FromServer_Comment { get; set; }

        /// <summary>
        /// Only the eight fields with a FromServer_ copy are restored. EquipmentId, the asset
        /// number, the rate amount and the other descriptive fields keep whatever they hold.
        /// </summary>
        public void RestoreValuesFromServer() {
            this.Date = FromServer_Date;
            this.Description = FromServer_Description;
            this.Quantity = FromServer_Quantity;
            this.EquipmentCode = FromServer_EquipmentCode;
            this.DepartmentCode = FromServer_DepartmentCode;
            this.EquipmentRateCode = FromServer_EquipmentRateCode;
            this.EquipmentAssetClassCode = FromServer_EquipmentAssetClassCode;
            this.Comment = FromServer_Comment;
            this.IsMarkedForDelete = false;
            this.LastMobileAppError = string.Empty;
            this.MobileAppErrorCount = 0;
            IsSavedToServer = true;
        }

        /// <summary>
        /// SQLiteNetExtensions resolves the ManyToOne Task relation through this key.
        /// </summary>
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
        /// sqlite-net builds rows through this parameterless constructor; it leaves Id null and
        /// GalrotiaId at -1.
        /// </summary>
        public EquipmentEntry() {
        }

        public EquipmentEntry(EquipmentEntryDTO source) {
            Id = source.Id.ToString() ?? "";
            GalrotiaId = source.Id;
            Date = source.Date;
            Description = source.Description;
            Quantity = source.Quantity;
            EquipmentCode = source.EquipmentCode;
            DepartmentCode = source.DepartmentCode;
            // The DTO's RateCode feeds both EquipmentRateCode and its snapshot.
            EquipmentRateCode = source.RateCode;
            EquipmentAssetClassCode = source.EquipmentAssetClassCode;
            this.Comment = source.Comment;

            // The snapshot is taken from the same source values, so right after construction every
            // restorable field equals its copy.
            FromServer_Date = source.Date;
            FromServer_Description = source.Description;
            FromServer_Quantity = source.Quantity;
            FromServer_EquipmentCode = source.EquipmentCode;
            FromServer_DepartmentCode = source.DepartmentCode;
            FromServer_EquipmentRateCode = source.RateCode;
            FromServer_EquipmentAssetClassCode = source.EquipmentAssetClassCode;
            FromServer_Comment = source.Comment;
            IsSavedToServer = true;
        }
    }
}
