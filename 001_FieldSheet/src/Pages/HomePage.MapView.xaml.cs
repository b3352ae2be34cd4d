/*
 * Partial class members behind the home page's map: tapping the map selects work orders by their
 * plotted points, the locate button and viewpoint events drive the recenter state, the layer menu
 * switches basemaps, and the search bar toggles search mode and re-runs the search. Selection
 * state is shared in _mapPointToWorkOrdersDictionary, _lastSelectedItemMapPoint and
 * _lastSelectedWorkOrderWithSameMapPointIndex, which the tap handler and ResetSelectedMapPoint
 * read and write together. Recentering relies on _isRecentering being set by the locate tap and
 * cleared when navigation completes. Opening the work order details page detaches the map view and
 * stops location display before pushing the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Xamarin.Forms;
using FieldSheet.Services;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Utilities;
using FieldSheet.ViewModels;
using Xamarin.Forms;
using static FieldSheet.CustomControls.FloatingActionButton;
using Ixrolia.Xamarin.CustomControls;
using Task = System.Threading.Tasks.Task;

namespace FieldSheet.Pages
{
    public partial class HomePage : BasePage
    {
        /// <summary>
        /// Iterates the work order list of the selected graphic and
        /// resets its symbol to normal size and placement, but only if
        /// the applicable work order is in the search list, which matters
        /// after they return from a deeper screen along the way
        /// </summary>
        private async Task<object> ResetSelectedMapPoint()
        {
            // With no selected work order there is nothing to reset, and the method returns at
            // once.
            if (DataCache.HomeViewModel.SelectedWorkOrder != null)
            {
                // A work order number can appear under more than one map point, so every matching
                // key is gathered rather than stopping at the first.
                var selectedMapPoints = new List<MapPoint>();
                foreach (var mapPoint in _mapPointToWorkOrdersDictionary.Keys)
                {
                    foreach (var workOrder in _mapPointToWorkOrdersDictionary[mapPoint])
                    {
                        if (workOrder.Number == DataCache.HomeViewModel.SelectedWorkOrder.Number)
                        {
                            selectedMapPoints.Add(mapPoint);
                        }
                    }
                }
                if (selectedMapPoints.Count > 0)
                {
                    // Overlay graphics are matched to the gathered points with MapPointComparer
                    // instead of reference equality, so a graphic counts as matching when the
                    // comparer treats its geometry as equal to a key.
                    var mapPointComparer = new MapPointComparer();
                    foreach (var g in _plottedWorkOrdersGraphicsOverlay.Graphics)
                    {
                        var mapPoint = g.Geometry as MapPoint;
                        foreach (var selectedMapPoint in selectedMapPoints)
                        {
                            if (mapPointComparer.Equals(mapPoint, selectedMapPoint))
                            {
                                // The false argument asks for the unselected marker, and ZIndex 0
                                // puts the graphic back under the selected one, which the tap
                                // handler raises to 1.
                                g.Symbol = await MapUtilities.GetPictureMarkerSymbol(false);
                                g.ZIndex = 0;
                                g.IsSelected = false;
                            }
                        }
                    }                        
                }                
            }
            return new TaskCompletionSource<object>();
        }
        
        private void MapView_DrawStatusChanged(object sender, DrawStatusChangedEventArgs e)
        {
            WriteDiagnosticMessage($"MapView_DrawStatusChanged(): event DrawStatus = {e.Status}");
        }

        private void MapView_SizeChanged(object sender, EventArgs e)
        {
            WriteDiagnosticMessage($"MapView_SizeChanged(): ");
        }

        /// <summary>
        /// Handles a tap on the map: it identifies the plotted graphic under the finger, highlights
        /// it, and selects one of the work orders at that point in the view model and the list.
        /// </summary>
        private async void MapView_GeoViewTapped(object sender, GeoViewInputEventArgs e)
        {
            // Tapping list item like normal, moving map, and then tapping map which changes
            // screen property but doesn't actually highlights a work order - this resets the list view selected
            // item in the case where the status indicator is not showing (because you have to move the map before
            // the screen property gets set)
            var wasAlreadyFullMapMode = DataCache.HomeViewModel.MapMode == MapModeEnum.Full;

            // Turn off current location display mode
            _mapView.LocationDisplay.IsEnabled = false;
            // Any map tap cancels follow-me mode and greys the locate button, even when the tap is
            // then ignored because drawing has not finished.
            _mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
            centerOnCurrentLocationFAB.ImageResource = ImageResourceEnum.MapCrosshairsInactive;
            if (_mapView.DrawStatus != DrawStatus.Completed)
            {
                WriteDiagnosticMessage($"MapView_GeoViewTapped(): not honoring request due to map drawing status");
                return;
            }
            DataCache.HomeViewModel.MapMode = MapModeEnum.Full;
            // The 12 is the identify tolerance around the tap position, and false asks for
            // graphics, not popups.
            var results = await _mapView.IdentifyGraphicsOverlaysAsync(e.Position, 12, false);
            // Nothing was hit; the selection is cleared only when the map was already full-screen,
            // so the first tap after leaving list mode just enlarges the map.
            if (results.Count < 1 || results.First().Graphics.Count < 1)
            {
                if (wasAlreadyFullMapMode)
                {
                    // Clearing the marker runs before SelectedWorkOrder is nulled, because
                    // ResetSelectedMapPoint finds the marker through that work order's number.
                    await ResetSelectedMapPoint();
                    DataCache.HomeViewModel.SelectedWorkOrder = null;
                    _lastSelectedItemMapPoint = null;
                    // -1 means no work order at a point has been picked yet, so the next tap on
                    // any point starts at index 0.
                    _lastSelectedWorkOrderWithSameMapPointIndex = -1;
                }
            }
            else
            {
                // The previously highlighted marker is reset first so that at most one marker
                // stays enlarged.
                await ResetSelectedMapPoint();
                foreach (var identifyGraphicsOverlayResult in results)
                {
                    var selectedItem = identifyGraphicsOverlayResult.Graphics.First();
                    var selectedItemMapPoint = (MapPoint)selectedItem.Geometry;
                    // A tap on a different point than last time restarts the cycle through that
                    // point's work orders.
                    if (selectedItemMapPoint != null && selectedItemMapPoint != _lastSelectedItemMapPoint)
                    {
                        _lastSelectedWorkOrderWithSameMapPointIndex = -1;
                    }
                    if (_mapPointToWorkOrdersDictionary.ContainsKey(selectedItemMapPoint))
                    {
                        selectedItem.Symbol = await MapUtilities.GetPictureMarkerSymbol(true);
                        selectedItem.ZIndex = 1;
                        var i = 0;
                        // Repeated taps on one point cycle through the work orders stacked there.
                        // With three work orders the index goes -1 to 0, 1, 2, and then, because 2
                        // is not less than Count - 1, i stays 0 and the cycle wraps. With a single
                        // work order i is always 0.
                        if (_mapPointToWorkOrdersDictionary[selectedItemMapPoint].Count > 1 && _lastSelectedWorkOrderWithSameMapPointIndex < _mapPointToWorkOrdersDictionary[selectedItemMapPoint].Count - 1)
                        {
                            i = _lastSelectedWorkOrderWithSameMapPointIndex + 1;
                        }
                        DataCache.HomeViewModel.SelectedWorkOrder = _mapPointToWorkOrdersDictionary[selectedItemMapPoint][i];
                        
                        _lastSelectedWorkOrderWithSameMapPointIndex = i;
                        // The list selection and scroll are kept in step with the map so both
                        // views show the same work order.
                        workOrdersListView.SelectedItem = DataCache.HomeViewModel.SelectedWorkOrder;
                        workOrdersListView.ScrollTo(workOrdersListView.SelectedItem, ScrollToPosition.MakeVisible, false);
                    }
                    // The tapped point is remembered whether or not it was in the dictionary, so
                    // the next tap can tell if it hit the same point.
                    _lastSelectedItemMapPoint = selectedItemMapPoint;
                    // Only the first identify result and its first graphic are used; the loop ends
                    // after one pass.
                    break;
                }
            }
            // The map and its container are shrunk by the height of the selected work order panel
            // so the panel does not cover the map.
            MapAbsoluteLayout.HeightRequest = Content.Height - selectedWorkOrderStackLayout.Height;            
            _mapView.HeightRequest = Content.Height - selectedWorkOrderStackLayout.Height;
        }

        /// <summary>
        /// Adjusts the map toggle to connectivity: online, the toolbar icon shows the view the user
        /// can switch to (list while the map is showing, map otherwise); offline, a visible map is
        /// toggled away and the icon is removed.
        /// </summary>
        protected override async Task<object> NetworkStatusChanged()
        {
            if (Ixrolia.Xamarin.Utilities.NetworkTestUtility.Instance.IsNetworkConnected)
            {                
                if (MapAbsoluteLayout.IsVisible)
                {
                    MapToggleToolbarItem.IconImageSource = "ic_view_list_white_24dp";
                }
                else
                {                    
                    MapToggleToolbarItem.IconImageSource = "ic_map_white_24dp";                    
                }
            }
            else
            {
                if (MapAbsoluteLayout.IsVisible)
                {
                    ToggleMap();
                }
                MapToggleToolbarItem.IconImageSource = null;
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Turns on location display if needed and starts recenter auto-pan, setting _isRecentering
        /// first so the viewpoint changes this causes are not taken for user panning.
        /// </summary>
        private void centerOnCurrentLocation_Tapped(Object sender, EventArgs e)
        {
            if (!_mapView.LocationDisplay.IsEnabled)
            {
                _mapView.LocationDisplay.IsEnabled = true;
            }
            if (_mapView.LocationDisplay.AutoPanMode == LocationDisplayAutoPanMode.Recenter)
                return; // already recentering --- do nothing
            _isRecentering = true;
            _mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Recenter;
            centerOnCurrentLocationFAB.ImageResource = ImageResourceEnum.MapCrosshairsActive;
        }

        /// <summary>
        /// The end of a navigation clears _isRecentering, so later viewpoint changes are treated as
        /// the user moving the map.
        /// </summary>
        private void MapView_NavigationCompleted(object sender, EventArgs e)
        {
            if (!_mapView.LocationDisplay.IsEnabled)
            {
                return;
            }
            if (_isRecentering)
                _isRecentering = false; // recenter is complete
        }

        /// <summary>
        /// While location display is on and recentering, a viewpoint change that is not part of the
        /// requested recenter turns auto-pan off and greys the locate button.
        /// </summary>
        private void MapView_ViewpointChanged(object sender, EventArgs e)
        {
            if (!_mapView.LocationDisplay.IsEnabled)
            {
                return;
            }
            if (_mapView.LocationDisplay.AutoPanMode == LocationDisplayAutoPanMode.Recenter)
            {
                if (_isRecentering)
                {
                    // centering due to tap on locator button - do nothing
                    return;
                }

                // Otherwise, map navigation occured, such as through programmatic panning
                _mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
                centerOnCurrentLocationFAB.ImageResource = ImageResourceEnum.MapCrosshairsInactive;
            }
        }

        /// <summary>
        /// Saves the current center and scale in _mapViewpoint, detaches the map view from
        /// MapViewGrid and stops location tracking before pushing the details page for the selected
        /// work order.
        /// </summary>
        private async void selectedWorkOrder_Tapped(object sender, EventArgs args)
        {
            _mapViewpoint = _mapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
            MapViewGrid.Children.Remove(_mapView);
            _mapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
            _mapView.LocationDisplay.IsEnabled = false;
            centerOnCurrentLocationFAB.ImageResource = ImageResourceEnum.MapCrosshairsInactive;
            await Navigation.PushAsync(new WorkOrderDetailsPage(DataCache.HomeViewModel.SelectedWorkOrder));
        }

        /// <summary>
        /// The layers button and the dim background behind the menu both call ToggleBottomMenu with
        /// the same arguments, so either one opens or closes the layers menu.
        /// </summary>
        private void mapLayersFAB_Tapped(object sender, System.EventArgs e)
        {
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        private void MapLayersMenuOverlayBackground_Tapped(object sender, System.EventArgs e)
        {
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        /// <summary>
        /// Switches the basemap, stores the choice in settings as its int value, and highlights the
        /// matching menu item while resetting the other two.
        /// </summary>
        private void SetBasemap(BasemapType basemapType)
        {
            // Picking the basemap already in use returns before the setting is written or the
            // basemap is rebuilt.
            if (_basemapType != null && 
                _basemapType.Value == basemapType)
            {
                return;
            }
            _basemapType = basemapType;
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.BASEMAP_KEY,(int)_basemapType.Value);
            // Only these three types have a case; any other value is stored in _basemapType and
            // settings while the map and menu stay unchanged.
            switch (basemapType)
            {
                case BasemapType.StreetsVector:
                    _mapView.Map.Basemap = Basemap.CreateStreetsVector();
                    StreetMapLayerMenuItemStackLayout.BackgroundColor = (Color)Application.Current.Resources["SelectedItemColor"];
                    StreetMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
                    SatelliteMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    SatelliteMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    TerrainMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    TerrainMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    break;
                case BasemapType.ImageryWithLabelsVector:
                    _mapView.Map.Basemap = Basemap.CreateImageryWithLabelsVector();
                    SatelliteMapLayerMenuItemStackLayout.BackgroundColor = (Color)Application.Current.Resources["SelectedItemColor"];
                    SatelliteMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
                    StreetMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    StreetMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    TerrainMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    TerrainMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    break;
                case BasemapType.TopographicVector:
                    _mapView.Map.Basemap = Basemap.CreateTopographicVector();
                    TerrainMapLayerMenuItemStackLayout.BackgroundColor = (Color)Application.Current.Resources["SelectedItemColor"];
                    TerrainMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
                    StreetMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    StreetMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    SatelliteMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    SatelliteMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    break;
            }
        }

        /// <summary>
        /// Each layer item sets its basemap and then toggles the bottom menu to close it.
        /// </summary>
        private void StreetMapLayer_Tapped(object sender, System.EventArgs e)
        {
            SetBasemap(BasemapType.StreetsVector);
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        private void SatelliteMapLayer_Tapped(object sender, System.EventArgs e)
        {
            SetBasemap(BasemapType.ImageryWithLabelsVector);
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        private void TerrainMapLayer_Tapped(object sender, System.EventArgs e)
        {
            SetBasemap(BasemapType.TopographicVector);
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        private async void searchIcon_Tapped(object sender, System.EventArgs e)
        {
            await ToggleSearchMode();
        }

        private async void searchCancel_Tapped(object sender, System.EventArgs e)
        {
            await ToggleSearchMode();
        }

        /// <summary>
        /// Switches between the search icon and the search bar with 100 ms fades; IsSearchMode is
        /// set only after the animations finish.
        /// </summary>
        private async Task ToggleSearchMode()
        {
            if (DataCache.HomeViewModel.IsSearchMode)
            {
                searchActivityIndicatorStack.IsVisible = false;
                searchIconStack.IsVisible = true;
                await searchIconStack.FadeTo(1, 100, Easing.Linear);
                await searchBarStack.FadeTo(0, 100, Easing.Linear);
                searchBarStack.IsVisible = false;
                // Leaving search mode empties SearchString, so the search text does not carry over
                // to the next time search mode is entered.
                DataCache.HomeViewModel.SearchString = "";
                DataCache.HomeViewModel.IsSearchMode = false;
            }
            else
            {
                await searchIconStack.FadeTo(0, 100, Easing.Linear);
                searchIconStack.IsVisible = false;
                searchActivityIndicatorStack.IsVisible = true;
                searchBarStack.IsVisible = true;
                // Focus is requested both before and after the bar fades in.
                searchBar.Focus();
                await searchBarStack.FadeTo(1, 100, Easing.Linear);
                searchBar.Focus();
                DataCache.HomeViewModel.IsSearchMode = true;
            }
        }

        /// <summary>
        /// Runs the view model's Search on a background thread for each text change, keeping the
        /// list's refreshing flag on while it runs.
        /// </summary>
        private async void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataCache.HomeViewModel.SearchResultsListViewIsRefreshing = true;
            await Task.Run(() => DataCache.HomeViewModel.Search());
            // This is janky - we never really set the SearResultsListViewIsRefreshing to false if the
            // refresh data actually succeeded because the ListView_Refreshing() handler 
            // takes care of that; but if we don't do it here we're doomed
            if (await TestNetwork())
            {
                // After a successful network test the current overlay reference is dropped and the
                // work orders are plotted again, but only when the map is showing.
                _plottedWorkOrdersGraphicsOverlay = null;
                if (MapAbsoluteLayout.IsVisible)
                {
                    await PlotWorkOrdersOnMap();
                }
            }
            // Refreshing is turned off on every path that finishes, whether or not the network
            // test passed.
            DataCache.HomeViewModel.SearchResultsListViewIsRefreshing = false;
        }

        /// <summary>
        /// Tapping the background and tapping OK both clear SearchMatchedWorkOrder, so they act the
        /// same.
        /// </summary>
        private void searchMatchesOverlayBackground_Tapped(object sender, EventArgs e)
        {
            DataCache.HomeViewModel.SearchMatchedWorkOrder = null;
        }

        private void searchMatchesOK_Tapped(object sender, EventArgs e)
        {
            DataCache.HomeViewModel.SearchMatchedWorkOrder = null;
        }
    }
    
}
