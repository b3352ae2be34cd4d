/*
 * Drives a home screen of work orders. It keeps a filtered, sorted list of all work orders and a
 * second list holding only the emergency ones, plus search, map and sort state. Data enters
 * through PopulateWorkOrders, either from callers or from Search. Search marks the cached orders
 * that match, and PopulateWorkOrders keeps those that pass the filter, sorts them with
 * SortWorkOrders, rebuilds the emergency list and clears the pull-to-refresh flags on the main
 * thread. Sort field and direction are not held in fields: every read goes to the app settings
 * store, and a missing value is written back as a default.
 */
#pragma warning disable 1591

namespace FieldSheet.ViewModels
{
    using Esri.ArcGISRuntime.Mapping;
    using FieldSheet.Models;
    using FieldSheet.Models.WorkOrderDeep;
    using FieldSheet.Services;
    using FieldSheet.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Xamarin.Forms;

    public class HomeViewModel : BaseViewModel
    {
        #region Work Orders

        #region Private Fields

        /// <summary>
        /// Refreshing flags, one per list view: a normal and a no-rows placeholder view for each of
        /// the two lists. PopulateWorkOrders sets all four to false once data is in place.
        /// </summary>
        private bool _workOrdersNoRowsDummyListViewIsRefreshing;
        private bool _workOrdersListViewIsRefreshing;
        private bool _emergencyWorkOrdersNoRowsDummyListViewIsRefreshing;
        private bool _emergencyWorkOrdersListViewIsRefreshing;
        /// <summary>
        /// Starts true and is cleared by the first PopulateWorkOrders call.
        /// </summary>
        private bool _isInitializing = true;

        /// <summary>
        /// Backing field for WorkOrders. PopulateWorkOrders reads it straight after assigning the
        /// property, so it always sees the newly built collection.
        /// </summary>
        private ObservableCollection<WorkOrder> _workOrders;

        #endregion

        #region Work Orders Messages

        /// <summary>
        /// One-element list behind the placeholder row shown when there are no work orders. Index 0
        /// is changed in place, so this list must never be emptied or replaced with an empty one.
        /// </summary>
        public List<NoRowsDummyMessage> WorkOrdersNoRowsDummyList { get; set; } = new List<NoRowsDummyMessage>()
        { new NoRowsDummyMessage(InitializingWorkOrdersLoadingMessage) };

        /// <summary>
        /// First placeholder text for both lists. It is replaced by the no-results messages after
        /// the first population.
        /// </summary>
        public const string InitializingWorkOrdersLoadingMessage = "Loading work orders...";
        public const string NormalNoWorkOrdersFoundMessage = "No work orders found. Consider changing the filter using the icon above.";
        public const string ErrorRetrievingWorkOrdersMessage = "Error retrieving work orders. Pull down to retry.";

        /// <summary>
        /// Emergency-tab counterpart of WorkOrdersNoRowsDummyList. It also starts with the loading
        /// message and is changed at index 0.
        /// </summary>
        public List<NoRowsDummyMessage> EmergencyWorkOrdersNoRowsDummyList { get; set; } = new List<NoRowsDummyMessage>()
        { new NoRowsDummyMessage(InitializingWorkOrdersLoadingMessage) };

        private ObservableCollection<WorkOrder> _emergencyWorkOrders;

        public const string NormalNoEmergencyWorkOrdersFoundMessage = "No emergency work orders found. Consider changing the filter using the icon above.";

        #endregion

        #region Properties

        /// <summary>
        /// Public backing field: writing it directly skips the SelectedTab change notification.
        /// </summary>
        public TabEnum _selectedTab;

        #region Work Orders

        /// <summary>
        /// Clears both lists and the filter criteria by swapping in new instances. Placeholder
        /// messages, refreshing flags and the persisted sort settings keep their current values.
        /// </summary>
        public void Reset()
        {
            WorkOrders = new ObservableCollection<WorkOrder>();
            EmergencyWorkOrders = new ObservableCollection<WorkOrder>();
            FilterCriteria = new FilterCriteria();
        }

        /// <summary>
        /// Null input leaves both lists empty instead of throwing. Either way, the placeholders
        /// switch to their no-results text and the refresh spinners are stopped.
        /// </summary>
        public void PopulateWorkOrders(ObservableCollection<WorkOrder> workOrders)
        {
            if (workOrders != null)
            {
                // Only orders flagged IsContainedInFilterResults are kept, so a search match that
                // the filter excludes still does not appear.
                WorkOrders = new ObservableCollection<WorkOrder>(SortWorkOrders(workOrders.Where(wo => wo.IsContainedInFilterResults)));
            }
            else
            {
                WorkOrders = new ObservableCollection<WorkOrder>();
            }
            // Built from the already filtered and sorted main list, so it keeps the same order.
            // For example, a main list [A(emergency), B, C(emergency)] gives [A, C].
            EmergencyWorkOrders = new ObservableCollection<WorkOrder>();

            foreach (var wo in _workOrders)
            {
                if (wo.IsEmergency)
                {
                    EmergencyWorkOrders.Add(wo);
                }
            }

            if (_isInitializing)
            {
                _isInitializing = false;
            }

            // After any population the placeholders stop saying "loading". They are only visible
            // when the matching list is empty.
            WorkOrdersNoRowsDummyList[0].Message = NormalNoWorkOrdersFoundMessage;
            EmergencyWorkOrdersNoRowsDummyList[0].Message = NormalNoEmergencyWorkOrdersFoundMessage;

            // Raised again because the EmergencyWorkOrders setter notified while that collection
            // was still empty, before the loop filled it.
            NotifyPropertyChanged("WorkOrders");
            NotifyPropertyChanged("EmergencyWorkOrders");

            // Queued to the main thread, so the spinners stop after this method returns even when
            // it already runs on the main thread, as it does from Search.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                WorkOrdersNoRowsDummyListViewIsRefreshing = false;
                WorkOrdersListViewIsRefreshing = false;

                EmergencyWorkOrdersNoRowsDummyListViewIsRefreshing = false;
                EmergencyWorkOrdersListViewIsRefreshing = false;
            });
        }

        /// <summary>
        /// Bound to the no-rows placeholder view of the all-orders list. The next three properties
        /// cover the main list and the emergency pair the same way.
        /// </summary>
        public bool WorkOrdersNoRowsDummyListViewIsRefreshing
        {
            get => _workOrdersNoRowsDummyListViewIsRefreshing;
            set => SetProperty(ref _workOrdersNoRowsDummyListViewIsRefreshing, value);
        }

        public bool WorkOrdersListViewIsRefreshing
        {
            get => _workOrdersListViewIsRefreshing;
            set => SetProperty(ref _workOrdersListViewIsRefreshing, value);
        }

        public bool EmergencyWorkOrdersNoRowsDummyListViewIsRefreshing
        {
            get => _emergencyWorkOrdersNoRowsDummyListViewIsRefreshing;
            set => SetProperty(ref _emergencyWorkOrdersNoRowsDummyListViewIsRefreshing, value);
        }

        public bool EmergencyWorkOrdersListViewIsRefreshing
        {
            get => _emergencyWorkOrdersListViewIsRefreshing;
            set => SetProperty(ref _emergencyWorkOrdersListViewIsRefreshing, value);
        }

        /// <summary>
        /// Sorts by the stored field and direction, then breaks ties with a fixed chain of other
        /// keys. Only the first key follows the direction. For example, under descending Priority,
        /// two orders with equal weighting still come out earlier-start-date first.
        /// </summary>
        private ObservableCollection<WorkOrder> SortWorkOrders(IEnumerable<WorkOrder> inputWorkOrders)
        {
            // Custom comparers for the dates and the string weighting. With ascending order,
            // whatever a comparer ranks greater comes later.
            var dateTimeComparer = new DateTimeNullIsGreaterThanComparer();
            var stringComparer = new StringNullIsGreaterThanComparer();

            // Returned as is when no case matches. For example, a stored direction of 2 casts to a
            // value neither inner switch handles, so the result is empty and the screen shows the
            // no-results text.
            var sortedList = new ObservableCollection<WorkOrder>();

            switch (SortByField)
            {
                case SortByFieldEnum.Number:
                    switch (SortByDirection)
                    {
                        case SortByDirectionEnum.Ascending:
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders.OrderBy(workOrder => workOrder.Number));
                            break;

                        case SortByDirectionEnum.Descending:
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders.OrderByDescending(workOrder => workOrder.Number));
                            break;
                    }
                    break;

                case SortByFieldEnum.Priority:
                    switch (SortByDirection)
                    {
                        case SortByDirectionEnum.Ascending:
                            // PriorityCodeWeighting is a string, so its order comes from
                            // stringComparer, not from a numeric comparison.
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders
                                .OrderBy(workOrder => workOrder.PriorityCodeWeighting, stringComparer)
                                .ThenBy(workOrder => workOrder.ScheduledStartDate, dateTimeComparer)
                                .ThenBy(workOrder => workOrder.Status)
                                .ThenBy(workOrder => workOrder.Number)
                                );
                            break;

                        case SortByDirectionEnum.Descending:
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders
                                .OrderByDescending(workOrder => workOrder.PriorityCodeWeighting, stringComparer)
                                .ThenBy(workOrder => workOrder.ScheduledStartDate, dateTimeComparer)
                                .ThenBy(workOrder => workOrder.Status)
                                .ThenBy(workOrder => workOrder.Number)
                                );
                            break;
                    }
                    break;

                case SortByFieldEnum.ScheduledStartDate:
                    switch (SortByDirection)
                    {
                        case SortByDirectionEnum.Ascending:
                            // Ties on start date fall back to weighting in descending order, the
                            // reverse of the weighting order used by an ascending Priority sort.
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders
                                .OrderBy(workOrder => workOrder.ScheduledStartDate, dateTimeComparer)
                                .ThenByDescending(workOrder => workOrder.PriorityCodeWeighting, stringComparer)
                                .ThenBy(workOrder => workOrder.Status)
                                .ThenBy(workOrder => workOrder.Number));
                            break;

                        case SortByDirectionEnum.Descending:
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders
                                .OrderByDescending(workOrder => workOrder.ScheduledStartDate, dateTimeComparer)
                                .ThenByDescending(workOrder => workOrder.PriorityCodeWeighting, stringComparer)
                                .ThenBy(workOrder => workOrder.Status)
                                .ThenBy(workOrder => workOrder.Number));
                            break;
                    }
                    break;

                case SortByFieldEnum.Status:
                    switch (SortByDirection)
                    {
                        case SortByDirectionEnum.Ascending:
                            // Status uses its default comparer. Orders with equal status follow
                            // start date, then weighting descending, then number.
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders.OrderBy(workOrder => workOrder.Status)
								.ThenBy(workOrder => workOrder.ScheduledStartDate, dateTimeComparer)
                                .ThenByDescending(workOrder => workOrder.PriorityCodeWeighting, stringComparer)
                                .ThenBy(workOrder => workOrder.Number)
                                );
                            break;

                        case SortByDirectionEnum.Descending:
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders.OrderByDescending(workOrder => workOrder.Status)
								.ThenBy(workOrder => workOrder.ScheduledStartDate, dateTimeComparer)
                                .ThenByDescending(workOrder => workOrder.PriorityCodeWeighting, stringComparer)
                                .ThenBy(workOrder => workOrder.Number)
                                );
                            break;
                    }
                    break;

                case SortByFieldEnum.CreatedDate:
                    switch (SortByDirection)
                    {
                        case SortByDirectionEnum.Ascending:
                            // Same tie-break chain as the start-date sort, only keyed on
                            // CreatedDate.
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders
                                .OrderBy(workOrder => workOrder.CreatedDate, dateTimeComparer)
                                .ThenByDescending(workOrder => workOrder.PriorityCodeWeighting, stringComparer)
                                .ThenBy(workOrder => workOrder.Status)
                                .ThenBy(workOrder => workOrder.Number));
                            break;

                        case SortByDirectionEnum.Descending:
                            sortedList = new ObservableCollection<WorkOrder>(inputWorkOrders
                                .OrderByDescending(workOrder => workOrder.CreatedDate, dateTimeComparer)
                                .ThenByDescending(workOrder => workOrder.PriorityCodeWeighting, stringComparer)
                                .ThenBy(workOrder => workOrder.Status)
                                .ThenBy(workOrder => workOrder.Number));
                            break;
                    }
                    break;
            }

            // These fire before the caller assigns the returned collection, so bindings re-read
            // the old lists. The notifications raised later by PopulateWorkOrders are the ones
            // that reflect the new data.
            NotifyPropertyChanged("WorkOrders");
            NotifyPropertyChanged("EmergencyWorkOrders");

            return sortedList;
        }

        /// <summary>
        /// The setter raises a change notification every time, even when the same instance is
        /// assigned again.
        /// </summary>
        public ObservableCollection<WorkOrder> WorkOrders
        {
            get
            {
                return _workOrders;
            }
            set
            {
                _workOrders = value;
                NotifyPropertyChanged("WorkOrders");
            }
        }

        public ObservableCollection<WorkOrder> EmergencyWorkOrders
        {
            get
            {
                return _emergencyWorkOrders;
            }
            set
            {
                _emergencyWorkOrders = value;
                NotifyPropertyChanged("EmergencyWorkOrders");
            }
        }

        public TabEnum SelectedTab
        {
            get => _selectedTab;
            set
            {
                _selectedTab = value;
                NotifyPropertyChanged("SelectedTab");
            }
        }

        /// <summary>
        /// Values selectable through SelectedTab.
        /// </summary>
        public enum TabEnum { All, Emergency }

        #region Refresh Reference Data

        private bool _isRefreshingReferenceData;

        /// <summary>
        /// Shown until a caller sets a different message while reference data refreshes.
        /// </summary>
        private string _refreshingReferenceDataMessage = "Initializing...";

        public bool IsRefreshingReferenceData
        {
            get => _isRefreshingReferenceData;
            set
            {
                _isRefreshingReferenceData = value;
                NotifyPropertyChanged("IsRefreshingReferenceData");
            }
        }

        public string RefreshingReferenceDataMessage
        {
            get => _refreshingReferenceDataMessage;
            set
            {
                _refreshingReferenceDataMessage = value;
                NotifyPropertyChanged("RefreshingReferenceDataMessage");
            }
        }
        #endregion

        #region Sorting

        /// <summary>
        /// Read from settings on every access. A blank value makes the getter store
        /// ScheduledStartDate through the setter, which also raises a notification from inside the
        /// getter.
        /// </summary>
        public SortByFieldEnum SortByField
        {
            get
            {
                var sortByFieldEnum = SortByFieldEnum.ScheduledStartDate;

                var strSortByField = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.SORT_BY_FIELD_KEY);
                if (!string.IsNullOrWhiteSpace(strSortByField))
                {
                    // When parsing fails, Enum.TryParse sets the out value to the enum's zero
                    // value, not ScheduledStartDate, and that value is not saved. A numeric string
                    // parses even if it names no defined member.
                    Enum.TryParse(strSortByField, out sortByFieldEnum);
                }
                else
                {
                    SortByField = sortByFieldEnum;
                }

                return sortByFieldEnum;
            }
            set
            {
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.SORT_BY_FIELD_KEY, value.ToString());
                NotifyPropertyChanged("SortByField");
            }
        }

        public SortByDirectionEnum SortByDirection
        {
            get
            {
                // -1 marks an unset value. Any other stored integer is cast straight to the enum:
                // 0 gives Ascending, 1 gives Descending, and other numbers give undefined values
                // that SortWorkOrders does not handle.
                int intByDirection = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.SORT_BY_DIRECTION_KEY);
                if (intByDirection == -1)
                {
                    var sortByDirectionEnum = SortByDirectionEnum.Descending;

                    // The default Descending is saved so later reads find it stored.
                    SortByDirection = sortByDirectionEnum;
                    return sortByDirectionEnum;
                }

                return (SortByDirectionEnum)intByDirection;
            }
            set
            {
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.SORT_BY_DIRECTION_KEY, (int)value);
                NotifyPropertyChanged("SortByDirection");
            }
        }

        /// <summary>
        /// Stored as integers in declaration order (Ascending = 0, Descending = 1). Reordering
        /// these members would change the meaning of saved settings.
        /// </summary>
        public enum SortByDirectionEnum { Ascending, Descending }

        #endregion

        #region Filter Criteria

        /// <summary>
        /// Replaced with a fresh instance by Reset.
        /// </summary>
        public FilterCriteria FilterCriteria { get; set; } = new FilterCriteria();

        #endregion

        #region Search

        private bool _isSearchMode;

        public bool IsSearchMode
        {
            get => _isSearchMode;
            set => SetProperty(ref _isSearchMode, value);
        }

        private string _searchString = "";

        public string SearchString { get => _searchString; set => SetProperty(ref _searchString, value); }

        /// <summary>
        /// A blank search string restores the full cache; if the cache is null, nothing happens.
        /// Otherwise every cached order is tested on the calling thread, and highlights and
        /// repopulation are applied later on the main thread.
        /// </summary>
        public void Search()
        {
            if (string.IsNullOrWhiteSpace(_searchString))
            {
                // Only in the blank branch does a null cache simply skip the work.
                if (DataCache.WorkOrders != null)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        //Get rid of ~1K matched formatted strings that are each N chars long.
                        foreach (var workOrder in DataCache.WorkOrders)
                        {
                            workOrder.ResetSearch();
                        }
                        PopulateWorkOrders(DataCache.WorkOrders);
                    });
                }
            }
            else
            {
                // Holds each match's highlighted strings until the main-thread pass, where they
                // are assigned to the orders.
                var matchedFormattedStringsByWorkOrder = new Dictionary<WorkOrder, List<FormattedString>>();
                var matchedWOs = new ObservableCollection<WorkOrder>();
                foreach (var workOrder in DataCache.WorkOrders)
                {
                    List<FormattedString> matchedFormattedStrings = null;
                    // WorkOrder.Search returns null for no match and the list of highlighted
                    // strings for a match.
                    if ((matchedFormattedStrings = workOrder.Search(_searchString)) != null)
                    {
                        matchedWOs.Add(workOrder);
                        matchedFormattedStringsByWorkOrder[workOrder] = matchedFormattedStrings;
                    }
                }

                // Every order is reset before the matches are marked. Reversing that order would
                // wipe the new highlights along with the old ones.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    //Get rid of ~1K matched formatted strings that are each N chars long.
                    foreach (var workOrder in DataCache.WorkOrders)
                    {
                        workOrder.ResetSearch();
                    }
                    foreach (var workOrder in matchedWOs)
                    {
                        workOrder.FullSearchMatchesFormattedStrings = matchedFormattedStringsByWorkOrder[workOrder];
                        workOrder.IsLocalSearchMatch = true;
                    }
                    // The matches still pass through the filter and the current sort in
                    // PopulateWorkOrders.
                    PopulateWorkOrders(matchedWOs);
                });
            }
        }

        #region ListView Controls

        public bool SearchResultsListViewIsRefreshing
        {
            get => _searchResultsListViewIsRefreshing;
            set => SetProperty(ref _searchResultsListViewIsRefreshing, value);
        }

        #endregion

        #region WorkOrders Search Results

        private bool _searchResultsListViewIsRefreshing;
        private WorkOrder _searchMatchedWorkOrder;

        public WorkOrder SearchMatchedWorkOrder { get => _searchMatchedWorkOrder; set => SetProperty(ref _searchMatchedWorkOrder, value); }

        /// <summary>
        /// Only sets SearchMatchedWorkOrder, which raises its change notification through
        /// SetProperty.
        /// </summary>
        public void ShowAllSearchMatches(WorkOrder workOrder)
        {
            SearchMatchedWorkOrder = workOrder;
        }

        #endregion

        #endregion

        #endregion

        #region Map

        /// <summary>
        /// Public backing field: writing it directly skips the MapMode notification.
        /// </summary>
        public MapModeEnum _mapMode;

        public MapModeEnum MapMode
        {
            get
            {
                return _mapMode;
            }
            set
            {
                _mapMode = value;
                NotifyPropertyChanged("MapMode");
            }
        }

        private Map _map;

        public Map Map
        {
            get
            {
                return _map;
            }
            set
            {
                _map = value;
                NotifyPropertyChanged("Map");
            }
        }

        private WorkOrder _selectedWorkOrder;

        /// <summary>
        /// The setter notifies every time it is set, including to null or to the same order.
        /// </summary>
        public WorkOrder SelectedWorkOrder
        {
            get
            {
                return _selectedWorkOrder;
            }
            set
            {
                _selectedWorkOrder = value;
                NotifyPropertyChanged("SelectedWorkOrder");
            }
        }

        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Adds the class name as a prefix, so "loaded" is written as "HomeViewModel: loaded".
        /// </summary>
        private void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(HomeViewModel)}: {message}");
        }
        #endregion
        #endregion
    }
}
