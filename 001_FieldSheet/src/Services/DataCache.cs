/*
 * Holds shared static state: the work order collection, two view models, and reference data lists
 * that reload from the local database whenever they are empty. Reference data refreshes in two
 * phases. First, one method starts server queries as tasks kept in static fields. Then
 * AwaitReadOnlyReferenceCalls waits on each task, saves the result locally, empties the in-memory
 * copy so the next read reloads it, and records the refresh time. Uploads send a work order's
 * pending parts in a fixed order, stop at the first failure, and count errors so that background
 * runs skip that part until overridden.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using Comment = FieldSheet.Models.WorkOrderDeep.Comment;
using FieldSheet.Utilities;
using Ixrolia.Xamarin.Utilities;
using System.Collections.ObjectModel;
using FieldSheet.ViewModels;
using Formatters = Ixrolia.Xamarin.Utilities.Formatters;

namespace FieldSheet.Services
{
    public static partial class DataCache
    {
        /// <summary>
        /// This is the collection that lists, uploads and discards all read and edit.
        /// RefreshWorkOrders and PopulateWorkOrdersFromDatabase assign a new collection instead of
        /// editing this one, so code that kept a reference to the earlier instance does not see
        /// their results. ClearSiteSpecificCaches, DiscardWorkOrder, ReloadWorkOrder and the
        /// background removal in ProcessWorkOrderNeedingUpload change the current instance in
        /// place.
        /// </summary>
        public static ObservableCollection<WorkOrder> WorkOrders { get; set; } = new ObservableCollection<WorkOrder>();
        /// <summary>
        /// Supplies the filter criteria that RefreshWorkOrders sends to the server. It receives the
        /// updated list through PopulateWorkOrders after ReloadWorkOrder and DiscardWorkOrder.
        /// ClearViewModels resets this instance in place rather than replacing it.
        /// </summary>
        public static HomeViewModel HomeViewModel { get; set; } = new HomeViewModel();
        /// <summary>
        /// When the Id matches the reloaded work order, ReloadWorkOrder swaps this view model's
        /// WorkOrder for the freshly loaded object, so an open details view moves to the server
        /// copy. ClearViewModels replaces the whole instance.
        /// </summary>
        public static WorkOrderDetailsViewModel WorkOrderDetailsViewModel { get; set; } = new WorkOrderDetailsViewModel();

        /// <summary>
        /// Last refresh times, keyed by table name. The keys are plain strings, so the name passed
        /// to IsCacheStale must match the one passed to UpdateCacheRefreshInfo exactly; otherwise
        /// the table counts as stale on every run. The dictionary is rebuilt from the database at
        /// the start of each RefreshLocalReadOnlyReferenceDataIfStale call. The UserPermission key
        /// is written but never checked, because user permissions are queried on every refresh.
        /// </summary>
        public static Dictionary<string, CacheRefreshInfo> _cacheRefreshInfosByTableName { get; set; } = new Dictionary<string, CacheRefreshInfo>();

        /// <summary>
        /// Has a count of one, so it has only one holder at a time.
        /// RefreshLocalReadOnlyReferenceDataIfStale takes it and then calls the single-table
        /// refresh methods with doRefreshAllLock false. SemaphoreSlim is not reentrant, so passing
        /// true from inside that section would wait forever. The lock covers only deciding on and
        /// starting queries, not the later wait-and-save phase.
        /// </summary>
        private static SemaphoreSlim _readOnlyReferenceDataBeingRefreshed = new SemaphoreSlim(1); //to prevent multiple/overlapping read refresh paths
        private static readonly TimeSpan _cachedReadOnlyReferenceDataRetentionTimeSpan = new TimeSpan(0, 0, 1); //currently keep all cached items but force refresh of all readonly ref data in app startup
        /// <summary>
        /// IsCacheStale compares elapsed time against this value with &gt;=, so a table becomes
        /// stale at exactly thirty minutes, not a tick later.
        /// </summary>
        public static readonly TimeSpan CachedReadOnlyReferenceDataRefreshTimeSpan = new TimeSpan(0, 30, 0); //cache refreshes after 30 minutes

        /// <summary>
        /// Resets the home view model in place, so anything bound to it stays attached. The details
        /// view model is replaced by a new instance, so code still holding the old details instance
        /// keeps its old work order.
        /// </summary>
        public static void ClearViewModels()
        {
            HomeViewModel.Reset();
            WorkOrderDetailsViewModel = new WorkOrderDetailsViewModel();
        }

        /// <summary>
        /// Clears the in-memory cache and database of all data retrieved from specific server and server user
        /// Must be done when detecting server and/or server user is different than what's in cache/database
        /// </summary>
        public static void ClearSiteSpecificCaches()
        {
            // Each value is overwritten with a blank value rather than removed. As a result,
            // SettingExists still finds CURRENT_USER_EMPLOYEE_ID afterwards, CurrentUserId reads
            // back 0, and CurrentUserDisplayName returns the empty string.
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_NUMBER_KEY, "");
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_DATE_KEY, DateTime.MinValue);
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_DISPLAY_NAME, "");
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_DEFAULT_REQUESTING_DEPARTMENT_CODE, "");
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_EMPLOYEE_ID, 0);
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.PREFERED_LOCATION_CODE_KEY, "");
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.PREFERED_EMPLOYEE_NUMBER_KEY, "");
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.PREFERED_DEPARTMENT_CODE_KEY, "");
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT, "");

            // The order is settings, view models, reference data, then work orders. For each data
            // set the database is emptied before its in-memory copy.
            ClearViewModels();

            // The database rows are deleted before the in-memory lists are cleared. The getters
            // reload from the database whenever their list is empty, so clearing memory first
            // would let a read in between bring the old rows back into the cache.
            DbManager.DeleteAllReadOnlyReferenceData();
            ClearAllReadOnlyReferenceData();

            // Work orders use the same order: database first, then the collection. The collection
            // is cleared in place rather than replaced, so bindings to it see the empty list.
            DbManager.DeleteAllWorkOrders();
            if (WorkOrders != null)
            {
                WorkOrders.Clear();
            }
        }

        /// <summary>
        /// Reads through to the settings store, so the value survives restarts. The getter turns a
        /// missing, empty or whitespace-only setting into the empty string, so callers never
        /// receive null from it. The setter stores the value unchanged.
        /// </summary>
        public static string CurrentUserDisplayName
        {
            get
            {
                string strUserName = "";
                if (!string.IsNullOrWhiteSpace(FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.CURRENT_USER_DISPLAY_NAME)))
                {
                    strUserName = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.CURRENT_USER_DISPLAY_NAME);
                }
                return strUserName;
            }
            set
            {
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_DISPLAY_NAME, value);
            }
        }

        /// <summary>
        /// Returns 0 when the employee id setting has never been written. After
        /// ClearSiteSpecificCaches, or after an employee record without UserIdSpecified, the
        /// setting exists with the value 0. So 0 covers both the unknown case and the cleared case.
        /// </summary>
        public static int CurrentUserId
        {
            get
            {
                int intUserId = 0;
                if (FieldSheetApp.FieldSheetSettings.SettingExists(FieldSheetSettingsKeys.CURRENT_USER_EMPLOYEE_ID))
                {
                    intUserId = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.CURRENT_USER_EMPLOYEE_ID);
                }
                return intUserId;
            }
            set
            {
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_EMPLOYEE_ID, value);
            }
        }

        /// <summary>
        /// Copies the signed-in employee's default requesting department code, id and display name
        /// from the server into settings. When the network test fails, nothing is changed. A
        /// failure inside GetEmployeeInfo surfaces from Wait as an AggregateException, which this
        /// method does not catch.
        /// </summary>
        public static async System.Threading.Tasks.Task<Object> RetrieveCurrentUserInfo()
        {
            bool networkOK = await NetworkTestUtility.Instance.TestNetworkConnectivity();
            if (networkOK)
            {
                // The server call runs on a thread-pool thread, and Wait blocks the current thread
                // until it finishes. So this method holds its caller for the whole server call
                // even though it is declared async.
                System.Threading.Tasks.Task<ActualEmployee> actualEmployeeTask = System.Threading.Tasks.Task.Run(() => { return WorkOrderProvider.GetEmployeeInfo(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                actualEmployeeTask.Wait();
                ActualEmployee actualEmployee = actualEmployeeTask.Result;

                // A null employee leaves every setting as it was, including any earlier user's
                // values.
                if (actualEmployee != null)
                {
                    FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_DEFAULT_REQUESTING_DEPARTMENT_CODE, actualEmployee.DefaultRequestingDepartmentCode);
                    // When the server does not mark UserId as specified, 0 is written instead of
                    // leaving a previous user's id in place.
                    if (actualEmployee.UserIdSpecified)
                    {
                        FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_EMPLOYEE_ID, actualEmployee.UserId);
                    }
                    else
                    {
                        FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_EMPLOYEE_ID, 0);
                    }
                    // The display name changes only if at least one name part has text. Example: a
                    // blank first name and a whitespace-only last name leave the stored name as it
                    // was. A non-blank first name with a blank last name replaces it with whatever
                    // FormatEmployeeName builds from the record.
                    if (!string.IsNullOrWhiteSpace(actualEmployee.FirstName) || !string.IsNullOrWhiteSpace(actualEmployee.LastName))
                    {
                        CurrentUserDisplayName = FieldSheet.Utilities.Formatters.FormatEmployeeName(actualEmployee);
                    }
                }
            }

            return new System.Threading.Tasks.TaskCompletionSource<Object>();
        }

        /// <summary>
        /// Empties each in-memory reference cache under its own lock. Every getter reloads from the
        /// database when its cache is empty (for work order settings, when the Id is zero or less).
        /// So the next read after this call reflects whatever the database holds then.
        /// ClearSiteSpecificCaches deletes those rows first, so that reload finds nothing.
        /// </summary>
        private static void ClearAllReadOnlyReferenceData()
        {
            // The department names dictionary is cleared under the department list's lock because
            // LoadDepartmentsFromDatabase fills both together. The dictionary is null until the
            // first load, which is why it is null-checked.
            lock (_departments)
            {
                if (_departments != null)
                {
                    _departments.Clear();
                }
                if (_departmentNamesByCode != null)
                {
                    _departmentNamesByCode.Clear();
                }
            }

            lock (_userPermissionsByCode)
            {
                if (_userPermissionsByCode != null)
                {
                    _userPermissionsByCode.Clear();
                }
            }

            lock (_activities)
            {
                if (_activities != null)
                {
                    _activities.Clear();
                }
            }

            lock (_activityRequestingDepartments)
            {
                if (_activityRequestingDepartments != null)
                {
                    _activityRequestingDepartments.Clear();
                }
            }

            lock (_businessRulesByCode)
            {
                if (_businessRulesByCode != null)
                {
                    _businessRulesByCode.Clear();
                }
            }

            lock (_locations)
            {
                if (_locations != null)
                {
                    _locations.Clear();
                }
            }

            lock (_vendors)
            {
                if (_vendors != null)
                {
                    _vendors.Clear();
                }
            }

            lock (_equipmentAssets)
            {
                if (_equipmentAssets != null)
                {
                    _equipmentAssets.Clear();
                }
            }

            lock (_equipmentRates)
            {
                if (_equipmentRates != null)
                {
                    _equipmentRates.Clear();
                }
            }

            lock (_workOrderCustomCodeActivities)
            {
                if (_workOrderCustomCodeActivities != null)
                {
                    _workOrderCustomCodeActivities.Clear();
                }
            }

            lock (_workOrderCustomCodeGlobals)
            {
                if (_workOrderCustomCodeGlobals != null)
                {
                    _workOrderCustomCodeGlobals.Clear();
                }
            }

            lock (_workOrderCustomCodeServicingDepartments)
            {
                if (_workOrderCustomCodeServicingDepartments != null)
                {
                    _workOrderCustomCodeServicingDepartments.Clear();
                }
            }
            lock (_workOrderCustomFieldGroups)
            {
                if (_workOrderCustomFieldGroups != null)
                {
                    _workOrderCustomFieldGroups.Clear();
                }
            }
            lock (_workOrderCustomFieldActivitiesByPrimaryKey)
            {
                if (_workOrderCustomFieldActivitiesByPrimaryKey != null)
                {
                    _workOrderCustomFieldActivitiesByPrimaryKey.Clear();
                }
            }
            lock (_workOrderCustomFieldGlobalsByPrimaryKey)
            {
                if (_workOrderCustomFieldGlobalsByPrimaryKey != null)
                {
                    _workOrderCustomFieldGlobalsByPrimaryKey.Clear();
                }
            }
            lock (_workOrderCustomFieldServicingDepartmentsByPrimaryKey)
            {
                if (_workOrderCustomFieldServicingDepartmentsByPrimaryKey != null)
                {
                    _workOrderCustomFieldServicingDepartmentsByPrimaryKey.Clear();
                }
            }

            lock (_resolutionCodes)
            {
                if (_resolutionCodes != null)
                {
                    _resolutionCodes.Clear();
                }
            }
            lock (_activityResolutionCodeAssociations)
            {
                if (_activityResolutionCodeAssociations != null)
                {
                    _activityResolutionCodeAssociations.Clear();
                }
            }

            lock (_employeeAssignees)
            {
                if (_employeeAssignees != null)
                {
                    _employeeAssignees.Clear();
                }
            }
            lock (_employeeAssigneeDepartmentAssociations)
            {
                if (_employeeAssigneeDepartmentAssociations != null)
                {
                    _employeeAssigneeDepartmentAssociations.Clear();
                }
            }
            lock (_vendorAssignees)
            {
                if (_vendorAssignees != null)
                {
                    _vendorAssignees.Clear();
                }
            }
            lock (_crewAssignees)
            {
                if (_crewAssignees != null)
                {
                    _crewAssignees.Clear();
                }
            }
            lock (_customAssignees)
            {
                if (_customAssignees != null)
                {
                    _customAssignees.Clear();
                }
            }
            lock (_ubTechAssignees)
            {
                if (_ubTechAssignees != null)
                {
                    _ubTechAssignees.Clear();
                }
            }

            // Work order settings are one object, not a list, so the cached instance is replaced
            // with a new one. The WorkOrderSettings getter reloads from the database whenever the
            // cached Id is zero or less.
            lock (_workOrderSettings)
            {
                _workOrderSettings = new WorkOrderSettings();
            }

            // The UB caches are cleared whether or not UB is enabled. Their getters reload from
            // the database on the next access, like every other cache here.
            lock (_UBAvailableMeters)
            {
                if (_UBAvailableMeters != null)
                {
                    _UBAvailableMeters.Clear();
                }
            }

            lock (_UBMeterReasons)
            {
                if (_UBMeterReasons != null)
                {
                    _UBMeterReasons.Clear();
                }
            }
            lock (_UBMeterReadCodes)
            {
                if (_UBMeterReadCodes != null)
                {
                    _UBMeterReadCodes.Clear();
                }
            }
            lock (_UBMeterStatuses)
            {
                if (_UBMeterStatuses != null)
                {
                    _UBMeterStatuses.Clear();
                }
            }
            lock (_UBServiceMeterStatuses)
            {
                if (_UBServiceMeterStatuses != null)
                {
                    _UBServiceMeterStatuses.Clear();
                }
            }
            lock (_UBWorkOrderReasons)
            {
                if (_UBWorkOrderReasons != null)
                {
                    _UBWorkOrderReasons.Clear();
                }
            }
        }

        #region read-only reference (or nearly read-only) data that's short lived - in memory cache (backed by persistent local db)

        /// <summary>
        /// Pending server query for departments; null means there is nothing to save.
        /// RefreshLocalReadOnlyReferenceDataIfStale sets it when the table is stale or a refresh is
        /// forced. AwaitReadOnlyReferenceCalls waits on it, saves the result and sets it back to
        /// null. Every query task field in this region follows the same handoff between the two
        /// phases.
        /// </summary>
        private static System.Threading.Tasks.Task<List<Department>> _departmentQueryTask = null;
        /// <summary>
        /// An empty list also serves as the not-loaded marker. A department table that is genuinely
        /// empty in the database is therefore queried again on every read.
        /// </summary>
        private static List<Department> _departments = new List<Department>();
        /// <summary>
        /// Replaces the department list with the database rows and rebuilds the code-to-name
        /// dictionary from them. Callers hold the lock on the department list. Dictionary.Add
        /// throws ArgumentException for a repeated code and ArgumentNullException for a null one,
        /// so department codes must be unique and non-null.
        /// </summary>
        private static void LoadDepartmentsFromDatabase()
        {
            _departments = DbManager.RetrieveDepartments();
            WriteDiagnosticMessage($"departments: {_departments.Count} entries");

            _departmentNamesByCode = new Dictionary<string, string>();
            foreach (Department entry in _departments)
            {
                _departmentNamesByCode.Add(entry.Code, entry.Name);
            }
        }
        /// <summary>
        /// Returns the live list object, not a copy. When AwaitReadOnlyReferenceCalls saves new
        /// departments, it clears this same object in place. A caller that kept the returned list
        /// therefore sees it become empty, and the next read of this property loads a new list from
        /// the database.
        /// </summary>
        public static List<Department> Departments
        {
            get
            {
                lock (_departments)
                {
                    if (_departments.Count == 0)
                    {
                        LoadDepartmentsFromDatabase();
                    }
                }
                return _departments;
            }
        }

        /// <summary>
        /// Null until the first LoadDepartmentsFromDatabase call. After that it is always rebuilt
        /// together with the department list.
        /// </summary>
        private static Dictionary<string, string> _departmentNamesByCode;
        /// <summary>
        /// Loading is triggered by the department list being empty, not by this dictionary, so both
        /// come from the same database read. The first read of this property also fills the
        /// department list.
        /// </summary>
        public static Dictionary<string, string> DepartmentNamesByCode
        {
            get
            {
                lock (_departments)
                {
                    if (_departments.Count == 0)
                    {
                        LoadDepartmentsFromDatabase();
                    }
                }
                return _departmentNamesByCode;
            }
        }

        /// <summary>
        /// User permissions are queried on every reference refresh, regardless of staleness. This
        /// field holds that query until AwaitReadOnlyReferenceCalls saves it.
        /// </summary>
        private static System.Threading.Tasks.Task<List<UserPermission>> _userPermissionsQueryTask = null;
        /// <summary>
        /// Permissions keyed by Code; an empty dictionary means not loaded.
        /// </summary>
        private static Dictionary<string, UserPermission> _userPermissionsByCode = new Dictionary<string, UserPermission>();
        public static Dictionary<string, UserPermission> UserPermissionsByCode
        {
            get
            {
                lock (_userPermissionsByCode)
                {
                    if (_userPermissionsByCode.Count == 0)
                    {
                        // The rebuild places the rows into a fresh dictionary. A repeated or null
                        // Code makes Add throw, which ends the getter with that exception.
                        _userPermissionsByCode = new Dictionary<string, UserPermission>();
                        List<UserPermission> userPermissions = DbManager.RetrieveUserPermissions();
                        foreach (UserPermission entry in userPermissions)
                        {
                            _userPermissionsByCode.Add(entry.Code, entry);
                        }
                        WriteDiagnosticMessage($"userPermissionsByCode: {_userPermissionsByCode.Count} entries");
                    }

                }
                return _userPermissionsByCode;
            }
        }

        /// <summary>
        /// Pending activities query. It is started only when the Activity refresh key is stale or a
        /// refresh is forced.
        /// </summary>
        private static System.Threading.Tasks.Task<List<Activity>> _activitiesQueryTask = null;
        /// <summary>
        /// Filled from the database on first read and emptied after each saved refresh; an empty
        /// list means not loaded.
        /// </summary>
        private static List<Activity> _activities = new List<Activity>();
        public static List<Activity> Activities
        {
            get
            {
                lock (_activities)
                {
                    if (_activities.Count == 0)
                    {
                        _activities = DbManager.RetrieveActivities();
                        WriteDiagnosticMessage($"activities: {_activities.Count} entries");
                    }
                }
                return _activities;
            }
        }

        /// <summary>
        /// Pending activity-requesting-department query, checked against the
        /// ActivityRequestingDepartment refresh key. When this server call fails with the tolerated
        /// unsupported-action error, the task stays stored; AwaitReadOnlyReferenceCalls describes
        /// that case.
        /// </summary>
        private static System.Threading.Tasks.Task<List<ActivityRequestingDepartment>> _activityRequestingDepartmentQueryTask = null;
        private static List<ActivityRequestingDepartment> _activityRequestingDepartments = new List<ActivityRequestingDepartment>();
        public static List<ActivityRequestingDepartment> ActivityRequestingDepartments
        {
            get
            {
                lock (_activityRequestingDepartments)
                {
                    if (_activityRequestingDepartments.Count == 0)
                    {
                        _activityRequestingDepartments = DbManager.RetrieveActivityRequestingDepartments();
                        WriteDiagnosticMessage($"activityRequestingDepartment: {_activityRequestingDepartments.Count} entries");
                    }
                }
                return _activityRequestingDepartments;
            }
        }

        /// <summary>
        /// Pending business rules query, using the refresh key BusinessRule.
        /// </summary>
        private static System.Threading.Tasks.Task<List<BusinessRule>> _businessRulesQueryTask = null;
        /// <summary>
        /// Business rules keyed by Code. When empty, they are rebuilt into a new dictionary from
        /// the database, the same way as user permissions.
        /// </summary>
        private static Dictionary<string, BusinessRule> _businessRulesByCode = new Dictionary<string, BusinessRule>();
        public static Dictionary<string, BusinessRule> BusinessRulesByCode
        {
            get
            {
                lock (_businessRulesByCode)
                {
                    if (_businessRulesByCode.Count == 0)
                    {
                        _businessRulesByCode = new Dictionary<string, BusinessRule>();
                        List<BusinessRule> businessRules = DbManager.RetrieveBusinessRules();
                        foreach (BusinessRule entry in businessRules)
                        {
                            _businessRulesByCode.Add(entry.Code, entry);
                        }
                        WriteDiagnosticMessage($"businessRulesByCode: {_businessRulesByCode.Count} entries");
                    }
                }
                return _businessRulesByCode;
            }
        }

        /// <summary>
        /// Pending location query. The refresh key is ItemLocation, named after the row type rather
        /// than the property.
        /// </summary>
        private static System.Threading.Tasks.Task<List<ItemLocation>> _locationsQueryTask = null;
        private static List<ItemLocation> _locations = new List<ItemLocation>();
        public static List<ItemLocation> Locations
        {
            get
            {
                lock (_locations)
                {
                    if (_locations.Count == 0)
                    {
                        _locations = DbManager.RetrieveLocations();
                        WriteDiagnosticMessage($"locations: {_locations.Count} entries");
                    }
                }
                return _locations;
            }
        }

        /// <summary>
        /// Pending vendor query, using the refresh key Vendor. This vendor list is a separate cache
        /// from the vendor assignees filled by the assignees query.
        /// </summary>
        private static System.Threading.Tasks.Task<List<Vendor>> _vendorsQueryTask = null;
        private static List<Vendor> _vendors = new List<Vendor>();
        public static List<Vendor> Vendors
        {
            get
            {
                lock (_vendors)
                {
                    if (_vendors.Count == 0)
                    {
                        _vendors = DbManager.RetrieveVendors();
                        WriteDiagnosticMessage($"vendors: {_vendors.Count} entries");
                    }
                }
                return _vendors;
            }
        }

        /// <summary>
        /// Pending equipment asset query, using the refresh key EquipmentAsset.
        /// </summary>
        private static System.Threading.Tasks.Task<List<EquipmentAsset>> _equipmentAssetsQueryTask = null;
        private static List<EquipmentAsset> _equipmentAssets = new List<EquipmentAsset>();
        public static List<EquipmentAsset> EquipmentAssets
        {
            get
            {
                lock (_equipmentAssets)
                {
                    if (_equipmentAssets.Count == 0)
                    {
                        _equipmentAssets = DbManager.RetrieveEquipmentAssets();
                        WriteDiagnosticMessage($"equipmentAssets: {_equipmentAssets.Count} entries");
                    }
                }
                return _equipmentAssets;
            }
        }

        /// <summary>
        /// Pending equipment rate query, using the refresh key Rate.
        /// </summary>
        private static System.Threading.Tasks.Task<List<Rate>> _equipmentRatesQueryTask = null;
        private static List<Rate> _equipmentRates = new List<Rate>();
        public static List<Rate> EquipmentRates
        {
            get
            {
                lock (_equipmentRates)
                {
                    if (_equipmentRates.Count == 0)
                    {
                        _equipmentRates = DbManager.RetrieveEquipmentRates();
                        WriteDiagnosticMessage($"equipmentRates: {_equipmentRates.Count} entries");
                    }
                }
                return _equipmentRates;
            }
        }

        /// <summary>
        /// One query serves seven caches: the three custom code lists, the custom field groups, and
        /// the three custom field dictionaries below. It starts only when CustomDataIsEnabled
        /// returns true and the WorkOrderCustomFieldsCodesAndGroups key is stale or forced.
        /// AwaitReadOnlyReferenceCalls then splits its dictionary result by key.
        /// </summary>
        private static System.Threading.Tasks.Task<Dictionary<string, object>> _workOrderCustomFieldsCodesAndGroupsQueryTask = null;
        /// <summary>
        /// Filled from the database on read. Emptied when the combined custom data query returns a
        /// workOrderCustomCodeActivities entry.
        /// </summary>
        private static List<WorkOrderCustomCodeActivity> _workOrderCustomCodeActivities = new List<WorkOrderCustomCodeActivity>();
        public static List<WorkOrderCustomCodeActivity> WorkOrderCustomCodeActivities
        {
            get
            {
                lock (_workOrderCustomCodeActivities)
                {
                    if (_workOrderCustomCodeActivities.Count == 0)
                    {
                        _workOrderCustomCodeActivities = DbManager.RetrieveWorkOrderCustomCodeActivities();
                        WriteDiagnosticMessage($"workOrderCustomCodeActivities: {_workOrderCustomCodeActivities.Count} entries");
                    }
                }
                return _workOrderCustomCodeActivities;
            }
        }

        /// <summary>
        /// Emptied when the combined custom data query returns a workOrderCustomCodeGlobals entry;
        /// otherwise loaded lazily like the other lists.
        /// </summary>
        private static List<WorkOrderCustomCodeGlobal> _workOrderCustomCodeGlobals = new List<WorkOrderCustomCodeGlobal>();
        public static List<WorkOrderCustomCodeGlobal> WorkOrderCustomCodeGlobals
        {
            get
            {
                lock (_workOrderCustomCodeGlobals)
                {
                    if (_workOrderCustomCodeGlobals.Count == 0)
                    {
                        _workOrderCustomCodeGlobals = DbManager.RetrieveWorkOrderCustomCodeGlobals();
                        WriteDiagnosticMessage($"workOrderCustomCodeGlobals: {_workOrderCustomCodeGlobals.Count} entries");
                    }
                }
                return _workOrderCustomCodeGlobals;
            }
        }

        /// <summary>
        /// Emptied when the combined custom data query returns a
        /// workOrderCustomCodeServicingDepartments entry.
        /// </summary>
        private static List<WorkOrderCustomCodeServicingDepartment> _workOrderCustomCodeServicingDepartments = new List<WorkOrderCustomCodeServicingDepartment>();
        public static List<WorkOrderCustomCodeServicingDepartment> WorkOrderCustomCodeServicingDepartments
        {
            get
            {
                lock (_workOrderCustomCodeServicingDepartments)
                {
                    if (_workOrderCustomCodeServicingDepartments.Count == 0)
                    {
                        _workOrderCustomCodeServicingDepartments = DbManager.RetrieveWorkOrderCustomCodeServicingDepartments();
                        WriteDiagnosticMessage($"workOrderCustomCodeServicingDepartments: {_workOrderCustomCodeServicingDepartments.Count} entries");
                    }
                }
                return _workOrderCustomCodeServicingDepartments;
            }
        }

        /// <summary>
        /// Emptied when the combined custom data query returns a workOrderCustomFieldGroups entry.
        /// </summary>
        private static List<WorkOrderCustomFieldGroup> _workOrderCustomFieldGroups = new List<WorkOrderCustomFieldGroup>();
        public static List<WorkOrderCustomFieldGroup> WorkOrderCustomFieldGroups
        {
            get
            {
                lock (_workOrderCustomFieldGroups)
                {
                    if (_workOrderCustomFieldGroups.Count == 0)
                    {
                        _workOrderCustomFieldGroups = DbManager.RetrieveWorkOrderCustomFieldGroups();
                        WriteDiagnosticMessage($"workOrderCustomFieldGroups: {_workOrderCustomFieldGroups.Count} entries");
                    }

                }
                return _workOrderCustomFieldGroups;
            }
        }

        /// <summary>
        /// Custom field activities keyed by PrimaryKey. Unlike the user permission and business
        /// rule caches, this getter adds rows into the existing dictionary rather than creating a
        /// new one. A repeated PrimaryKey makes Add throw.
        /// </summary>
        private static Dictionary<string, WorkOrderCustomFieldActivity> _workOrderCustomFieldActivitiesByPrimaryKey = new Dictionary<string, WorkOrderCustomFieldActivity>();
        public static Dictionary<string, WorkOrderCustomFieldActivity> WorkOrderCustomFieldActivitiesByPrimaryKey
        {
            get
            {
                lock (_workOrderCustomFieldActivitiesByPrimaryKey)
                {
                    if (_workOrderCustomFieldActivitiesByPrimaryKey.Count == 0)
                    {
                        List<WorkOrderCustomFieldActivity> workOrderCustomFieldActivities = DbManager.RetrieveWorkOrderCustomFieldActivities();
                        WriteDiagnosticMessage($"workOrderCustomFieldActivities: {workOrderCustomFieldActivities.Count} entries");
                        foreach (WorkOrderCustomFieldActivity entry in workOrderCustomFieldActivities)
                        {
                            _workOrderCustomFieldActivitiesByPrimaryKey.Add(entry.PrimaryKey, entry);
                        }
                    }
                }
                return _workOrderCustomFieldActivitiesByPrimaryKey;
            }
        }

        /// <summary>
        /// Custom field globals keyed by PrimaryKey, loaded into the existing dictionary in the
        /// same way.
        /// </summary>
        private static Dictionary<string, WorkOrderCustomFieldGlobal> _workOrderCustomFieldGlobalsByPrimaryKey = new Dictionary<string, WorkOrderCustomFieldGlobal>();
        public static Dictionary<string, WorkOrderCustomFieldGlobal> WorkOrderCustomFieldGlobalsByPrimaryKey
        {
            get
            {
                lock (_workOrderCustomFieldGlobalsByPrimaryKey)
                {
                    if (_workOrderCustomFieldGlobalsByPrimaryKey.Count == 0)
                    {
                        List<WorkOrderCustomFieldGlobal> workOrderCustomFieldGlobals = DbManager.RetrieveWorkOrderCustomFieldGlobals();
                        WriteDiagnosticMessage($"workOrderCustomFieldGlobals: {workOrderCustomFieldGlobals.Count} entries");
                        foreach (WorkOrderCustomFieldGlobal entry in workOrderCustomFieldGlobals)
                        {
                            _workOrderCustomFieldGlobalsByPrimaryKey.Add(entry.PrimaryKey, entry);
                        }
                    }
                }
                return _workOrderCustomFieldGlobalsByPrimaryKey;
            }
        }

        /// <summary>
        /// Custom field servicing departments keyed by PrimaryKey, loaded into the existing
        /// dictionary in the same way.
        /// </summary>
        private static Dictionary<string, WorkOrderCustomFieldServicingDepartment> _workOrderCustomFieldServicingDepartmentsByPrimaryKey = new Dictionary<string, WorkOrderCustomFieldServicingDepartment>();
        public static Dictionary<string, WorkOrderCustomFieldServicingDepartment> WorkOrderCustomFieldServicingDepartmentsByPrimaryKey
        {
            get
            {
                lock (_workOrderCustomFieldServicingDepartmentsByPrimaryKey)
                {
                    if (_workOrderCustomFieldServicingDepartmentsByPrimaryKey.Count == 0)
                    {
                        List<WorkOrderCustomFieldServicingDepartment> workOrderCustomFieldServicingDepartments = DbManager.RetrieveWorkOrderCustomFieldServicingDepartments();
                        WriteDiagnosticMessage($"workOrderCustomFieldServicingDepartments: {workOrderCustomFieldServicingDepartments.Count} entries");
                        foreach (WorkOrderCustomFieldServicingDepartment entry in workOrderCustomFieldServicingDepartments)
                        {
                            _workOrderCustomFieldServicingDepartmentsByPrimaryKey.Add(entry.PrimaryKey, entry);
                        }
                    }
                }
                return _workOrderCustomFieldServicingDepartmentsByPrimaryKey;
            }
        }

        /// <summary>
        /// One query fills both the resolution codes and their activity associations. It runs only
        /// when ResolutionCodesAreEnabled returns true and the ResolutionCodes key is stale or
        /// forced.
        /// </summary>
        private static System.Threading.Tasks.Task<Dictionary<string, object>> _workOrderResolutionCodeQueryTask = null;
        private static List<ResolutionCode> _resolutionCodes = new List<ResolutionCode>();
        public static List<ResolutionCode> ResolutionCodes
        {
            get
            {
                lock (_resolutionCodes)
                {
                    if (_resolutionCodes.Count == 0)
                    {
                        _resolutionCodes = DbManager.RetrieveResolutionCodes();
                        WriteDiagnosticMessage($"resolutionCodes: {_resolutionCodes.Count} entries");
                    }
                }
                return _resolutionCodes;
            }
        }

        /// <summary>
        /// Holds one row per activity and resolution code pair, produced by flattening the server's
        /// per-activity lists in AwaitReadOnlyReferenceCalls.
        /// </summary>
        private static List<ActivityResolutionCodeAssociation> _activityResolutionCodeAssociations = new List<ActivityResolutionCodeAssociation>();
        public static List<ActivityResolutionCodeAssociation> ActivityResolutionCodeAssociations
        {
            get
            {
                lock (_activityResolutionCodeAssociations)
                {
                    if (_activityResolutionCodeAssociations.Count == 0)
                    {
                        _activityResolutionCodeAssociations = DbManager.RetrieveActivityResolutionCodeAssociations();
                        WriteDiagnosticMessage($"activityResolutionCodeAssociations: {_activityResolutionCodeAssociations.Count} entries");
                    }
                }
                return _activityResolutionCodeAssociations;
            }
        }

        /// <summary>
        /// One query fills all assignee caches: employees and their department links, vendors,
        /// crews, custom assignees and UB tech assignees. It runs only when AssigneeSearchIsEnabled
        /// returns true and the WorkOrderAssignees key is stale or forced.
        /// </summary>
        private static System.Threading.Tasks.Task<Dictionary<string, object>> _workOrderAssigneesQueryTask = null;
        private static List<AssigneeEmployee> _employeeAssignees = new List<AssigneeEmployee>();
        public static List<AssigneeEmployee> EmployeeAssignees
        {
            get
            {
                lock (_employeeAssignees)
                {
                    if (_employeeAssignees.Count == 0)
                    {
                        _employeeAssignees = DbManager.RetrieveEmployeeAssignees();
                        WriteDiagnosticMessage($"employeeAssignees: {_employeeAssignees.Count} entries");
                    }
                }
                return _employeeAssignees;
            }
        }

        /// <summary>
        /// Holds one row per employee and department code, built from each employee's
        /// DepartmentCodes list.
        /// </summary>
        private static List<AssigneeEmployeeDepartmentAssociation> _employeeAssigneeDepartmentAssociations = new List<AssigneeEmployeeDepartmentAssociation>();
        public static List<AssigneeEmployeeDepartmentAssociation> EmployeeAssigneeDepartmentAssociations
        {
            get
            {
                lock (_employeeAssigneeDepartmentAssociations)
                {
                    if (_employeeAssigneeDepartmentAssociations.Count == 0)
                    {
                        _employeeAssigneeDepartmentAssociations = DbManager.RetrieveEmployeeAssigneeDepartmentAssociations();
                        WriteDiagnosticMessage($"employeeAssigneeDepartmentAssociations: {_employeeAssigneeDepartmentAssociations.Count} entries");
                    }
                }
                return _employeeAssigneeDepartmentAssociations;
            }
        }

        private static List<AssigneeCrew> _crewAssignees = new List<AssigneeCrew>();
        public static List<AssigneeCrew> CrewAssignees
        {
            get
            {
                lock (_crewAssignees)
                {
                    if (_crewAssignees.Count == 0)
                    {
                        _crewAssignees = DbManager.RetrieveCrewAssignees();
                        WriteDiagnosticMessage($"crewAssignees: {_crewAssignees.Count} entries");
                    }
                }
                return _crewAssignees;
            }
        }

        private static List<AssigneeVendor> _vendorAssignees = new List<AssigneeVendor>();
        public static List<AssigneeVendor> VendorAssignees
        {
            get
            {
                lock (_vendorAssignees)
                {
                    if (_vendorAssignees.Count == 0)
                    {
                        _vendorAssignees = DbManager.RetrieveVendorAssignees();
                        WriteDiagnosticMessage($"vendorAssignees: {_vendorAssignees.Count} entries");
                    }
                }
                return _vendorAssignees;
            }
        }

        private static List<AssigneeCustom> _customAssignees = new List<AssigneeCustom>();
        public static List<AssigneeCustom> CustomAssignees
        {
            get
            {
                lock (_customAssignees)
                {
                    if (_customAssignees.Count == 0)
                    {
                        _customAssignees = DbManager.RetrieveCustomAssignees();
                        WriteDiagnosticMessage($"customAssignees: {_customAssignees.Count} entries");
                    }
                }
                return _customAssignees;
            }
        }

        private static List<AssigneeUBTech> _ubTechAssignees = new List<AssigneeUBTech>();
        public static List<AssigneeUBTech> UBTechAssignees
        {
            get
            {
                lock (_ubTechAssignees)
                {
                    if (_ubTechAssignees.Count == 0)
                    {
                        _ubTechAssignees = DbManager.RetrieveUBTechAssignees();
                        WriteDiagnosticMessage($"ubTechAssignees: {_ubTechAssignees.Count} entries");
                    }
                }
                return _ubTechAssignees;
            }
        }

        /// <summary>
        /// The settings query is started by RefreshWorkOrderSettings and consumed by
        /// AwaitRefreshWorkOrderSettings. Both the full refresh and direct callers go through that
        /// pair.
        /// </summary>
        private static System.Threading.Tasks.Task<WorkOrderSettings> _workOrderSettingsQueryTask = null;
        private static WorkOrderSettings _workOrderSettings = new WorkOrderSettings();
        /// <summary>
        /// A single object rather than a list, so the not-loaded test is Id &lt;= 0 instead of an
        /// empty count, and no row count is logged.
        /// </summary>
        public static WorkOrderSettings WorkOrderSettings
        {
            get
            {
                lock (_workOrderSettings)
                {
                    if (_workOrderSettings.Id <= 0)
                    {
                        _workOrderSettings = DbManager.RetrieveWorkOrderSettings();
                    }
                }
                return _workOrderSettings;
            }
        }

        /// <summary>
        /// The meter query is started only through RefreshUBAvailableMeters, which returns before
        /// starting anything when UB is disabled.
        /// </summary>
        private static System.Threading.Tasks.Task<List<UBAvailableMeter>> _UBAvailableMeterQueryTask = null;
        private static List<UBAvailableMeter> _UBAvailableMeters = new List<UBAvailableMeter>();
        public static List<UBAvailableMeter> UBAvailableMeters
        {
            get
            {
                lock (_UBAvailableMeters)
                {
                    if (_UBAvailableMeters.Count == 0)
                    {
                        _UBAvailableMeters = DbManager.RetrieveUBAvailableMeters();
                        WriteDiagnosticMessage($"UBAvailableMeters: {_UBAvailableMeters.Count} entries");
                    }
                }
                return _UBAvailableMeters;
            }
        }

        /// <summary>
        /// The UB lookup queries from here down are started only when IsUBEnabled returns true and
        /// each table's own key is stale or a refresh is forced.
        /// </summary>
        private static System.Threading.Tasks.Task<List<UBMeterReason>> _UBMeterReasonsQueryTask = null;
        private static List<UBMeterReason> _UBMeterReasons = new List<UBMeterReason>();
        public static List<UBMeterReason> UBMeterReasons
        {
            get
            {
                lock (_UBMeterReasons)
                {
                    if (_UBMeterReasons.Count == 0)
                    {
                        _UBMeterReasons = DbManager.RetrieveUBMeterReasons();
                        WriteDiagnosticMessage($"UBMeterReasons: {_UBMeterReasons.Count} entries");
                    }
                }
                return _UBMeterReasons;
            }
        }

        private static System.Threading.Tasks.Task<List<UBMeterReadCode>> _UBMeterReadCodesQueryTask = null;
        private static List<UBMeterReadCode> _UBMeterReadCodes = new List<UBMeterReadCode>();
        public static List<UBMeterReadCode> UBMeterReadCodes
        {
            get
            {
                lock (_UBMeterReadCodes)
                {
                    if (_UBMeterReadCodes.Count == 0)
                    {
                        _UBMeterReadCodes = DbManager.RetrieveUBMeterReadCodes();
                        WriteDiagnosticMessage($"UBMeterReadCodes: {_UBMeterReadCodes.Count} entries");
                    }
                }
                return _UBMeterReadCodes;
            }
        }

        private static System.Threading.Tasks.Task<List<UBMeterStatus>> _UBMeterStatusesQueryTask = null;
        private static List<UBMeterStatus> _UBMeterStatuses = new List<UBMeterStatus>();
        public static List<UBMeterStatus> UBMeterStatuses
        {
            get
            {
                lock (_UBMeterStatuses)
                {
                    if (_UBMeterStatuses.Count == 0)
                    {
                        _UBMeterStatuses = DbManager.RetrieveUBMeterStatuses();
                        WriteDiagnosticMessage($"UBMeterStatuses: {_UBMeterStatuses.Count} entries");
                    }
                }
                return _UBMeterStatuses;
            }
        }

        private static System.Threading.Tasks.Task<List<UBServiceMeterStatus>> _UBServiceMeterStatusesQueryTask = null;
        private static List<UBServiceMeterStatus> _UBServiceMeterStatuses = new List<UBServiceMeterStatus>();
        public static List<UBServiceMeterStatus> UBServiceMeterStatuses
        {
            get
            {
                lock (_UBServiceMeterStatuses)
                {
                    if (_UBServiceMeterStatuses.Count == 0)
                    {
                        _UBServiceMeterStatuses = DbManager.RetrieveUBServiceMeterStatuses();
                        WriteDiagnosticMessage($"UBServiceMeterStatuses: {_UBServiceMeterStatuses.Count} entries");
                    }
                }
                return _UBServiceMeterStatuses;
            }
        }

        private static System.Threading.Tasks.Task<List<UBWorkOrderReason>> _UBWorkOrderReasonsQueryTask = null;
        private static List<UBWorkOrderReason> _UBWorkOrderReasons = new List<UBWorkOrderReason>();
        public static List<UBWorkOrderReason> UBWorkOrderReasons
        {
            get
            {
                lock (_UBWorkOrderReasons)
                {
                    if (_UBWorkOrderReasons.Count == 0)
                    {
                        _UBWorkOrderReasons = DbManager.RetrieveUBWorkOrderReasons();
                        WriteDiagnosticMessage($"UBWorkOrderReasons: {_UBWorkOrderReasons.Count} entries");
                    }
                }
                return _UBWorkOrderReasons;
            }
        }
        /// <summary>
        /// Records a successful refresh for one table, both in memory and in the database. An
        /// existing entry is updated rather than replaced, so the object in the dictionary and the
        /// one written by InsertOrReplaceWithoutChildren are the same instance. Callers run this
        /// only after the table's rows were saved, so a failed save leaves the table stale for the
        /// next check.
        /// </summary>
        private static void UpdateCacheRefreshInfo(string tableName, DateTime refreshDateTime)
        {
            CacheRefreshInfo cacheRefreshInfo = null;
            if (_cacheRefreshInfosByTableName.ContainsKey(tableName))
            {
                cacheRefreshInfo = _cacheRefreshInfosByTableName[tableName];
            }
            else
            {
                cacheRefreshInfo = new CacheRefreshInfo() { TableName = tableName };
                _cacheRefreshInfosByTableName.Add(tableName, cacheRefreshInfo);
            }
            cacheRefreshInfo.LastRefreshDateTime = refreshDateTime;
            DbManager.InsertOrReplaceWithoutChildren(cacheRefreshInfo);
        }
        /// <summary>
        /// A table is stale when it has no refresh time yet or its last refresh is at least
        /// CachedReadOnlyReferenceDataRefreshTimeSpan old.
        /// </summary>
        private static bool IsCacheStale(string tableName)
        {
            CacheRefreshInfo cacheRefreshInfo = null;
            if (!_cacheRefreshInfosByTableName.TryGetValue(tableName, out cacheRefreshInfo))
            {
                // A table with no recorded entry counts as stale. This includes every table right
                // after the dictionary is rebuilt from an empty database.
                return true;
            }
            // Both times come from DateTime.Now. Example: with LastRefreshDateTime at 09:15, a
            // check at 09:44 gives 29 minutes, so the table is not stale. At 09:45 the difference
            // equals 30 minutes and the table is stale.
            return DateTime.Now - cacheRefreshInfo.LastRefreshDateTime >= CachedReadOnlyReferenceDataRefreshTimeSpan;
        }
        /// <summary>
        /// Prefixes every message with the class name, so the diagnostic log shows which part of
        /// the app wrote it.
        /// </summary>
        private static void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(DataCache)}: {message}");
        }

        /// <summary>
        /// Starts, and optionally saves, a refresh of the available UB meters. Returns false only
        /// when UB is disabled; otherwise it returns true, even if starting the query threw. With
        /// doWaitForCompletion false, someone must later call AwaitRefreshUBAvailableMeters or the
        /// result is never saved; the full refresh does this inside AwaitReadOnlyReferenceCalls.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> RefreshUBAvailableMeters(bool doRefreshAllLock, bool doForceRefresh, bool doWaitForCompletion)
        {
            WriteDiagnosticMessage($"RefreshUBAvailableMeters(): Enter");
            bool isUBEnabled = await FieldSheetApp.IsUBEnabled();
            if (!isUBEnabled)
            {
                return false;
            }

            if (doRefreshAllLock)
            {
                // Taken before the try, so the finally releases only a semaphore this call
                // actually acquired. The early return for disabled UB happens before acquiring it,
                // so no release is needed there.
                await _readOnlyReferenceDataBeingRefreshed.WaitAsync();
            }
            try
            {

                // Runs only when forced or stale. A table still within its thirty minutes is left
                // alone, and the method still returns true.
                if (doForceRefresh || IsCacheStale("UBAvailableMeter"))
                {
                    WriteDiagnosticMessage($"RefreshUBAvailableMeters(): calling WorkOrderProvider.GetUBAvailableMeters()");
                    // A task still stored from an earlier call is replaced here, so only the
                    // newest query's result gets saved.
                    _UBAvailableMeterQueryTask = System.Threading.Tasks.Task<List<UBAvailableMeter>>.Run(() => { return WorkOrderProvider.GetUBAvailableMeters(false); });//UB response is never paginated so don't include in the metadata //note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"RefreshUBAvailableMeters(): error during refresh: Exception: {e1.ToString()}");
                //fall through and handle any cached queries that actually completed
            }
            finally
            {
                if (doRefreshAllLock)
                {
                    WriteDiagnosticMessage($"RefreshUBAvailableMeters(): releasing lock");
                    _readOnlyReferenceDataBeingRefreshed.Release();
                }
            }

            // The wait-and-save runs on the current thread and blocks on the query. Its bool
            // result is not used, so this method returns true even when the save failed.
            if (doWaitForCompletion)
            {
                WriteDiagnosticMessage($"RefreshUBAvailableMeters(): calling AwaitRefreshUBAvailableMeters()");
                AwaitRefreshUBAvailableMeters();
                WriteDiagnosticMessage($"RefreshUBAvailableMeters(): call to AwaitRefreshUBAvailableMeters() complete");
            }

            WriteDiagnosticMessage($"RefreshUBAvailableMeters(): Leaving");

            return true;
        }

        /// <summary>
        /// Second phase for the UB meters: blocks until the stored query finishes, saves the rows,
        /// empties the in-memory list and records the refresh time. Returns true when nothing was
        /// pending or the save succeeded, and false when any step threw. A query failure reaches
        /// here from Wait as an AggregateException.
        /// </summary>
        public static bool AwaitRefreshUBAvailableMeters()
        {
            WriteDiagnosticMessage($"AwaitRefreshUBAvailableMeters(): Enter");

            try
            {

                // This only saves when RefreshUBAvailableMeters queued a query. The field is
                // cleared after the save, so a later call does not save the same result again.
                if (_UBAvailableMeterQueryTask != null)
                {
                    WriteDiagnosticMessage($"AwaitRefreshUBAvailableMeters(): waiting for task");
                    _UBAvailableMeterQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitRefreshUBAvailableMeters(): task done. Deleting old and storing new meters in database");
                    // The order is: save, then empty the cache, then record the time. Emptying the
                    // cache before the save would let a reader reload the old rows. Recording the
                    // time first would mark the table fresh even if the save threw.
                    DbManager.SaveUBAvailableMeters(_UBAvailableMeterQueryTask.Result);
                    // If the save throws, this line is skipped and the completed task stays
                    // stored, so the next call retries the same save.
                    _UBAvailableMeterQueryTask = null;
                    lock (_UBAvailableMeters)//clear cache which was populated with null metadata so will read from db now that we have current metadata
                    {
                        WriteDiagnosticMessage($"AwaitRefreshUBAvailableMeters(): clearing meters in cache");
                        _UBAvailableMeters.Clear();
                    }
                    WriteDiagnosticMessage($"AwaitRefreshUBAvailableMeters(): updating cache refreshInfo");
                    UpdateCacheRefreshInfo("UBAvailableMeter", DateTime.Now);
                }
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"AwaitRefreshUBAvailableMeters(): error during refresh: Exception: {e1.ToString()}");
                return false;
            }

            WriteDiagnosticMessage($"AwaitRefreshUBAvailableMeters(): Leaving");

            return true;
        }

        /// <summary>
        /// Same two-phase shape as RefreshUBAvailableMeters, but without the UB check, so it always
        /// returns true. The full refresh calls it with doRefreshAllLock false, because it already
        /// holds the semaphore. It also passes doWaitForCompletion true, so the settings are saved
        /// before any other table's query is awaited.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> RefreshWorkOrderSettings(bool doRefreshAllLock, bool doForceRefresh, bool doWaitForCompletion)
        {
            WriteDiagnosticMessage($"RefreshWorkOrderSettings(): Enter");

            if (doRefreshAllLock)
            {
                await _readOnlyReferenceDataBeingRefreshed.WaitAsync();
            }
            try
            {

                // Uses the refresh key WorkOrderSettings, which AwaitRefreshWorkOrderSettings
                // records after a save.
                if (doForceRefresh || IsCacheStale("WorkOrderSettings"))
                {
                    WriteDiagnosticMessage($"RefreshWorkOrderSettings(): calling WorkOrderProvider.GetWorkOrderSettings()");
                    // Stored for AwaitRefreshWorkOrderSettings. A task still stored from an
                    // earlier call is replaced, so only the newest result is saved.
                    _workOrderSettingsQueryTask = System.Threading.Tasks.Task<WorkOrderSettings>.Run(() => { return WorkOrderProvider.GetWorkOrderSettings(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"RefreshWorkOrderSettings(): error during refresh: Exception: {e1.ToString()}");
                //fall through and handle any cached queries that actually completed
            }
            finally
            {
                if (doRefreshAllLock)
                {
                    WriteDiagnosticMessage($"RefreshWorkOrderSettings(): releasing lock");
                    _readOnlyReferenceDataBeingRefreshed.Release();
                }
            }

            if (doWaitForCompletion)
            {
                WriteDiagnosticMessage($"RefreshWorkOrderSettings(): calling AwaitRefreshWorkOrderSettings()");
                AwaitRefreshWorkOrderSettings();
                WriteDiagnosticMessage($"RefreshWorkOrderSettings(): call to AwaitRefreshWorkOrderSettings() complete");
            }

            WriteDiagnosticMessage($"RefreshWorkOrderSettings(): Leaving");

            return true;
        }

        /// <summary>
        /// Waits on the stored settings query, saves the result, resets the in-memory settings and
        /// records the refresh time. Returns false only when something other than the tolerated
        /// unsupported-action case throws. With no pending task it does nothing and returns true.
        /// </summary>
        public static bool AwaitRefreshWorkOrderSettings()
        {
            WriteDiagnosticMessage($"AwaitRefreshWorkOrderSettings(): Enter");

            try
            {

                if (_workOrderSettingsQueryTask != null)
                {
                    WriteDiagnosticMessage($"AwaitRefreshWorkOrderSettings(): waiting for task");
                    try
                    {
                        // Wait wraps any failure in an AggregateException, which is why the catch
                        // below inspects InnerException rather than the caught exception itself.
                        _workOrderSettingsQueryTask.Wait();
                        WriteDiagnosticMessage($"AwaitRefreshWorkOrderSettings(): task done. Deleting old and storing new work order settings in database");
                        DbManager.SaveWorkOrderSettings(_workOrderSettingsQueryTask.Result);
                    }
                    catch (Exception e1)
                    {
                        // Matched with 'is', so subclasses of ActionNotSupportedException are
                        // tolerated too. In that case nothing is saved, but the code below still
                        // resets the cache and records a refresh time. The database keeps its
                        // previous settings, and the server is not asked again for thirty minutes.
                        if (e1.InnerException != null && e1.InnerException is ActionNotSupportedException)
                        {
                            //this means that the settings couldn't be retrieved from the server.
                            //I don't like doing it via exceptions but the easy way to check for this is via exception.
                            //Would prefer to use some sort of error/status code.
                            //It's possible that this method would need to be more complicated and might need HTTP codes or similar,
                            //but for now it's sufficient.
                        }
                        else
                        {
                            // Any other failure goes to the outer catch, which returns false and
                            // leaves both the task and the refresh time unchanged.
                            throw e1;
                        }
                    }

                    _workOrderSettingsQueryTask = null;

                    lock (_workOrderSettings)//either way (cache empty or we just updated it) reset in-memory cache
                    {
                        WriteDiagnosticMessage($"AwaitRefreshWorkOrderSettings(): clearing work order settings in cache");
                        _workOrderSettings = new WorkOrderSettings();
                    }
                    WriteDiagnosticMessage($"AwaitRefreshWorkOrderSettings(): updating cache refreshInfo");
                    UpdateCacheRefreshInfo("WorkOrderSettings", DateTime.Now);
                }
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"AwaitRefreshWorkOrderSettings(): error during refresh: Exception: {e1.ToString()}");
                return false;
            }

            WriteDiagnosticMessage($"AwaitRefreshWorkOrderSettings(): Leaving");

            return true;
        }



        //gets all the tables where constant refreshing is not needed
        //not nearly as easy/clean as it should be since c# doesn't really support e.g. list/array of dynamic queries or other good way to generalize such calls
        public static async System.Threading.Tasks.Task<bool> RefreshLocalReadOnlyReferenceDataIfStale(bool forceRefresh = false)
        {
            WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): Starting");

            WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): acquiring lock");
            // Acquired before the try, so every path out of the try, including the early return
            // false, releases it exactly once in the finally.
            await _readOnlyReferenceDataBeingRefreshed.WaitAsync();

            try
            {
                // On older servers, IsConnectionOK can attempt an automatic login. This check may
                // therefore involve a server round trip while the lock is held.
                bool isConnectionOK = await IsConnectionOK();
                if (!isConnectionOK)
                {
                    WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): Connection not usable");
                    return false;
                }

                // Refresh times come from the database on every run, so staleness is judged from
                // persisted values and holds across app restarts. Entries written in memory since
                // the last run are replaced by their stored copies.
                _cacheRefreshInfosByTableName = new Dictionary<string, CacheRefreshInfo>();
                List<CacheRefreshInfo> cacheRefreshInfos = DbManager.RetrieveAllRefreshInfos();
                foreach (CacheRefreshInfo entry in cacheRefreshInfos)
                {
                    // Add throws ArgumentException on a repeated TableName. The general catch
                    // below logs it, and no queries after that point are started.
                    _cacheRefreshInfosByTableName.Add(entry.TableName, entry);
                }

                //now, anything to refresh?
                WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): Checking each table for staleness");

                // Each stale table gets its own task. All of them run at the same time on the
                // thread pool while this method continues to the next check.
                if (forceRefresh || IsCacheStale("Department"))
                {
                    _departmentQueryTask = System.Threading.Tasks.Task<List<Department>>.Run(() => { return WorkOrderProvider.GetDepartments(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }

                // Not guarded by a staleness check, so user permissions are fetched and saved on
                // every run.
                _userPermissionsQueryTask = System.Threading.Tasks.Task<List<UserPermission>>.Run(() => { return WorkOrderProvider.GetUserPermissions(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred

                if (forceRefresh || IsCacheStale("Activity"))
                {
                    _activitiesQueryTask = System.Threading.Tasks.Task<List<Activity>>.Run(() => { return WorkOrderProvider.GetActivities(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
                if (forceRefresh || IsCacheStale("ActivityRequestingDepartment"))
                {
                    _activityRequestingDepartmentQueryTask = System.Threading.Tasks.Task<List<ActivityRequestingDepartment>>.Run(() => { return WorkOrderProvider.GetWorkOrderActivitiesRequestingDepartments(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
                if (forceRefresh || IsCacheStale("BusinessRule"))
                {
                    _businessRulesQueryTask = System.Threading.Tasks.Task<List<BusinessRule>>.Run(() => { return WorkOrderProvider.GetBusinessRules(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
                if (forceRefresh || IsCacheStale("ItemLocation"))
                {
                    _locationsQueryTask = System.Threading.Tasks.Task<List<ItemLocation>>.Run(() => { return WorkOrderProvider.GetLocations(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
                if (forceRefresh || IsCacheStale("Vendor"))
                {
                    _vendorsQueryTask = System.Threading.Tasks.Task<List<Vendor>>.Run(() => { return WorkOrderProvider.GetVendors(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
                if (forceRefresh || IsCacheStale("EquipmentAsset"))
                {
                    _equipmentAssetsQueryTask = System.Threading.Tasks.Task<List<EquipmentAsset>>.Run(() => { return WorkOrderProvider.GetEquipmentAssets(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
                if (forceRefresh || IsCacheStale("Rate"))
                {
                    _equipmentRatesQueryTask = System.Threading.Tasks.Task<List<Rate>>.Run(() => { return WorkOrderProvider.GetEquipmentRates(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                }
                if (forceRefresh || IsCacheStale("WorkOrderCustomFieldsCodesAndGroups"))
                {
                    // When custom data is disabled, no query starts and no refresh time is
                    // recorded. The key stays stale, so the feature check runs again on every
                    // refresh. The resolution code and assignee blocks below behave the same way.
                    if (CustomDataUtilities.CustomDataIsEnabled())
                    {
                        _workOrderCustomFieldsCodesAndGroupsQueryTask = System.Threading.Tasks.Task<Dictionary<string, object>>.Run(() => { return WorkOrderProvider.GetWorkOrderCustomFieldsCodesAndGroups(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                    }
                }
                if (forceRefresh || IsCacheStale("ResolutionCodes"))
                {
                    if (ResolutionCodeUtilities.ResolutionCodesAreEnabled())
                    {
                        _workOrderResolutionCodeQueryTask = System.Threading.Tasks.Task<Dictionary<string, object>>.Run(() => { return WorkOrderProvider.GetWorkOrderResolutionCodes(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred
                    }
                }
                if (forceRefresh || IsCacheStale("WorkOrderAssignees"))
                {
                    if (AssigneeSearchUtilities.AssigneeSearchIsEnabled())
                    {
                        _workOrderAssigneesQueryTask = System.Threading.Tasks.Task<Dictionary<string, object>>.Run(() => { return WorkOrderProvider.GetAllAvailableWorkOrderAssignees(); });
                    }
                }
                // Runs inside the lock with doRefreshAllLock false, because this method already
                // holds the semaphore. It passes doWaitForCompletion true, so the settings query
                // is awaited and saved here before the UB checks. The later settings step in
                // AwaitReadOnlyReferenceCalls then normally finds no pending task.
                await RefreshWorkOrderSettings(false, forceRefresh, true);

                //UB
                if (await FieldSheetApp.IsUBEnabled())
                {
                    // Started but not awaited. AwaitReadOnlyReferenceCalls saves the result later
                    // through AwaitRefreshUBAvailableMeters.
                    await RefreshUBAvailableMeters(false, forceRefresh, false);
                    if (forceRefresh || IsCacheStale("UBMeterReason"))
                    {
                        _UBMeterReasonsQueryTask = System.Threading.Tasks.Task<List<UBMeterReason>>.Run(() => { return WorkOrderProvider.GetUBMeterReasons(false); });//UB response is never paginated so don't include in the metadata
                    }

                    if (forceRefresh || IsCacheStale("UBMeterReadCode"))
                    {
                        _UBMeterReadCodesQueryTask = System.Threading.Tasks.Task<List<UBMeterReadCode>>.Run(() => { return WorkOrderProvider.GetUBMeterReadCodes(false); });//UB response is never paginated so don't include in the metadata
                    }

                    if (forceRefresh || IsCacheStale("UBMeterStatus"))
                    {
                        _UBMeterStatusesQueryTask = System.Threading.Tasks.Task<List<UBMeterStatus>>.Run(() => { return WorkOrderProvider.GetUBMeterStatuses(false); });//UB response is never paginated so don't include in the metadata
                    }

                    if (forceRefresh || IsCacheStale("UBServiceMeterStatus"))
                    {
                        _UBServiceMeterStatusesQueryTask = System.Threading.Tasks.Task<List<UBServiceMeterStatus>>.Run(() => { return WorkOrderProvider.GetUBServiceMeterStatuses(false); });//UB response is never paginated so don't include in the metadata
                    }

                    if (forceRefresh || IsCacheStale("UBWorkOrderReason"))
                    {
                        _UBWorkOrderReasonsQueryTask = System.Threading.Tasks.Task<List<UBWorkOrderReason>>.Run(() => { return WorkOrderProvider.GetUBWorkOrderReasons(false); });//UB response is never paginated so don't include in the metadata
                    }
                }
            }
            catch (NoNetworkException)
            {
                //fall through and handle any cached queries that actually completed
                WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): network went down during refresh");
            }
            catch (Exception e1)
            {
                // Any other failure is only logged. Tasks started before it are still awaited and
                // saved in the second phase, so a partial refresh keeps what it got.
                WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): error during refresh: Exception: {e1.ToString()}");
                //fall through and handle any cached queries that actually completed
            }
            finally
            {
                WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): releasing lock");
                _readOnlyReferenceDataBeingRefreshed.Release();
            }

            WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): calling AwaitReadOnlyReferenceCalls()");
            // The wait-and-save phase runs after the lock is released and is not awaited, so this
            // method returns while saving continues. The outcome is reported only through
            // LastReadOnlyReferenceCallErrorMessage and the diagnostic log.
            System.Threading.Tasks.Task<bool> refreshTask = System.Threading.Tasks.Task.Run(() => { return AwaitReadOnlyReferenceCalls(); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred

            WriteDiagnosticMessage($"RefreshLocalReadOnlyReferenceDataIfStale(): Ending");

            return true;
        }

        /// <summary>
        /// Set by AwaitReadOnlyReferenceCalls. After a clean run it holds the empty string;
        /// otherwise it holds the quoted step name followed by the failure. Example: a failure
        /// while saving vendors yields a message starting with Vendors in quotes.
        /// </summary>
        public static string LastReadOnlyReferenceCallErrorMessage { get; set; }

        ///<summary>
        ///Used to be on separate threads but now is usually called on one serial thread
        ///</summary>
        public static System.Threading.Tasks.Task<bool> AwaitReadOnlyReferenceCalls()
        {
            WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): Starting");

            LastReadOnlyReferenceCallErrorMessage = "";
            // Names the step in progress, so an error message says which table failed.
            string callCategory = "";

            try
            {

                //await all the tasks
                if (_departmentQueryTask != null)
                {
                    callCategory = "Departments";
                    // A failed query makes Wait throw an AggregateException, which the general
                    // catch at the end handles. This field then stays set.
                    _departmentQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished departments web service retrieval");
                    // Saved before the cache is emptied and the time is recorded. Every table in
                    // this method uses the same order.
                    DbManager.SaveDepartments(_departmentQueryTask.Result);
                    _departmentQueryTask = null;
                    lock (_departments)//reset in-memory cache
                    {
                        _departments.Clear();
                    }
                    UpdateCacheRefreshInfo("Department", DateTime.Now);
                }

                if (_userPermissionsQueryTask != null)
                {
                    callCategory = "User Permissions";
                    _userPermissionsQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished userPermissions web service retrieval");

                    // Unlike departments, this field is cleared before the save, so a failing save
                    // leaves no pending task for the next call.
                    List<UserPermission> userPermissions = _userPermissionsQueryTask.Result;
                    _userPermissionsQueryTask = null;
                    DbManager.SaveUserPermissions(userPermissions);
                    lock (_userPermissionsByCode)//reset in-memory cache
                    {
                        _userPermissionsByCode.Clear();
                    }
                    UpdateCacheRefreshInfo("UserPermission", DateTime.Now);
                }

                // Activities use the refresh key Activity and the same wait, save, clear and
                // record steps as departments.
                if (_activitiesQueryTask != null)
                {
                    callCategory = "Activities";
                    _activitiesQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished activities web service retrieval");
                    DbManager.SaveActivities(_activitiesQueryTask.Result);
                    _activitiesQueryTask = null;
                    lock (_activities)//reset in-memory cache
                    {
                        _activities.Clear();
                    }
                    UpdateCacheRefreshInfo("Activity", DateTime.Now);
                }

                if (_activityRequestingDepartmentQueryTask != null)
                {
                    callCategory = "ActivityRequestingDepartments";
                    // This table has its own try, so one kind of server failure can be skipped
                    // without stopping the tables after it.
                    try
                    {
                        _activityRequestingDepartmentQueryTask.Wait();
                        WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished activities web service retrieval");
                        DbManager.SaveActivityRequestingDepartments(_activityRequestingDepartmentQueryTask.Result);
                        _activityRequestingDepartmentQueryTask = null;
                        lock (_activityRequestingDepartments)//reset in-memory cache
                        {
                            _activityRequestingDepartments.Clear();
                        }
                        UpdateCacheRefreshInfo("ActivityRequestingDepartment", DateTime.Now);
                    }
                    catch (System.Exception e1)
                    {
                        // Compared by exact type here, whereas the settings path uses 'is'. When
                        // the error is tolerated, the task field stays set and no refresh time is
                        // recorded. The next call of this method waits on the same finished task
                        // and logs the same message. The next full refresh sees the table as stale
                        // and starts a new query.
                        if (e1.InnerException != null && e1.InnerException.GetType() == typeof(ActionNotSupportedException))
                        {
                            WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): Action not supported exception trying to call workOrderActivityRequestingDepartment service.");
                        }
                        else
                        {
                            // Any other failure goes to the general catch and stops the remaining
                            // tables.
                            throw e1;
                        }
                    }
                }

                // Business rules, like user permissions, clear the field before the save.
                if (_businessRulesQueryTask != null)
                {
                    callCategory = "Business Rules";
                    _businessRulesQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished businessRules web service retrieval");

                    List<BusinessRule> businessRules = _businessRulesQueryTask.Result;
                    _businessRulesQueryTask = null;
                    DbManager.SaveBusinessRules(businessRules);
                    lock (_businessRulesByCode)//reset in-memory cache
                    {
                        _businessRulesByCode.Clear();
                    }
                    UpdateCacheRefreshInfo("BusinessRule", DateTime.Now);
                }

                // Locations are recorded under ItemLocation, the same key the staleness check
                // uses.
                if (_locationsQueryTask != null)
                {
                    callCategory = "Locations";
                    _locationsQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished locations web service retrieval");
                    DbManager.SaveLocations(_locationsQueryTask.Result);
                    _locationsQueryTask = null;
                    lock (_locations)//reset in-memory cache
                    {
                        _locations.Clear();
                    }
                    UpdateCacheRefreshInfo("ItemLocation", DateTime.Now);
                }

                // Vendors follow the department pattern under the key Vendor.
                if (_vendorsQueryTask != null)
                {
                    callCategory = "Vendors";
                    _vendorsQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished vendors web service retrieval");
                    DbManager.SaveVendors(_vendorsQueryTask.Result);
                    _vendorsQueryTask = null;
                    lock (_vendors)//reset in-memory cache
                    {
                        _vendors.Clear();
                    }
                    UpdateCacheRefreshInfo("Vendor", DateTime.Now);
                }

                // Equipment assets follow the department pattern under the key EquipmentAsset.
                if (_equipmentAssetsQueryTask != null)
                {
                    callCategory = "Equipment Assets";
                    _equipmentAssetsQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished equipmentAssets web service retrieval");
                    DbManager.SaveEquipmentAssets(_equipmentAssetsQueryTask.Result);
                    _equipmentAssetsQueryTask = null;
                    lock (_equipmentAssets)//reset in-memory cache
                    {
                        _equipmentAssets.Clear();
                    }
                    UpdateCacheRefreshInfo("EquipmentAsset", DateTime.Now);
                }

                // Equipment rates follow the department pattern under the key Rate.
                if (_equipmentRatesQueryTask != null)
                {
                    callCategory = "Equipment Rates";
                    _equipmentRatesQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished equipmentRates web service retrieval");
                    DbManager.SaveEquipmentRates(_equipmentRatesQueryTask.Result);
                    _equipmentRatesQueryTask = null;
                    lock (_equipmentRates)//reset in-memory cache
                    {
                        _equipmentRates.Clear();
                    }
                    UpdateCacheRefreshInfo("Rate", DateTime.Now);
                }

                // Custom fields, codes and groups arrive as one dictionary whose values are typed
                // as object, so each case casts its entry to the expected DTO array.
                if (_workOrderCustomFieldsCodesAndGroupsQueryTask != null)
                {
                    callCategory = "Custom Fields and Codes";
                    _workOrderCustomFieldsCodesAndGroupsQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished workOrderCustomFieldCodesAndGroups web service retrieval");
                    // A null result skips the whole block, including clearing the field and
                    // recording the time. The completed task is therefore examined again on the
                    // next call.
                    if (_workOrderCustomFieldsCodesAndGroupsQueryTask.Result != null)
                    {
                        // Each key the server returns refreshes its own cache. A missing key
                        // leaves that cache and its table as they were, and an unrecognized key is
                        // ignored. The cast to the DTO array type throws InvalidCastException if
                        // the server sends another type.
                        foreach (string key in _workOrderCustomFieldsCodesAndGroupsQueryTask.Result.Keys)
                        {
                            switch (key)
                            {
                                case "workOrderCustomFieldGroups":
                                    WorkOrderCustomFieldGroupDTO[] workOrderCustomFieldGroupEntries = (WorkOrderCustomFieldGroupDTO[])_workOrderCustomFieldsCodesAndGroupsQueryTask.Result["workOrderCustomFieldGroups"];
                                    List<WorkOrderCustomFieldGroup> workOrderCustomFieldGroups = new List<WorkOrderCustomFieldGroup>();
                                    foreach (WorkOrderCustomFieldGroupDTO entry in workOrderCustomFieldGroupEntries)
                                    {
                                        // Each server DTO is converted into the local model
                                        // through that model's constructor before saving.
                                        workOrderCustomFieldGroups.Add(new WorkOrderCustomFieldGroup(entry));
                                    }
                                    DbManager.SaveWorkOrderCustomFieldGroups(workOrderCustomFieldGroups);
                                    lock (_workOrderCustomFieldGroups)//reset in-memory cache
                                    {
                                        _workOrderCustomFieldGroups.Clear();
                                    }
                                    break;
                                case "workOrderCustomCodeActivities":
                                    WorkOrderCustomCodeActivityDTO[] workOrderCustomCodeActivityEntries = (WorkOrderCustomCodeActivityDTO[])_workOrderCustomFieldsCodesAndGroupsQueryTask.Result["workOrderCustomCodeActivities"];
                                    List<WorkOrderCustomCodeActivity> workOrderCustomCodeActivities = new List<WorkOrderCustomCodeActivity>();
                                    foreach (WorkOrderCustomCodeActivityDTO entry in workOrderCustomCodeActivityEntries)
                                    {
                                        workOrderCustomCodeActivities.Add(new WorkOrderCustomCodeActivity(entry));
                                    }
                                    DbManager.SaveWorkOrderCustomCodeActivities(workOrderCustomCodeActivities);
                                    lock (_workOrderCustomCodeActivities)//reset in-memory cache
                                    {
                                        _workOrderCustomCodeActivities.Clear();
                                    }
                                    break;
                                case "workOrderCustomCodeGlobals":
                                    WorkOrderCustomCodeGlobalDTO[] workOrderCustomCodeGlobalEntries = (WorkOrderCustomCodeGlobalDTO[])_workOrderCustomFieldsCodesAndGroupsQueryTask.Result["workOrderCustomCodeGlobals"];
                                    List<WorkOrderCustomCodeGlobal> workOrderCustomCodeGlobals = new List<WorkOrderCustomCodeGlobal>();
                                    foreach (WorkOrderCustomCodeGlobalDTO entry in workOrderCustomCodeGlobalEntries)
                                    {
                                        workOrderCustomCodeGlobals.Add(new WorkOrderCustomCodeGlobal(entry));
                                    }
                                    DbManager.SaveWorkOrderCustomCodeGlobals(workOrderCustomCodeGlobals);
                                    lock (_workOrderCustomCodeGlobals)//reset in-memory cache
                                    {
                                        _workOrderCustomCodeGlobals.Clear();
                                    }
                                    break;
                                case "workOrderCustomCodeServicingDepartments":
                                    WorkOrderCustomCodeServicingDepartmentDTO[] workOrderCustomCodeServicingDepartmentEntries = (WorkOrderCustomCodeServicingDepartmentDTO[])_workOrderCustomFieldsCodesAndGroupsQueryTask.Result["workOrderCustomCodeServicingDepartments"];
                                    List<WorkOrderCustomCodeServicingDepartment> workOrderCustomCodeServicingDepartments = new List<WorkOrderCustomCodeServicingDepartment>();
                                    foreach (WorkOrderCustomCodeServicingDepartmentDTO entry in workOrderCustomCodeServicingDepartmentEntries)
                                    {
                                        workOrderCustomCodeServicingDepartments.Add(new WorkOrderCustomCodeServicingDepartment(entry));
                                    }
                                    DbManager.SaveWorkOrderCustomCodeServicingDepartments(workOrderCustomCodeServicingDepartments);
                                    lock (_workOrderCustomCodeServicingDepartments)//reset in-memory cache
                                    {
                                        _workOrderCustomCodeServicingDepartments.Clear();
                                    }
                                    break;
                                case "workOrderCustomFieldActivities":
                                    WorkOrderCustomFieldActivityDTO[] workOrderCustomFieldActivityEntries = (WorkOrderCustomFieldActivityDTO[])_workOrderCustomFieldsCodesAndGroupsQueryTask.Result["workOrderCustomFieldActivities"];
                                    List<WorkOrderCustomFieldActivity> workOrderCustomFieldActivities = new List<WorkOrderCustomFieldActivity>();
                                    foreach (WorkOrderCustomFieldActivityDTO entry in workOrderCustomFieldActivityEntries)
                                    {
                                        workOrderCustomFieldActivities.Add(new WorkOrderCustomFieldActivity(entry));
                                    }
                                    DbManager.SaveWorkOrderCustomFieldActivities(workOrderCustomFieldActivities);
                                    lock (_workOrderCustomFieldActivitiesByPrimaryKey)//reset in-memory cache
                                    {
                                        _workOrderCustomFieldActivitiesByPrimaryKey.Clear();
                                    }
                                    break;
                                case "workOrderCustomFieldGlobals":
                                    WorkOrderCustomFieldGlobalDTO[] workOrderCustomFieldGlobalEntries = (WorkOrderCustomFieldGlobalDTO[])_workOrderCustomFieldsCodesAndGroupsQueryTask.Result["workOrderCustomFieldGlobals"];
                                    List<WorkOrderCustomFieldGlobal> workOrderCustomFieldGlobals = new List<WorkOrderCustomFieldGlobal>();
                                    foreach (WorkOrderCustomFieldGlobalDTO entry in workOrderCustomFieldGlobalEntries)
                                    {
                                        workOrderCustomFieldGlobals.Add(new WorkOrderCustomFieldGlobal(entry));
                                    }
                                    DbManager.SaveWorkOrderCustomFieldGlobals(workOrderCustomFieldGlobals);
                                    lock (_workOrderCustomFieldGlobalsByPrimaryKey)//reset in-memory cache
                                    {
                                        _workOrderCustomFieldGlobalsByPrimaryKey.Clear();
                                    }
                                    break;
                                case "workOrderCustomFieldServicingDepartments":
                                    WorkOrderCustomFieldServicingDepartmentDTO[] workOrderCustomFieldServicingDepartmentEntries = (WorkOrderCustomFieldServicingDepartmentDTO[])_workOrderCustomFieldsCodesAndGroupsQueryTask.Result["workOrderCustomFieldServicingDepartments"];
                                    List<WorkOrderCustomFieldServicingDepartment> workOrderCustomFieldServicingDepartments = new List<WorkOrderCustomFieldServicingDepartment>();
                                    foreach (WorkOrderCustomFieldServicingDepartmentDTO entry in workOrderCustomFieldServicingDepartmentEntries)
                                    {
                                        workOrderCustomFieldServicingDepartments.Add(new WorkOrderCustomFieldServicingDepartment(entry));
                                    }
                                    DbManager.SaveWorkOrderCustomFieldServicingDepartments(workOrderCustomFieldServicingDepartments);
                                    lock (_workOrderCustomFieldServicingDepartmentsByPrimaryKey)//reset in-memory cache
                                    {
                                        _workOrderCustomFieldServicingDepartmentsByPrimaryKey.Clear();
                                    }
                                    break;
                            }
                        }
                        // The field and the refresh time are updated only after every key has been
                        // handled. A failure partway through keeps the task for a retry, while
                        // some caches already hold the new rows.
                        _workOrderCustomFieldsCodesAndGroupsQueryTask = null;
                        UpdateCacheRefreshInfo("WorkOrderCustomFieldsCodesAndGroups", DateTime.Now);
                    }
                }

                // Resolution codes arrive the same way, in one dictionary keyed resolutionCodes
                // and activityResolutionCodeAssociations.
                if (_workOrderResolutionCodeQueryTask != null)
                {
                    callCategory = "Resolution Codes";
                    _workOrderResolutionCodeQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished workOrderResolutionCodes web service retrieval");
                    if (_workOrderResolutionCodeQueryTask.Result != null)
                    {
                        foreach (string key in _workOrderResolutionCodeQueryTask.Result.Keys)
                        {
                            switch (key)
                            {
                                case "resolutionCodes":
                                    ResolutionCodeDTO[] resolutionCodeEntries = (ResolutionCodeDTO[])_workOrderResolutionCodeQueryTask.Result["resolutionCodes"];
                                    List<ResolutionCode> resolutionCodes = new List<ResolutionCode>();
                                    foreach (ResolutionCodeDTO entry in resolutionCodeEntries)
                                    {
                                        resolutionCodes.Add(new ResolutionCode(entry));
                                    }
                                    DbManager.SaveResolutionCodes(resolutionCodes);
                                    lock (_resolutionCodes)//reset in-memory cache
                                    {
                                        _resolutionCodes.Clear();
                                    }
                                    break;
                                case "activityResolutionCodeAssociations":
                                    ActivityResolutionCodeAssociationDTO[] activityResolutionCodeAssociationEntries = (ActivityResolutionCodeAssociationDTO[])_workOrderResolutionCodeQueryTask.Result["activityResolutionCodeAssociations"];
                                    List<ActivityResolutionCodeAssociation> activityResolutionCodeAssociations = new List<ActivityResolutionCodeAssociation>();
                                    foreach (ActivityResolutionCodeAssociationDTO entry in activityResolutionCodeAssociationEntries)
                                    {
                                        // Flattens one server entry per activity into one row per
                                        // resolution code. Example: activity 7 with codes 3 and 5
                                        // becomes rows (7, 3) and (7, 5). Each row carries that
                                        // code's default message and the activity's
                                        // RequireResolution value.
                                        foreach (ResolutionBaseDTO resolutionCode in entry.ResolutionCodes)
                                        {
                                            activityResolutionCodeAssociations.Add(new ActivityResolutionCodeAssociation(entry.ActivityId, resolutionCode.Id, resolutionCode.DefaultMessage, entry.RequireResolution));
                                        }
                                    }
                                    DbManager.SaveActivityResolutionCodeAssociations(activityResolutionCodeAssociations);
                                    lock (_activityResolutionCodeAssociations)//reset in-memory cache
                                    {
                                        _activityResolutionCodeAssociations.Clear();
                                    }
                                    break;
                            }
                        }
                        _workOrderResolutionCodeQueryTask = null;
                        UpdateCacheRefreshInfo("ResolutionCodes", DateTime.Now);
                    }
                }

                // Assignees arrive as one dictionary with up to five keys. Each key refreshes one
                // cache, except employees, which refresh two.
                if (_workOrderAssigneesQueryTask != null)
                {
                    callCategory = "Assignees";
                    _workOrderAssigneesQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished workOrderAssignees web service retrieval");
                    if (_workOrderAssigneesQueryTask.Result != null)
                    {
                        foreach (string key in _workOrderAssigneesQueryTask.Result.Keys)
                        {
                            switch (key)
                            {
                                case "employees":
                                    AssigneeEmployeeDTO[] employeeAssigneeEntries = (AssigneeEmployeeDTO[])_workOrderAssigneesQueryTask.Result["employees"];
                                    List<AssigneeEmployee> employeeAssignees = new List<AssigneeEmployee>();
                                    List<AssigneeEmployeeDepartmentAssociation> employeeAssigneeDepartmentAssociations = new List<AssigneeEmployeeDepartmentAssociation>();
                                    // Each employee adds one assignee row plus one department link
                                    // per code. Example: an employee with DepartmentCodes A and B
                                    // yields one AssigneeEmployee and two association rows; null
                                    // DepartmentCodes yields no links.
                                    foreach (AssigneeEmployeeDTO entry in employeeAssigneeEntries)
                                    {
                                        employeeAssignees.Add(new AssigneeEmployee(entry));
                                        if (entry.DepartmentCodes != null)
                                        {
                                            foreach (string departmentCode in entry.DepartmentCodes)
                                            {
                                                employeeAssigneeDepartmentAssociations.Add(new AssigneeEmployeeDepartmentAssociation(entry.Id, departmentCode));
                                            }
                                        }
                                    }
                                    DbManager.SaveEmployeeAssignees(employeeAssignees);
                                    DbManager.SaveEmployeeAssigneeDepartmentAssociations(employeeAssigneeDepartmentAssociations);
                                    lock (_employeeAssignees)//reset in-memory cache
                                    {
                                        // Replaced with a new empty list rather than cleared. A
                                        // caller still holding the old list keeps its contents,
                                        // while the next read of EmployeeAssignees reloads from
                                        // the database. The vendor, crew and custom caches below
                                        // are reset the same way; the department link and UB tech
                                        // caches are cleared in place.
                                        _employeeAssignees = new List<AssigneeEmployee>();
                                    }
                                    lock (_employeeAssigneeDepartmentAssociations)//reset in-memory cache
                                    {
                                        _employeeAssigneeDepartmentAssociations.Clear();
                                    }
                                    break;

                                case "vendors":
                                    AssigneeVendorDTO[] vendorAssigneeEntries = (AssigneeVendorDTO[])_workOrderAssigneesQueryTask.Result["vendors"];
                                    List<AssigneeVendor> vendorAssignees = new List<AssigneeVendor>();
                                    foreach (AssigneeVendorDTO entry in vendorAssigneeEntries)
                                    {
                                        vendorAssignees.Add(new AssigneeVendor(entry));
                                    }
                                    DbManager.SaveVendorAssignees(vendorAssignees);
                                    lock (_vendorAssignees)//reset in-memory cache
                                    {
                                        _vendorAssignees = new List<AssigneeVendor>();
                                    }
                                    break;

                                case "crews":
                                    AssigneeCrewDTO[] crewAssigneeEntries = (AssigneeCrewDTO[])_workOrderAssigneesQueryTask.Result["crews"];
                                    List<AssigneeCrew> crewAssignees = new List<AssigneeCrew>();
                                    foreach (AssigneeCrewDTO entry in crewAssigneeEntries)
                                    {
                                        crewAssignees.Add(new AssigneeCrew(entry));
                                    }
                                    DbManager.SaveCrewAssignees(crewAssignees);
                                    lock (_crewAssignees)//reset in-memory cache
                                    {
                                        _crewAssignees = new List<AssigneeCrew>();
                                    }
                                    break;

                                case "customAssignees":
                                    // Server changes seem to result in null values for this array
                                    AssigneeCustomDTO[] customAssigneeEntries = _workOrderAssigneesQueryTask.Result["customAssignees"] == null ? 
                                        new AssigneeCustomDTO[0] : (AssigneeCustomDTO[])_workOrderAssigneesQueryTask.Result["customAssignees"];
                                    // A null array from the server is treated as zero entries, so
                                    // an empty list is passed to SaveCustomAssignees.
                                    List<AssigneeCustom> customAssignees = new List<AssigneeCustom>();
                                    foreach (AssigneeCustomDTO entry in customAssigneeEntries)
                                    {
                                        customAssignees.Add(new AssigneeCustom(entry));
                                    }
                                    DbManager.SaveCustomAssignees(customAssignees);
                                    lock (_customAssignees)//reset in-memory cache
                                    {
                                        _customAssignees = new List<AssigneeCustom>();
                                    }
                                    break;

                                case "utilityBillingAssignees":
                                    // Server changes seem to result in null values for this array
                                    AssigneeUBTechDTO[] ubTechEntries = _workOrderAssigneesQueryTask.Result["utilityBillingAssignees"] == null ? 
                                        new AssigneeUBTechDTO[0] : (AssigneeUBTechDTO[])_workOrderAssigneesQueryTask.Result["utilityBillingAssignees"];
                                    // Same null handling as custom assignees, so a null array
                                    // saves an empty list of UB tech assignees.
                                    List<AssigneeUBTech> ubTechAssignees = new List<AssigneeUBTech>();
                                    foreach (AssigneeUBTechDTO entry in ubTechEntries)
                                    {
                                        ubTechAssignees.Add(new AssigneeUBTech(entry));
                                    }
                                    DbManager.SaveUBTechAssignees(ubTechAssignees);
                                    lock (_ubTechAssignees)//reset in-memory cache
                                    {
                                        _ubTechAssignees.Clear();
                                    }
                                    break;
                            }
                        }
                        _workOrderAssigneesQueryTask = null;
                        UpdateCacheRefreshInfo("WorkOrderAssignees", DateTime.Now);
                    }
                }

                // Work order settings are handled by AwaitRefreshWorkOrderSettings, which catches
                // its own exceptions and returns false. That result is ignored, so a failure there
                // does not stop the UB tables. After the full refresh's synchronous settings save,
                // there is normally nothing pending here.
                callCategory = "Work Order Settings";
                AwaitRefreshWorkOrderSettings();

                //UB
                callCategory = "Available UB Meters";
                // This call likewise catches its own errors. It is where the meter query, started
                // without waiting in the full refresh, gets saved.
                AwaitRefreshUBAvailableMeters();

                // The UB lookup tables follow the department pattern: wait, save, clear the field,
                // empty the cache, record the time.
                if (_UBMeterReasonsQueryTask != null)
                {
                    callCategory = "UB Meter Reasons";
                    _UBMeterReasonsQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished ubMeterReasons web service retrieval");

                    DbManager.SaveUBMeterReasons(_UBMeterReasonsQueryTask.Result);
                    _UBMeterReasonsQueryTask = null;
                    lock (_UBMeterReasons)//reset in-memory cache
                    {
                        _UBMeterReasons.Clear();
                    }
                    UpdateCacheRefreshInfo("UBMeterReason", DateTime.Now);
                }

                if (_UBMeterReadCodesQueryTask != null)
                {
                    callCategory = "UB Meter Read Codes";
                    _UBMeterReadCodesQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished ubMeterReadCodes web service retrieval");

                    DbManager.SaveUBMeterReadCodes(_UBMeterReadCodesQueryTask.Result);
                    _UBMeterReadCodesQueryTask = null;
                    lock (_UBMeterReadCodes)//reset in-memory cache
                    {
                        _UBMeterReadCodes.Clear();
                    }
                    UpdateCacheRefreshInfo("UBMeterReadCode", DateTime.Now);
                }

                if (_UBMeterStatusesQueryTask != null)
                {
                    callCategory = "UB Meter Statuses";
                    _UBMeterStatusesQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished ubMeterStatuses web service retrieval");

                    DbManager.SaveUBMeterStatuses(_UBMeterStatusesQueryTask.Result);
                    _UBMeterStatusesQueryTask = null;
                    lock (_UBMeterStatuses)//reset in-memory cache
                    {
                        _UBMeterStatuses.Clear();
                    }
                    UpdateCacheRefreshInfo("UBMeterStatus", DateTime.Now);
                }

                if (_UBServiceMeterStatusesQueryTask != null)
                {
                    callCategory = "UB Service Meter Statuses";
                    _UBServiceMeterStatusesQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished ubMeterStatuses web service retrieval");

                    DbManager.SaveUBServiceMeterStatuses(_UBServiceMeterStatusesQueryTask.Result);
                    _UBServiceMeterStatusesQueryTask = null;
                    lock (_UBServiceMeterStatuses)//reset in-memory cache
                    {
                        _UBServiceMeterStatuses.Clear();
                    }
                    UpdateCacheRefreshInfo("UBServiceMeterStatus", DateTime.Now);
                }

                if (_UBWorkOrderReasonsQueryTask != null)
                {
                    callCategory = "UB Work Order Reasons";
                    _UBWorkOrderReasonsQueryTask.Wait();
                    WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): finished ubWorkOrderReasons web service retrieval");

                    DbManager.SaveUBWorkOrderReasons(_UBWorkOrderReasonsQueryTask.Result);
                    _UBWorkOrderReasonsQueryTask = null;
                    lock (_UBWorkOrderReasons)//reset in-memory cache
                    {
                        _UBWorkOrderReasons.Clear();
                    }
                    UpdateCacheRefreshInfo("UBWorkOrderReason", DateTime.Now);
                }
            }
            catch (NoNetworkException)//just ignore it
            {
                // A lost network stops the remaining tables. Tables handled before it stay saved,
                // and their refresh times stay recorded.
                LastReadOnlyReferenceCallErrorMessage = $"\"{callCategory}\": network went down during refresh";
                WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): {LastReadOnlyReferenceCallErrorMessage}");
            }
            catch (Exception e1)
            {
                // The message keeps the full exception text, including the stack trace that
                // ToString adds.
                LastReadOnlyReferenceCallErrorMessage = $"\"{callCategory}\": error during refresh: Exception: {e1.ToString()}";
                WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): {LastReadOnlyReferenceCallErrorMessage}");
            }

            WriteDiagnosticMessage($"AwaitReadOnlyReferenceCalls(): Ending");

            System.Threading.Tasks.TaskCompletionSource<bool> tcs1 = new System.Threading.Tasks.TaskCompletionSource<bool>();
            return tcs1.Task;
        }
        #endregion

        /// <summary>
        /// Replaces the work order collection with every work order in the local database and sets
        /// IsNeedsUploadCheckingActive on each. The previous collection instance is dropped, not
        /// updated.
        /// </summary>
        public static void PopulateWorkOrdersFromDatabase()
        {
            WriteDiagnosticMessage($"PopulateWorkOrdersFromDatabase(): retrieving work orders from local db");
            WorkOrders = DbManager.RetrieveAllWorkOrders();
            foreach (WorkOrder workOrder in WorkOrders)
            {
                workOrder.IsNeedsUploadCheckingActive = true;
            }
        }

        /// <summary>
        /// Pulls the filtered work order list from the server and merges it with local data. A
        /// server version replaces the local one unless the local one still needs upload. Local
        /// work orders missing from the server results are kept if they need upload; otherwise they
        /// are removed from memory and, in the background, from the database. When offline or
        /// logged out, the cache is left untouched.
        /// </summary>
        public static async System.Threading.Tasks.Task RefreshWorkOrders()
        {
            WriteDiagnosticMessage($"RefreshWorkOrders(): Starting");

            bool isConnectionOK = await NetworkTestUtility.Instance.TestNetworkConnectivity();
            if (isConnectionOK && FieldSheetApp.IsLoggedIn)
            {
                // DateTime.MinValue means no start date. Any other offset is added to the current
                // time. Example: an offset of -7 sends a start date seven days before now.
                DateTime startingDateAfterDayOffset = DateTime.MinValue;
                if (HomeViewModel.FilterCriteria.StartingDayOffset != FilterCriteria.DEFAULT_STARTING_DAY_OFFSET)
                {
                    startingDateAfterDayOffset = DateTime.Now.AddDays(HomeViewModel.FilterCriteria.StartingDayOffset);
                }

                //retrieve live work orders from server
                WriteDiagnosticMessage($"RefreshWorkOrders(): Calling web service");

                // All filters come from the home view model, and the maximum row count comes from
                // settings. The server list may therefore be a capped subset; anything beyond the
                // cap is handled below as absent from the results.
                ObservableCollection<WorkOrder> serverResponseList = await WorkOrderProvider.GetWorkOrdersDeep(string.Empty, startingDateAfterDayOffset, DateTime.MinValue, HomeViewModel.FilterCriteria.GetSelectedStatusCodes(), HomeViewModel.FilterCriteria.CloseSubmittedStatus, "",
                    HomeViewModel.FilterCriteria.ServicingDepartmentCode, HomeViewModel.FilterCriteria.AssignedToMe, HomeViewModel.FilterCriteria.AssigneeFilter.AssignedToTypeName, HomeViewModel.FilterCriteria.AssigneeFilter.AssignedToId.ToString(),
                    FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_KEY));
                WriteDiagnosticMessage($"RefreshWorkOrders(): Web service call complete. Returned {serverResponseList.Count} work orders");

                //if the cache wasn't populated from local db do it now
                if (WorkOrders == null || WorkOrders.Count == 0)
                {
                    // Loading from the database here lets the merge below see local pending
                    // changes even when the cache was never populated.
                    WorkOrders = DbManager.RetrieveAllWorkOrders();
                    WriteDiagnosticMessage($"RefreshWorkOrders(): Populating cache with local db. {WorkOrders.Count} work orders");
                }

                //protect "needs upload" cached/local versions by never using a server version if it's getting uploaded or has an upload problem
                ObservableCollection<WorkOrder> nonNeedsUploadWorkOrders = new ObservableCollection<WorkOrder>();
                ObservableCollection<WorkOrder> needsUploadWorkOrders = new ObservableCollection<WorkOrder>();
                WriteDiagnosticMessage($"RefreshWorkOrders(): Filtering out needsUpload work orders");
                foreach (WorkOrder workOrderFromServer in serverResponseList)
                {
                    //find it in the cache/local view
                    WorkOrder inMemoryLocalWorkOrder = null;
                    // Server and local work orders are matched by GalrotiaId.
                    inMemoryLocalWorkOrder = WorkOrders.Where(wo => wo.GalrotiaId == workOrderFromServer.GalrotiaId).FirstOrDefault();
                    // The condition reduces to: no local copy, or a local copy with nothing
                    // pending. Only a local copy with pending changes wins over the server
                    // version.
                    if (inMemoryLocalWorkOrder == null || (inMemoryLocalWorkOrder != null && !inMemoryLocalWorkOrder.NeedsUpload))//preserve it if != null && needsUpload
                    {
                        WriteDiagnosticMessage($"RefreshWorkOrders(): filtering: doesn't need upload: work order {workOrderFromServer.Number}, taking server version");
                        // Every work order the server returned is marked as inside the current
                        // filter, whichever version is kept.
                        workOrderFromServer.IsContainedInFilterResults = true;
                        nonNeedsUploadWorkOrders.Add(workOrderFromServer);
                    }
                    else
                    {
                        WriteDiagnosticMessage($"RefreshWorkOrders(): filtering: needs upload: work order {inMemoryLocalWorkOrder.Number}, keeping local version");
                        inMemoryLocalWorkOrder.IsContainedInFilterResults = true;
                        needsUploadWorkOrders.Add(inMemoryLocalWorkOrder);
                    }
                }

                //remove local-only (i.e. stale) WorkOrders
                WriteDiagnosticMessage($"RefreshWorkOrders(): Removing stale work orders from local db (i.e. ones in db but not in server results)");
                List<WorkOrder> workOrdersToRemove = new List<WorkOrder>();
                // Second pass over the local work orders. Any work order without a match in the
                // server results is outside the current filter.
                foreach (WorkOrder localWorkOrder in WorkOrders)
                {
                    WorkOrder serverWorkOrder = null;
                    if (serverResponseList != null)
                    {
                        serverWorkOrder = serverResponseList.Where((wo) => wo.GalrotiaId == localWorkOrder.GalrotiaId).FirstOrDefault();
                    }
                    // Pending local work is never dropped. It is kept, marked as outside the
                    // filter, and persisted without its children so the flag survives a restart.
                    if (serverWorkOrder == null && localWorkOrder.NeedsUpload)
                    {
                        WriteDiagnosticMessage($"RefreshWorkOrders(): stale check: Not removing work order {localWorkOrder.Number} (marking it as not in filter results)");
                        localWorkOrder.IsContainedInFilterResults = false;
                        DbManager.UpdateNoChildren(localWorkOrder);
                        needsUploadWorkOrders.Add(localWorkOrder);
                    }
                    else if (serverWorkOrder == null && !localWorkOrder.NeedsUpload)
                    {
                        // Collected here and removed after the loop, because removing from
                        // WorkOrders while enumerating it would throw InvalidOperationException.
                        workOrdersToRemove.Add(localWorkOrder);
                    }
                }
                foreach (WorkOrder workOrderToRemove in workOrdersToRemove)
                {
                    WriteDiagnosticMessage($"RefreshWorkOrders(): stale check: Removing work order {workOrderToRemove.Number} from cache");
                    WorkOrders.Remove(workOrderToRemove);
                }

                WriteDiagnosticMessage($"RefreshWorkOrders(): Deleting {workOrdersToRemove.Count} stale work orders from local db in the background");
                // Neither background task is awaited. RefreshWorkOrders finishes before the
                // database reflects the deletions and saves, and the two tasks may run at the same
                // time.
                System.Threading.Tasks.Task.Run(() => { return DeleteStaleWorkOrders(workOrdersToRemove); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred

                //refresh data in local db from server response
                WriteDiagnosticMessage($"RefreshWorkOrders(): Saving {nonNeedsUploadWorkOrders.Count} work orders to local db in the background");
                System.Threading.Tasks.Task.Run(() => { return SaveAllWorkOrders(nonNeedsUploadWorkOrders); });//note for some reason it needs to be a Task.Run instead of just Task.Factory.StartNew which is preferred

                //finally update the cache. this will cause needsUpload changes to be reflected on screen, too
                List<WorkOrder> combinedWorkOrderList = new List<WorkOrder>();
                combinedWorkOrderList.AddRange(needsUploadWorkOrders);
                combinedWorkOrderList.AddRange(nonNeedsUploadWorkOrders);
                // Pending local versions come first, then server versions. Example: the server
                // returns A and B, B has local pending changes, and local-only C is pending too;
                // the new collection is B, C, A.
                WorkOrders = new ObservableCollection<WorkOrder>(combinedWorkOrderList);
            }

            // The count is logged in both the online and offline cases; offline, it is the
            // unchanged cache size.
            WriteDiagnosticMessage($"RefreshWorkOrders(): Ending with {WorkOrders.Count} work orders");
        }

        /// <summary>
        /// Background save of the server versions. The loop sets each task's WorkOrder and
        /// WorkOrderId so the insert-with-children call writes the right foreign key. Task here is
        /// the work order task model, not a threading task. The method awaits nothing, so it runs
        /// synchronously on the thread-pool thread Task.Run gave it.
        /// </summary>
        private static async System.Threading.Tasks.Task<Object> SaveAllWorkOrders(ObservableCollection<WorkOrder> workOrders)
        {
            //set foreign keys for insert methods to do their thing
            foreach (WorkOrder workOrder in workOrders)
            {
                foreach (Task task in workOrder.Tasks)
                {
                    task.WorkOrder = workOrder;
                    task.WorkOrderId = workOrder.Id;
                }
            }

            //DeepInsert will automatically delete/recreate all child objects so we dont need to bother with Covering Deletions
            DbManager.InsertOrReplaceAllWithChildren(workOrders, true);
            WriteDiagnosticMessage($"SaveAllWorkOrders(): save work orders to local db complete");
            return new System.Threading.Tasks.TaskCompletionSource<Object>();
        }

        /// <summary>
        /// Removes each stale work order from the local database, one at a time. Like
        /// SaveAllWorkOrders, it awaits nothing and runs synchronously on its thread-pool thread.
        /// </summary>
        private static async System.Threading.Tasks.Task<Object> DeleteStaleWorkOrders(List<WorkOrder> workOrdersToDelete)
        {
            foreach (WorkOrder workOrderToDelete in workOrdersToDelete)
            {
                WriteDiagnosticMessage($"DeleteStaleWorkOrders(): Deleting work order {workOrderToDelete.Number} from local db");

                DbManager.Remove(workOrderToDelete);
            }
            WriteDiagnosticMessage($"DeleteStaleWorkOrders(): deleting stale work orders from local db complete");
            return new System.Threading.Tasks.TaskCompletionSource<Object>();
        }

        //returns empty string if successful, error message string if connection or server-related error
        public static async System.Threading.Tasks.Task<string> ReloadWorkOrder(WorkOrder localWorkOrder)
        {
            WriteDiagnosticMessage($"ReloadWorkOrder(): Starting");

            bool isConnectionOK = await NetworkTestUtility.Instance.TestNetworkConnectivity();
            if (isConnectionOK && FieldSheetApp.IsLoggedIn)
            {
                //retrieve live work orders from server
                WriteDiagnosticMessage($"ReloadWorkOrder(): Calling web service");

                ObservableCollection<WorkOrder> serverResponseList;
                try
                {
                    // Searches by number only: no dates, no status list, close-submitted included,
                    // no department or assignee filter, and at most one row.
                    serverResponseList = await WorkOrderProvider.GetWorkOrdersDeep(localWorkOrder.Number, DateTime.MinValue, DateTime.MinValue,
                        new List<string>(), true, "",
                        "", false, "", "", 1);

                    // Exactly one result is required. With a one-row cap, the usual failure is an
                    // empty or null list.
                    if (serverResponseList == null || serverResponseList.Count != 1)
                    {
                        WriteDiagnosticMessage($"ReloadWorkOrder(): Web service call completed with no work orders");
                        return "Server did not return the work order";
                    }
                    WriteDiagnosticMessage($"ReloadWorkOrder(): Web service call complete. Returned {serverResponseList.Count} work orders");
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ReloadWorkOrder(): get work order web service Exception: {e1.ToString()}");

                    // The formatted exception tree becomes the caller's error text.
                    return Formatters.FormatExceptionTree(e1);
                }


                //we've pulled down the entire object graph for the work order - save it to local cache/db

                int indexToReplace = WorkOrders.IndexOf(localWorkOrder);
                // IndexOf matches using the collection's equality comparison. When the passed
                // object is not in the cache, the server copy is discarded and nothing is saved.
                if (indexToReplace == -1)
                {
                    WriteDiagnosticMessage($"ReloadWorkOrder(): passed in work order not found in local cache");
                    return "Work order not found in local cache";
                }
                // The cache now holds the server object. The passed-in object is detached from the
                // cache, so later edits to it no longer reach the list.
                WorkOrders[indexToReplace] = serverResponseList[0];

                WriteDiagnosticMessage($"ReloadWorkOrder(): Saving work order to local db");
                DbManager.SaveWithChildren(WorkOrders[indexToReplace]);

                // The home list is rebuilt from the whole cache, so it picks up the replaced
                // object.
                HomeViewModel.PopulateWorkOrders(WorkOrders);

                //update the currently showing one
                if (WorkOrderDetailsViewModel.WorkOrder != null && WorkOrderDetailsViewModel.WorkOrder.Id == localWorkOrder.Id)
                {
                    // The comparison uses the local object's Id, since the details view may still
                    // hold the object that was just replaced.
                    WorkOrderDetailsViewModel.WorkOrder = WorkOrders[indexToReplace];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Drops a work order together with any unsent changes: first from memory, then from the
        /// local database, then from the home list. Nothing is sent to the server.
        /// </summary>
        public static void DiscardWorkOrder(WorkOrder localWorkOrder)
        {
            WorkOrders.Remove(localWorkOrder);
            DbManager.Remove(localWorkOrder);
            HomeViewModel.PopulateWorkOrders(WorkOrders);
        }

        /// <summary>
        /// Delegates to the model, which decides how pending changes are reverted. The work order
        /// stays in the cache.
        /// </summary>
        public static void DiscardWorkOrderPendingChanges(WorkOrder localWorkOrder)
        {
            localWorkOrder.DiscardAllPendingChanges();
        }

        /// <summary>
        /// An interval exposed for callers that schedule background uploads; nothing in this class
        /// reads it.
        /// </summary>
        public static readonly TimeSpan ProcessWorkOrdersNeedingUploadTimeSpan = new TimeSpan(0, 1, 0);//check every minute and read all wos from db every time around
        /// <summary>
        /// Serializes ProcessWorkOrdersNeedingUpload so two upload passes never run at once. The
        /// single-work-order methods do not take it, so callers can run those directly.
        /// </summary>
        private static SemaphoreSlim _processNeedsUploadWorkOrdersInProgress = new SemaphoreSlim(1);

        /// <summary>
        /// Sends the work order's status, comment and resolution code. Every per-part uploader in
        /// this class follows the same contract. If the part already has errors and there is no
        /// override, it returns false without a call. Otherwise it calls the server; on success it
        /// marks the part saved, on failure it adds one to the part's error count and stores a
        /// message, and it persists either outcome.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForStatus(WorkOrder localWorkOrder, bool doOverridePreviousErrorCondition)
        {
            if (localWorkOrder.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForStatus(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForStatus(): Skipping due to previous error: changing status to {localWorkOrder.Status} for work order {localWorkOrder.Number}");
                    return false;
                }
            }

            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForStatus(): changing status to {localWorkOrder.Status} for work order {localWorkOrder.Number}");

            string providerErrorMessage = "";
            bool updateOK = false;
            try
            {
                // The status is sent as its integer value in decimal text; for example, a status
                // whose enum value is 4 is sent as "4".
                updateOK = await WorkOrderProvider.UpdateStatus(localWorkOrder.Number, string.Format("{0}", (int)localWorkOrder.Status), localWorkOrder.Comment, localWorkOrder.ResolutionCodeId);
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForStatus(): ChangeStatus web service Exception: {e1.ToString()}");
                providerErrorMessage = Formatters.FormatExceptionTree(e1);
            }

            // A false return without an exception leaves providerErrorMessage empty, which
            // produces the generic message below.
            if (updateOK)
            {
                // Only the work order row is written, not its children.
                localWorkOrder.IsSavedToServer = true;
                DbManager.UpdateNoChildren(localWorkOrder);
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForStatus(): ChangeStatus web service succeeded for work order {localWorkOrder.Number}");
                return true;
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForStatus(): ChangeStatus web service failed for work order {localWorkOrder.Number}");

                string errorString = "";
                if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    errorString =  $"Server response:\n{providerErrorMessage}";
                }
                else
                {
                    errorString = "Server returned error";
                }
                // The raised count makes the check at the top of this method skip later calls that
                // do not override.
                localWorkOrder.MobileAppErrorCount++;
                localWorkOrder.LastMobileAppError = errorString;
                DbManager.UpdateNoChildren(localWorkOrder);
                return false;
            }
        }

        /// <summary>
        /// Uploads the pending assignee change kept in AssigneeSyncTracker, whose error count and
        /// saved flag are separate from the work order's own.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForAssignees(WorkOrder localWorkOrder, bool doOverridePreviousErrorCondition)
        {
            if (localWorkOrder.AssigneeSyncTracker.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAssignees(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAssignees(): Skipping due to previous error: updating assignees for work order {localWorkOrder.Number}");
                    return false;
                }
            }

            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAssignees(): updating assignees for work order {localWorkOrder.Number}");

            string providerErrorMessage = "";
            bool updateOK = false;
            try
            {
                // Sends the work order's local Id, not its GalrotiaId, together with the assignee
                // id as text and the assignee type.
                updateOK = await WorkOrderProvider.UpdateWorkOrderAssignee(localWorkOrder.Id, localWorkOrder.AssigneeSyncTracker.AssigneeId.ToString(), localWorkOrder.AssigneeSyncTracker.AssigneeType);
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAssignees(): putWorkOrderAssignee web service Exception: {e1.ToString()}");
                providerErrorMessage = Formatters.FormatExceptionTree(e1);
            }

            if (updateOK)
            {
                // The tracker's saved flag is persisted by writing the work order row without
                // children.
                localWorkOrder.AssigneeSyncTracker.IsSavedToServer = true;
                DbManager.UpdateNoChildren(localWorkOrder);
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAssignees(): putWorkOrderAssignee web service succeeded for work order {localWorkOrder.Number}");
                return true;
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAssignees(): putWorkOrderAssignee web service failed for work order {localWorkOrder.Number}");

                string errorString = "";
                if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    errorString = $"Server response:\n{providerErrorMessage}";
                }
                else
                {
                    errorString = "Server returned error";
                }
                localWorkOrder.AssigneeSyncTracker.MobileAppErrorCount++;
                localWorkOrder.AssigneeSyncTracker.LastMobileAppError = errorString;
                DbManager.UpdateNoChildren(localWorkOrder);
                return false;
            }
        }

        /// <summary>
        /// Uploads the work order's custom data, with errors tracked on CustomDataSyncTracker. Both
        /// success and failure are persisted with Update, not UpdateNoChildren.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForCustomData(WorkOrder localWorkOrder, bool doOverridePreviousErrorCondition)
        {
            if (localWorkOrder.CustomDataSyncTracker.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForCustomData(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForCustomData(): Skipping upload of custom data due to previous error: for work order {localWorkOrder.Number}");
                    return false;
                }
            }

            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForCustomData(): uploading custom data for work order {localWorkOrder.Number}");

            string providerErrorMessage = "";
            bool updateOK = false;
            try
            {
                updateOK = await WorkOrderProvider.UpdateCustomData(localWorkOrder);
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForCustomData(): UpdateCustomData web service Exception: {e1.ToString()}");
                providerErrorMessage = Formatters.FormatExceptionTree(e1);
            }

            if (updateOK)
            {
                localWorkOrder.CustomDataSyncTracker.IsSavedToServer = true;
                DbManager.Update(localWorkOrder);
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForCustomData(): UpdateCustomData web service succeeded for work order {localWorkOrder.Number}");
                return true;
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForCustomData(): UpdateCustomData web service failed for work order {localWorkOrder.Number}");

                string errorString = "";
                if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    errorString = $"Server response:\n{providerErrorMessage}";
                }
                else
                {
                    errorString = "Server returned error";
                }

                localWorkOrder.CustomDataSyncTracker.MobileAppErrorCount++;
                localWorkOrder.CustomDataSyncTracker.LastMobileAppError = errorString;
                DbManager.Update(localWorkOrder);
                return false;
            }
        }

        /// <summary>
        /// Uploads the UB note. On success, the note's text is copied into Text_FromServer so the
        /// local and server values match again. On failure, only the note row is written.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForUBNote(WorkOrder localWorkOrder, bool doOverridePreviousErrorCondition)
        {
            UBWorkOrderNote ubNote = localWorkOrder.UBNote;
            // UBNote is read without a null check. ProcessWorkOrderNeedingUpload reaches this only
            // for UB work orders, after reading UBNote itself.
            if (ubNote.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBNote(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBNote(): Skipping due to previous error: web service for work order {localWorkOrder.Number}");
                    return false;
                }
            }

            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBNote(): Calling UpdateWorkOrderUBNote web service for work order {localWorkOrder.Number}");

            string providerErrorMessage = "";
            bool updateOK = false;
            try
            {
                updateOK = await WorkOrderProvider.UpdateWorkOrderUBNote(localWorkOrder);
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBNote(): UpdateWorkOrderUBNote web service Exception: {e1.ToString()}");
                providerErrorMessage = Formatters.FormatExceptionTree(e1);
            }

            if (updateOK)
            {
                // The saved flag and the copied text are written to the note row, then the work
                // order row is written without its children.
                ubNote.IsSavedToServer = true;
                ubNote.Text_FromServer = ubNote.Text;
                DbManager.Update(ubNote);
                DbManager.UpdateNoChildren(localWorkOrder);
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBNote(): UpdateWorkOrderUBNote web service succeeded for work order {localWorkOrder.Number}");
                return true;
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBNote(): UpdateWorkOrderUBNote web service failed for work order {localWorkOrder.Number}");

                string errorString = "";
                if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    errorString = $"Server response:\n{providerErrorMessage}";
                }
                else
                {
                    errorString = "Server returned error";
                }
                ubNote.MobileAppErrorCount++;
                ubNote.LastMobileAppError = errorString;
                DbManager.Update(ubNote);
                return false;
            }
        }

        /// <summary>
        /// Uploads the four UB comment lines. On success, each line is copied into its _FromServer
        /// counterpart so none of them counts as changed.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForUBComments(WorkOrder localWorkOrder, bool doOverridePreviousErrorCondition)
        {
            UBWorkOrderComments ubComments = localWorkOrder.UBComments;
            if (ubComments.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBComments(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBComments(): Skipping due to previous error: web service for work order {localWorkOrder.Number}");
                    return false;
                }
            }

            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBComments(): Calling UpdateWorkOrderUBComments web service for work order {localWorkOrder.Number}");

            string providerErrorMessage = "";
            bool updateOK = false;
            try
            {
                updateOK = await WorkOrderProvider.UpdateWorkOrderUBComments(localWorkOrder);
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBComments(): UpdateWorkOrderUBComments web service Exception: {e1.ToString()}");
                providerErrorMessage = Formatters.FormatExceptionTree(e1);
            }

            if (updateOK)
            {
                ubComments.IsSavedToServer = true;
                ubComments.Comment1_FromServer = ubComments.Comment1;
                ubComments.Comment2_FromServer = ubComments.Comment2;
                ubComments.Comment3_FromServer = ubComments.Comment3;
                ubComments.Comment4_FromServer = ubComments.Comment4;
                DbManager.Update(localWorkOrder);
                DbManager.UpdateNoChildren(localWorkOrder);
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBComments(): UpdateWorkOrderUBComments web service succeeded for work order {localWorkOrder.Number}");
                return true;
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForUBComments(): UpdateWorkOrderUBComments web service failed for work order {localWorkOrder.Number}");

                string errorString = "";
                if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    errorString = $"Server response:\n{providerErrorMessage}";
                }
                else
                {
                    errorString = "Server returned error";
                }
                ubComments.MobileAppErrorCount++;
                ubComments.LastMobileAppError = errorString;
                DbManager.Update(ubComments);
                return false;
            }
        }

        /// <summary>
        /// Uploads UB service info changes, a UB completion, or both, in one call.
        /// UpdateUBWorkOrder returns a message and a list of completion errors, and a non-empty
        /// message means failure. A completion the server accepted with errors still returns true,
        /// but the errors are stored and the completion error count is raised.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessUBWorkOrderNeedingUpload(WorkOrder localWorkOrder, bool doOverridePreviousErrorCondition)
        {
            bool processUBWorkOrderServiceInfos = false;
            // Each part is pending only when it is present and not yet saved.
            // ProcessWorkOrderNeedingUpload calls this method only when at least one part is
            // pending.
            if (localWorkOrder.UBWorkOrderServiceInfos != null && localWorkOrder.UBWorkOrderServiceInfos.IsSavedToServer == false)
            {
                processUBWorkOrderServiceInfos = true;
            }

            bool processUBWorkOrderCompletionInfo = false;
            if (localWorkOrder.UBCompletionInfo != null && localWorkOrder.UBCompletionInfo.IsSavedToServer == false)
            {
                processUBWorkOrderCompletionInfo = true;
            }

            // Blocks on errors from either part, or on completion errors left from an earlier
            // attempt. Example: a pending completion with two stored completion errors and no
            // override returns false without a call. With the override, the stored errors are
            // cleared first.
            if ((localWorkOrder.UBWorkOrderServiceInfos != null && localWorkOrder.UBWorkOrderServiceInfos.MobileAppErrorCount > 0) || (localWorkOrder.UBCompletionInfo != null && localWorkOrder.UBCompletionInfo.MobileAppErrorCount > 0) || (processUBWorkOrderCompletionInfo && localWorkOrder.UBCompletionErrors.Count > 0))
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessUBWorkOrderNeedingUpload(): overriding any previous errors");
                    if (processUBWorkOrderCompletionInfo)
                    {
                        localWorkOrder.UBCompletionErrors.Clear();
                    }
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessUBWorkOrderNeedingUpload(): Skipping due to previous error: web service for work order {localWorkOrder.Number}");
                    return false;
                }
            }

            WriteDiagnosticMessage($"ProcessUBWorkOrderNeedingUpload(): Calling UpdateUBWorkOrder web service for work order {localWorkOrder.Number}");
            string providerErrorMessage = "";
            List<UBWorkOrderCompletionError> ubWorkOrderCompletionErrors = null;
            bool updateOK = false;
            try
            {
                var updateResult = await WorkOrderProvider.UpdateUBWorkOrder(localWorkOrder);
                providerErrorMessage = updateResult.Item1;
                ubWorkOrderCompletionErrors = updateResult.Item2;

                // Any non-empty message counts as failure, even if completion errors were also
                // returned.
                if (!string.IsNullOrEmpty(updateResult.Item1))
                {
                    updateOK = false;
                }
                else
                {
                    if (localWorkOrder.UBWorkOrderServiceInfos != null)
                    {
                        // Only the service infos are marked saved here; this method does not
                        // change the completion info's saved flag.
                        localWorkOrder.UBWorkOrderServiceInfos.IsSavedToServer = true;
                    }
                    updateOK = true;
                }
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"ProcessUBWorkOrderNeedingUpload(): UpdatUBWorkOrder web service Exception: {e1.ToString()}");
                providerErrorMessage = Formatters.FormatExceptionTree(e1);
            }

            if (updateOK)
            {
                // When only service infos were sent, their current values are copied into their
                // from-server values. When a completion was also sent, this copy is not made.
                if (processUBWorkOrderServiceInfos && !processUBWorkOrderCompletionInfo)
                {
                    WriteDiagnosticMessage($"ProcessUBWorkOrderNeedingUpload(): UpdateUBWorkOrder web service (update only) succeeded for work order {localWorkOrder.Number}");
                    localWorkOrder.UBWorkOrderServiceInfos.SetFromServerValuesFromCurrentValues();
                }

                if (processUBWorkOrderCompletionInfo)
                {
                    // A null or empty error list counts as full success.
                    if (ubWorkOrderCompletionErrors == null || ubWorkOrderCompletionErrors.Count == 0)
                    {
                        //success
                        localWorkOrder.UBCompletionErrors.Clear();
                        WriteDiagnosticMessage($"ProcessUBWorkOrderNeedingUpload(): UpdateUBWorkOrder web service (completion mode) fully succeeded for work order {localWorkOrder.Number}");
                    }
                    else
                    {
                        //partial failure
                        localWorkOrder.UBCompletionErrors = ubWorkOrderCompletionErrors;
                        localWorkOrder.UBCompletionInfo.MobileAppErrorCount++;
                        localWorkOrder.UBCompletionInfo.LastMobileAppError = "Error marking work order as complete";
                        WriteDiagnosticMessage($"ProcessUBWorkOrderNeedingUpload(): UpdateUBWorkOrder web service (completion mode) partially succeeded for work order {localWorkOrder.Number}");
                    }
                }

                DbManager.Update(localWorkOrder);
                return true;
            }
            else
            {
                WriteDiagnosticMessage($"ProcessUBWorkOrderNeedingUpload(): UpdateUBWorkOrder web service failed for work order {localWorkOrder.Number}");

                string errorString = "";
                if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    errorString = $"Server response:\n{providerErrorMessage}";
                }
                else
                {
                    errorString = "Server returned error";
                }
                // On failure, the error goes to the completion if one was pending, otherwise to
                // the service infos. The service infos are then non-null, because at least one
                // part was pending.
                if (processUBWorkOrderCompletionInfo)
                {
                    localWorkOrder.UBCompletionInfo.MobileAppErrorCount++;
                    localWorkOrder.UBCompletionInfo.LastMobileAppError = errorString;
                }
                else
                {
                    localWorkOrder.UBWorkOrderServiceInfos.MobileAppErrorCount++;
                    localWorkOrder.UBWorkOrderServiceInfos.LastMobileAppError = errorString;
                }
                DbManager.Update(localWorkOrder);
                return false;
            }
        }

        /// <summary>
        /// Uploads or deletes one comment. A TaskComment finds its work order through its task; any
        /// other comment is treated as a WorkOrderComment. A deletion succeeds when the server
        /// returns an empty message. An addition or update succeeds when AddOrUpdateComment returns
        /// true.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForComment(Comment comment, bool doOverridePreviousErrorCondition)
        {
            WorkOrder workOrder;

            if (comment is TaskComment)
            {
                TaskComment taskComment = comment as TaskComment;
                workOrder = taskComment.Task.WorkOrder;
            }
            else
            {
                WorkOrderComment workOrderComment = comment as WorkOrderComment;
                workOrder = workOrderComment.WorkOrder;
            }

            if (comment.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForComment(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForComment(): Skipping due to previous error: web service for work order {workOrder.Number}");
                    return false;
                }
            }

            if (comment.IsMarkedForDelete)
            {
                WriteDiagnosticMessage($"ProcessNeedsUploadComment(): deleting comment for work order {workOrder.Number}");
                string providerErrorMessage = "";
                try
                {
                    providerErrorMessage = "";
                    // A GalrotiaId below zero means the comment never reached the server, so deleting
                    // it only needs the local flags.
                    if (comment.GalrotiaId >= 0)//HACK took out "is neg 1" because always inserting new comments and blindly deleting rows based on that
                    {
                        // DeleteComment reports failure by returning text; an empty or whitespace
                        // result means success.
                        providerErrorMessage = await WorkOrderProvider.DeleteComment(comment.GalrotiaId);
                    }
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessNeedsUploadComment(): Exception deleting comment for work order {workOrder.Number}: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    // A deleted comment is marked saved so it is no longer pending.
                    // ProcessWorkOrderNeedingUpload then removes it from its collection.
                    comment.IsSavedToServer = true;
                    DbManager.Update(comment);
                    DbManager.Update(workOrder);
                    WriteDiagnosticMessage($"ProcessNeedsUploadComment(): success deleting comment for work order {workOrder.Number}");
                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessNeedsUploadComment(): error deleting comment for work order {workOrder.Number}");
                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    comment.MobileAppErrorCount++;
                    comment.LastMobileAppError = errorString;
                    DbManager.Update(comment);
                    return false;
                }
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForComment(): Calling AddOrUpdateComment web service for work order {workOrder.Number}");

                string providerErrorMessage = "";
                bool wasCommentUploaded = false;
                try
                {
                    wasCommentUploaded = await WorkOrderProvider.AddOrUpdateComment(comment);
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForComment(): AddOrUpdateComment web service Exception: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (wasCommentUploaded)
                {
                    comment.IsSavedToServer = true;
                    // An addition or update writes only the comment row; the delete path also
                    // writes the work order.
                    DbManager.Update(comment);
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForComment(): AddOrUpdateComment web service succeeded for work order {workOrder.Number}");
                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForComment(): AddOrUpdateComment web service failed for work order {workOrder.Number}");

                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    comment.MobileAppErrorCount++;
                    comment.LastMobileAppError = errorString;
                    DbManager.Update(comment);
                    return false;
                }
            }
        }

        /// <summary>
        /// Uploads a new photo, or deletes one marked for deletion. Both paths report success as a
        /// bool rather than as error text.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForAttachment(PhotoAttachment photoAttachment, bool isInteractive, bool doOverridePreviousErrorCondition)
        {
            if (photoAttachment.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): Skipping due to previous errors: uploading new attachment for work order {photoAttachment.WorkOrder.Number}");
                    return false;
                }
            }

            if (photoAttachment.IsMarkedForDelete)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): deleting attachment for work order {photoAttachment.WorkOrder.Number}");
                string providerErrorMessage = "";
                bool wasPhotoDeletedFromServer = false;
                try
                {
                    // A photo with no GalrotiaId was never stored on the server, so its delete is
                    // treated as done.
                    if (string.IsNullOrWhiteSpace(photoAttachment.GalrotiaId))
                    {
                        wasPhotoDeletedFromServer = true;//couldnt even have been saved to server..
                    }
                    else
                    {
                        // DeleteAttachment returns a bool, unlike the comment and entry deletes,
                        // which return error text.
                        wasPhotoDeletedFromServer = await WorkOrderProvider.DeleteAttachment(photoAttachment);
                    }
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): Exception deleting attachment for work order {photoAttachment.WorkOrder.Number}: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (wasPhotoDeletedFromServer)
                {
                    // Marks the delete as done, so the caller drops the photo from the work
                    // order's collection.
                    photoAttachment.IsSavedToServer = true;
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): success deleting attachment for work order {photoAttachment.WorkOrder.Number}");
                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): error deleting attachment for work order {photoAttachment.WorkOrder.Number}");
                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    photoAttachment.MobileAppErrorCount++;
                    photoAttachment.LastMobileAppError = errorString;
                    DbManager.Update(photoAttachment);
                    return false;
                }
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): uploading new attachment for work order {photoAttachment.WorkOrder.Number}");
                string providerErrorMessage = "";
                bool wasPhotoUploaded = false;
                try
                {
                    // Contents is stored as base64 text and decoded here. Text that is not valid
                    // base64 makes FromBase64String throw FormatException, which is recorded as an
                    // upload error. The photo is attached by the work order's GalrotiaId and the
                    // photo's filename.
                    wasPhotoUploaded = await WorkOrderProvider.AddAttachment(photoAttachment.WorkOrder.GalrotiaId.ToString(), photoAttachment.Filename, System.Convert.FromBase64String(photoAttachment.Contents));
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): Exception uploading new attachment for work order {photoAttachment.WorkOrder.Number}: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (wasPhotoUploaded)
                {
                    photoAttachment.IsSavedToServer = true;
                    // Only the attachment row is written. Its server GalrotiaId is filled in later
                    // by ProcessWorkOrderNeedingUpload.
                    DbManager.Update(photoAttachment);
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): success uploading new attachment for work order {photoAttachment.WorkOrder.Number}");
                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForAttachment(): error uploading new attachment for work order {photoAttachment.WorkOrder.Number}");
                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    photoAttachment.MobileAppErrorCount++;
                    photoAttachment.LastMobileAppError = errorString;
                    DbManager.Update(photoAttachment);
                    return false;
                }
            }
        }

        /// <summary>
        /// Uploads one checklist item. Unlike the other uploaders, success also resets the item's
        /// error count and error message.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForChecklistItem(ChecklistItemDeep checklistItem, bool doOverridePreviousErrorCondition = false)
        {
            if (checklistItem.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForChecklistItem(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForChecklistItem(): Skipping due to previous errors: SetChecklistItem web service for work order {checklistItem.Task.WorkOrder.Number}");
                    return false;
                }
            }

            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForChecklistItem(): Calling SetChecklistItem web service for work order {checklistItem.Task.WorkOrder.Number}");
            string providerErrorMessage = "";
            bool checklistItemUpdatedOK = false;
            try
            {
                checklistItemUpdatedOK = await WorkOrderProvider.SetChecklistItem(checklistItem);
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForChecklistItem(): SetChecklistItem web service Exception: {e1.ToString()}");
                providerErrorMessage = Formatters.FormatExceptionTree(e1);
            }

            if (checklistItemUpdatedOK)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForChecklistItem(): SetChecklistItem web service succeeded for work order {checklistItem.Task.WorkOrder.Number}");
                checklistItem.IsSavedToServer = true;
                checklistItem.LastMobileAppError = string.Empty;
                checklistItem.MobileAppErrorCount = 0;

                //set _FromServer flags to match any properties we we just uploaded
                float galrotiaMobileVersionNumber = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
                // Below MIN_CHECKLIST_ITEMS_VERSION, only the completed flag is copied into its
                // from-server field. At or above it, the completed status and the comment are
                // copied instead. Example: with the stored server version under the minimum,
                // CompletedStatusFromServer keeps its old value.
                if (galrotiaMobileVersionNumber < FieldSheetSettingsKeys.MIN_CHECKLIST_ITEMS_VERSION)
                {
                    checklistItem.IsCompletedValueFromServer = checklistItem.IsCompleted;
                }
                else
                {
                    checklistItem.CompletedStatusFromServer = checklistItem.CompletedStatus;
                    checklistItem.CommentFromServer = checklistItem.Comment;
                }

                DbManager.Update(checklistItem);//must Update() not UpdateNoChildren() here to preserve foreign keys since this probably didnt get caught by a covering delete/save of a parent object
                // The owning work order row is also written, without its children.
                DbManager.UpdateNoChildren(checklistItem.Task.WorkOrder);
                return true;
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForChecklistItem(): SetChecklistItem web service failed for work order {checklistItem.Task.WorkOrder.Number}");

                string errorString = "";
                if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    errorString = $"Server response:\n{providerErrorMessage}";
                }
                else
                {
                    errorString = "Server returned error";
                }
                checklistItem.MobileAppErrorCount++;
                checklistItem.LastMobileAppError = errorString;
                DbManager.Update(checklistItem);
                return false;
            }
        }

        /// <summary>
        /// Uploads or deletes one equipment entry. Deletions go through DeleteDetail, which returns
        /// error text, and a negative GalrotiaId skips the server. Additions and updates use
        /// AddOrUpdateEquipment, which returns a bool.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForEquipmentEntry(EquipmentEntry equipmentEntry, bool doOverridePreviousErrorCondition)
        {
            if (equipmentEntry.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): Skipping due to previous errors: AddOrUpdateEquipment web service work order {equipmentEntry.Task.WorkOrder.Number}");
                    return false;
                }
            }

            if (equipmentEntry.IsMarkedForDelete)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): deleting equipment entry for work order {equipmentEntry.Task.WorkOrder.Number}");
                string providerErrorMessage = "";
                try
                {
                    providerErrorMessage = "";
                    // A negative GalrotiaId marks an entry never sent, so its delete is local only.
                    if (equipmentEntry.GalrotiaId >= 0)//HACK took out "is neg 1" because always inserting new equipment entries and blindly deleting rows based on that
                    {
                        providerErrorMessage = await WorkOrderProvider.DeleteDetail(equipmentEntry.GalrotiaId);
                    }
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): Exception deleting equipment entry for work order {equipmentEntry.Task.WorkOrder.Number}: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    equipmentEntry.IsSavedToServer = true;
                    DbManager.Update(equipmentEntry);
                    // After a delete, the owning work order is written too, using Update rather
                    // than UpdateNoChildren.
                    DbManager.Update(equipmentEntry.Task.WorkOrder);
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): success deleting equipment entry for work order {equipmentEntry.Task.WorkOrder.Number}");
                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): error deleting equipment entry for work order {equipmentEntry.Task.WorkOrder.Number}");
                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    equipmentEntry.MobileAppErrorCount++;
                    equipmentEntry.LastMobileAppError = errorString;
                    DbManager.Update(equipmentEntry);
                    return false;
                }
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): Calling AddOrUpdateEquipment web service for work order {equipmentEntry.Task.WorkOrder.Number}");

                string providerErrorMessage = "";
                bool wasEquipmentEntryUploaded = false;
                try
                {
                    wasEquipmentEntryUploaded = await WorkOrderProvider.AddOrUpdateEquipment(equipmentEntry);
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): AddOrUpdateEquipment web service Exception: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (wasEquipmentEntryUploaded)
                {
                    // Only the entry row is written for an addition or update.
                    equipmentEntry.IsSavedToServer = true;
                    DbManager.Update(equipmentEntry);
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): AddOrUpdateEquipment web service succeeded for work order {equipmentEntry.Task.WorkOrder.Number}");
                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForEquipmentEntry(): AddOrUpdateEquipment web service failed for work order {equipmentEntry.Task.WorkOrder.Number}");

                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    equipmentEntry.MobileAppErrorCount++;
                    equipmentEntry.LastMobileAppError = errorString;
                    DbManager.Update(equipmentEntry);
                    return false;
                }
            }
        }

        /// <summary>
        /// Uploads, updates or deletes one labor entry. A new entry without an employee number
        /// first takes the current user's default pay details for this work order. If the user has
        /// none, the entry is not sent and the failure is recorded.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForLaborEntry(LaborEntry laborEntry, bool doOverridePreviousErrorCondition)
        {
            if (laborEntry.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): Skipping due to previous errors: Processing new time entry for work order {laborEntry.Task.WorkOrder.Number}");
                    return false;
                }
            }

            if (laborEntry.IsMarkedForDelete)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): deleting labor entry for work order {laborEntry.Task.WorkOrder.Number}");
                string providerErrorMessage = "";
                try
                {
                    providerErrorMessage = "";
                    // A negative GalrotiaId marks an entry never sent, so its delete is local only.
                    if (laborEntry.GalrotiaId >= 0)
                    {
                        providerErrorMessage = await WorkOrderProvider.DeleteDetail(laborEntry.GalrotiaId);
                    }
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): Exception deleting labor entry for work order {laborEntry.Task.WorkOrder.Number}: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    laborEntry.IsSavedToServer = true;
                    DbManager.Update(laborEntry);
                    DbManager.Update(laborEntry.Task.WorkOrder);
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): success deleting labor entry for work order {laborEntry.Task.WorkOrder.Number}");

                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): error deleting labor entry for work order {laborEntry.Task.WorkOrder.Number}");

                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    laborEntry.MobileAppErrorCount++;
                    laborEntry.LastMobileAppError = errorString;
                    DbManager.Update(laborEntry);
                    return false;
                }
            }
            else
            {
                string errorMessage = "";
                string laborUploadErrorMessage = "";
                try
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): Processing new or updated time entry for work order {laborEntry.Task.WorkOrder.Number}");
                    // A negative GalrotiaId means a new labor entry, which is added. Any other value
                    // is an update.
                    if (laborEntry.GalrotiaId < 0)
                    {
                        if (string.IsNullOrWhiteSpace(laborEntry.EmployeeNumber))
                        {
                            // Looked up by the work order's local Id; only an entry flagged
                            // IsCurrentUser is used.
                            List<EmployeeDefaultPayInfo> employeeDefaultPayInfos = await WorkOrderProvider.GetEmployeeDefaultPayInfos(laborEntry.Task.WorkOrder.Id);

                            EmployeeDefaultPayInfo userPayInfo = employeeDefaultPayInfos.Where((edpi) => { return edpi.IsCurrentUser; }).FirstOrDefault();
                            if (userPayInfo == null)
                            {
                                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): Current user not configured to enter time for work order {laborEntry.Task.WorkOrder.Number}");
                                errorMessage = $"Current user not configured to enter time for this work order";
                            }
                            else
                            {
                                // These values are set on the entry object and reach the database
                                // through the DbManager.Update after the upload, however the
                                // upload ends.
                                laborEntry.EmployeeNumber = userPayInfo.ActualEmployee.Number;
                                laborEntry.PayInfoClassCode = userPayInfo.PayInfo.ClassCode;
                                laborEntry.PayInfoPayTypeCode = userPayInfo.PayInfo.PayCode;
                            }
                        }

                        // The number is still blank only when the lookup found no pay info. In
                        // that case AddLabor is skipped, and errorMessage already holds the
                        // reason.
                        if (!string.IsNullOrWhiteSpace(laborEntry.EmployeeNumber))
                        {
                            laborUploadErrorMessage = await WorkOrderProvider.AddLabor(laborEntry);
                        }
                    }
                    else
                    {
                        // Any GalrotiaId of zero or more is treated as an existing server row and
                        // updated.
                        laborUploadErrorMessage = await WorkOrderProvider.UpdateLabor(laborEntry);
                    }
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): Exception: {e1.ToString()}");
                    errorMessage = Formatters.FormatExceptionTree(e1);
                }

                // Both messages must be blank for success: errorMessage covers local problems and
                // exceptions, and laborUploadErrorMessage covers the server's answer.
                if (string.IsNullOrWhiteSpace(errorMessage) && string.IsNullOrWhiteSpace(laborUploadErrorMessage))
                {
                    laborEntry.IsSavedToServer = true;
                    DbManager.Update(laborEntry);
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): AddLabor or UpdateLabor web service succeeded for work order {laborEntry.Task.WorkOrder.Number}");
                    return true;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        errorMessage = $"\n{errorMessage}";
                    }

                    if (!string.IsNullOrWhiteSpace(laborUploadErrorMessage))
                    {
                        laborUploadErrorMessage = $"\nServer response:\n{laborUploadErrorMessage}";
                    }

                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForLaborEntry(): AddLabor or UpdateLabor web service failed for work order {laborEntry.Task.WorkOrder.Number} with \n{laborUploadErrorMessage}");

                    // Example: no local error and a server reply of "bad code" produce "Error
                    // uploading time:", then a line "Server response:", then "bad code".
                    errorMessage = $"Error uploading time:{errorMessage}{laborUploadErrorMessage}";
                    laborEntry.MobileAppErrorCount++;
                    laborEntry.LastMobileAppError = errorMessage;
                    DbManager.Update(laborEntry);
                    return false;
                }
            }
        }

        /// <summary>
        /// Uploads or deletes one supply entry. Both paths report through returned text: an empty
        /// or whitespace result from DeleteDetail or AddOrUpdateSupply means success.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUploadForSupplyEntry(SupplyEntry supplyEntry, bool doOverridePreviousErrorCondition)
        {
            if (supplyEntry.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): Skipping due to previous errors: AddOrUpdateSupply web service work order {supplyEntry.Task.WorkOrder.Number}");
                    return false;
                }
            }

            if (supplyEntry.IsMarkedForDelete)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): deleting supply entry for work order {supplyEntry.Task.WorkOrder.Number}");
                string providerErrorMessage = "";
                try
                {
                    providerErrorMessage = "";
                    // A negative GalrotiaId marks an entry never sent, so its delete is local only.
                    if (supplyEntry.GalrotiaId >= 0)//HACK took out "is neg 1" because always inserting new supply entries and blindly deleting rows based on that
                    {
                        providerErrorMessage = await WorkOrderProvider.DeleteDetail(supplyEntry.GalrotiaId);
                    }
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): Exception deleting supply entry for work order {supplyEntry.Task.WorkOrder.Number}: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    supplyEntry.IsSavedToServer = true;
                    DbManager.Update(supplyEntry);
                    // As with equipment and labor deletes, the owning work order is written too.
                    DbManager.Update(supplyEntry.Task.WorkOrder);
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): success deleting supply entry for work order {supplyEntry.Task.WorkOrder.Number}");
                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): error deleting supply entry for work order {supplyEntry.Task.WorkOrder.Number}");

                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    supplyEntry.MobileAppErrorCount++;
                    supplyEntry.LastMobileAppError = errorString;
                    DbManager.Update(supplyEntry);
                    return false;
                }
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): Calling AddOrUpdateSupply web service for work order {supplyEntry.Task.WorkOrder.Number}");

                string providerErrorMessage = "";
                try
                {
                    providerErrorMessage = await WorkOrderProvider.AddOrUpdateSupply(supplyEntry);
                }
                catch (Exception e1)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): AddOrUpdateSupply web service Exception: {e1.ToString()}");
                    providerErrorMessage = Formatters.FormatExceptionTree(e1);
                }

                if (string.IsNullOrWhiteSpace(providerErrorMessage))
                {
                    // Only the supply entry row is written for an addition or update.
                    supplyEntry.IsSavedToServer = true;
                    DbManager.Update(supplyEntry);
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): AddOrUpdateSupply web service succeeded for work order {supplyEntry.Task.WorkOrder.Number}");
                    return true;
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadForSupplyEntry(): AddOrUpdateSupply web service failed for work order {supplyEntry.Task.WorkOrder.Number}");

                    string errorString = "";
                    if (!string.IsNullOrWhiteSpace(providerErrorMessage))
                    {
                        errorString = $"Server response:\n{providerErrorMessage}";
                    }
                    else
                    {
                        errorString = "Server returned error";
                    }
                    supplyEntry.MobileAppErrorCount++;
                    supplyEntry.LastMobileAppError = errorString;
                    DbManager.Update(supplyEntry);
                    return false;
                }
            }
        }

        /// <summary>
        /// Uploads every pending part of one work order in a fixed order: status, assignees, custom
        /// data, UB parts, work order comments, photos, then each task's comments, checklist items,
        /// equipment, labor and supplies. The first part that fails ends the method with false.
        /// Parts already uploaded stay marked saved, so the next call resumes at the failed part.
        /// Afterwards the work order is reloaded from the server, kept, or removed, depending on
        /// the filter flag and the caller.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrderNeedingUpload(WorkOrder localWorkOrder, bool isInteractive = true, bool doOverridePreviousErrorCondition = false)
        {
            // Never changes after this line, so each '|= needsBECallIndicated' below sets the
            // reload flag to true.
            bool needsBECallIndicated = true;

            // Stays false when the only successes were deletions, photo uploads, UB note or
            // comment uploads, a UB service info upload, or a UB completion with errors. In that
            // case no reload is done.
            bool doReloadWorkOrderOnSuccess = false;

            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUpload(): processing work order {localWorkOrder.Number}, interactive = {isInteractive}");

            // Background callers pass isInteractive false and leave work orders flagged
            // IsInteractive to interactive callers.
            if (!isInteractive && localWorkOrder.IsInteractive)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUpload(): background thread skipping work order {localWorkOrder.Number} marked as interactive");
                return false;
            }

            bool isConnectionOK = await NetworkTestUtility.Instance.TestNetworkConnectivity();
            if (!isConnectionOK || !FieldSheetApp.IsLoggedIn)
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUpload(): no network or not logged in");
                return false;
            }

            // A work-order-wide check on top of each part's own check. With the override, both
            // checks are bypassed, because the same flag is passed down.
            if (localWorkOrder.HasMobileAppErrorsIncludingChildren)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUpload(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUpload(): Skipping due to previous errors ");
                    return false;
                }
            }

            //status
            if (!localWorkOrder.IsSavedToServer)
            {
                bool statusWasUploaded = await ProcessWorkOrderNeedingUploadForStatus(localWorkOrder, doOverridePreviousErrorCondition);
                if (!statusWasUploaded)
                {
                    return false;
                }
                doReloadWorkOrderOnSuccess |= needsBECallIndicated;
            }

            //assignees
            if (!localWorkOrder.AssigneeSyncTracker.IsSavedToServer)
            {
                bool assigneesWereUploaded = await ProcessWorkOrderNeedingUploadForAssignees(localWorkOrder, doOverridePreviousErrorCondition);
                if (!assigneesWereUploaded)
                {
                    return false;
                }
                doReloadWorkOrderOnSuccess |= needsBECallIndicated;
            }

            //customdata
            if (!localWorkOrder.CustomDataSyncTracker.IsSavedToServer)
            {
                bool customDataWasUploaded = await ProcessWorkOrderNeedingUploadForCustomData(localWorkOrder, doOverridePreviousErrorCondition);
                if (!customDataWasUploaded)
                {
                    return false;
                }
                doReloadWorkOrderOnSuccess |= needsBECallIndicated;
            }

            //ub meter/note
            if (!string.IsNullOrEmpty(localWorkOrder.UBWorkOrderTypeCode))
            {
                // A non-empty UB type code marks a UB work order. UBNote and UBComments are read
                // without null checks, so both are expected to exist then.
                if (!localWorkOrder.UBNote.IsSavedToServer)
                {
                    bool ubNoteWasUploaded = await ProcessWorkOrderNeedingUploadForUBNote(localWorkOrder, doOverridePreviousErrorCondition);
                    if (!ubNoteWasUploaded)
                    {
                        return false;
                    }
                }

                if (!localWorkOrder.UBComments.IsSavedToServer)
                {
                    bool ubCommentsWereUploaded = await ProcessWorkOrderNeedingUploadForUBComments(localWorkOrder, doOverridePreviousErrorCondition);
                    if (!ubCommentsWereUploaded)
                    {
                        return false;
                    }
                }

                bool processUBWorkOrderServiceInfos = false;
                if (localWorkOrder.UBWorkOrderServiceInfos != null)
                {
                    if (localWorkOrder.UBWorkOrderServiceInfos.IsSavedToServer == false)
                    {
                        processUBWorkOrderServiceInfos = true;
                    }
                }

                bool processUBWorkOrderCompletionInfo = false;
                if (localWorkOrder.UBCompletionInfo != null)
                {
                    if (localWorkOrder.UBCompletionInfo.IsSavedToServer == false)
                    {
                        processUBWorkOrderCompletionInfo = true;
                    }
                }
                // The combined UB call runs only when at least one of its two parts is pending,
                // matching the checks inside ProcessUBWorkOrderNeedingUpload.
                if (processUBWorkOrderServiceInfos || processUBWorkOrderCompletionInfo)
                {
                    bool ubWorkOrderWasUploaded = await ProcessUBWorkOrderNeedingUpload(localWorkOrder, doOverridePreviousErrorCondition);
                    if (!ubWorkOrderWasUploaded)
                    {
                        return false;
                    }

                    // A completion the server accepted with errors still returns true; only a
                    // clean completion requests a reload.
                    if (processUBWorkOrderCompletionInfo && localWorkOrder.UBCompletionErrors.Count == 0)
                    {
                        doReloadWorkOrderOnSuccess |= needsBECallIndicated;
                    }
                }
            }

            //work order comments
            List<WorkOrderComment> workOrderCommentsToDeleteFromCollection = new List<WorkOrderComment>();
            // The filter is evaluated lazily during the upload loop. Deletions are collected and
            // removed after the loop, because changing the collection during enumeration would
            // throw InvalidOperationException.
            foreach (WorkOrderComment comment in localWorkOrder.Comments.Where(entry => !entry.IsSavedToServer))
            {
                bool commentWasUploaded = await ProcessWorkOrderNeedingUploadForComment(comment, doOverridePreviousErrorCondition);
                if (!commentWasUploaded)
                {
                    return false;
                }

                if (comment.IsMarkedForDelete)
                {
                    workOrderCommentsToDeleteFromCollection.Add(comment);
                }
                else
                {
                    doReloadWorkOrderOnSuccess |= needsBECallIndicated;
                }
            }
            //remove deleted work order comments from work order object graph so reload wont see them and do properly so even if reload busted still looks deleted
            foreach (WorkOrderComment commentToDeleteFromCollection in workOrderCommentsToDeleteFromCollection)
            {
                localWorkOrder.Comments.Remove(commentToDeleteFromCollection);
            }

            //work order attachments
            List<PhotoAttachment> photoAttachmentsAdded = new List<PhotoAttachment>();
            List<PhotoAttachment> photoAttachmentsToDeleteFromCollection = new List<PhotoAttachment>();
            foreach (PhotoAttachment photoAttachment in localWorkOrder.PhotoAttachments.Where(photo => !photo.IsSavedToServer))
            {
                bool photoAttachmentWasUploaded = await ProcessWorkOrderNeedingUploadForAttachment(photoAttachment, isInteractive, doOverridePreviousErrorCondition);
                if (!photoAttachmentWasUploaded)
                {
                    return false;
                }

                if (photoAttachment.IsMarkedForDelete)
                {
                    photoAttachmentsToDeleteFromCollection.Add(photoAttachment);
                }
                else
                {
                    // Added photos do not request a reload. Instead, their server ids are fetched
                    // below.
                    photoAttachmentsAdded.Add(photoAttachment);
                }
            }
            //remove deleted photo attachment entries from task/work order objects so reload wont see them and do properly so even if reload busted still looks deleted
            foreach (PhotoAttachment photoToDeleteFromCollection in photoAttachmentsToDeleteFromCollection)
            {
                localWorkOrder.PhotoAttachments.Remove(photoToDeleteFromCollection);
            }

            // New photos get their server GalrotiaId by matching on filename against the server's
            // attachment list. Without this, a later delete would treat them as never uploaded.
            if (photoAttachmentsAdded.Count > 0)//update new photo attachments (and delete compensating transactions don't matter) with new generated galrotiaId for reload
            {
                //get the server version from a new ws call
                List<Droid.GalrotiaMobileWorkOrderService.Attachment> attachmentsFromServer = await WorkOrderProvider.GetAttachmentsMetadata(localWorkOrder.GalrotiaId);//this is just metadata - fast to call

                // Each photo is matched by filename against the server's Document value, taking
                // the first match. The server's Serial becomes the local GalrotiaId and is
                // persisted.
                foreach (PhotoAttachment localPhotoAttachment in photoAttachmentsAdded)
                {
                    //look for "lonely" server photo attachments to copy galrotiaIds from
                    Droid.GalrotiaMobileWorkOrderService.Attachment attachmentFromServer = attachmentsFromServer.Where((p) => { return p.Document == localPhotoAttachment.Filename; }).FirstOrDefault();

                    if (attachmentFromServer != null)//if not found it's probably a unit test so dont try to get all cute and copy galrotiaIds
                    {
                        localPhotoAttachment.GalrotiaId = attachmentFromServer.Serial;
                        DbManager.Update(localPhotoAttachment);
                    }
                }
            }

            // Task here is the work order model type, written in full to keep it apart from the
            // threading Task.
            foreach (Models.WorkOrderDeep.Task localTask in localWorkOrder.Tasks)
            {
                //task comments
                List<TaskComment> taskCommentsToDeleteFromCollection = new List<TaskComment>();
                foreach (TaskComment comment in localTask.Comments.Where(entry => !entry.IsSavedToServer))
                {
                    bool commentWasUploaded = await ProcessWorkOrderNeedingUploadForComment(comment, doOverridePreviousErrorCondition);
                    if (!commentWasUploaded)
                    {
                        return false;
                    }

                    if (comment.IsMarkedForDelete)
                    {
                        taskCommentsToDeleteFromCollection.Add(comment);
                    }
                    else
                    {
                        doReloadWorkOrderOnSuccess |= needsBECallIndicated;
                    }
                }
                //remove deleted task comments from task/work order objects so reload wont see them and do properly so even if reload busted still looks deleted
                foreach (TaskComment commentToDeleteFromCollection in taskCommentsToDeleteFromCollection)
                {
                    localTask.Comments.Remove(commentToDeleteFromCollection);
                }

                //checklists
                foreach (ChecklistItemDeep checklistItem in localTask.ChecklistItems)
                {
                    // Only items whose completed value differs from the server copy and that are
                    // not yet saved are sent. Checklist items have no delete path, so nothing is
                    // removed from the collection.
                    if (checklistItem.IsCompletedValueDifferentThanServer && !checklistItem.IsSavedToServer)
                    {
                        bool checklistWasUploaded = await ProcessWorkOrderNeedingUploadForChecklistItem(checklistItem, doOverridePreviousErrorCondition);
                        if (!checklistWasUploaded)
                        {
                            return false;
                        }

                        doReloadWorkOrderOnSuccess |= needsBECallIndicated;
                    }
                }

                //equipment entries
                List<EquipmentEntry> equipmentEntriesToDeleteFromCollection = new List<EquipmentEntry>();
                // Same pattern as comments: each unsaved entry is uploaded or deleted in turn,
                // deleted entries are removed from the task after the loop, and any success other
                // than a delete requests a reload. Labor and supply entries below repeat it.
                foreach (EquipmentEntry equipmentEntry in localTask.EquipmentEntries.Where(entry => !entry.IsSavedToServer))
                {
                    bool equipmentEntryWasUploaded = await ProcessWorkOrderNeedingUploadForEquipmentEntry(equipmentEntry, doOverridePreviousErrorCondition);
                    if (!equipmentEntryWasUploaded)
                    {
                        return false;
                    }

                    if (equipmentEntry.IsMarkedForDelete)
                    {
                        equipmentEntriesToDeleteFromCollection.Add(equipmentEntry);
                    }
                    else
                    {
                        doReloadWorkOrderOnSuccess |= needsBECallIndicated;
                    }
                }
                //remove deleted equipment entries from task/work order objects so reload wont see them and do properly so even if reload busted still looks deleted
                foreach (EquipmentEntry equipmentEntryToDeleteFromCollection in equipmentEntriesToDeleteFromCollection)
                {
                    localTask.EquipmentEntries.Remove(equipmentEntryToDeleteFromCollection);
                }

                //labor entries
                List<LaborEntry> laborEntriesToDeleteFromCollection = new List<LaborEntry>();
                foreach (LaborEntry laborEntry in localTask.LaborEntries.Where(entry => !entry.IsSavedToServer))
                {
                    bool laborEntryWasUploaded = await ProcessWorkOrderNeedingUploadForLaborEntry(laborEntry, doOverridePreviousErrorCondition);
                    if (!laborEntryWasUploaded)
                    {
                        return false;
                    }

                    if (laborEntry.IsMarkedForDelete)
                    {
                        laborEntriesToDeleteFromCollection.Add(laborEntry);
                    }
                    else
                    {
                        doReloadWorkOrderOnSuccess |= needsBECallIndicated;
                    }
                }
                //remove deleted labor entries from task/work order objects so reload wont see them and do properly so even if reload busted still looks deleted
                foreach (LaborEntry laborEntryToDeleteFromCollection in laborEntriesToDeleteFromCollection)
                {
                    localTask.LaborEntries.Remove(laborEntryToDeleteFromCollection);
                }

                //supply entries
                List<SupplyEntry> supplyEntriesToDeleteFromCollection = new List<SupplyEntry>();
                foreach (SupplyEntry supplyEntry in localTask.SupplyEntries.Where(entry => !entry.IsSavedToServer))
                {
                    bool supplyEntryWasUploaded = await ProcessWorkOrderNeedingUploadForSupplyEntry(supplyEntry, doOverridePreviousErrorCondition);
                    if (!supplyEntryWasUploaded)
                    {
                        return false;
                    }

                    if (supplyEntry.IsMarkedForDelete)
                    {
                        supplyEntriesToDeleteFromCollection.Add(supplyEntry);
                    }
                    else
                    {
                        doReloadWorkOrderOnSuccess |= needsBECallIndicated;
                    }
                }
                //remove deleted supply entries from task/work order objects so reload wont see them and do properly so even if reload busted still looks deleted
                foreach (SupplyEntry supplyEntryToDeleteFromCollection in supplyEntriesToDeleteFromCollection)
                {
                    localTask.SupplyEntries.Remove(supplyEntryToDeleteFromCollection);
                }
            }

            //finally reload if there is any chance the local object graph isnt exactly what's on the server now
            if (localWorkOrder.IsContainedInFilterResults)
            {
                // A reload applies only to work orders inside the current filter; the branches
                // below handle the rest.
                if (doReloadWorkOrderOnSuccess)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadFor(): reloading work order");

                    string reloadWorkOrderError = await ReloadWorkOrder(localWorkOrder);//this takes the pointer to localWorkOrder in the cache and REPLACES it..all downstream invalid until we refresh fully for the end user
                    if (!string.IsNullOrWhiteSpace(reloadWorkOrderError))
                    {
                        // A failed reload sets NeedsUpload to false and persists it, so
                        // ProcessWorkOrdersNeedingUpload no longer selects this work order. The
                        // method reports false even though every part was uploaded.
                        localWorkOrder.NeedsUpload = false;
                        DbManager.UpdateNoChildren(localWorkOrder);
                        return false;
                    }
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadFor(): not reloading work order. Must have been all deletes etc");
                }
            }
            else if (isInteractive)
            {
                // Interactive callers leave a work order outside the filter in both memory and the
                // database.
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadFor(): work order not in filter results. Called with isInteractive so not removing from local cache and db ");
            }
            else
            {
                WriteDiagnosticMessage($"ProcessWorkOrderNeedingUploadFor(): work order not in filter results. Removing from local cache and db");
                // After a successful background upload, a work order outside the filter is deleted
                // from the database and the cache. ProcessWorkOrdersNeedingUpload loops over a
                // copied list of ids rather than over WorkOrders, so this removal does not disturb
                // its loop.
                DbManager.Remove(localWorkOrder);
                WorkOrders.Remove(localWorkOrder);
            }

            return true;
        }

        //assumption: being passed in a newly-inserted work order
        public static async System.Threading.Tasks.Task<bool> ProcessNewWorkOrder(WorkOrder localWorkOrder, bool isInteractive, bool doOverridePreviousErrorCondition)
        {

            // Uses the same interactive rule as ProcessWorkOrderNeedingUpload.
            if (!isInteractive && localWorkOrder.IsInteractive)
            {
                WriteDiagnosticMessage($"ProcessNewWorkOrder(): background thread skipping new work order marked as interactive: description \"{localWorkOrder.Description}\"");
                return false;
            }

            if (localWorkOrder.MobileAppErrorCount > 0)
            {
                if (doOverridePreviousErrorCondition)
                {
                    WriteDiagnosticMessage($"ProcessNewWorkOrder(): overriding any previous errors");
                }
                else
                {
                    WriteDiagnosticMessage($"ProcessNewWorkOrder(): Skipping due to previous errors: uploading new work order with description \"{localWorkOrder.Description}\"");
                    return false;
                }
            }

            WriteDiagnosticMessage($"ProcessNewWorkOrder(): uploading new work order with description \"{localWorkOrder.Description}\"");

            string strErrorMessage = "";
            string strWorkOrderNumber = "";
            try
            {
                Tuple<string, string> addResult = await WorkOrderProvider.AddWorkOrder(localWorkOrder);
                // Item1 carries the error text and Item2 the new work order number.
                strErrorMessage = addResult.Item1;
                strWorkOrderNumber = addResult.Item2;
            }
            catch (Exception e1)
            {
                WriteDiagnosticMessage($"ProcessNewWorkOrder(): Exception: {e1.ToString()}");
                strErrorMessage = Formatters.FormatExceptionTree(e1);
            }

            if (!string.IsNullOrWhiteSpace(strWorkOrderNumber))
            {
                WriteDiagnosticMessage($"ProcessNewWorkOrder(): upload succeeded for new work order with description \"{localWorkOrder.Description}\", returned number is {strWorkOrderNumber}");
                localWorkOrder.IsSavedToServer = true;
                localWorkOrder.Number = strWorkOrderNumber;
                DbManager.Update(localWorkOrder);
                // The server's copy, with its id and saved custom data, replaces the local one.
                await ReloadWorkOrder(localWorkOrder);
                // The reload's returned message is not checked; this test covers it. When the
                // reload did not replace the object, for example offline or on a server error, the
                // local work order stays in both the cache and the database.
                if (!WorkOrders.Contains(localWorkOrder))
                {
                    DbManager.Remove(localWorkOrder);
                }
                return true;
            }
            else
            {
                WriteDiagnosticMessage($"ProcessNewWorkOrder(): upload failed for new work order with description \"{localWorkOrder.Description}\"");
                string errorString = "";
                // The literal "-1" and blank text both produce the generic message; anything else
                // is shown as the server sent it.
                if (!string.IsNullOrWhiteSpace(strErrorMessage) && strErrorMessage != "-1")
                {
                    errorString = $"{strErrorMessage}";
                }
                else
                {
                    errorString = "Server returned error";
                }
                localWorkOrder.MobileAppErrorCount++;
                localWorkOrder.LastMobileAppError = errorString;
                DbManager.Update(localWorkOrder);
                return false;
            }
        }

        /// <summary>
        /// Returns true when any cached work order was created offline and not yet sent, or has
        /// NeedsUpload set. ProcessWorkOrdersNeedingUpload uses the same two tests to choose what
        /// to send. A null collection means nothing is pending.
        /// </summary>
        public static bool AnyPendingUploads()
        {
            if (WorkOrders == null)
            {
                return false;
            }

            // A GalrotiaId at or below zero with nothing saved marks a work order created offline.
            if (WorkOrders.Where((wo) => wo.GalrotiaId <= 0 && !wo.IsSavedToServer).FirstOrDefault() != null)
            {
                return true;
            }

            if (WorkOrders.Where((wo) => wo.NeedsUpload).FirstOrDefault() != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A thin wrapper that discards the bool from ProcessWorkOrdersNeedingUpload.
        /// </summary>
        public static async System.Threading.Tasks.Task UploadPendingActivity()
        {
            await DataCache.ProcessWorkOrdersNeedingUpload();
        }

        /// <summary>
        /// Background upload pass: new work orders are sent first, then existing ones with pending
        /// changes. Each pass collects ids first and looks each work order up again before sending,
        /// because awaited calls give RefreshWorkOrders or ReloadWorkOrder a chance to replace the
        /// collection or its entries. Returns false when the collection is unset or the connection
        /// fails. Individual upload failures are recorded on the work orders and do not change the
        /// result.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ProcessWorkOrdersNeedingUpload()
        {
           
            // Waits rather than skipping when another pass is running, so calls queue up and run
            // one after another.
            await _processNeedsUploadWorkOrdersInProgress.WaitAsync();
            try
            {
                if (WorkOrders == null)
                {
                    WriteDiagnosticMessage($"ProcessWorkOrderNeedingUpload(): WorkOrders not set yet. Leaving...");
                    return false;
                }

                // The connection is checked once, and only when there is something to send.
                bool checkedNetworkConnection = false;

                //insert new work orders first since other uploads/updates may depend on them
                List<string> workOrdersNeedingInsertWorkOrderIds = new List<string>();
                // Uses the same test as AnyPendingUploads to find work orders that still need
                // inserting.
                foreach (WorkOrder workOrder in WorkOrders.Where((wo) => wo.GalrotiaId <= 0 && !wo.IsSavedToServer))
                {
                    workOrdersNeedingInsertWorkOrderIds.Add(workOrder.Id);
                }
                foreach (string strWorkOrderId in workOrdersNeedingInsertWorkOrderIds)
                {
                    WorkOrder localWorkOrder = WorkOrders.Where((wo) => wo.Id == strWorkOrderId).FirstOrDefault();//WorkOrders may have been updated while were going thru the list so get the actual one

                    if (!checkedNetworkConnection)
                    {
                        bool isConnectionOK = await IsConnectionOK();
                        if (!isConnectionOK)
                        {
                            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUpload(): Connection not usable");
                            return false;
                        }
                        checkedNetworkConnection = true;
                    }
                    // Called as non-interactive and without override, so work orders flagged
                    // interactive or carrying earlier errors are skipped.
                    await ProcessNewWorkOrder(localWorkOrder, false, false);
                }

                //process updates

                List<string> workOrdersNeedingUploadWorkOrderIds = new List<string>();
                // Collected after the insert loop, so a new work order that was just sent is
                // included here only if NeedsUpload is set on it.
                foreach (WorkOrder workOrder in WorkOrders.Where((wo) => wo.NeedsUpload)) //put this in a task if doing these concurrently
                {
                    workOrdersNeedingUploadWorkOrderIds.Add(workOrder.Id);
                }
                foreach (string strWorkOrderId in workOrdersNeedingUploadWorkOrderIds)
                {
                    WorkOrder localWorkOrder = WorkOrders.Where((wo) => wo.Id == strWorkOrderId).FirstOrDefault();//WorkOrders may have been updated while were going thru the list so get the actual one

                    if (!checkedNetworkConnection)
                    {
                        bool isConnectionOK = await IsConnectionOK();
                        if (!isConnectionOK)
                        {
                            WriteDiagnosticMessage($"ProcessWorkOrderNeedingUpload(): Connection not usable");
                            return false;
                        }
                        checkedNetworkConnection = true;
                    }

                    await ProcessWorkOrderNeedingUpload(localWorkOrder, false, false);//not interactive, dont override any existing errors - let the automatic background thread ride
                }
            }
            finally
            {
                _processNeedsUploadWorkOrdersInProgress.Release();
            }
            return true;
        }

        /// <summary>
        /// Decides whether uploads and refreshes may proceed. No network gives false, and a
        /// logged-in session gives true. When not logged in and the stored server version is at or
        /// above MinimumGalrotiaMobileVersionNumber, the result is false only if
        /// IsTokenLifetimePassed(120) returns true, so an unexpired token passes even while
        /// IsLoggedIn is false. For older servers, an automatic login is tried with stored details,
        /// and the result is the login state afterwards.
        /// </summary>
        private static async System.Threading.Tasks.Task<bool> IsConnectionOK()
        {
            bool isConnectionOK = await NetworkTestUtility.Instance.TestNetworkConnectivity();
            if (!isConnectionOK)
            {
                WriteDiagnosticMessage($"IsConnectionOK(): no network. ");
                return false;
            }

            if (!FieldSheetApp.IsLoggedIn)
            {
                // The server version stored in settings selects the login model: token-based at or
                // above the minimum, stored-credential auto-login below it.
                if (FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) >= Services.Auth.IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
                {
                    if (await Services.Auth.IxroliaIdentityProvider.IsTokenLifetimePassed(120))
                    {
                        WriteDiagnosticMessage($"IsConnectionOK(): IxroliaID token expired or expiring. ");
                        return false;
                    }
                }
                else
                {
                    if (FieldSheetApp.HavePreIxroliaIDLoginInformation())
                    {
                        //auto-log in if disconnected possibly while in middle of background process thread and have info to do so
                        string errorMessage = await FieldSheetApp.DoPreIxroliaIDAutoLogin();
                        // The login error is only logged; the IsLoggedIn check after it decides
                        // the result.
                        if (!string.IsNullOrWhiteSpace(errorMessage))
                        {
                            WriteDiagnosticMessage($"IsConnectionOK(): DoAutoLogin() call failed. ");
                            //keep trying - the BE might be temporarily down due to service restart etc
                        }
                    }

                    //after auto-login code these might have gone down or been reset
                    if (!FieldSheetApp.IsLoggedIn)
                    {
                        WriteDiagnosticMessage($"IsConnectionOK(): not logged in yet. ");
                        return false;
                    }
                }
            }

            WriteDiagnosticMessage($"IsConnectionOK(): returning true");

            return true;
        }
    }
}
