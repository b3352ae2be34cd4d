/*
 * Drives the home page's data loading, list sorting, filtering and map. Reference data and work
 * orders are loaded only after a login and network check. Work order loading spans threads: the
 * refreshing flags are set on the main thread before a background fetch and the error text is
 * shown there after it, with a TaskCompletionSource and the _workOrdersQueryErrorMessage field
 * linking the steps. Fetched orders go to DataCache.HomeViewModel, and the sort and filter
 * handlers re-sort that model or flag it for a new fetch. While the map is visible, orders are
 * plotted as graphics, and the overlay and point dictionaries are rebuilt whenever
 * _plottedWorkOrdersGraphicsOverlay is set to null.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FieldSheet.Utilities;
using FieldSheet.Services;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.ViewModels;
using FieldSheet.CustomControls;

using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.Xamarin.Forms;

using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Task = System.Threading.Tasks.Task;
using Formatters = Ixrolia.Xamarin.Utilities.Formatters;

namespace FieldSheet.Pages
{
    public partial class HomePage : BasePage
    {
        /// <summary>
        /// Loads the current user's info and the cached read-only reference tables behind a busy
        /// indicator and a progress message; forceRefresh is passed through to
        /// RefreshCachedReadOnlyReferenceDataIfStale. On any exception an alert is shown and then
        /// the login page, and the method still goes on to clear the indicator and
        /// IsRefreshingReferenceData at the end.
        /// </summary>
        private async Task RefreshReferenceData(bool forceRefresh = false)
        {
            WriteDiagnosticMessage("RefreshReferenceData(): enter ");

            DataCache.HomeViewModel.RefreshingReferenceDataMessage = "Loading User data...";
            DataCache.HomeViewModel.ShowActivityIndicator = true;

            bool isLoginSuccess = await LoggedInAndOnline(60);
            // Goes ahead with a failed online check only when the app is already logged in or an
            // offline login has been deferred. Otherwise the activity indicator is cleared before
            // the method returns; IsRefreshingReferenceData stays set, so the next appearance
            // tries again.
            if (!isLoginSuccess && !FieldSheetApp.IsLoggedIn && !FieldSheetApp.IsOfflineLoginDeferred)
            {
                DataCache.HomeViewModel.ShowActivityIndicator = false;
                return;
            }

            try
            {
                await DataCache.RetrieveCurrentUserInfo();
                // Read again now that the current user is known, so "Assigned to me" names this
                // user and not the one signed in before.
                await DataCache.HomeViewModel.FilterCriteria.AssigneeFilter.GetFromSettings();
                // When the stored version setting is at or above
                // IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber, the username and
                // password held by WorkOrderProvider are blanked; below it they are left as they
                // are.
                if (FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) >= Services.Auth.IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
                {
                    WorkOrderProvider.Username = "";
                    WorkOrderProvider.Password = "";
                }

                DataCache.HomeViewModel.RefreshingReferenceDataMessage = "Loading reference tables...";

                await FieldSheetApp.Instance.RefreshCachedReadOnlyReferenceDataIfStale(forceRefresh);
            }
            catch (Exception e)
            {
                FieldSheetApp.WriteDiagnostic(string.Format("RefreshReferenceData(): Exception: {0}", e.ToString()));

                // If the formatted exception tree is blank, only the fixed heading is shown;
                // otherwise the tree follows the heading on a new line.
                string msg = Formatters.FormatExceptionTree(e);
                string exceptionString = "Error loading reference data";
                if (!string.IsNullOrWhiteSpace(msg))
                    exceptionString = string.Format("{0}\n{1}", exceptionString, msg);

                // Cleared before the alert is awaited, so the indicator is not spinning while the
                // dialog waits for Ok.
                DataCache.HomeViewModel.ShowActivityIndicator = false;
                await FieldSheetApp.Instance.MainPage.DisplayAlert("", exceptionString, "Ok");
                FieldSheetApp.Instance.ShowLoginPage();
            }

            // Reached both on success and after the catch block, so IsRefreshingReferenceData is
            // cleared once the login check has passed, whether or not the load itself failed.
            DataCache.HomeViewModel.ShowActivityIndicator = false;
            DataCache.HomeViewModel.IsRefreshingReferenceData = false;

            WriteDiagnosticMessage("RefreshReferenceData(): leaving ");
        }

        /// <summary>
        /// Runs on the main thread for WorkOrdersQuery. It turns on the refreshing state of both
        /// the all-orders list and the emergency list, including the real and the no-rows dummy
        /// views. It reports through tcs: a non-null object lets the query go on, and null stops it
        /// after the four flags are reset.
        /// </summary>
        private async Task BeforeWorkOrdersQueryUIActions(TaskCompletionSource<Object> tcs)
        {
            WriteDiagnosticMessage("BeforeWorkOrdersQueryUIActions(): enter ");

            DataCache.HomeViewModel.WorkOrdersNoRowsDummyListViewIsRefreshing = true;
            DataCache.HomeViewModel.WorkOrdersListViewIsRefreshing = true;
            DataCache.HomeViewModel.EmergencyWorkOrdersNoRowsDummyListViewIsRefreshing = true;
            DataCache.HomeViewModel.EmergencyWorkOrdersListViewIsRefreshing = true;

            bool isLoginSuccess = await LoggedInAndOnline(60);
            if (!isLoginSuccess && !FieldSheetApp.IsLoggedIn && !FieldSheetApp.IsOfflineLoginDeferred)
            {
                DataCache.HomeViewModel.WorkOrdersNoRowsDummyListViewIsRefreshing = false;
                DataCache.HomeViewModel.WorkOrdersListViewIsRefreshing = false;
                DataCache.HomeViewModel.EmergencyWorkOrdersNoRowsDummyListViewIsRefreshing = false;
                DataCache.HomeViewModel.EmergencyWorkOrdersListViewIsRefreshing = false;
                tcs.SetResult(null);
                return;
            }

            tcs.SetResult(new Object());
        }

        /// <summary>
        /// Refreshes work orders in three steps: UI setup on the main thread, the fetch on the
        /// calling thread, and UI cleanup posted back to the main thread from the finally block.
        /// General errors are stored in _workOrdersQueryErrorMessage, not shown here, so that
        /// AfterWorkOrdersQueryUIActions can show them from the main thread.
        /// </summary>
        private async Task WorkOrdersQuery()
        {
            TaskCompletionSource<Object> tcs = new TaskCompletionSource<Object>();
            // BeforeWorkOrdersQueryUIActions sets the refreshing flags on the main thread and only
            // completes tcs after the login check. If that check fails, tcs is completed with null
            // after the refreshing flags are cleared, so no query, error message or
            // AfterWorkOrdersQueryUIActions runs, and _requeryWorkOrders stays set for the next
            // appearance.
            Device.BeginInvokeOnMainThread(async () => { await BeforeWorkOrdersQueryUIActions(tcs); return; });
            // Awaiting here holds the fetch until the main-thread setup and the login check have
            // finished.
            if (await tcs.Task == null)
                return;

            DateTime startingDateTime = DateTime.MinValue;
            // The default offset (int.MinValue) means no starting-day filter, so startingDateTime
            // stays at DateTime.MinValue. For example, an offset of -7 gives the date and time
            // seven days before now.
            if (DataCache.HomeViewModel.FilterCriteria.StartingDayOffset != FilterCriteria.DEFAULT_STARTING_DAY_OFFSET)
                startingDateTime = DateTime.Now.AddDays(DataCache.HomeViewModel.FilterCriteria.StartingDayOffset);

            // Cleared before each attempt so that an error from an earlier run is not shown again
            // by AfterWorkOrdersQueryUIActions.
            _workOrdersQueryErrorMessage = "";

            // These two lines of code are required to make the text below change
            // and "pull down to retry" since this message is a field in HomeViewModel.
            // The OnChanged() method in WorkOrdersNoRowsDummyList ModelView class is required.
            DataCache.HomeViewModel.WorkOrdersNoRowsDummyList[0].Message = "Loading work orders...";
            DataCache.HomeViewModel.EmergencyWorkOrdersNoRowsDummyList[0].Message = "Loading work orders...";

            try
            {
                // With no network the fetch is skipped and no error is set. The finally block
                // still clears _requeryWorkOrders and resets the refreshing flags.
                bool isNetwork = await TestNetwork();
                if (isNetwork)
                {
                    // Nulling the overlay makes PlotWorkOrdersOnMap rebuild the graphics and both
                    // point dictionaries from the new orders instead of keeping the old ones.
                    _plottedWorkOrdersGraphicsOverlay = null;

                    WriteDiagnosticMessage("WorkOrdersQuery(): Calling DataCache.RefreshWorkOrders()");
                    await DataCache.RefreshWorkOrders();
                    DataCache.HomeViewModel.PopulateWorkOrders(DataCache.WorkOrders);

                    // The orders are replotted here only while the map is showing. Otherwise
                    // ToggleMap plots them when the map is opened, because it finds the overlay
                    // null.
                    if (MapAbsoluteLayout.IsVisible)
                        await PlotWorkOrdersOnMap();
                }
            }
            catch (Exception e)
            {
                WriteDiagnosticMessage(string.Format("WorkOrdersQuery(): Exception: {0}", e.ToString()));

                // Sometimes the exception is inside a AggregateException so we need to dig a little.
                if ((e is AggregateException && FieldSheet.Utilities.ExceptionUtilities.Contains(typeof(NoNetworkException), e)) || (e is NoNetworkException))
                {
                    // Pulls the NoNetworkException out of the exception tree so that its own
                    // message is shown; the alert is posted to the main thread.
                    NoNetworkException noNetworkException = FieldSheet.Utilities.ExceptionUtilities.GetFirst<NoNetworkException>(e);
                    
                    Device.BeginInvokeOnMainThread(async () => { await DisplayAlert("", noNetworkException.Message, "OK"); return; });
                    
                    // Returning from the catch block still runs the finally block, so the flags
                    // reset. _workOrdersQueryErrorMessage stays empty, so no second alert follows
                    // the network alert.
                    return;
                }

                string msg = Formatters.FormatExceptionTree(e);
                string exceptionString = "Error retrieving data";

                if (!string.IsNullOrWhiteSpace(msg))
                    exceptionString = string.Format("{0}\n{1}", exceptionString, msg);

                // We can't put message boxes up in the context of an async 
                // task that isn't running on the main thread.
                _workOrdersQueryErrorMessage = exceptionString;
            }
            finally
            {
                // Cleared whether the fetch succeeded, failed or was skipped for lack of network.
                _requeryWorkOrders = false;

                WriteDiagnosticMessage("WorkOrdersQuery(): Returned from call to DataCache.RefreshWorkOrders()");
                Device.BeginInvokeOnMainThread(async () => { await AfterWorkOrdersQueryUIActions(); return; });
            }
        }

        /// <summary>
        /// Main-thread cleanup after WorkOrdersQuery. It stops the refreshing spinners on all four
        /// list views. If an error text was stored, it shows that text and then changes the
        /// empty-list message to a retry prompt.
        /// </summary>
        private async Task AfterWorkOrdersQueryUIActions()
        {
            WriteDiagnosticMessage("AfterWorkOrdersQueryUIActions(): enter ");

            DataCache.HomeViewModel.WorkOrdersNoRowsDummyListViewIsRefreshing = false;
            DataCache.HomeViewModel.WorkOrdersListViewIsRefreshing = false;
            DataCache.HomeViewModel.EmergencyWorkOrdersNoRowsDummyListViewIsRefreshing = false;
            DataCache.HomeViewModel.EmergencyWorkOrdersListViewIsRefreshing = false;

            if (!string.IsNullOrWhiteSpace(_workOrdersQueryErrorMessage))
            {
                await DisplayAlert("", _workOrdersQueryErrorMessage, "OK");

                // Once OK is hit, the empty lists show the retry message.
                DataCache.HomeViewModel.WorkOrdersNoRowsDummyList[0].Message = "Error retrieving work orders. Pull down to retry.";
                DataCache.HomeViewModel.EmergencyWorkOrdersNoRowsDummyList[0].Message = "Error retrieving work orders. Pull down to retry.";
            }
        }

        /// <summary>
        /// Handles taps in the emergency list. With the map shown, the first tap on an order
        /// highlights and centers it, and a tap on the order that is already selected opens it;
        /// with the map hidden, every tap opens the order. _disableNavigationControls drops further
        /// taps until this handler finishes, so quick repeat taps cannot push the details page
        /// twice.
        /// </summary>
        private async void emergencyWorkOrdersListView_ItemTapped(Object sender, ItemTappedEventArgs args)
        {
            if (_disableNavigationControls)
                return;

            _disableNavigationControls = true;

            DataCache.HomeViewModel.ShowActivityIndicator = true;

            WorkOrder workOrder = (WorkOrder)args.Item;

            // Deselect previously selected workOrder from map and select passed workOrder.
            bool switchHighlightedWorkOrderOnMapResult = await SwitchHighlightedWorkOrderOnMap(workOrder);

            // If we didn't just switch to a new workOrder on the map then open the workOrder.
            if (!switchHighlightedWorkOrderOnMapResult)
            {
                // In list mode the row selection is cleared so the row is not left highlighted on
                // return. In map mode the current center and scale are saved in _mapViewpoint
                // before leaving.
                if (!MapAbsoluteLayout.IsVisible)
                    emergencyWorkOrdersListView.SelectedItem = null;
                else
                    _mapViewpoint = _mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);

                // The map view is removed from the MapViewGrid to avoid a reported crash in Play Store. 
                MapViewGrid.Children.Remove(_mapView);

                // Location tracking is turned off and the center-on-location button is shown as
                // inactive before the details page opens.
                _mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
                _mapView.LocationDisplay.IsEnabled = false;
                centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
                await Navigation.PushAsync(new WorkOrderDetailsPage(workOrder));
            }

            DataCache.HomeViewModel.ShowActivityIndicator = false;
            _disableNavigationControls = false;

            return;
        }

        #region Filtering Stuff

        /// <summary>
        /// Opens the filter page with the shared FilterCriteria object and with
        /// FilterCriteriaChanged as its callback, so edits made there change the home page's own
        /// criteria.
        /// </summary>
        protected async void FilterToolbarItem_Clicked(Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new FilterCriteriaPage(DataCache.HomeViewModel.FilterCriteria, () => { return FilterCriteriaChanged(); }));
        }

        /// <summary>
        /// Sets FilterMode from whether the current criteria equal the defaults, so the page can
        /// show that a filter is active.
        /// </summary>
        protected void FilterIndicatorStuff()
        {
            if (DataCache.HomeViewModel.FilterCriteria.IsDefault())
            {
                FilterMode = FilterModeEnum.Default;
            }
            else
            {
                FilterMode = FilterModeEnum.NonDefault;
            }
        }

        /// <summary>
        /// Callback for the filter page. It refreshes the filter indicator and, when the criteria
        /// are marked dirty, sets _requeryWorkOrders so the work orders are fetched again rather
        /// than only re-sorted. Clean criteria leave the flag as it was.
        /// </summary>
        public async Task<Object> FilterCriteriaChanged()
        {
            TaskCompletionSource<Object> tcs = new TaskCompletionSource<Object>();
            FilterIndicatorStuff();

            if (DataCache.HomeViewModel.FilterCriteria.IsDirty)
            {
                _requeryWorkOrders = true;
            }
            return tcs;
        }
        #endregion

        #region Sorting Stuff

        /// <summary>
        /// Slides a bottom menu open or closed, depending on whether contentView is visible when
        /// this is called. A timer fires about every 15 ms and sets the height from the elapsed
        /// time: with a height of 200 and an animation time of 300 ms, at 150 ms the fraction is
        /// 0.5 and the menu is 100 high in either direction. The layout flags make x, y and width
        /// proportional, so the bounds (0, 1, 1, h) pin the menu to the bottom at full width with
        /// an absolute height h.
        /// </summary>
        static void ToggleBottomMenu(ContentView contentView, ContentView contentViewBackground, double height, int animationTimeMilliSeconds)
        {
            bool isExpanding;

            TimeSpan animationTimeSpan = TimeSpan.FromMilliseconds(animationTimeMilliSeconds);
            DateTime animationStartDateTime = DateTime.Now;

            if (contentView.IsVisible)
                isExpanding = false;
            else
                isExpanding = true;

            AbsoluteLayout.SetLayoutFlags(contentView, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            Device.StartTimer(TimeSpan.FromMilliseconds(15), () =>
            {
                double progressFraction = (DateTime.Now - animationStartDateTime).TotalMilliseconds / animationTimeSpan.TotalMilliseconds;

                bool keepRunning = (progressFraction < 1);

                // On the last tick a collapsing menu and its background are hidden. An expanding
                // menu has its fraction held at 1, so it ends at exactly full height.
                if (!keepRunning)
                {
                    if (!isExpanding && contentView.IsVisible)
                    {
                        contentView.IsVisible = false;
                        contentViewBackground.IsVisible = false;
                    }
                    else if (isExpanding)
                    {
                        progressFraction = 1;
                    }
                }

                if (isExpanding)
                    AbsoluteLayout.SetLayoutBounds(contentView, new Rectangle(0, 1, 1, progressFraction * height));
                else
                    AbsoluteLayout.SetLayoutBounds(contentView, new Rectangle(0, 1, 1, (1 - progressFraction) * height));

                // An expanding menu and its background become visible on the first tick, after its
                // first small height has been set, so it grows from near zero.
                if (isExpanding && !contentView.IsVisible)
                {
                    contentView.IsVisible = true;
                    contentViewBackground.IsVisible = true;
                }

                // Returning false stops the timer once the elapsed time reaches the animation
                // time.
                return keepRunning;
            });
        }

        /// <summary>
        /// Applies a sort menu choice. Picking the current field flips the direction; picking a new
        /// field keeps the direction and updates whether created dates are shown. The list is then
        /// re-sorted from the view model's own WorkOrders without a fetch, and the menu is toggled,
        /// which closes it when it is open.
        /// </summary>
        void SortByMenuEntrySelected(SortByFieldEnum sortByFieldEnum)
        {
            if (DataCache.HomeViewModel.SortByField == sortByFieldEnum)
                DataCache.HomeViewModel.SortByDirection = (DataCache.HomeViewModel.SortByDirection == FieldSheet.ViewModels.HomeViewModel.SortByDirectionEnum.Ascending ? FieldSheet.ViewModels.HomeViewModel.SortByDirectionEnum.Descending : FieldSheet.ViewModels.HomeViewModel.SortByDirectionEnum.Ascending);
            else
            {
                DataCache.HomeViewModel.SortByField = sortByFieldEnum;

                ResetShowCreatedDate();
            }

            DataCache.HomeViewModel.PopulateWorkOrders(DataCache.HomeViewModel.WorkOrders);

            ToggleBottomMenu(SortByMenuContentView, SortByMenuOverlayBackgroundContentView, _sortByMenuHeight, _sortByMenuAnimationTimeMilliSeconds);
        }

        void SortByMenu_ScheduledStartDate_Tapped(Object sender, EventArgs e)
        {
            SortByMenuEntrySelected(SortByFieldEnum.ScheduledStartDate);
        }

        void SortByMenu_Priority_Tapped(Object sender, EventArgs e)
        {
            SortByMenuEntrySelected(SortByFieldEnum.Priority);
        }

        void SortByMenu_Number_Tapped(Object sender, EventArgs e)
        {
            SortByMenuEntrySelected(SortByFieldEnum.Number);
        }

        void SortByMenu_Status_Tapped(Object sender, EventArgs e)
        {
            SortByMenuEntrySelected(SortByFieldEnum.Status);
        }

        void SortByMenu_CreatedDate_Tapped(Object sender, EventArgs e)
        {
            SortByMenuEntrySelected(SortByFieldEnum.CreatedDate);
        }

        /// <summary>
        /// Tapping the dimmed background toggles the sort menu, the same as the sort field link.
        /// </summary>
        void sortByMenuOverlayBackground_Tapped(Object sender, EventArgs e)
        {
            ToggleBottomMenu(SortByMenuContentView, SortByMenuOverlayBackgroundContentView, _sortByMenuHeight, _sortByMenuAnimationTimeMilliSeconds);
        }

        void sortByFieldLink_Tapped(Object sender, EventArgs e)
        {
            ToggleBottomMenu(SortByMenuContentView, SortByMenuOverlayBackgroundContentView, _sortByMenuHeight, _sortByMenuAnimationTimeMilliSeconds);
        }

        /// <summary>
        /// Flips between ascending and descending without opening the menu, and re-sorts the
        /// current view model list without a fetch.
        /// </summary>
        void sortByDirectionLink_Tapped(Object sender, EventArgs e)
        {
            DataCache.HomeViewModel.SortByDirection = (DataCache.HomeViewModel.SortByDirection == FieldSheet.ViewModels.HomeViewModel.SortByDirectionEnum.Ascending ? FieldSheet.ViewModels.HomeViewModel.SortByDirectionEnum.Descending : FieldSheet.ViewModels.HomeViewModel.SortByDirectionEnum.Ascending);

            DataCache.HomeViewModel.PopulateWorkOrders(DataCache.HomeViewModel.WorkOrders);
        }

        /// <summary>
        /// Sets the DoShowWorkOrderCreatedDate resource so that created dates are shown in the list
        /// only while the list is sorted by created date.
        /// </summary>
        void ResetShowCreatedDate()
        {
            if (DataCache.HomeViewModel.SortByField == SortByFieldEnum.CreatedDate)
                Resources["DoShowWorkOrderCreatedDate"] = true;
            else
                Resources["DoShowWorkOrderCreatedDate"] = false;
        }

        #endregion

        #region Map Stuff

        /// <summary>
        /// Moves the map highlight to workOrder. It returns false when the map is hidden or this
        /// order is already selected, which the tap handler takes as a request to open the order.
        /// Otherwise it clears the old highlight, makes this the selected order and returns true.
        /// If the order's point has a graphic, that graphic gets the selected symbol and ZIndex 1,
        /// and the map centers on it over 500 ms at the current scale.
        /// </summary>
        private async Task<bool> SwitchHighlightedWorkOrderOnMap(WorkOrder workOrder)
        {
            // Don't stylize map icons if not on map
            if (!MapAbsoluteLayout.IsVisible)
                return false;

            _mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
            _mapView.LocationDisplay.IsEnabled = false;
            centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;

            // Orders are compared by Number, not by reference, so a different object with the same
            // number counts as already selected.
            if (DataCache.HomeViewModel.SelectedWorkOrder != null)
                if (DataCache.HomeViewModel.SelectedWorkOrder.Number == workOrder.Number)
                    return false;
            
            await ResetSelectedMapPoint();

            DataCache.HomeViewModel.SelectedWorkOrder = workOrder;

            MapPoint selectedMapPoint = null;
            // An order with no plotted point is still made the selected order and the method
            // returns true, but nothing on the map changes.
            if (_workOrderToMapPointDictionary.ContainsKey(workOrder))
                selectedMapPoint = _workOrderToMapPointDictionary[workOrder];

            if (selectedMapPoint != null && _plottedWorkOrdersGraphicsOverlay != null)
            {
                // Graphics are matched by comparing their geometry with MapPointComparer, because
                // only the point is stored for each order.
                MapPointComparer mapPointComparer = new MapPointComparer();

                foreach (Graphic graphic in _plottedWorkOrdersGraphicsOverlay.Graphics)
                {
                    MapPoint mapPoint = (MapPoint)graphic.Geometry;

                    if (mapPointComparer.Equals(selectedMapPoint, mapPoint))
                    {
                        graphic.Symbol = await MapUtilities.GetPictureMarkerSymbol(true);
                        graphic.ZIndex = 1;

                        double targetScale = _mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale).TargetScale;
                        await _mapView.SetViewpointAsync(new Viewpoint(mapPoint, targetScale), new TimeSpan(0, 0, 0, 0, 500));

                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the map once and keeps it on the view model. It then builds the work order
        /// graphics only when _plottedWorkOrdersGraphicsOverlay is null; when the overlay already
        /// exists nothing is redrawn. Every path that returns gives true.
        /// </summary>
        private async Task<bool> PlotWorkOrdersOnMap()
        {
            if (DataCache.HomeViewModel.Map == null)
            {
                DataCache.HomeViewModel.Map = new Map();
                _mapView.Map = DataCache.HomeViewModel.Map;

                // When the basemap setting reads -1, the value 10 is used and saved back so that
                // later reads find it set. The integer is cast straight to BasemapType.
                int basemapIntValue = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.BASEMAP_KEY);
                if (basemapIntValue == -1)
                {
                    basemapIntValue = 10;
                    FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.BASEMAP_KEY, basemapIntValue);
                }

                BasemapType basemapType = (BasemapType)(basemapIntValue);
                SetBasemap(basemapType);

                _mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
                centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
            }

            if (_plottedWorkOrdersGraphicsOverlay == null)
            {
                // Both lookups are emptied so they hold only the orders plotted in this pass.
                _mapPointToWorkOrdersDictionary.Clear();
                _workOrderToMapPointDictionary.Clear();

                // The bounds start inverted so the first point sets both its min and its max. For
                // points at (-80, 40) and (-79, 41) the bounds end as -80 to -79 and 40 to 41.
                double minLongitude = 180.0;
                double minLatitude = 90.0;
                double maxLongitude = -180.0;
                double maxLatitude = -90.0;

                _plottedWorkOrdersGraphicsOverlay = new GraphicsOverlay();

                // Plots the all-orders list on the All tab and the emergency list on any other
                // tab; a null list plots nothing.
                ObservableCollection<WorkOrder> workOrders = (DataCache.HomeViewModel.SelectedTab == HomeViewModel.TabEnum.All ? DataCache.HomeViewModel.WorkOrders : DataCache.HomeViewModel.EmergencyWorkOrders);
                if (workOrders == null)
                    workOrders = new ObservableCollection<WorkOrder>();

                foreach (WorkOrder workOrder in workOrders)
                {
                    MapPoint mapPoint = null;

                    // A location is taken, in this order, from the order's cached MapPoint; from
                    // its stored coordinates when the WKID is not -1 and neither coordinate is
                    // MinValue or zero; or from geocoding its address. An order with none of these
                    // is skipped.
                    if (workOrder.MapPoint != null)
                    {
                        mapPoint = workOrder.MapPoint;
                    }
                    else
                    {
                        if (workOrder.CoordinateWKID != -1 &&
                            workOrder.Latitude != Double.MinValue && workOrder.Latitude != 0 &&
                            workOrder.Longitude != Double.MinValue && workOrder.Longitude != 0)
                        {
                            mapPoint = new MapPoint(workOrder.Longitude, workOrder.Latitude, new SpatialReference(workOrder.CoordinateWKID));
                        }
                        else
                        {
                            mapPoint = await MapUtilities.GetFirstMapPoint(workOrder.AddressStreet, workOrder.AddressCity, workOrder.AddressState, workOrder.AddressZip);
                        }

                        if (mapPoint == null)
                            continue;
                    }

                    // Caching the point on the order lets later rebuilds skip the coordinate
                    // checks and the geocoding.
                    workOrder.MapPoint = mapPoint;

                    // X and Y feed the bounds as longitude and latitude, and those bounds become
                    // an envelope in WKID 4326 below.
                    if (mapPoint.X < minLongitude)
                        minLongitude = mapPoint.X;

                    if (mapPoint.X > maxLongitude)
                        maxLongitude = mapPoint.X;

                    if (mapPoint.Y < minLatitude)
                        minLatitude = mapPoint.Y;

                    if (mapPoint.Y > maxLatitude)
                        maxLatitude = mapPoint.Y;

                    _workOrderToMapPointDictionary.Add(workOrder, mapPoint);

                    // _mapPointToWorkOrdersDictionary groups the orders that share a point, while
                    // each order still gets its own graphic below.
                    if (_mapPointToWorkOrdersDictionary.ContainsKey(mapPoint))
                    {
                        _mapPointToWorkOrdersDictionary[mapPoint].Add(workOrder);
                    }
                    else
                    {
                        List<WorkOrder> singleMapPointWorkOrdersList = new List<WorkOrder>();
                        singleMapPointWorkOrdersList.Add(workOrder);
                        _mapPointToWorkOrdersDictionary.Add(mapPoint, singleMapPointWorkOrdersList);
                    }

                    // The selected order, matched by Number, is drawn with the selected symbol so
                    // that its highlight is kept through a rebuild.
                    bool isSelectedWorkOrder = false;
                    if (DataCache.HomeViewModel.SelectedWorkOrder != null)
                        if (DataCache.HomeViewModel.SelectedWorkOrder.Number == workOrder.Number)
                            isSelectedWorkOrder = true;

                    Graphic graphic = new Graphic(mapPoint, await MapUtilities.GetPictureMarkerSymbol(isSelectedWorkOrder));
                    if (_plottedWorkOrdersGraphicsOverlay == null)
                        throw new Exception("_plottedWorkOrdersGraphicsOverlay is null");

                    if (_plottedWorkOrdersGraphicsOverlay.Graphics == null)
                        throw new Exception("_plottedWorkOrdersGraphicsOverlay.Graphics is null");

                    _plottedWorkOrdersGraphicsOverlay.Graphics.Add(graphic);
                }

                // Replaces all overlays on the map view with the new one.
                _mapView.GraphicsOverlays.Clear();
                _mapView.GraphicsOverlays.Add(_plottedWorkOrdersGraphicsOverlay);

                bool setViewpointResult = false;
                // Zooms to a single plotted point at MapUtilities.DefaultScale, fits several
                // points inside an envelope with a padding of 20, and leaves the view unchanged
                // when nothing was plotted.
                if (_workOrderToMapPointDictionary.Count == 1)
                    setViewpointResult = await _mapView.SetViewpointAsync(new Viewpoint(_workOrderToMapPointDictionary.Values.First(), MapUtilities.DefaultScale), new TimeSpan(0, 0, 0, 0, 500));
                else if (_workOrderToMapPointDictionary.Count > 1)
                    setViewpointResult = await _mapView.SetViewpointGeometryAsync(new Envelope(minLongitude, minLatitude, maxLongitude, maxLatitude, new SpatialReference(4326)), 20);

                // On success, the resulting view becomes the map's initial viewpoint, the location
                // display's initial zoom scale and the saved _mapViewpoint.
                if (setViewpointResult)
                {
                    _mapView.Map.InitialViewpoint = _mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
                    _mapView.LocationDisplay.InitialZoomScale = _mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale).TargetScale;
                    _mapViewpoint = _mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
                }
            }

            return true;
        }

        /// <summary>
        /// Shows or hides the map behind the busy indicator. Opening switches the toolbar icon to
        /// the list icon and plots the orders. Closing switches the icon back, clears the map
        /// highlight and the list selection, hides the map and clears SelectedWorkOrder, so the
        /// next opening starts with nothing selected.
        /// </summary>
        private async Task<bool> ToggleMap()
        {
            DataCache.HomeViewModel.ShowActivityIndicator = true;

            if (!MapAbsoluteLayout.IsVisible)
            {
                MapAbsoluteLayout.IsVisible = true;
                MapToggleToolbarItem.IconImageSource = "ic_view_list_white_24dp";

                await PlotWorkOrdersOnMap();
            }
            else
            {
                MapToggleToolbarItem.IconImageSource = "ic_map_white_24dp";

                await ResetSelectedMapPoint();

                workOrdersListView.SelectedItem = null;
                MapAbsoluteLayout.IsVisible = false;

                DataCache.HomeViewModel.SelectedWorkOrder = null;
            }

            DataCache.HomeViewModel.ShowActivityIndicator = false;

            return true;
        }

        /// <summary>
        /// The mode is set to Half before toggling, so the map always opens from the toolbar in
        /// half mode.
        /// </summary>
        private async void MapToggleToolbarItem_Clicked(Object sender, EventArgs e)
        {
            DataCache.HomeViewModel.MapMode = MapModeEnum.Half;
            await ToggleMap();
        }

        /// <summary>
        /// Returns the map to half mode and turns off the location display and auto-pan, showing
        /// the location button as inactive.
        /// </summary>
        private async void ReactivateHalfMapMode_Tapped(Object sender, EventArgs e)
        {
            _mapView.LocationDisplay.IsEnabled = false;
            _mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
            centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
            DataCache.HomeViewModel.MapMode = MapModeEnum.Half;
        }

        #endregion
    }
}
