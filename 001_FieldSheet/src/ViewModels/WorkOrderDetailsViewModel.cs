using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Esri.ArcGISRuntime.Mapping;
using FieldSheet.Interfaces;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using Ixrolia.Xamarin.Utilities;
using static FieldSheet.Models.WorkOrderDeep.WorkOrder;
using Task = FieldSheet.Models.WorkOrderDeep.Task;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// State of the work order details page: the order, the selected tab and task, the per-day
    /// lists of the selected task's entries, the photo gallery, the status actions and the flags
    /// that allow or block writes. One instance lives in DataCache.WorkOrderDetailsViewModel, so
    /// a reload of the order there is seen by the page.
    /// </summary>
    public class WorkOrderDetailsViewModel : BaseViewModel, IWorkOrderCustomDataViewModel
    {
        public enum TabEnum { Details, Photos, Comments, Labor, Equipment, Inventory, Supplies, Checklist }

        public enum UBMeterTabEnum { ReadMeter, OtherMeter }

        /// <summary>
        /// User permission that allows status changes. A permission the server did not send
        /// counts as granted; one sent as disabled blocks.
        /// </summary>
        public const string UpdateStatusPermissionCode = "WorkOrderStatus";

        /// <summary>
        /// Adding and editing on a tab needs the user permission "WorkOrder" + tab name, for
        /// example "WorkOrderLabor" or "WorkOrderPhotos".
        /// </summary>
        public const string TabPermissionCodePrefix = "WorkOrder";

        /// <summary>
        /// Business rule that allows editing and deleting existing entries (comments, labor,
        /// equipment, inventory, supplies). A rule the server did not send counts as enabled.
        /// </summary>
        public const string EditAndDeleteDetailsBusinessRuleCode = "EditAndDeleteDetails";

        /// <summary>
        /// Statuses in which entries may be added or edited: the "active" group of the work order
        /// filter. Completed, canceled, on-hold, rejected and submitted orders are read-only.
        /// </summary>
        public static readonly StatusEnum[] WritableStatuses =
        {
            StatusEnum.New, StatusEnum.Approved, StatusEnum.InProgress, StatusEnum.Entered, StatusEnum.PrintedExported
        };

        private WorkOrder _workOrder;
        private TabEnum _selectedTab = TabEnum.Details;
        private UBMeterTabEnum _ubMeterSelectedTab = UBMeterTabEnum.ReadMeter;
        private string _taskIndex = "0";
        private bool _doShowCustomData;
        private bool _hasDirtyCustomData;
        private bool _isAddOrEditEnabledForSelectedTab;
        private bool _isEditAndDeleteDetailsServiceAvailable;
        private bool _isAssetDetailsExpanded;
        private bool _isUBAccountDetailsExpanded;
        private bool _isUBServiceDetailsExpanded;
        private bool _isUBCompletionInfoExpanded;
        private bool _areCompletionErrorsExpanded;
        private bool? _neverShowLaunchFieldSurveyorDialog;
        private List<string> _statusActions = new List<string>();
        private readonly Dictionary<string, StatusEnum> _statusesByActionText = new Dictionary<string, StatusEnum>();
        private List<DailyComments> _dailyCommentsForTask = new List<DailyComments>();
        private List<DailyLaborEntries> _dailyLaborEntriesForTask = new List<DailyLaborEntries>();
        private List<DailyEquipmentEntries> _dailyEquipmentEntriesForTask = new List<DailyEquipmentEntries>();
        private List<DailyInventoryEntriesForLocation> _dailyInventoryEntriesForLocationForTask = new List<DailyInventoryEntriesForLocation>();
        private List<DailySupplyEntriesForVendor> _dailySupplyEntriesForVendorForTask = new List<DailySupplyEntriesForVendor>();
        private string _assigneesForView = "";
        private ObservableCollection<GalleryImage> _images;
        private int _selectedImageIndex;
        private bool _havePhotoAttachmentsMetadataBeenRetreived;
        private bool _wasNetworkConnectedForAttachmentMetadataRetreival = true;
        private string _attachmentsMetadataQueryErrorMessage;
        private string _resolutionCodeAndDescription = "";
        private Map _map;

        #region Work order and task

        /// <summary>
        /// Setting another order resets the page state (task, tabs, photos, custom data edits);
        /// setting a reloaded copy of the same order keeps it. Either way every derived list and
        /// flag is rebuilt.
        /// </summary>
        public WorkOrder WorkOrder
        {
            get => _workOrder;
            set
            {
                string previousId = _workOrder?.Id;
                if (!SetProperty(ref _workOrder, value) || value == null)
                {
                    return;
                }

                if (previousId != value.Id)
                {
                    _taskIndex = "0";
                    SelectedTab = TabEnum.Details;
                    UBMeterSelectedTab = UBMeterTabEnum.ReadMeter;
                    IsAssetDetailsExpanded = false;
                    IsUBAccountDetailsExpanded = false;
                    IsUBServiceDetailsExpanded = false;
                    IsUBCompletionInfoExpanded = false;
                    AreCompletionErrorsExpanded = false;
                    HasDirtyCustomData = false;
                    Images = null;
                    SelectedImageIndex = 0;
                    HavePhotoAttachmentsMetadataBeenRetreived = false;
                    WasNetworkConnectedForAttachmentMetadataRetreival = true;
                    AttachmentsMetadataQueryErrorMessage = null;
                }
                else if (SelectedTask == null)
                {
                    _taskIndex = "0";
                }
                NotifyPropertyChanged(nameof(TaskIndex));
                RefreshUIComponentsDoneInCode();

                PopulateAssigneesForView();
                ResetStatusActions();
                RefreshResolutionCodeAndDescription();
                EnableWritableFeatures();
            }
        }

        /// <summary>
        /// Index of the selected task in WorkOrder.Tasks, as text (the task picker's index). A new
        /// value rebuilds the per-day lists for that task.
        /// </summary>
        public string TaskIndex
        {
            get => _taskIndex;
            set
            {
                if (SetProperty(ref _taskIndex, value))
                {
                    RefreshUIComponentsDoneInCode();
                }
            }
        }

        /// <summary>
        /// The task TaskIndex points at, or null when it points nowhere.
        /// </summary>
        public Task SelectedTask
        {
            get
            {
                if (_workOrder?.Tasks == null || !int.TryParse(_taskIndex, out int index) || index < 0 || index >= _workOrder.Tasks.Count)
                {
                    return null;
                }
                return _workOrder.Tasks[index];
            }
        }

        /// <summary>
        /// Rebuilds what the page draws in code for the selected task: the per-day lists. Bound
        /// task values are refreshed through SelectedTask.
        /// </summary>
        public void RefreshUIComponentsDoneInCode()
        {
            PopulateComments();
            PopulateLaborEntries();
            PopulateEquipmentEntries();
            PopulateInventoryEntries();
            PopulateSupplyEntries();
            NotifyPropertyChanged(nameof(SelectedTask));
        }

        public TabEnum SelectedTab
        {
            get => _selectedTab;
            set => SetProperty(ref _selectedTab, value);
        }

        public UBMeterTabEnum UBMeterSelectedTab
        {
            get => _ubMeterSelectedTab;
            set => SetProperty(ref _ubMeterSelectedTab, value);
        }

        #endregion

        #region Custom data (IWorkOrderCustomDataViewModel)

        public bool DoShowCustomData
        {
            get => _doShowCustomData;
            set => SetProperty(ref _doShowCustomData, value);
        }

        public bool HasDirtyCustomData
        {
            get => _hasDirtyCustomData;
            set => SetProperty(ref _hasDirtyCustomData, value);
        }

        #endregion

        #region Writable features

        /// <summary>
        /// Whether the selected tab's entries may be added or edited; set by EnableWritableFeatures.
        /// </summary>
        public bool IsAddOrEditEnabledForSelectedTab
        {
            get => _isAddOrEditEnabledForSelectedTab;
            private set => SetProperty(ref _isAddOrEditEnabledForSelectedTab, value);
        }

        /// <summary>
        /// Whether existing entries may be edited or deleted; set by EnableWritableFeatures.
        /// </summary>
        public bool IsEditAndDeleteDetailsServiceAvailable
        {
            get => _isEditAndDeleteDetailsServiceAvailable;
            private set => SetProperty(ref _isEditAndDeleteDetailsServiceAvailable, value);
        }

        /// <summary>
        /// Recomputes the write flags from the order's status, the user's permissions, the
        /// business rules and the network. Called after a tab, status, assignee or network change.
        /// </summary>
        public void EnableWritableFeatures()
        {
            IsAddOrEditEnabledForSelectedTab = IsAddOrEditEnabled(_selectedTab);
            IsEditAndDeleteDetailsServiceAvailable = _workOrder != null
                && IsEnabledOrNotSent(DataCache.BusinessRulesByCode.TryGetValue(EditAndDeleteDetailsBusinessRuleCode, out BusinessRule businessRule), businessRule?.IsEnabled);
        }

        /// <summary>
        /// Details and checklist have nothing to add. Comments are not kept for UB orders, and
        /// inventory is only posted online.
        /// </summary>
        private bool IsAddOrEditEnabled(TabEnum tab)
        {
            if (_workOrder == null || !WritableStatuses.Contains(_workOrder.Status))
            {
                return false;
            }
            switch (tab)
            {
                case TabEnum.Details:
                case TabEnum.Checklist:
                    return false;
                case TabEnum.Comments:
                    if (!string.IsNullOrEmpty(_workOrder.UBWorkOrderTypeCode))
                    {
                        return false;
                    }
                    break;
                case TabEnum.Inventory:
                    if (!NetworkTestUtility.Instance.IsNetworkConnected)
                    {
                        return false;
                    }
                    break;
            }
            return HasPermission(TabPermissionCodePrefix + tab);
        }

        private static bool HasPermission(string code)
        {
            return IsEnabledOrNotSent(DataCache.UserPermissionsByCode.TryGetValue(code, out UserPermission permission), permission?.IsEnabled);
        }

        private static bool IsEnabledOrNotSent(bool wasSent, bool? isEnabled)
        {
            return !wasSent || isEnabled == true;
        }

        #endregion

        #region Status

        /// <summary>
        /// The texts offered by the status action sheet: the statuses the server allows for this
        /// order (other than the current one), and the discard text while a local status change is
        /// pending.
        /// </summary>
        public IEnumerable<string> StatusActions => _statusActions;

        public string DiscardPendingStatusChangeActionText => "Discard Pending Status Change";

        /// <summary>
        /// Rebuilds StatusActions from the order's available action statuses. Status changes need
        /// the status permission; discarding a pending change does not.
        /// </summary>
        public void ResetStatusActions()
        {
            var statusActions = new List<string>();
            _statusesByActionText.Clear();
            if (_workOrder != null)
            {
                if (HasPermission(UpdateStatusPermissionCode))
                {
                    foreach (var status in _workOrder.AvailableActionStatuses.Select(available => available.Status).Distinct())
                    {
                        if (status == StatusEnum.NullStatus || status == _workOrder.Status)
                        {
                            continue;
                        }
                        var actionText = GetStatusText(status);
                        _statusesByActionText[actionText] = status;
                        statusActions.Add(actionText);
                    }
                }
                if (_workOrder.Status != _workOrder.Status_FromServer)
                {
                    statusActions.Add(DiscardPendingStatusChangeActionText);
                }
            }
            _statusActions = statusActions;
            NotifyPropertyChanged(nameof(StatusActions));
        }

        /// <summary>
        /// The status an action text from StatusActions stands for; NullStatus for any other text,
        /// including the discard text and "Cancel".
        /// </summary>
        public StatusEnum GetStatusForActionText(string actionText)
        {
            if (actionText != null && _statusesByActionText.TryGetValue(actionText, out StatusEnum status))
            {
                return status;
            }
            return StatusEnum.NullStatus;
        }

        /// <summary>
        /// The status's [Description], for example "Work Complete", or its name.
        /// </summary>
        public static string GetStatusText(StatusEnum status)
        {
            var field = typeof(StatusEnum).GetField(status.ToString());
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? status.ToString();
        }

        /// <summary>
        /// "CODE • Description" of the order's resolution code, or empty.
        /// </summary>
        public string ResolutionCodeAndDescription
        {
            get => _resolutionCodeAndDescription;
            set => SetProperty(ref _resolutionCodeAndDescription, value);
        }

        private void RefreshResolutionCodeAndDescription()
        {
            var resolutionCode = _workOrder.ResolutionCodeId == null ? null : DataCache.ResolutionCodes.Find(code => code.Id == _workOrder.ResolutionCodeId);
            ResolutionCodeAndDescription = resolutionCode == null ? "" :
                string.Format("{0} {1} {2}", resolutionCode.Code, FieldSheetApp.FieldSeparator, resolutionCode.Description);
        }

        #endregion

        #region Assignee

        /// <summary>
        /// The order's assignees as shown on the details tab; set by PopulateAssigneesForView.
        /// </summary>
        public string AssigneesForView
        {
            get => _assigneesForView;
            private set => SetProperty(ref _assigneesForView, value);
        }

        /// <summary>
        /// Lists the crew, employee (a crew's leader), vendor, UB tech and custom assignee that are
        /// set. With none set the server's assigned-to name is used, unless the order was
        /// unassigned on the device.
        /// </summary>
        public void PopulateAssigneesForView()
        {
            var assignees = new IAssignee[] { _workOrder?.AssignedCrew, _workOrder?.AssignedEmployee, _workOrder?.AssignedVendor, _workOrder?.AssignedUBTech, _workOrder?.CustomAssignee };
            var descriptions = assignees.Where(assignee => assignee != null).Select(assignee => assignee.ToAssigneeDescription()).ToList();
            if (descriptions.Count > 0)
            {
                AssigneesForView = string.Join(", ", descriptions);
            }
            else if (_workOrder == null || _workOrder.AssigneeSyncTracker?.AssigneeType == "None")
            {
                AssigneesForView = "";
            }
            else
            {
                AssigneesForView = $"{_workOrder.AssignedToFirstName} {_workOrder.AssignedToLastName}".Trim();
            }
        }

        #endregion

        #region Daily entries of the selected task

        public List<DailyComments> DailyCommentsForTask
        {
            get => _dailyCommentsForTask;
            private set => SetProperty(ref _dailyCommentsForTask, value);
        }

        public List<DailyLaborEntries> DailyLaborEntriesForTask
        {
            get => _dailyLaborEntriesForTask;
            private set => SetProperty(ref _dailyLaborEntriesForTask, value);
        }

        public List<DailyEquipmentEntries> DailyEquipmentEntriesForTask
        {
            get => _dailyEquipmentEntriesForTask;
            private set => SetProperty(ref _dailyEquipmentEntriesForTask, value);
        }

        public List<DailyInventoryEntriesForLocation> DailyInventoryEntriesForLocationForTask
        {
            get => _dailyInventoryEntriesForLocationForTask;
            private set => SetProperty(ref _dailyInventoryEntriesForLocationForTask, value);
        }

        public List<DailySupplyEntriesForVendor> DailySupplyEntriesForVendorForTask
        {
            get => _dailySupplyEntriesForVendorForTask;
            private set => SetProperty(ref _dailySupplyEntriesForVendorForTask, value);
        }

        /// <summary>
        /// The order's own comments and the selected task's, one entry per day, newest day and
        /// newest comment first. Comments marked for delete are left out.
        /// </summary>
        public void PopulateComments()
        {
            var comments = new List<Comment>();
            if (_workOrder?.Comments != null)
            {
                comments.AddRange(_workOrder.Comments);
            }
            if (SelectedTask?.Comments != null)
            {
                comments.AddRange(SelectedTask.Comments);
            }
            DailyCommentsForTask = comments
                .Where(comment => !comment.IsMarkedForDelete)
                .GroupBy(comment => comment.Date.Date)
                .OrderByDescending(day => day.Key)
                .Select(day => new DailyComments { Date = day.Key, Comments = day.OrderByDescending(comment => comment.Date).ToList() })
                .ToList();
        }

        /// <summary>
        /// The selected task's labor, one entry per day, newest first, without deleted entries.
        /// </summary>
        public void PopulateLaborEntries()
        {
            DailyLaborEntriesForTask = EntriesOfSelectedTask(task => task.LaborEntries)
                .GroupBy(entry => entry.Date.Date)
                .OrderByDescending(day => day.Key)
                .Select(day => new DailyLaborEntries { Date = day.Key, LaborEntries = day.ToList() })
                .ToList();
        }

        public void PopulateEquipmentEntries()
        {
            DailyEquipmentEntriesForTask = EntriesOfSelectedTask(task => task.EquipmentEntries)
                .GroupBy(entry => entry.Date.Date)
                .OrderByDescending(day => day.Key)
                .Select(day => new DailyEquipmentEntries { Date = day.Key, EquipmentEntries = day.ToList() })
                .ToList();
        }

        /// <summary>
        /// One entry per day and location, newest day first, then by location code.
        /// </summary>
        public void PopulateInventoryEntries()
        {
            DailyInventoryEntriesForLocationForTask = EntriesOfSelectedTask(task => task.InventoryEntries)
                .GroupBy(entry => DailyInventoryEntriesForLocation.MakeKey(entry))
                .Select(group => new DailyInventoryEntriesForLocation
                {
                    Date = group.First().Date.Date,
                    LocationCode = group.First().LocationCode,
                    LocationDescription = group.First().LocationDescription,
                    InventoryEntries = group.ToList()
                })
                .OrderByDescending(daily => daily.Date)
                .ThenBy(daily => daily.LocationCode)
                .ToList();
        }

        /// <summary>
        /// One entry per day and vendor, newest day first, then by vendor code.
        /// </summary>
        public void PopulateSupplyEntries()
        {
            DailySupplyEntriesForVendorForTask = EntriesOfSelectedTask(task => task.SupplyEntries)
                .GroupBy(entry => DailySupplyEntriesForVendor.MakeKey(entry))
                .Select(group => new DailySupplyEntriesForVendor
                {
                    Date = group.First().Date.Date,
                    VendorCode = group.First().VendorCode,
                    VendorName = group.First().VendorName,
                    SupplyEntries = group.ToList()
                })
                .OrderByDescending(daily => daily.Date)
                .ThenBy(daily => daily.VendorCode)
                .ToList();
        }

        private IEnumerable<T> EntriesOfSelectedTask<T>(Func<Task, IEnumerable<T>> entriesOfTask) where T : RemoteDataSynchronizationTracker
        {
            var task = SelectedTask;
            if (task == null || entriesOfTask(task) == null)
            {
                return Enumerable.Empty<T>();
            }
            return entriesOfTask(task).Where(entry => !entry.IsMarkedForDelete);
        }

        #endregion

        #region Photos

        /// <summary>
        /// The gallery's images; null until the photos tab first loads them.
        /// </summary>
        public ObservableCollection<GalleryImage> Images
        {
            get => _images;
            set => SetProperty(ref _images, value);
        }

        public int SelectedImageIndex
        {
            get => _selectedImageIndex;
            set => SetProperty(ref _selectedImageIndex, value);
        }

        /// <summary>
        /// True when the gallery holds an image for every photo attachment not marked for delete.
        /// </summary>
        public bool HaveAllImagesBeenRetrieved =>
            _images != null && _workOrder?.PhotoAttachments != null
            && _images.Count >= _workOrder.PhotoAttachments.Count(attachment => !attachment.IsMarkedForDelete);

        public bool HavePhotoAttachmentsMetadataBeenRetreived
        {
            get => _havePhotoAttachmentsMetadataBeenRetreived;
            set => SetProperty(ref _havePhotoAttachmentsMetadataBeenRetreived, value);
        }

        /// <summary>
        /// Starts true and turns false when the metadata query found no network, so the photos tab
        /// queries again once online.
        /// </summary>
        public bool WasNetworkConnectedForAttachmentMetadataRetreival
        {
            get => _wasNetworkConnectedForAttachmentMetadataRetreival;
            set => SetProperty(ref _wasNetworkConnectedForAttachmentMetadataRetreival, value);
        }

        public string AttachmentsMetadataQueryErrorMessage
        {
            get => _attachmentsMetadataQueryErrorMessage;
            set => SetProperty(ref _attachmentsMetadataQueryErrorMessage, value);
        }

        #endregion

        #region Panels, map and Field Surveyor

        public bool IsAssetDetailsExpanded
        {
            get => _isAssetDetailsExpanded;
            set => SetProperty(ref _isAssetDetailsExpanded, value);
        }

        public bool IsUBAccountDetailsExpanded
        {
            get => _isUBAccountDetailsExpanded;
            set => SetProperty(ref _isUBAccountDetailsExpanded, value);
        }

        public bool IsUBServiceDetailsExpanded
        {
            get => _isUBServiceDetailsExpanded;
            set => SetProperty(ref _isUBServiceDetailsExpanded, value);
        }

        public bool IsUBCompletionInfoExpanded
        {
            get => _isUBCompletionInfoExpanded;
            set => SetProperty(ref _isUBCompletionInfoExpanded, value);
        }

        public bool AreCompletionErrorsExpanded
        {
            get => _areCompletionErrorsExpanded;
            set => SetProperty(ref _areCompletionErrorsExpanded, value);
        }

        /// <summary>
        /// Created by the page the first time the map is shown.
        /// </summary>
        public Map Map
        {
            get => _map;
            set => SetProperty(ref _map, value);
        }

        /// <summary>
        /// Starts from the stored setting; the dialog's check box changes it, and the page stores
        /// it when the user confirms the launch.
        /// </summary>
        public bool NeverShowLaunchFieldSurveyorDialog
        {
            get
            {
                if (_neverShowLaunchFieldSurveyorDialog == null)
                {
                    _neverShowLaunchFieldSurveyorDialog = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.NEVER_SHOW_LAUNCH_FIELD_SURVEYOR_DIALOG);
                }
                return _neverShowLaunchFieldSurveyorDialog.Value;
            }
            set
            {
                _neverShowLaunchFieldSurveyorDialog = value;
                NotifyPropertyChanged(nameof(NeverShowLaunchFieldSurveyorDialog));
            }
        }

        #endregion
    }
}
