/*
 * Drives the home screen of a work-order app: a list of work orders split into "All" and
 * "Emergency" tabs, an optional map view of the same orders, a filter toolbar item and an overflow
 * menu. The constructor binds the page to the shared DataCache.HomeViewModel and selects the All
 * tab. OnAppearing then refreshes reference data if flagged, queries work orders online or loads
 * them locally, and rebuilds the MapView if it was taken out of its grid before a details page was
 * pushed. _requeryWorkOrders is set by the constructor, by a settings change and by the
 * add-work-order callback, and is read on the next appearance. _disableNavigationControls blocks a
 * second navigation while one is in progress.
 */
using FieldSheet.Services;
using FieldSheet.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using FieldSheet.ViewModels;
using FieldSheet.CustomControls;
using Ixrolia.Xamarin.Utilities;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using Ixrolia.Xamarin.CustomControls;
using Esri.ArcGISRuntime.Symbology;
using ZXing.Net.Mobile.Forms;
using System.Web;
using Task = System.Threading.Tasks.Task;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BasePage
    {
        /// <summary>
        /// Construction time in ticks, put into every diagnostic message so lines from different
        /// HomePage instances can be told apart.
        /// </summary>
        private long _instanceId = DateTime.Now.Ticks;
        /// <summary>
        /// Cached copy of the max-rows setting; SettingsChangedCallback compares against it to
        /// decide whether a requery is needed.
        /// </summary>
        private int _maxWorkOrdersToRetrieve;
        /// <summary>
        /// When true, the next OnAppearing queries work orders if online, or falls back to cached
        /// or database work orders if offline.
        /// </summary>
        private bool _requeryWorkOrders = false;
        private string _workOrdersQueryErrorMessage = "";
        /// <summary>
        /// Re-entrancy guard: OnAppearing is async void, so the page can appear again while an
        /// earlier call is still awaiting.
        /// </summary>
        private bool _isOnAppearingInProgress;
        /// <summary>
        /// Set while a page push is in progress; taps on the add button or a list item are ignored
        /// until it is cleared.
        /// </summary>
        private bool _disableNavigationControls;

        /// <summary>
        /// Stays Guid.Empty until AddFilterToolbarItem runs; it is the only way the filter item is
        /// found again in ToolbarItems.
        /// </summary>
        private Guid _filterToolbarItemId = Guid.Empty;
        private CustomToolbarItem MapToggleToolbarItem;

        private MapView _mapView;
        private const double _sortByMenuHeight = 250;
        private const int _sortByMenuAnimationTimeMilliSeconds = 100;
        /// <summary>
        /// Captured before leaving for a details page and applied as the InitialViewpoint of the
        /// map that is rebuilt when the page reappears.
        /// </summary>
        private Viewpoint _mapViewpoint;
        /// <summary>
        /// Set to null on every tab switch. When the page reappears with a rebuilt map, the
        /// geometry and symbol of each of its graphics are copied onto the new map.
        /// </summary>
        private GraphicsOverlay _plottedWorkOrdersGraphicsOverlay;
        private MapPoint _lastSelectedItemMapPoint;
        private bool _isRecentering;
        private const double _mapLayersMenuHeight = 220;
        private const int _mapLayersMenuAnimationTimeMilliSeconds = 100;
        /// <summary>
        /// Nullable so that null means no basemap has been applied to the current map yet.
        /// </summary>
        private BasemapType? _basemapType;
        /// <summary>
        /// Keyed with MapPointComparer, so work orders whose points that comparer treats as equal
        /// share one list entry.
        /// </summary>
        private Dictionary<MapPoint, List<WorkOrder>> _mapPointToWorkOrdersDictionary = new Dictionary<MapPoint, List<WorkOrder>>(new MapPointComparer());
        private Dictionary<WorkOrder, MapPoint> _workOrderToMapPointDictionary = new Dictionary<WorkOrder, MapPoint>();
        /// <summary>
        /// Starts at -1, before any work order sharing a map point has been selected.
        /// </summary>
        private int _lastSelectedWorkOrderWithSameMapPointIndex = -1;

        /// <summary>
        /// Setup order matters: the item templates and view-model binding are in place before
        /// WorkOrderListActivated styles the tabs.
        /// </summary>
        public HomePage(bool requeryWorkOrders) : base(true, false, true)
        {
            InitializeComponent();
            workOrdersNoRowsListView.ItemTemplate = CreateWorkOrdersNoRowsItemTemplate();
            emergencyWorkOrdersNoRowsListView.ItemTemplate = CreateEmergencyWorkOrdersNoRowsItemTemplate();
            searchMatchesListView.ItemTemplate = CreateSearchMatchItemTemplate();
            ResetShowCreatedDate();
            this._requeryWorkOrders = requeryWorkOrders; //Leave up here, because it gets referenced below.
            if (requeryWorkOrders)
            {
                // OnAppearing checks this flag and refreshes reference data before it queries any
                // work orders.
                DataCache.HomeViewModel.IsRefreshingReferenceData = true;
            }
            this.Resources["DoShowPendingActions"] = false;
            Content.BindingContext = DataCache.HomeViewModel;
            // These strings must match the case labels in DispatchOverflowMenuToolbarItem exactly,
            // or a tap falls through to the base handler.
            this.OverflowMenuItems.Add("Pending Offline Activity");
            this.OverflowMenuItems.Add("Refresh non-Work Order data");
            this._maxWorkOrdersToRetrieve = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_KEY);
            // Not awaited. It selects the All tab and only plots on the map if the map layout is
            // already visible.
            WorkOrderListActivated();
        }
        void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(HomePage)} {this._instanceId}: {message}");
        }
        /// <summary>
        /// Steps run in order: reference data, scheduled-time resources, optional requery, MapView
        /// rebuild, then the one-time startup action.
        /// </summary>
        protected override async void OnAppearing()
        {
            this.WriteDiagnosticMessage("OnAppearing(): enter ");
            if (this._isOnAppearingInProgress)
            {
                this.WriteDiagnosticMessage("OnAppearing(): _isOnAppearingInProgress == true. Leaving");
                return;
            }

            this._isOnAppearingInProgress = true;
            base.OnAppearing();

            // Awaited so that reference data is in place before the work orders are queried.
            if (DataCache.HomeViewModel.IsRefreshingReferenceData)
            {
                await RefreshReferenceData(false);
            }

            // Comparison is >=, so a stored version equal to the minimum still shows scheduled
            // times. The two resources are always set as opposites, so the XAML can bind
            // visibility to either one.
            float galrotiaMobileVersionNumber = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
            if (galrotiaMobileVersionNumber >= FieldSheetApp.ScheduledDateToDatetimeMinimumGalrotiaVersion)
            {
                this.Resources["DoShowScheduledTime"] = true;
                this.Resources["DoNotShowScheduledTime"] = false;
            }
            else
            {
                this.Resources["DoShowScheduledTime"] = false;
                this.Resources["DoNotShowScheduledTime"] = true;
            }

            if (this._requeryWorkOrders)
            {
                // 60.0 is passed straight to LoggedInAndOnline; only a true result leads to an
                // online query.
                bool networkAvailable = await this.LoggedInAndOnline(60.0);
                if (networkAvailable)
                {
                    await WorkOrdersQuery();
                }
                else
                {
                    // Neither logged in nor deferred offline login: return without any local data.
                    // _isOnAppearingInProgress is cleared on this path, so later OnAppearing calls
                    // get past the guard above.
                    if (!FieldSheetApp.IsLoggedIn && !FieldSheetApp.IsOfflineLoginDeferred)
                    {
                        this._isOnAppearingInProgress = false;
                        return;
                    }

                    // The database is read only when the in-memory cache is null or empty, so
                    // cached work orders are never replaced here.
                    if (DataCache.WorkOrders is null || DataCache.WorkOrders.Count == 0)
                    {
                        DataCache.PopulateWorkOrdersFromDatabase();
                    }
                    DataCache.HomeViewModel.PopulateWorkOrders(DataCache.WorkOrders);
                    // The offline path clears the flag itself so the next appearance does not try
                    // again.
                    this._requeryWorkOrders = false;
                }
            }

            // An empty grid means the MapView was removed before navigating to details, or this is
            // the first appearance. A non-null _mapView tells those two cases apart.
            if (MapViewGrid.Children.Count == 0)
            {
                bool isReAppear = false;
                if (this._mapView is not null)
                {
                    isReAppear = true;
                }

                // A new MapView is built each time, so its event handlers are attached to that
                // instance only.
                this._mapView = new MapView
                {
                    HeightRequest = 500,
                    VerticalOptions = LayoutOptions.Center,
                    IsAttributionTextVisible = true,
                    WrapAroundMode = WrapAroundMode.Disabled
                };
                // Binds to the view model's Map property, which the re-appear branch below
                // replaces with a fresh Map.
                this._mapView.SetBinding(MapView.MapProperty, "Map"); 
                this._mapView.GeoViewTapped += this.MapView_GeoViewTapped;
                this._mapView.ViewpointChanged += this.MapView_ViewpointChanged;
                this._mapView.NavigationCompleted += this.MapView_NavigationCompleted;
                this._mapView.DrawStatusChanged += this.MapView_DrawStatusChanged;
                this._mapView.SizeChanged += MapView_SizeChanged;

                if (isReAppear) //Page may have been cleared and not have an entity for map
                {
                    DataCache.HomeViewModel.Map = new Esri.ArcGISRuntime.Mapping.Map();
                    this._mapView.Map = DataCache.HomeViewModel.Map;

                    // Clearing the cached basemap type makes SetBasemap treat the saved basemap as
                    // a change and apply it to the new map. With none saved yet (-1: the map was
                    // never shown) it gets PlotWorkOrdersOnMap's default, streets, which that
                    // method no longer sets once this map exists.
                    this._basemapType = null;
                    int basemapIntValue = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.BASEMAP_KEY);
                    SetBasemap(basemapIntValue == -1 ? BasemapType.StreetsVector : (BasemapType)basemapIntValue);

                    // Restores the viewpoint that workOrdersListView_ItemTapped saved when the map
                    // was visible.
                    if (this._mapViewpoint is not null)
                    {
                        this._mapView.Map.InitialViewpoint = this._mapViewpoint;
                    }

                    // The copy holds only geometry and symbol, and it is added only when an old
                    // overlay exists. _plottedWorkOrdersGraphicsOverlay is not pointed at the new
                    // overlay.
                    GraphicsOverlay graphicsOverlay = new GraphicsOverlay();
                    if (this._plottedWorkOrdersGraphicsOverlay is not null)
                    {
                        foreach (Graphic graphic in this._plottedWorkOrdersGraphicsOverlay.Graphics)
                        {
                            Graphic graphicNew = new Graphic(graphic.Geometry, graphic.Symbol);
                            graphicsOverlay.Graphics.Add(graphicNew);
                        }
                        this._mapView.GraphicsOverlays.Add(graphicsOverlay);
                    }
                }
                MapViewGrid.Children.Add(this._mapView);
            }
            else
            {
                // The grid still holds the MapView, so that instance is reused instead of being
                // rebuilt.
                this._mapView = (MapView)this.MapViewGrid.Children.First();
            }

            // Cleared before the startup action, so an appearance after AddWorkOrder's page push
            // is not blocked by the guard.
            this._isOnAppearingInProgress = false;

            // Example: a query of
            // action=createWorkOrder&assetId=42&assetCode=P1&assetDescription=Pump opens the add
            // page with an Asset whose Id is 42, Code is P1 and Description is Pump.
            if (FieldSheetApp.StartupUri != null)
            {
                var queryString = HttpUtility.ParseQueryString(FieldSheetApp.StartupUri.Query);

                if (string.IsNullOrWhiteSpace(queryString["action"]))
                {
                    this.WriteDiagnosticMessage($"OnAppearing(): App.StartupUri doesn't contain an \"action\". Ignoring startup action");
                }
                else
                {
                    bool validated = true;

                    switch (queryString["action"])
                    { 
                    case "createWorkOrder":
                            int assetId = 0;
                            if (string.IsNullOrWhiteSpace(queryString["assetId"]))
                            {
                                this.WriteDiagnosticMessage($"OnAppearing(): App.StartupUri is missing \"assetId\". Ignoring startup action");
                                validated = false;
                            }
                            else
                            {
                                // A failed parse leaves assetId at 0, so "abc" and "0" are both
                                // rejected by the check below. Negative numbers pass.
                                Int32.TryParse(queryString["assetId"], out assetId);
                                if (assetId == 0)
                                {
                                    this.WriteDiagnosticMessage($"OnAppearing(): App.StartupUri has invalid \"assetId\": {queryString["assetId"]}. Ignoring startup action");
                                    validated = false;
                                }
                            }
                            // Each check runs even after an earlier failure, so every missing
                            // parameter is logged.
                            if (string.IsNullOrWhiteSpace(queryString["assetCode"]))
                            {
                                this.WriteDiagnosticMessage($"OnAppearing(): App.StartupUri is missing \"assetCode\". Ignoring startup action");
                                validated = false;
                            }
                            if (string.IsNullOrWhiteSpace(queryString["assetDescription"]))
                            {
                                this.WriteDiagnosticMessage($"OnAppearing(): App.StartupUri is missing \"assetDescription\". Ignoring startup action");
                                validated = false;
                            }

                            if (validated)
                            {
                                Asset asset = new Asset()
                                {
                                    Id = assetId,
                                    Code = queryString["assetCode"],
                                    Description = queryString["assetDescription"]
                                };
                                await this.AddWorkOrder(asset);
                            }
                            break;

                        default:
                            this.WriteDiagnosticMessage($"OnAppearing(): App.StartupUri has invalid \"action\": {queryString["action"]}. Ignoring startup action");
                            break;
                    }
                }
                // Cleared whether or not validation passed, so the action runs at most once.
                FieldSheetApp.StartupUri = null;
            }

            this.WriteDiagnosticMessage("OnAppearing(): exit ");
        }

        /// <summary>
        /// Both items are inserted at index 1, so the map toggle added second ends up before the
        /// filter item. Insert(1) requires the list to already hold at least one item.
        /// </summary>
        protected override void AddAdditionalToolbarItems()
        {
            this.AddFilterToolbarItem();
            this.AddMapToggleToolbarItem();
        }

        private void AddFilterToolbarItem()
        {
            CustomToolbarItem filterToolbarItem = new CustomToolbarItem();
            filterToolbarItem.Clicked += this.FilterToolbarItem_Clicked;
            this._filterToolbarItemId = filterToolbarItem.Id;
            filterToolbarItem.IconImageSource = "ic_filter_white_24dp";
            this.ToolbarItems.Insert(1, filterToolbarItem);
        }

        private void AddMapToggleToolbarItem()
        {
            this.MapToggleToolbarItem = new CustomToolbarItem();
            this.MapToggleToolbarItem.Clicked += this.MapToggleToolbarItem_Clicked;
            this.MapToggleToolbarItem.IconImageSource = "ic_map_white_24dp";
            this.ToolbarItems.Insert(1, this.MapToggleToolbarItem);
        }

        private void RemoveFilterToolbarItem()
        {
            CustomToolbarItem toolbarItemToRemove = null;
            // Each item is cast to CustomToolbarItem, so a plain ToolbarItem in the list would
            // throw. If no Id matches, nothing is removed.
            foreach (CustomToolbarItem toolbarItem in this.ToolbarItems)
            {
                if (toolbarItem.Id == this._filterToolbarItemId)
                {
                    toolbarItemToRemove = toolbarItem;
                    break;
                }
            }
            if (toolbarItemToRemove is not null)
            {
                this.ToolbarItems.Remove(toolbarItemToRemove);
            }
        }

        /// <summary>
        /// Cases match the strings added in the constructor; anything else, such as menu items from
        /// the base page, goes to the base handler.
        /// </summary>
        protected override async void DispatchOverflowMenuToolbarItem(string menuText)
        {
            switch (menuText)
            {
                case "Pending Offline Activity":
                    await this.Navigation.PushAsync(new WorkOrdersQueuePage());
                    break;

                case "Refresh non-Work Order data":
                    await this.RefreshReferenceData(true);
                    break;

                default:
                    base.DispatchOverflowMenuToolbarItem(menuText);
                    break;
            }
        }

        private enum FilterModeEnum { Default, NonDefault }
        FilterModeEnum _filterMode;
        /// <summary>
        /// Every assignment, including one of the same value, refreshes the filter icon.
        /// </summary>
        private FilterModeEnum FilterMode
        {
            get
            {
                return this._filterMode;
            }
            set
            {
                this._filterMode = value;
                this.SetFilterMenuIcon();
            }
        }

        /// <summary>
        /// Stops at the first item whose Id matches. Default gives the white icon and NonDefault
        /// the green one; with no filter item present, nothing changes.
        /// </summary>
        private void SetFilterMenuIcon()
        {
            foreach (CustomToolbarItem toolbarItem in this.ToolbarItems)
            {
                if (toolbarItem.Id == this._filterToolbarItemId)
                {
                    switch (this.FilterMode)
                    {
                        case FilterModeEnum.Default:
                            toolbarItem.IconImageSource = "ic_filter_white_24dp";
                            break;

                        case FilterModeEnum.NonDefault:
                            toolbarItem.IconImageSource = "ic_filter_green_24dp";
                            break;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Only the max-rows setting triggers a requery. Example: cached 100, setting now 200, so
        /// the cache becomes 200 and the requery flag is set for the next OnAppearing. Both
        /// branches return a new TaskCompletionSource as the result.
        /// </summary>
        protected async override Task<object> SettingsChangedCallback(bool wasChanged)
        {
            if (!wasChanged)
            {
                return new TaskCompletionSource<object>();
            }

            if (this._maxWorkOrdersToRetrieve != FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_KEY))
            {
                this._maxWorkOrdersToRetrieve = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_KEY);
                this._requeryWorkOrders = true;
            }
            return new TaskCompletionSource<object>();
        }

        #region Start New Work Order

        private async void fab_Clicked(object sender, EventArgs e)
        {
            await AddWorkOrder(null);
        }

        /// <summary>
        /// The guard is cleared once PushAsync completes, which is when the add page has been
        /// pushed, not when the user leaves it.
        /// </summary>
        private async Task AddWorkOrder(Asset requestedAsset)
        {
            if (this._disableNavigationControls)
            {
                return;
            }
            this._disableNavigationControls = true;
            // The callback passed here is how the add page reports a new work order back to this
            // page.
            await Navigation.PushAsync(new AddWorkOrderPage(null, requestedAsset, (newWorkOrder) => { return AddWorkOrderCallback(newWorkOrder); }));
            this._disableNavigationControls = false;
        }

        /// <summary>
        /// A non-null work order sets the requery flag, so the list is reloaded when this page
        /// reappears. A null leaves the flag unchanged.
        /// </summary>
        public async Task<object> AddWorkOrderCallback(WorkOrder newWorkOrder)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            if (newWorkOrder is not null)
            {
                _requeryWorkOrders = true;
            }
            return tcs;
        }
        #endregion

        #region All Work Orders Tab
        /// <summary>
        /// Tapping the tab that is already selected does nothing.
        /// </summary>
        private async void allWorkOrdersTab_Tapped(object sender, EventArgs e)
        {
            if (DataCache.HomeViewModel.SelectedTab == HomeViewModel.TabEnum.All)
            {
                return;
            }
            await this.WorkOrderListActivated();
        }

        /// <summary>
        /// Tab state is written to the view model first and the styles follow. The plotted overlay
        /// is cleared so the map is rebuilt from this tab's orders, but plotting happens now only
        /// if the map is showing.
        /// </summary>
        private async Task<bool> WorkOrderListActivated()
        {
            DataCache.HomeViewModel.SelectedTab = HomeViewModel.TabEnum.All;
            this.allWorkOrdersTabSelectedIndicatorBoxView.IsVisible = true;
            this.emergencyWorkOrdersTabSelectedIndicatorBoxView.IsVisible = false;
            this.allWorkOrdersTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabSelectedText"];
            this.allWorkOrdersCountTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabSelectedLightText"];
            this.emergencyWorkOrdersTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
            this.emergencyWorkOrdersCountTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabUnSelectedLightText"];
            this.FilterIndicatorStuff(); //It makes the most sense for the filter indicator to be preserved when the list is switched.
            this._plottedWorkOrdersGraphicsOverlay = null;
            if (this.MapAbsoluteLayout.IsVisible)
            {
                await this.PlotWorkOrdersOnMap();
            }
            return true;
        }
        #endregion

        #region Emergency Work Orders Tab
        /// <summary>
        /// Tapping the tab that is already selected does nothing.
        /// </summary>
        private async void emergencyWorkOrdersTab_Tapped(object sender, EventArgs e)
        {
            if (DataCache.HomeViewModel.SelectedTab == HomeViewModel.TabEnum.Emergency)
            {
                return;
            }
            await this.EmergencyWorkOrderListActivated();
        }

        /// <summary>
        /// Mirror of WorkOrderListActivated with the selected and unselected styles swapped.
        /// </summary>
        private async Task<bool> EmergencyWorkOrderListActivated()
        {
            DataCache.HomeViewModel.SelectedTab = HomeViewModel.TabEnum.Emergency;
            this.allWorkOrdersTabSelectedIndicatorBoxView.IsVisible = false;
            this.emergencyWorkOrdersTabSelectedIndicatorBoxView.IsVisible = true;
            this.allWorkOrdersTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
            this.allWorkOrdersCountTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabUnSelectedLightText"];
            this.emergencyWorkOrdersTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabSelectedText"];
            this.emergencyWorkOrdersCountTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabSelectedLightText"];
            this.FilterIndicatorStuff(); //It makes the most sense for the filter indicator to be preserved when the list is switched.
            this._plottedWorkOrdersGraphicsOverlay = null;
            if (this.MapAbsoluteLayout.IsVisible)
            {
                await this.PlotWorkOrdersOnMap();
            }
            return true;
        }
        #endregion

        #region Work Orders Lists
        /// <summary>
        /// The activity indicator and the navigation guard cover the whole tap, including the map
        /// highlight check and any page push.
        /// </summary>
        private async void workOrdersListView_ItemTapped(object sender, ItemTappedEventArgs args)
        {
            if (this._disableNavigationControls)
            {
                return;
            }
            this._disableNavigationControls = true;

            DataCache.HomeViewModel.ShowActivityIndicator = true;

            WorkOrder workOrder = (WorkOrder)args.Item;
            bool highlightedWorkOrderOnMapSwitched = await this.SwitchHighlightedWorkOrderOnMap(workOrder);
            // Navigation to details happens only when SwitchHighlightedWorkOrderOnMap returns
            // false.
            if (!highlightedWorkOrderOnMapSwitched)
            {
                if (!this.MapAbsoluteLayout.IsVisible)
                {
                    this.workOrdersListView.SelectedItem = null; //Some platforms keep track of the selected item, so make sure it's visibly de-selected when the detail page is re-entered.
                }
                else
                {
                    this._mapViewpoint = this._mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
                }
                MapViewGrid.Children.Remove(this._mapView); //This is to make sure the MapView isn't disposed when the details page navigates somewhere else. Doing so would void the Viewpoint
                // Location display is turned off and the crosshairs button is set to inactive to
                // match, since this MapView leaves the grid before the push.
                this._mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
                this._mapView.LocationDisplay.IsEnabled = false;
                this.centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
                await this.Navigation.PushAsync(new WorkOrderDetailsPage(workOrder));
            }
            DataCache.HomeViewModel.ShowActivityIndicator = false;
            this._disableNavigationControls = false;
        }

        /// <summary>
        /// Search mode is left first so the refresh works on the normal list.
        /// </summary>
        private async void workOrdersListView_Refreshing(object sender, EventArgs args)
        {
            if (DataCache.HomeViewModel.IsSearchMode)
            {
                await this.ToggleSearchMode();
            }
            bool networkAvailable = await this.LoggedInAndOnline(60.0);
            if (networkAvailable)
            {
                await WorkOrdersQuery();
            }
            else
            {
                // When neither logged in nor deferred offline, nothing here runs, so neither the
                // alert nor AfterWorkOrdersQueryUIActions is called.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    await base.DisplayAlert("", "Network connection not available.", "OK");
                    await this.AfterWorkOrdersQueryUIActions();
                }
            }
        }

        #endregion

    }
}
