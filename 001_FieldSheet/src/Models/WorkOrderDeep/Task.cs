/*
 * Holds one work order task and owns its comments, checklist items, equipment, inventory, labor
 * and supply entries, plus an optional TaskAsset. The DTO constructor builds every child from the
 * matching DTO list and marks the task saved, and SQLiteNetExtensions cascades all operations to
 * these relations. The remaining members walk the child lists: HasPendingActivity and
 * RecalcNeedsUpload look for unsaved work, and the error members clear, count or detect
 * MobileAppErrorCount. The WorkOrder setter, like each child's Task setter, also sets the
 * inherited Parent.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep {
    public class Task : RemoteDataSynchronizationTracker {

        /// <summary>
        /// Stays -1 until the DTO constructor copies the server id; Id holds the same number as
        /// text.
        /// </summary>
        public int GalrotiaId { get; set; } = -1;

        [PrimaryKey]
        public string Id { get; set; }

        public string Number { get; set; }

        public int ActivityId { get; set; }

        public string ActivityCode { get; set; }

        public string ActivityDescription { get; set; }

        public string Description { get; set; }

        public string SubjectOfServiceCode { get; set; }

        public string SubjectOfServiceDescription { get; set; }

        /// <summary>
        /// Key of the one-to-one TaskAsset; as an int it holds 0 until set.
        /// </summary>
        [ForeignKey(typeof(TaskAsset))]
        public int TaskAssetId { get; set; }

        [OneToOne(nameof(TaskAssetId), cascadeOperations: CascadeOperation.All)]
        public TaskAsset TaskAsset { get; set; }

        /// <summary>
        /// The field starts as an empty collection, so Comments is not null on a new Task. The
        /// setter goes through SetProperty with the name "Comments".
        /// </summary>
        ObservableCollection<TaskComment> _comments = new ObservableCollection<TaskComment>();
        [OneToMany(cascadeOperations: CascadeOperation.All)]
        public ObservableCollection<TaskComment> Comments {
            get { return _comments; }
            set {
                SetProperty(ref _comments, value, "Comments");
            }
        }

        /// <summary>
        /// Unlike Comments, this setter assigns the field directly, without SetProperty.
        /// </summary>
        ObservableCollection<ChecklistItemDeep> _checklistItems = new ObservableCollection<ChecklistItemDeep>();
        [OneToMany(cascadeOperations: CascadeOperation.All)]
        public ObservableCollection<ChecklistItemDeep> ChecklistItems {
            get { return _checklistItems; }
            set {
                this._checklistItems = value;
            }
        }

        /// <summary>
        /// Each list starts empty, so the loops below can iterate a Task built by the parameterless
        /// constructor.
        /// </summary>
        [OneToMany(cascadeOperations: CascadeOperation.All)]
        public ObservableCollection<EquipmentEntry> EquipmentEntries { get; set; } = new ObservableCollection<EquipmentEntry>();

        [OneToMany(cascadeOperations: CascadeOperation.All)]
        public ObservableCollection<InventoryEntry> InventoryEntries { get; set; } = new ObservableCollection<InventoryEntry>();

        [OneToMany(cascadeOperations: CascadeOperation.All)]
        public ObservableCollection<LaborEntry> LaborEntries { get; set; } = new ObservableCollection<LaborEntry>();

        [OneToMany(cascadeOperations: CascadeOperation.All)]
        public ObservableCollection<SupplyEntry> SupplyEntries { get; set; } = new ObservableCollection<SupplyEntry>();

        public Task() {
        }

        /// <summary>
        /// Each DTO list must be non-null; a null list makes the foreach or the Reverse call throw
        /// before the task is complete.
        /// </summary>
        public Task(TaskDTO source) {
            Id = source.Id.ToString() ?? "";
            GalrotiaId = source.Id;
            Number = source.Number;
            // A blank ActivityId leaves 0. Any other text goes through int.Parse, which throws
            // FormatException for text such as "A1" and OverflowException beyond the Int32 range.
            // Example: "42" gives 42.
            if (!string.IsNullOrWhiteSpace(source.ActivityId)) {
                ActivityId = int.Parse(source.ActivityId);
            }
            ActivityCode = source.ActivityCode;
            ActivityDescription = source.ActivityDescription;
            Description = source.Description;
            SubjectOfServiceCode = source.SubjectOfServiceCode;
            SubjectOfServiceDescription = source.SubjectOfServiceDescription;

            // Without an asset, TaskAsset stays null and TaskAssetId keeps its default.
            if (source.Asset != null) {
                TaskAsset = new TaskAsset(Id, source.Asset);
            }

            Comments = new ObservableCollection<TaskComment>();
            // Comments are stored in reverse of the server order: DTO comments A, B, C become C,
            // B, A.
            foreach (TaskCommentDTO c in source.Comments.AsEnumerable().Reverse<TaskCommentDTO>()) {
                Comments.Add(new TaskComment(c));
            }
             
            ChecklistItems = new ObservableCollection<ChecklistItemDeep>();
            foreach (ChecklistItemDTO p in source.ChecklistItems) {
                ChecklistItems.Add(new ChecklistItemDeep(p));
            }

            EquipmentEntries = new ObservableCollection<EquipmentEntry>();
            foreach (EquipmentEntryDTO te in source.EquipmentEntries) {
                EquipmentEntries.Add(new EquipmentEntry(te));
            }

            InventoryEntries = new ObservableCollection<InventoryEntry>();
            foreach (InventoryEntryDTO ie in source.InventoryEntries) {
                InventoryEntries.Add(new InventoryEntry(ie));
            }

            LaborEntries = new ObservableCollection<LaborEntry>();
            foreach (LaborEntryDTO le in source.LaborEntries) {
                LaborEntries.Add(new LaborEntry(le));
            }

            SupplyEntries = new ObservableCollection<SupplyEntry>();
            foreach (SupplyEntryDTO se in source.SupplyEntries) {
                SupplyEntries.Add(new SupplyEntry(se));
            }
            this.IsSavedToServer = true;
        }

        /// <summary>
        /// Returns true at the first sign of unsaved work. That is an unsaved comment, a checklist
        /// item that is both unsaved and different from its server values, or an unsaved equipment,
        /// labor or supply entry. A checklist item with IsSavedToServer false whose values match
        /// the server does not count. Inventory entries and the task's own flag are not checked.
        /// </summary>
        public bool HasPendingActivity() {
            // Each foreach with an immediate return acts as an Any test on the filtered sequence.
            foreach (TaskComment comment in this.Comments.Where(entry => entry.IsSavedToServer == false)) {
                return true;
            }
            foreach (ChecklistItemDeep checklistItem in this.ChecklistItems) {
                if (checklistItem.IsCompletedValueDifferentThanServer == true && checklistItem.IsSavedToServer == false) {
                    return true;
                }
            }
            foreach (EquipmentEntry entry in this.EquipmentEntries.Where(entry => entry.IsSavedToServer == false)) {
                return true;
            }
            foreach (LaborEntry entry in this.LaborEntries.Where(entry => entry.IsSavedToServer == false)) {
                return true;
            }
            foreach (SupplyEntry entry in this.SupplyEntries.Where(entry => entry.IsSavedToServer == false)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same tests in the same order as HasPendingActivity, so both give the same
        /// answer for the same state.
        /// </summary>
        public bool RecalcNeedsUpload() {
            foreach (TaskComment comment in this.Comments.Where(entry => entry.IsSavedToServer == false)) {
                return true;
            }
            foreach (ChecklistItemDeep checklistItem in this.ChecklistItems) {
                if (checklistItem.IsCompletedValueDifferentThanServer == true && checklistItem.IsSavedToServer == false) {
                    return true;
                }
            }
            foreach (EquipmentEntry entry in this.EquipmentEntries.Where(entry => entry.IsSavedToServer == false)) {
                return true;
            }
            foreach (LaborEntry entry in this.LaborEntries.Where(entry => entry.IsSavedToServer == false)) {
                return true;
            }
            foreach (SupplyEntry entry in this.SupplyEntries.Where(entry => entry.IsSavedToServer == false)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the task's own error state and that of every comment, checklist item and
        /// equipment, labor and supply entry; inventory entries are left as they are.
        /// </summary>
        public void ClearMobileAppErrorsIncludingChildren() {
            this.MobileAppErrorCount = 0;
            this.LastMobileAppError = string.Empty;
            foreach (TaskComment comment in this.Comments) {
                comment.MobileAppErrorCount = 0;
                comment.LastMobileAppError = string.Empty;
            }
            foreach (ChecklistItemDeep checklistItem in this.ChecklistItems) {
                checklistItem.MobileAppErrorCount = 0;
                checklistItem.LastMobileAppError = string.Empty;
            }
            foreach (EquipmentEntry equipmentEntry in this.EquipmentEntries) {
                equipmentEntry.MobileAppErrorCount = 0;
                equipmentEntry.LastMobileAppError = string.Empty;
            }
            foreach (LaborEntry laborEntry in this.LaborEntries) {
                laborEntry.MobileAppErrorCount = 0;
                laborEntry.LastMobileAppError = string.Empty;
            }
            foreach (SupplyEntry supplyEntry in this.SupplyEntries) {
                supplyEntry.MobileAppErrorCount = 0;
                supplyEntry.LastMobileAppError = string.Empty;
            }
        }

        /// <summary>
        /// Sums child counts only; the task's own MobileAppErrorCount is not included. Example: two
        /// comments with 1 each and a labor entry with 3 give 5.
        /// </summary>
        public int MobileAppErrorCountIncludingChildren {
            get {
                int returnValue = 0;
                foreach (TaskComment comment in this.Comments) {
                    returnValue += comment.MobileAppErrorCount;
                }
                foreach (ChecklistItemDeep checklistItem in this.ChecklistItems) {
                    returnValue += checklistItem.MobileAppErrorCount;
                }
                foreach (EquipmentEntry item in this.EquipmentEntries) {
                    returnValue += item.MobileAppErrorCount;
                }
                foreach (LaborEntry item in this.LaborEntries) {
                    returnValue += item.MobileAppErrorCount;
                }
                foreach (SupplyEntry item in this.SupplyEntries) {
                    returnValue += item.MobileAppErrorCount;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Stops at the first child with a positive count. Like the sum above, it looks only at
        /// children, so a task whose own count is nonzero but whose children are clear gives false.
        /// </summary>
        public bool HasMobileAppErrorsIncludingChildren {
            get {
                foreach (TaskComment comment in this.Comments) {
                    if (comment.MobileAppErrorCount > 0) {
                        return true;
                    }
                }
                foreach (ChecklistItemDeep checklistItem in this.ChecklistItems) {
                    if (checklistItem.MobileAppErrorCount > 0) {
                        return true;
                    }
                }
                foreach (EquipmentEntry item in this.EquipmentEntries) {
                    if (item.MobileAppErrorCount > 0) {
                        return true;
                    }
                }
                foreach (LaborEntry item in this.LaborEntries) {
                    if (item.MobileAppErrorCount > 0) {
                        return true;
                    }
                }
                foreach (SupplyEntry item in this.SupplyEntries) {
                    if (item.MobileAppErrorCount > 0) {
                        return true;
                    }
                }
                return false;
            }
        }

        [ForeignKey(typeof(WorkOrder))]
        public string WorkOrderId { get; set; }

        private WorkOrder _workOrder;
        [ManyToOne]
        public WorkOrder WorkOrder {
            get { return this._workOrder; }
            set {
                // _workOrder and the inherited Parent stay in step only when the work order is
                // assigned through this setter.
                this._workOrder = value;
                this.Parent = this._workOrder;
            }
        }
    }
}
