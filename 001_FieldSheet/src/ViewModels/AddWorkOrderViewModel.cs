/*
 * Backs the form for creating a work order or editing an existing one. The parameterless
 * constructor builds a new offline work order, and the other constructor loads an existing one and
 * maps its stored codes onto picker indexes. Each picker binds to an int index and to a names list
 * built from a cached source list in the same order, and the index and code transforms convert
 * between the two, with -1 (or 0 where a list starts with a blank) meaning nothing is chosen.
 * Choosing a requesting department applies its default servicing department, which also updates
 * the assignee search department. FilterActivities narrows the cached activities by servicing
 * department, work order type and requesting department; assigning its result rebuilds the
 * activity names and clears the activity choice, so any activity index lookup must come after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using FFImageLoading;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using FieldSheet.Droid;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.Utilities;
using Task = FieldSheet.Models.WorkOrderDeep.Task;

namespace FieldSheet.ViewModels
{
    public class AddWorkOrderViewModel : BaseViewModel, IWorkOrderCustomDataViewModel
    {
        /// <summary>
        /// Shared with the assignee search. The ServicingDepartmentIndex setter copies the chosen
        /// servicing department code into its DepartmentCode, or "" when none is chosen.
        /// </summary>
        public AssigneeSearchDefinition AssigneeSearchDefinition { get; set; } =
            new AssigneeSearchDefinition(AssigneeSearchUtilities.AssigneeSearchTypeEnum.Assignment);

        /// <summary>
        /// Edit path: turns the work order's stored codes into picker indexes. The steps are
        /// ordered because later lookups read earlier results: the type lookup needs
        /// DoWorkOrdersHaveTypes, FilterActivities needs the department and type indexes, and the
        /// activity index must be found after FilterActivities, whose result resets it to -1.
        /// </summary>
        public AddWorkOrderViewModel(WorkOrder workOrder)
        {
            IsNewRequest = false;

            //
            // Set do have work order types var.
            SetWorkOrdersHaveTypes();

            //
            //  WorkOrder
            WorkOrder = workOrder;

            //
            //  Dates sets
            if (WorkOrder.RequestedStartDate != DateTime.MinValue)
            {
                // If year is 1900, check box will not be set
                if (WorkOrder.RequestedStartDate.Year != 1900)
                {
                    // A start date counts as real only when it is neither DateTime.MinValue nor in
                    // the year 1900; only then is the start date toggle turned on.
                    RequestedStartDateEnabled = true;
                }
            }

            // The end date follows the same rule: DateTime.MinValue or any date in 1900 leaves its
            // toggle off.
            if (WorkOrder.RequestedEndDate != DateTime.MinValue)
            {
                // If year is 1900, check box will not be set
                if (WorkOrder.RequestedEndDate.Year != 1900)
                {
                    RequestedEndDateEnabled = true;
                }
            }

            //
            //  Departments 
            RequestingDepartmentIndex = RequestingDepartmentCodeToIndex(_workOrder.RequestingDepartmentCode);
            // This must follow the requesting department line. Setting RequestingDepartmentIndex
            // runs RequestingDepartmentChanged, which replaces the servicing index with that
            // department's default or -1. Setting the work order's own servicing department
            // afterwards keeps the stored value; a code that is not among the servicing
            // departments gives -1.
            ServicingDepartmentIndex = ServicingDepartmentCodeToIndex(_workOrder.ServicingDepartmentCode);

            //
            //  Work order type
            if (DoWorkOrdersHaveTypes)
            {
                // Only looked up when types exist; otherwise the index stays -1 and
                // FilterActivities skips the type filter anyway.
                WorkOrderTypeIndex = WorkOrderTypeCodeToIndex();
            }

            //
            //  Filter activities
            FilterActivities();

            //
            //  Filtered activities
            FilteredActivityIndex = FilteredActivityIdToIndex();

            // 
            //  UB Reason
            UBReasonNamesIndex = UBReasonCodeToIndex();
            
            //
            //  Citizen Contact
            CitizenContactPreferredContactMethodPickerIndex = CitizenContactPreferredContactMethodCodeToIndex();
            // An existing contact opens the contact section. Location opens when the work order
            // has an address or when either coordinate differs from Double.MinValue, which is read
            // as no coordinate.
            if (workOrder.Contacts.Count > 0)
                IsAddingCitizenContact = true;
            
            // Location
            if (workOrder.HasAddress || workOrder.Latitude != Double.MinValue || workOrder.Longitude != Double.MinValue) IsAddingLocation = true;
            
            // Custom Data
            // CustomData is initialized at the bottom page level, because wee don't need it for this viewmodel.
        }

        /// <summary>
        /// New-request path: builds an empty offline work order. Its Id and its single task's Id
        /// are "offline_" followed by DateTime.Now.Ticks, and the single task means Tasks[0] exists
        /// for later activity lookups.
        /// </summary>
        public AddWorkOrderViewModel()
        {
            IsNewRequest = true;

            SetWorkOrdersHaveTypes();

            //
            //  Departments 
            //  Setting it here before populating the WorkOrd because the WorkOrder also a requesting
            //     department assignment and performing this during init will circumvent that assignment.
            //     Specifically because the setter of this property does not get called during init.
            //  Preserve setting from loaded settings, if loaded.
            string userReqDeptCode = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.CURRENT_USER_DEFAULT_REQUESTING_DEPARTMENT_CODE);
            // Only a non-blank saved code is looked up. A code with no matching requesting
            // department gives -1, which equals the starting value, so the setter returns early
            // and no servicing default is applied.
            if (!string.IsNullOrWhiteSpace(userReqDeptCode))
            {
                RequestingDepartmentIndex = RequestingDepartmentCodeToIndex(userReqDeptCode);
            }

            var newWO = new WorkOrder()
            {
                IsNeedsUploadCheckingActive = true,
            };

            //
            //  WorkOrder
            newWO.Id = "offline_" + DateTime.Now.Ticks;
            newWO.IsContainedInFilterResults = false;
            // Requested start and end both default to today's date with the time part cleared.
            newWO.RequestedStartDate = DateTime.Now.Date;
            newWO.RequestedEndDate = DateTime.Now.Date;

            //
            // Setting up tasks with activities
            newWO.Tasks = new ObservableCollection<Task>() {new Task() {Id = "offline_" + DateTime.Now.Ticks}};
            // The work order is assigned only after the requesting department step above.
            // FilterActivities then runs with whatever department indexes that step produced and a
            // type index of -1.
            WorkOrder = newWO;

            //
            //  Filter activities
            FilterActivities();
            
            // Custom Data
            // CustomData is initialized at the bottom page level, because wee don't need it for this viewmodel.
        }

        /// <summary>
        /// True only when the parameterless constructor built this view model.
        /// </summary>
        public bool IsNewRequest { get; set; }

        /// <summary>
        /// Sets DoWorkOrdersHaveTypes to true when at least one cached activity has a non-blank
        /// WOType. It is false otherwise, including when the cache holds no activities.
        /// </summary>
        void SetWorkOrdersHaveTypes()
        {
            // It's not possible on the server side to use the existence of a type to
            // determine if work orders have types.
            // System admin at an implementation could create a work order type with no code
            // and no description.
            // Best message goes to whoever has to debug and explain why work orders can't be created
            // in an implementation that has a type.
            if (DataCache.Activities.Where(activity => !String.IsNullOrWhiteSpace(activity.WOType)).FirstOrDefault() ==
                null)
                DoWorkOrdersHaveTypes = false;
            else
                DoWorkOrdersHaveTypes = true;
        }

        #region Properties

        WorkOrder _workOrder;

        /// <summary>
        /// A plain field. Replacing the work order raises no change notification and recomputes no
        /// picker index.
        /// </summary>
        public WorkOrder WorkOrder
        {
            get => _workOrder;
            set => _workOrder = value;
        }

        // Helps with data binding.  It just has to be there, and have the right name.
        public Contact CitizenContact
        {
            // Reading this property has a side effect. When the work order has no contacts
            // collection, or an empty one, it creates a new collection holding one default contact
            // (offline Id, Type "Z"). The getter therefore always returns Contacts[0], and
            // afterwards Contacts.Count is at least 1.
            get
            {
                if ((WorkOrder.Contacts == null) || (WorkOrder.Contacts.Count == 0))
                {
                    WorkOrder.Contacts = new ObservableCollection<Contact>();
                    var defaultContact = new Contact()
                        {Id = "offline_" + DateTime.Now.Ticks, Type = "Z"};
                    WorkOrder.Contacts.Add(defaultContact);
                }

                return WorkOrder.Contacts[0];
            }
        }

        bool _doWorkOrdersHaveTypes = false;

        /// <summary>
        /// Decides whether FilterActivities filters by work order type and whether the edit
        /// constructor looks up the type index.
        /// </summary>
        public bool DoWorkOrdersHaveTypes
        {
            get => _doWorkOrdersHaveTypes;
            set => SetProperty(ref _doWorkOrdersHaveTypes, value);
        }

        public bool DoShowAddressAndContact
        {
            // Read fresh on every access. bool.Parse accepts only "True" or "False" in any letter
            // case, with surrounding spaces allowed; any other stored text throws FormatException,
            // and null throws ArgumentNullException.
            get { return bool.Parse(FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_ADDRESS_AND_CONTACT_AVAILABLE)); }
        }

        /// <summary>
        /// Rebuilds the activity picker from DataCache.Activities. Each filter runs on the output
        /// of the previous one, so the result holds only activities that pass every enabled filter.
        /// None of the index setters in this class call this method, so it must be called again
        /// after the servicing department, type or requesting department changes.
        /// </summary>
        public void FilterActivities()
        {
            // Step 1.  Get all Activities for the current user.
            // Servicing department may be null if never tried setting.
            List<Activity> activities = new List<Activity>();
            // Each input has a fallback when unset: type code "", servicing code "", and
            // requesting department id 0.
            string workOrderTypeCode = WorkOrderTypeIndexToCode();
            string servicingDepartmentCode = ServicingDepartmentIndexToCode();
            // 0 when no requesting department is selected.
            int requestingDepartmentId = RequestingDepartmentIndexToDepartmentId();
            // A work order setting decides whether step 4 runs.
            bool doFilterByDept = DataCache.WorkOrderSettings.RestrictActivitiesByRequestingDepartment;

            //
            //  Step 2:  Filter for servicing department.
            //           Filters out UB only activities if servicing department has not been set

            activities = DataCache.Activities;
            // With a servicing department, for example code "PW", only activities whose Dept is
            // "PW" remain, UB ones included. With none, every UB activity is dropped.
            if (!String.IsNullOrWhiteSpace(servicingDepartmentCode))
            {
                activities = activities.Where(x => x.Dept == servicingDepartmentCode).ToList();
            }
            else
            {
                activities = activities.Where(x => x.IsUtilityBilling == false).ToList();
            }

            //
            //  Step 3:  Filter by work order type code.  
            if (DoWorkOrdersHaveTypes)
            {
                // When types exist but none is chosen, the code is "", so only activities whose
                // WOType equals "" survive. With type "P" chosen, only WOType "P" activities
                // remain.
                activities = activities.Where(x => x.WOType == workOrderTypeCode).ToList();
            }

            //
            //  Step 4:  Filter by requesting department ID.
            //           Always allow UB activities, these users are
            //           authorized by the ACTIVITY_SELECTION route.
            if (doFilterByDept)
            {
                // Keeps an activity if a cached activity/department link pairs its Id with the
                // requesting department Id as text, or if the activity is UB. With no requesting
                // department the Id is 0, so only links to "0" and UB activities pass.
                activities = activities.Where(x =>
                    DataCache.ActivityRequestingDepartments.Any(y =>
                        y.ActivityId == x.Id && y.DepartmentId == requestingDepartmentId.ToString()) ||
                    x.IsUtilityBilling == true).ToList();
            }

            //
            //  Last:  Finally, update property.  The property's callback will take care
            //         of updating the observable collection that drives the picker.
            FilteredActivities = activities;
        }

        /// <summary>
        /// Position in WorkOrderTypeNames, which shares the order of _workOrderTypeKeyValues, so
        /// index 2 means code "P".
        /// </summary>
        int _workOrderTypeIndex = -1;

        // -1 index means "unset." Value 0 is okay
        public int WorkOrderTypeIndex
        {
            get => _workOrderTypeIndex;
            set => SetProperty(ref _workOrderTypeIndex, value);
        }

        /// <summary>
        /// Position in RequestingDepartments and RequestingDepartmentNames, which share one order.
        /// </summary>
        int _requestingDepartmentIndex = -1;

        // -1 index means "unset." Value 0 is okay
        public int RequestingDepartmentIndex
        {
            get => _requestingDepartmentIndex;
            // An equal value returns with no side effects. Any new value, including -1, runs
            // RequestingDepartmentChanged, which may change the servicing department. This setter
            // itself raises no change notification.
            set
            {
                if (value == _requestingDepartmentIndex)
                    return;

                _requestingDepartmentIndex = value;
                RequestingDepartmentChanged();
            }
        }

        /// <summary>
        /// Applies the chosen requesting department's DefaultServicingDepartmentCode. Any gap
        /// leaves newIndex at -1: no requesting department, no matching entry, a blank default, or
        /// a default not among the servicing departments. That -1 clears the servicing choice
        /// rather than keeping the old one.
        /// </summary>
        void RequestingDepartmentChanged()
        {
            // Is there a servicing department defined as a default for this requesting department?  
            // If so, set it properly.
            int newIndex = -1;
            string reqDeptCode = RequestingDepartmentIndexToCode();
            if (!String.IsNullOrWhiteSpace(reqDeptCode))
            { 
                // Get the matching requesting department
                Department reqDept = null;
                foreach (Department dept in RequestingDepartments)
                {
                    if (dept.Code == reqDeptCode)
                    {
                        reqDept = dept;
                        break;
                    }
                }

                // Is there a default serivicing dept for this requesting dept?
                if ((reqDept != null) && !String.IsNullOrWhiteSpace(reqDept.DefaultServicingDepartmentCode))
                    newIndex = ServicingDepartmentCodeToIndex(reqDept.DefaultServicingDepartmentCode);
            }

            // If we found one, this will set both it and the text property
            ServicingDepartmentIndex = newIndex;
        }

        int _servicingDepartmentIndex = -1;

        // -1 index means "unset." Value 0 is okay
        public int ServicingDepartmentIndex
        {
            get => _servicingDepartmentIndex;
            // Updates the assignee search department before notifying, so anything reacting to the
            // change already sees the new code. An equal value returns early and skips both steps.
            set
            {
                if (_servicingDepartmentIndex == value)
                    return;
                
                _servicingDepartmentIndex = value;
                
                AssigneeSearchDefinition.DepartmentCode = ServicingDepartmentIndexToCode();
                
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Position in FilteredActivities. Assigning FilteredActivities resets it to -1.
        /// </summary>
        int _filteredActivityIndex = -1;

        // -1 index means "unset." Value 0 is okay
        public int FilteredActivityIndex // picker index
        {
            get { return _filteredActivityIndex; }
            // ShowUBReason is computed from the selected activity, so it is notified by name on
            // every set.
            set
            {
                SetProperty(ref _filteredActivityIndex, value);
                NotifyPropertyChanged(nameof(ShowUBReason));
            }
        }

        bool _requestedStartDateEnabled = false;

        public bool RequestedStartDateEnabled
        {
            get => _requestedStartDateEnabled;
            set => SetProperty(ref _requestedStartDateEnabled, value);
        }

        bool _requestedEndDateEnabled = false;

        public bool RequestedEndDateEnabled
        {
            get => _requestedEndDateEnabled;
            set => SetProperty(ref _requestedEndDateEnabled, value);
        }

        /// <summary>
        /// Position in UBReasonNames, whose entry 0 is blank, so index n maps to
        /// DataCache.UBWorkOrderReasons[n - 1].
        /// </summary>
        int _ubReasonNamesIndex = 0; // 0 index means no UB reason

        public int UBReasonNamesIndex
        {
            get => _ubReasonNamesIndex;
            set => SetProperty(ref _ubReasonNamesIndex, value);
        }

        public bool ShowUBReason
        {
            // True only when an activity is selected and that activity is UB. With index -1 it is
            // false.
            get
            {
                Activity selectedAct = FilteredActivityIndexToActivity();
                if ((selectedAct != null) && (selectedAct.IsUtilityBilling == true))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Position in PreferredContactMethodNames, that is, among the keys of
        /// _preferredContactMethodCodesByName.
        /// </summary>
        int _citizenContactPreferredContactMethodPickerIndex = 0;

        public int CitizenContactPreferredContactMethodPickerIndex // 0 index means none
        {
            get => _citizenContactPreferredContactMethodPickerIndex;
            set => SetProperty(ref _citizenContactPreferredContactMethodPickerIndex, value);
        }

        bool _showMap = false;

        public bool ShowMap
        {
            get => _showMap;
            set => SetProperty(ref _showMap, value);
        }
        
        /// <summary>
        /// Esri Map
        /// </summary>
        Map _map;
        public Map Map
        {
            get => _map;
            set => SetProperty(ref _map, value);
        }

        // Does MM permission for location and we have been able to attain permission from the os.
        bool _hasLocationServicePermission = false;

        public bool HasLocationServicePermission
        {
            get => _hasLocationServicePermission;
            set => SetProperty(ref _hasLocationServicePermission, value);
        }

        public double MapCenterLatitude
        {
            get => _mapCenterLatitude;
            set => SetProperty(ref _mapCenterLatitude, value);
        }

        public double MapCenterLongitude
        {
            get => _mapCenterLongitude;
            set => SetProperty(ref _mapCenterLongitude, value);
        }

        string _reverseGeolocatedAddressStreetNumber = "";

        public string ReverseGeolocatedAddressStreetNumber
        {
            get => _reverseGeolocatedAddressStreetNumber;
            set => SetProperty(ref _reverseGeolocatedAddressStreetNumber, value);
        }

        string _reverseGeolocatedAddressStreetName = "";

        public string ReverseGeolocatedAddressStreetName
        {
            get => _reverseGeolocatedAddressStreetName;
            set => SetProperty(ref _reverseGeolocatedAddressStreetName, value);
        }

        string _reverseGeolocatedAddressCity = "";

        public string ReverseGeolocatedAddressCity
        {
            get => _reverseGeolocatedAddressCity;
            set => SetProperty(ref _reverseGeolocatedAddressCity, value);
        }

        string _reverseGeolocatedAddressState = "";

        public string ReverseGeolocatedAddressState
        {
            get => _reverseGeolocatedAddressState;
            set => SetProperty(ref _reverseGeolocatedAddressState, value);
        }

        string _reverseGeolocatedAddressZip = "";

        public string ReverseGeolocatedAddressZip
        {
            get => _reverseGeolocatedAddressZip;
            set => SetProperty(ref _reverseGeolocatedAddressZip, value);
        }

        #endregion

        #region Lists

        /// <summary>
        /// Fixed code-to-name pairs. The list order defines the type picker indexes used by
        /// WorkOrderTypeIndexToCode and WorkOrderTypeCodeToIndex.
        /// </summary>
        static List<KeyValuePair<string, string>> _workOrderTypeKeyValues = new List<KeyValuePair<string, string>>()
        {
            new KeyValuePair<string, string>("F", "Fleet"),
            new KeyValuePair<string, string>("L", "Facilities"),
            new KeyValuePair<string, string>("P", "Public Works"),
            new KeyValuePair<string, string>("M", "MIS"),
            new KeyValuePair<string, string>("U", "Utilities")
        };

        List<string> _workOrderTypeNames;

        public List<string> WorkOrderTypeNames
        {
            // Built once from the pair values in list order, so the picker shows names while
            // indexes still line up with the codes.
            get
            {
                if (_workOrderTypeNames == null)
                {
                    _workOrderTypeNames = new List<string>();
                    foreach (KeyValuePair<string, string> kvp in _workOrderTypeKeyValues)
                    {
                        _workOrderTypeNames.Add(kvp.Value);
                    }
                }

                return _workOrderTypeNames;
            }
        }

        /// <summary>
        /// Both start at Double.MinValue, the same value the edit constructor reads as no
        /// coordinate on a work order.
        /// </summary>
        double _mapCenterLatitude = Double.MinValue;
        double _mapCenterLongitude = Double.MinValue;

        List<Department> _requestingDepartments;

        public List<Department> RequestingDepartments
        {
            // Built once per view model from DataCache.Departments, keeping only departments whose
            // IsRequestingDept is "Y", in cache order. Later changes to the cache are not picked
            // up by this instance.
            get
            {
                if (_requestingDepartments == null)
                {
                    _requestingDepartments = new List<Department>();
                    foreach (var d in DataCache.Departments)
                    {
                        if (d.IsRequestingDept == "Y")
                        {
                            _requestingDepartments.Add(d);
                        }
                    }
                }

                return _requestingDepartments;
            }
        }

        List<string> _requestingDepartmentNames;

        public List<string> RequestingDepartmentNames
        {
            // Display text is "code separator name" for each requesting department, in the same
            // order, so a picker index means the same department in both lists.
            get
            {
                if (_requestingDepartmentNames == null)
                {
                    _requestingDepartmentNames = new List<string>();
                    foreach (var d in RequestingDepartments)
                    {
                        _requestingDepartmentNames.Add($"{d.Code} {FieldSheetApp.FieldSeparator} {d.Name}");
                    }
                }

                return _requestingDepartmentNames;
            }
        }

        List<Department> _servicingDepartments;

        public List<Department> ServicingDepartments
        {
            // Built once per view model from DataCache.Departments, keeping only departments whose
            // IsServicingDept is "Y", in cache order.
            get
            {
                if (_servicingDepartments == null)
                {
                    _servicingDepartments = new List<Department>();
                    foreach (var d in DataCache.Departments)
                    {
                        if (d.IsServicingDept == "Y")
                        {
                            _servicingDepartments.Add(d);
                        }
                    }
                }

                return _servicingDepartments;
            }
        }

        List<string> _servicingDepartmentNames;

        public List<string> ServicingDepartmentNames
        {
            // Unlike the other name lists, this one is rebuilt on every read. It reads the cached
            // ServicingDepartments, so the order still matches ServicingDepartmentIndex.
            get
            {
                _servicingDepartmentNames = new List<string>();
                foreach (var d in ServicingDepartments)
                {
                    _servicingDepartmentNames.Add($"{d.Code} {FieldSheetApp.FieldSeparator} {d.Name}");
                }

                return _servicingDepartmentNames;
            }
        }

        List<Activity> _filteredActivities = new List<Activity>();

        public List<Activity> FilteredActivities
        {
            get => _filteredActivities;
            // Assigning a list rebuilds the activity names in the same order and resets
            // FilteredActivityIndex to -1, because an old index would point into the previous
            // list.
            set
            {
                _filteredActivities = value;

                List<string> activityNames = new List<string>();
                foreach (var activity in _filteredActivities)
                {
                    activityNames.Add($"{activity.Code} {FieldSheetApp.FieldSeparator} {activity.Description}");
                }

                FilteredActivityNames = activityNames;
                FilteredActivityIndex = -1;
            }
        }

        List<string> _filteredActivityNames = new List<string>();

        public List<string> FilteredActivityNames
        {
            get => _filteredActivityNames;
            set => SetProperty(ref _filteredActivityNames, value);
        }

        List<string> _ubReasonNames;

        public List<string> UBReasonNames
        {
            // Built once. Entry 0 is a blank so that index 0 can mean no reason, which shifts
            // every cached reason up by one position.
            get
            {
                if (_ubReasonNames == null)
                {
                    _ubReasonNames = new List<string>();
                    _ubReasonNames.Add(String.Format(""));
                    foreach (var reason in DataCache.UBWorkOrderReasons)
                    {
                        _ubReasonNames.Add($"{reason.Code} {FieldSheetApp.FieldSeparator} {reason.Description}");
                    }
                }

                return _ubReasonNames;
            }
        }

        /// <summary>
        /// Maps display name to code; the "" pair is the blank first picker entry. Dictionary keeps
        /// Keys, Values and pair enumeration in one shared order, and the index conversions below
        /// rely on that.
        /// </summary>
        static readonly Dictionary<string, string> _preferredContactMethodCodesByName = new Dictionary<string, string>()
        {
            {"", ""},
            {"Email", "E"},
            {"Mobile Phone", "M"},
            {"Other", "O"},
            {"Phone", "P"},
            {"Radio", "R"},
        };

        List<string> _preferredContactMethodNames;

        public List<string> PreferredContactMethodNames
        {
            get
            {
                // This data is sourced pretty much from nothing.  There's no list to query
                // so it's just a global constant.  Still set the list so we access data/pickers
                // in a consistent way vs. others.
                if (_preferredContactMethodNames == null)
                {
                    _preferredContactMethodNames = new List<string>();
                    foreach (string name in _preferredContactMethodCodesByName.Keys)
                    {
                        _preferredContactMethodNames.Add(name);
                    }
                }

                return _preferredContactMethodNames;
            }
        }

        #endregion

        #region UI Variables

        bool _isAddingCitizenContact = false;

        public bool IsAddingCitizenContact
        {
            get => _isAddingCitizenContact;
            set => SetProperty(ref _isAddingCitizenContact, value);
        }

        bool _isAddingLocation = false;

        public bool IsAddingLocation
        {
            get => _isAddingLocation;
            set => SetProperty(ref _isAddingLocation, value);
        }

        #endregion

        #region Assets

        /// <summary>
        /// Build dates earlier than this fail the asset assignment check.
        /// </summary>
        static DateTime _minimumGalrotiaMobileBuildDateThatSupportsAssetAssignment = new DateTime(2017, 12, 7);

        public bool IsAssetAssignmentFunctionalityPresent
        {
            // Both checks must pass. A stored version below 11.2 returns false before the build
            // date is read, so 11.1 is false with any build date. Version 11.2 with an earlier
            // build date is also false.
            get
            {
                // Version number too old.
                if (FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys
                    .GALROTIA_MOBILE_VERSION_NUMBER_KEY) < 11.2f)
                    return false;

                // GalrotiaMobileBuildDate is before 12-07-2017
                if (FieldSheetApp.FieldSheetSettings.GetSettingDateTimeValue(FieldSheetSettingsKeys
                    .GALROTIA_MOBILE_BUILD_DATE_KEY) < _minimumGalrotiaMobileBuildDateThatSupportsAssetAssignment)
                    return false;

                return true;
            }
        }

        Asset _asset;

        public Asset Asset
        {
            get => _asset;
            // SetProperty is followed by explicit notifications for Asset and
            // AssetCodeAndDescription, because the description text is derived from Asset and has
            // no setter of its own.
            set
            {
                SetProperty(ref _asset, value);
                NotifyPropertyChanged(nameof(Asset));
                NotifyPropertyChanged(nameof(AssetCodeAndDescription));
            }
        }

        public string AssetCodeAndDescription
        {
            // Returns "" when there is no asset or its code is blank; otherwise it returns "code
            // separator description".
            get
            {
                if (Asset == null || String.IsNullOrWhiteSpace(Asset.Code))
                    return "";

                return $"{Asset.Code} {FieldSheetApp.FieldSeparator} {Asset.Description}";
            }
        }

        public Asset RequestedAsset { get; set; }
        #endregion
        #region Custom Data
        /// <summary>
        /// The custom data section starts expanded, while the dirty and show flags start false.
        /// </summary>
        bool _isCustomDataExpanded = true;
        public bool IsCustomDataExpanded
        {
            get => _isCustomDataExpanded;
            set => SetProperty(ref _isCustomDataExpanded, value);
        }

        bool _hasDirtyCustomData = false;
        public bool HasDirtyCustomData
        {
            get => _hasDirtyCustomData;
            set => SetProperty(ref _hasDirtyCustomData, value);
        }

        bool _doShowCustomData = false;
        public bool DoShowCustomData
        {
            get => _doShowCustomData;
            set => SetProperty(ref _doShowCustomData, value);
        }

        #endregion
        #region Assignee Search Widget

        public bool IsAssigneeSearchFunctionalityPresent
        {
            get { return AssigneeSearchUtilities.AssigneeSearchIsEnabled(); }
        }
        
        #endregion

        #region Field index and Code transforms

        /// <summary>
        /// Returns "" for -1, which FilterActivities treats as no type. Any other index reads the
        /// key at that position.
        /// </summary>
        public string WorkOrderTypeIndexToCode()
        {
            if (WorkOrderTypeIndex == -1)
            {
                return "";
            }

            return _workOrderTypeKeyValues[WorkOrderTypeIndex].Key;
        }

        /// <summary>
        /// Finds the position of the work order's LegacyWorkOrderTypeCode, so "M" gives 3. An
        /// unknown code gives -1.
        /// </summary>
        public int WorkOrderTypeCodeToIndex()
        {
            int retint = -1;  // indicate not set
            int i = 0;
            foreach (KeyValuePair<string, string> kvp in _workOrderTypeKeyValues)
            {
                if (kvp.Key == WorkOrder.LegacyWorkOrderTypeCode)
                {
                    retint = i;
                    break;
                }

                i++;
            }
            return retint;
        }

        /// <summary>
        /// Returns "" for -1; otherwise it reads the code at that position in
        /// RequestingDepartments.
        /// </summary>
        public string RequestingDepartmentIndexToCode()
        {
            if (RequestingDepartmentIndex == -1)
                return "";

            return RequestingDepartments[RequestingDepartmentIndex].Code;
        }

        /// <summary>
        /// Returns 0 when nothing is selected. FilterActivities compares this value as the text
        /// "0".
        /// </summary>
        public int RequestingDepartmentIndexToDepartmentId()
        {
            if (RequestingDepartmentIndex == -1)
                return 0;

            return RequestingDepartments[RequestingDepartmentIndex].Id;
        }

        /// <summary>
        /// The first department with an exactly equal code wins, and no match gives -1. Both
        /// constructors feed the result into the RequestingDepartmentIndex setter.
        /// </summary>
        public int RequestingDepartmentCodeToIndex(string requestingDepartmentCode)
        {
            int retInt = -1;  // indicate not set
            int i = 0;
            foreach (var dept in RequestingDepartments)
            {
                if (dept.Code == requestingDepartmentCode)
                {
                    retInt = i;
                    break;
                }

                i++;
            }

            return retInt;
        }

        /// <summary>
        /// Returns "" for -1, which FilterActivities reads as no servicing department and the
        /// assignee search receives as its department code.
        /// </summary>
        public string ServicingDepartmentIndexToCode()
        {
            if (ServicingDepartmentIndex == -1)
                return "";

            return ServicingDepartments[ServicingDepartmentIndex].Code;
        }

        /// <summary>
        /// Returns null rather than a department when nothing is selected.
        /// </summary>
        public Department ServicingDepartmentIndexToDepartment()
        {
            if (ServicingDepartmentIndex == -1)
                return null;

            return ServicingDepartments[ServicingDepartmentIndex];
        }

        /// <summary>
        /// The first servicing department with an exactly equal code wins, and no match gives -1.
        /// RequestingDepartmentChanged and the edit constructor both use this.
        /// </summary>
        public int ServicingDepartmentCodeToIndex(string servicingDepartmentCode)
        {
            int retInt = -1;  // indicate not set
            int i = 0;
            foreach (var dept in ServicingDepartments)
            {
                if (dept.Code == servicingDepartmentCode)
                {
                    retInt = i;
                    break;
                }

                i++;
            }

            return retInt;
        }

        /// <summary>
        /// Returns null for -1; otherwise it returns the activity at that position in the current
        /// filtered list.
        /// </summary>
        public Activity FilteredActivityIndexToActivity()
        {
            if (FilteredActivityIndex == -1)
            {
                return null;
            }

            return FilteredActivities[FilteredActivityIndex];
        }

        /// <summary>
        /// Matches activities against the first task's ActivityId converted to text. Only Tasks[0]
        /// is consulted, and no match gives -1.
        /// </summary>
        public int FilteredActivityIdToIndex()
        {
            int retInt = -1; // indicate not set
            int i = 0;
            foreach (var activity in FilteredActivities)
            {
                if (activity.Id == (WorkOrder.Tasks[0].ActivityId.ToString() ?? ""))
                {
                    retInt = i;
                    break;
                }

                i++;
            }

            return retInt;
        }

        /// <summary>
        /// Counts from 1 to skip the blank entry, so a code matching the third cached reason gives
        /// 3. No match gives 0.
        /// </summary>
        public int UBReasonCodeToIndex()
        {
            int i = 1; // because of leading blank value

            foreach (UBWorkOrderReason r in DataCache.UBWorkOrderReasons)
            {
                if (r.Code == WorkOrder.UBReasonCode)
                {
                    return i;
                }

                i++;
            }

            return 0;
        }

        /// <summary>
        /// Inverse of UBReasonCodeToIndex: index 3 reads UBWorkOrderReasons[2], and index 0 gives
        /// "".
        /// </summary>
        public string UBReasonIndexToCode()
        {
            if (UBReasonNamesIndex == 0)
                return "";

            return DataCache.UBWorkOrderReasons[UBReasonNamesIndex - 1].Code;
        }

        public int CitizenContactPreferredContactMethodCodeToIndex()
        {
            // If no code matches, the index is 0, the blank entry. With no contacts, the index is
            // also 0.
            int i = 0; // because of leading blank value

            // Walks the codes in dictionary order. With the entries enumerated as listed, "P"
            // gives 4, and a contact whose code is "" matches the blank entry at 0.
            if (WorkOrder.Contacts.Count > 0)
            {
                foreach (string code in _preferredContactMethodCodesByName.Values)
                {
                    if (code == WorkOrder.Contacts[0].PreferredMethodCode)
                    {
                        return i;
                    }

                    i++;
                }
            }

            return 0;
        }

        public string CitizenContactPreferredContactMethodIndexToCode()
        {
            int i = 0; // because of leading blank value

            // Steps through the pairs until the position equals the picker index and returns that
            // code. With the entries enumerated as listed, index 1 gives "E"; a negative index or
            // one past the end gives "".
            foreach (KeyValuePair<string, string> pair in _preferredContactMethodCodesByName)
            {
                if (i == CitizenContactPreferredContactMethodPickerIndex)
                {
                    return pair.Value;
                }

                i++;
            }

            return "";
        }

        #endregion
    }
}
