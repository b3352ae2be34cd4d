/*
 * Converts between a FilterCriteria object and the indexes and flags a filter page binds to. The
 * constructor turns the stored starting-day offset and servicing department code into picker
 * indexes, and derives the Active and Inactive group checkboxes from the individual status flags.
 * The reverse mappings, ServicingDepartmentIndexToCode and StartingDayOffsetIndexToInt, turn the
 * chosen indexes back into criteria values. The department list is built once from DataCache, with
 * an "Any Department" entry first. The display names in ServicingDepartmentNames are kept in the
 * same order as the department objects.
 */
using FieldSheet.Services;
using FieldSheet.Models;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using System.Collections.ObjectModel;
using FieldSheetApp = FieldSheet.FieldSheetApp;
using static FieldSheet.ViewModels.FilterCriteriaViewModel;
using Xamarin.Essentials;
using FieldSheet.Utilities;
using FieldSheet.Models.WorkOrderDeep;

namespace FieldSheet.ViewModels
{
    class FilterCriteriaViewModel : BaseViewModel
    {
        // ##### SEARCH PARAMS #####
        
        private FilterCriteria _filterCriteria;

        /// <summary>
        /// Lazily filled by the ServicingDepartments getter and then reused, so departments added
        /// to DataCache afterwards don't appear.
        /// </summary>
        private ObservableCollection<Department> _servicingDepartments;
        private ObservableCollection<string> _servicingDepartmentNames;
        
        private bool _isActiveExpanded;
        private bool _isInactiveExpanded;
        private bool _activeSelected = false;
        private bool _inactiveSelected = false;
        
        private int _startingDayOffsetSearchIndex = -1;
        private int _servicingDepartmentSearchIndex = -1;

        public FilterCriteriaViewModel(FilterCriteria filterCriteria)
        {
            _filterCriteria = filterCriteria;
            
            // This runs after _filterCriteria is assigned because both conversions read it; the
            // second conversion also triggers the first build of ServicingDepartments.
            StartingDayOffsetSearchIndex = StartingDayOffsetToIndex();
            ServicingDepartmentSearchIndex = ServicingDepartmentCodeToIndex();
            
            IsActiveExpanded = false;
            IsInactiveExpanded = false;
            // Active is checked only when every active status flag is set. When UB services are
            // off, the two UB flags are ignored; for example, InProgress, New and Approved all
            // true with UB disabled gives true whatever UBEnteredStatus holds.
            ActiveSelected = 
                FilterCriteria.InProgressStatus &&
                FilterCriteria.NewStatus &&
                FilterCriteria.ApprovedStatus &&
                (FilterCriteria.UBEnteredStatus || !IsUBEnabled) &&
                (FilterCriteria.UBPrintedExportedStatus || !IsUBEnabled);
            // Same rule for the inactive group: all six regular inactive flags must be set, plus
            // the two UB flags only when UB is enabled.
            InactiveSelected =
                FilterCriteria.RejectedStatus &&
                FilterCriteria.OnHoldStatus &&
                FilterCriteria.CanceledStatus &&
                FilterCriteria.SubmittedStatus &&
                FilterCriteria.AccountingCompleteStatus &&
                FilterCriteria.ClosedStatus &&
                (FilterCriteria.UBFieldCompleteStatus || !IsUBEnabled) &&
                (FilterCriteria.UBThirdPartyCompleteStatus || !IsUBEnabled);
        }

        public FilterCriteria FilterCriteria
        {
            get { return _filterCriteria; }
            set { SetProperty(ref _filterCriteria, value); }
        }

        /// <summary>
        /// This setter writes the field directly without SetProperty, unlike the expanded/selected
        /// flags, so assigning it raises no change notification.
        /// </summary>
        public int StartingDayOffsetSearchIndex
        {
            get { return _startingDayOffsetSearchIndex; }
            set { _startingDayOffsetSearchIndex = value; }
        }
        
        public int ServicingDepartmentSearchIndex
        {
            get { return _servicingDepartmentSearchIndex; }
            set { _servicingDepartmentSearchIndex = value; }
        }

        public bool IsAssigneeFilterEnabled
        {
            get
            {
                if (AssigneeSearchUtilities.AssigneeSearchIsEnabled())
                {
                    return true;
                }
                return false;
            }
        }
        
        public bool IsUBEnabled
        {
            get
            {
                var ubServicesPresent = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT);
                // A missing or empty setting counts as false; any other text that bool.Parse can't
                // read as true or false throws FormatException here.
                if (!string.IsNullOrEmpty(ubServicesPresent) && bool.Parse(ubServicesPresent)) return true;
                return false;
            }
        }
        
        public bool EnableWOCFilter
        {
            get
            {
                var enabled = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.ENABLE_WOC_FILTER);
                return enabled;
            }
        }

        public ObservableCollection<Department> ServicingDepartments
        {
            get
            {
                if (_servicingDepartments == null)
                {
                    _servicingDepartments = new ObservableCollection<Department>();
                    // Sentinel at index 0 with an empty Code. ServicingDepartmentIndexToCode maps
                    // it back to "", and ServicingDepartmentCodeToIndex matches it when the
                    // criteria's code is empty.
                    Department anyDepartment = new Department { Code = "", Name = "Any Department" };
                    _servicingDepartments.Add(anyDepartment);
                    foreach (var department in DataCache.Departments)
                    {
                        // Only departments whose flag is exactly "Y" are included; any other
                        // value, including "y", is left out.
                        if (department.IsServicingDept == "Y")
                        {
                            _servicingDepartments.Add(department);
                        }
                    }
                }
                return _servicingDepartments;
            }
        }

        public ObservableCollection<string> ServicingDepartmentNames
        {
            get
            {
                if (_servicingDepartmentNames == null)
                {
                    _servicingDepartmentNames = new ObservableCollection<string>();
                    // The sentinel's name is added once here, and the loop then skips it because
                    // its Code is blank. This keeps each name at the same index as its department,
                    // but only while no cached servicing department has a blank Code.
                    Department anyDepartment = ServicingDepartments[0];
                    _servicingDepartmentNames.Add($"{anyDepartment.Name}");

                    foreach (var department in ServicingDepartments)
                    {
                        if (!string.IsNullOrWhiteSpace(department.Code))
                        {
                            // Each entry is the code, FieldSheetApp.FieldSeparator and the name,
                            // each separated by a space.
                            _servicingDepartmentNames.Add($"{department.Code} {FieldSheetApp.FieldSeparator} {department.Name}");
                        }
                    }
                }
                return _servicingDepartmentNames;
            }
        }

        public ObservableCollection<string> StartingDayOffsets
        {
            get
            {
                // A new collection is built on every read. Its order must stay in step with the
                // index switches in StartingDayOffsetIndexToInt and StartingDayOffsetToIndex.
                ObservableCollection<string> startingDayOffsets = new ObservableCollection<string>();
                startingDayOffsets.Add("Today only");
                startingDayOffsets.Add("Last 7 days");
                startingDayOffsets.Add("Last 30 days");
                startingDayOffsets.Add("Last 90 days");
                startingDayOffsets.Add("All days");
                return startingDayOffsets;
            }
        }
        
        public string ServicingDepartmentIndexToCode()
        {
            // Index 0 is the "Any Department" sentinel. Other indexes are read straight from the
            // list, so a negative or too-large value makes the collection indexer throw.
            if (ServicingDepartmentSearchIndex == 0)
            {
                return "";
            }
            return ServicingDepartments[ServicingDepartmentSearchIndex].Code;
        }
        
        private int ServicingDepartmentCodeToIndex()
        {
            int i = 0;
            foreach (var department in ServicingDepartments)
            {
                // Returns the position of the first department whose Code equals the criteria's
                // code; a code not in the list falls back to 0, meaning any department.
                if (department.Code == _filterCriteria.ServicingDepartmentCode)
                {
                    return i;
                }
                i++;
            }
            return 0;
        }

        public int StartingDayOffsetIndexToInt()
        {
            // An unset index (-1), index 4 and any index outside 0–4 all yield int.MinValue, which
            // stands for no date limit. For example, index 2 ("Last 30 days") gives -30, and index
            // 0 ("Today only") gives -1.
            if (StartingDayOffsetSearchIndex == -1)
            {
                return int.MinValue;
            }
            int startingDayOffset = int.MinValue;
            switch (StartingDayOffsetSearchIndex)
            {
                case 0:
                    startingDayOffset = -1;
                    break;
                case 1:
                    startingDayOffset = -7;
                    break;
                case 2:
                    startingDayOffset = -30;
                    break;
                case 3:
                    startingDayOffset = -90;
                    break;
                case 4:
                    startingDayOffset = int.MinValue;
                    break;
            }
            return startingDayOffset;
        }
        
        private int StartingDayOffsetToIndex()
        {
            // Any stored offset that isn't one of the listed values maps to index 4, "All days".
            int index = 4;
            switch (_filterCriteria.StartingDayOffset)
            {
                case -1:
                    index = 0;
                    break;
                case -7:
                    index = 1;
                    break;
                case -30:
                    index = 2;
                    break;
                case -90:
                    index = 3;
                    break;
                case int.MinValue:
                    index = 4;
                    break;
            }
            return index;
        }

        public bool IsActiveExpanded
        {
            get { return _isActiveExpanded; }
            set { SetProperty(ref _isActiveExpanded, value); }
        }
        
        public bool IsInactiveExpanded
        {
            get { return _isInactiveExpanded; }
            set { SetProperty(ref _isInactiveExpanded, value); }
        }
        
        public bool ActiveSelected
        {
            get { return _activeSelected; }
            set { SetProperty(ref _activeSelected, value); }
        }
        
        public bool InactiveSelected
        {
            get { return _inactiveSelected; }
            set { SetProperty(ref _inactiveSelected, value); }
        }
    }
}
