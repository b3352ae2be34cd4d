/*
 * Tracks one checklist item of a Task. It keeps the value edited on the device next to the value
 * last received from the server, so the two can be compared and reset. Which fields count depends
 * on the stored mobile version setting: below MIN_CHECKLIST_ITEMS_VERSION the item is a completed
 * flag, and from that version on it is a CompletedStatus string; Comment is kept in both cases.
 * The DTO constructor fills both copies and marks the item saved,
 * IsCompletedValueDifferentThanServer compares them, and RestoreValuesFromServer copies the server
 * side back.
 */
using System;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep {
    public class ChecklistItemDeep : RemoteDataSynchronizationTracker {

        /// <summary>
        /// Stays -1 until assigned. The DTO constructor sets it to the server's numeric id, while
        /// Id holds the same number as text and is the SQLite key.
        /// </summary>
        public int GalrotiaId { get; set; } = -1;

        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// The setting is read on every get, so the branch follows the current setting, not the one
        /// in force when the item was built. Below the minimum version only the flag is compared,
        /// so a changed Comment alone gives false. From that version on, status and comment are
        /// both compared with string equality, where null and empty differ. Example: status "A" on
        /// both sides and comment "x" against "y" gives true.
        /// </summary>
        public bool IsCompletedValueDifferentThanServer {
            get {
                float mobileAppVersionNumber = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
                if (mobileAppVersionNumber < FieldSheetSettingsKeys.MIN_CHECKLIST_ITEMS_VERSION) {
                    if (this.IsCompleted == this.IsCompletedValueFromServer) {
                        return false;
                    } else {
                        return true;
                    }
                } else {
                    if (this.CompletedStatus == this.CompletedStatusFromServer && this.Comment == this.CommentFromServer) {
                        return false;
                    } else {
                        return true;
                    }
                }
            }
        }

        public bool IsCompletedValueFromServer { get; set; }

        public string Description { get; set; }

        bool _isCompleted = false;
        public bool IsCompleted {
            get { return this._isCompleted; }
            set {
                SetProperty(ref _isCompleted, value, "IsCompleted");
            }
        }

        public string CompletedStatusFromServer { get; set; }

        string _completedStatus;
        public string CompletedStatus {
            get { return this._completedStatus; }
            set {
                SetProperty(ref _completedStatus, value, "CompletedStatus");
            }
        }

        public string CommentFromServer { get; set; }

        string _comment;
        public string Comment {
            get { return this._comment; }
            set {
                SetProperty(ref _comment, value, "Comment");
            }
        }

        /// <summary>
        /// Puts all three server values back whatever the version, and clears the delete mark and
        /// error state, so the item counts as saved and unchanged.
        /// </summary>
        public void RestoreValuesFromServer() {
            this.IsCompleted = this.IsCompletedValueFromServer;
            this.CompletedStatus = this.CompletedStatusFromServer;
            this.Comment = this.CommentFromServer;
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
            // Setting Task also points the inherited Parent at the same object.
            set {
                this._task = value;
                this.Parent = this._task;
            }
        }

        public ChecklistItemDeep() {
        }

        public ChecklistItemDeep(ChecklistItemDTO source) {
            Id = source.Id.ToString() ?? "";
            GalrotiaId = source.Id;
            float mobileAppVersionNumber = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
            if (mobileAppVersionNumber < FieldSheetSettingsKeys.MIN_CHECKLIST_ITEMS_VERSION) {
                bool isCompleted = false;
                // A completion date in the year 1899, or equal to DateTime.MinValue, is taken as
                // not completed; any other date marks the item completed.
                if (source.CompletedDate.Year != 1899 && source.CompletedDate != DateTime.MinValue) {
                    isCompleted = true;
                }
                this.IsCompletedValueFromServer = isCompleted;
                this.IsCompleted = isCompleted;
            } else {
                this.CompletedStatusFromServer = source.CompletedStatus;
                this.CompletedStatus = source.CompletedStatus;
            }
            Description = source.Description;
            this.CommentFromServer = source.Comment;
            this.Comment = source.Comment;
            IsSavedToServer = true;
        }
    }
}
