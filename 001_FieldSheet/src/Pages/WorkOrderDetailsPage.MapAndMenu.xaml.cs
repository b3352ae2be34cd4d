/*
 * Drives the work order page's tab switching, its animated slide-up menus, and a map view of the
 * work order's location, plus the edit action sheet. Map mode is reached through ToggleMap, which
 * calls EnableMapMode, which calls PlotWorkOrderOnMap; that method builds the Map and the work
 * order's graphics overlay once each and reuses them on later visits. SetBasemap records the
 * chosen basemap in _basemapType and in app settings, and the driving-directions button reads that
 * field. The _isRecentering flag is shared by the location button and the two MapView event
 * handlers, so a camera move caused by recentering does not cancel recenter mode.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using FieldSheet.CustomControls;
using FieldSheet.Models;
using FieldSheet.Services;
using FieldSheet.Utilities;
using FieldSheet.ViewModels;
using Plugin.InputKit.Shared.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        /// <summary>
        /// Shows the layout of the requested tab and hides the layouts of the other seven tabs.
        /// Each if/else pair tests one tab, so exactly one layout ends up visible. A value that
        /// matches none of the eight leaves all of them hidden.
        /// </summary>
        private void ActivateMode(WorkOrderDetailsViewModel.TabEnum tabEnumToActivate)
        {
            // Selecting the tab that is already active does nothing, so EnableWritableFeatures
            // runs only on a real tab change.
            if (this._model.SelectedTab == tabEnumToActivate)
                return;

            this._model.SelectedTab = tabEnumToActivate;

            this._model.EnableWritableFeatures();

            if (tabEnumToActivate == WorkOrderDetailsViewModel.TabEnum.Details)
                this.detailsModeScrollView.IsVisible = true;
            else
                this.detailsModeScrollView.IsVisible = false;

            if (tabEnumToActivate == WorkOrderDetailsViewModel.TabEnum.Photos)
                this.photosModeStackLayout.IsVisible = true;
            else
                this.photosModeStackLayout.IsVisible = false;

            if (tabEnumToActivate == WorkOrderDetailsViewModel.TabEnum.Comments)
                this.commentsModeStackLayout.IsVisible = true;
            else
                this.commentsModeStackLayout.IsVisible = false;

            if (tabEnumToActivate == WorkOrderDetailsViewModel.TabEnum.Checklist)
                this.checklistModeStackLayout.IsVisible = true;
            else
                this.checklistModeStackLayout.IsVisible = false;

            if (tabEnumToActivate == WorkOrderDetailsViewModel.TabEnum.Labor)
                this.laborModeStackLayout.IsVisible = true;
            else
                this.laborModeStackLayout.IsVisible = false;

            if (tabEnumToActivate == WorkOrderDetailsViewModel.TabEnum.Equipment)
                this.equipmentModeStackLayout.IsVisible = true;
            else
                this.equipmentModeStackLayout.IsVisible = false;

            if (tabEnumToActivate == WorkOrderDetailsViewModel.TabEnum.Inventory)
                this.inventoryModeStackLayout.IsVisible = true;
            else
                this.inventoryModeStackLayout.IsVisible = false;

            if (tabEnumToActivate == WorkOrderDetailsViewModel.TabEnum.Supplies)
                this.suppliesModeStackLayout.IsVisible = true;
            else
                this.suppliesModeStackLayout.IsVisible = false;
        }

        /// <summary>
        /// Slides a panel up from the bottom when it is hidden, or down when it is shown. The
        /// direction comes only from the panel's current IsVisible. The height grows or shrinks in
        /// a straight line with elapsed time. For example, with height 200 and a duration of 100
        /// ms, a tick at 45 ms sets the height to 90 when expanding and to 110 when collapsing.
        /// </summary>
        private static void ToggleBottomMenu(ContentView contentView, ContentView contentViewBackground, double height, int animationTimeMilliSeconds)
        {
            var animationTimeSpan = TimeSpan.FromMilliseconds(animationTimeMilliSeconds);
            // The start time comes from the wall clock, so the duration holds even when 15 ms
            // ticks arrive late or are skipped.
            var animationStartDateTime = DateTime.Now;
            bool isExpanding;
            if (contentView.IsVisible)
                isExpanding = false;
            else
                isExpanding = true;

            bool isAnimationComplete = false;
            // Position and width are proportional, so the bounds (0, 1, 1, h) pin the panel to the
            // bottom-left at full width. Only the height h is in absolute units.
            AbsoluteLayout.SetLayoutFlags(contentView, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            Device.StartTimer(TimeSpan.FromMilliseconds(15), () =>
            {
                // Fraction of the animation completed so far. It can pass 1 on the final tick, for
                // example 115 ms / 100 ms = 1.15.
                double percentOfTotalAnimationTimeSpan = (DateTime.Now - animationStartDateTime).TotalMilliseconds / animationTimeSpan.TotalMilliseconds;
                if (percentOfTotalAnimationTimeSpan >= 1)
                {
                    // Setting this flag makes the callback return false at the end of this tick,
                    // and Device.StartTimer then stops repeating it.
                    isAnimationComplete = true;

                    // hide the contentView if we are shrinking it
                    if (!isExpanding && contentView.IsVisible)
                    {
                        // The panel and its dimming background are hidden together, so they stay
                        // in step for the next toggle.
                        contentView.IsVisible = false;
                        contentViewBackground.IsVisible = false;
                    }
                    else if (isExpanding) // make sure the height is maxed out if expanding
                    {
                        // Clamps the fraction so the last expanding frame lands on exactly the
                        // target height instead of overshooting it, for example 230 instead of
                        // 200.
                        percentOfTotalAnimationTimeSpan = 1;
                    }                    
                }

                if (isExpanding) // expand height of contentView from 0 to total desired height (height variable)
                {
                    AbsoluteLayout.SetLayoutBounds(contentView, new Rectangle(0, 1, 1, percentOfTotalAnimationTimeSpan * height));
                }
                else  // collapse height of contentView from total desired height (height variable) to 0
                {
                    // Inverts the fraction for collapsing, so a fraction of 0.25 leaves 75% of the
                    // height.
                    double actualPercent = 1 - percentOfTotalAnimationTimeSpan;
                    AbsoluteLayout.SetLayoutBounds(contentView, new Rectangle(0, 1, 1, actualPercent * height));
                }

                // The panel becomes visible on the first expanding tick, when its height is still
                // near zero, so it appears to grow from nothing.
                if (isExpanding && !contentView.IsVisible) // make sure the content is visible if we are expanding
                {
                    contentView.IsVisible = true;
                    contentViewBackground.IsVisible = true;
                }

                return !isAnimationComplete;
            });
        }

        private void bottomSheetMenuOverlayBackground_Tapped(object sender, EventArgs args)
        {
            // The background is only shown while the bottom sheet is open, so tapping it always
            // closes the sheet.
            ToggleBottomMenu(this.BottomSheetMenuContentView, this.BottomSheetMenuOverlayBackgroundContentView, _bottomSheetMenuHeight, 100);
        }

        /// <summary>
        /// Creates the map/list toggle button at most once; later calls see a non-null item and
        /// return. Inserting at index 1 places it second and needs at least one toolbar item to
        /// exist already.
        /// </summary>
        private void AddMapToggleToolbarItem()
        {
            if (this.MapToggleToolbarItem == null)
            {
                this.MapToggleToolbarItem = new CustomToolbarItem();
                this.MapToggleToolbarItem.Clicked += this.MapToggleToolbarItem_Clicked;
                this.MapToggleToolbarItem.IconImageSource = "ic_map_white_24dp";
                this.ToolbarItems.Insert(1, this.MapToggleToolbarItem);
            }
        }

        /// <summary>
        /// Returns false only when no location could be found, and in that case it also leaves map
        /// mode. It returns true when the point is plotted or was plotted earlier.
        /// </summary>
        private async Task<bool> PlotWorkOrderOnMap()
        {
            if (this._model.Map == null)
            {
                this._model.Map = new Map();
                this.MapView.Map = this._model.Map;

                // This code treats -1 as meaning no basemap has been saved. It then stores
                // StreetsVector as the default, so later loads read a real value.
                int savedMapType = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.BASEMAP_KEY);
                if (savedMapType == -1)
                {
                    savedMapType = (int)BasemapType.StreetsVector;
                    FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.BASEMAP_KEY, savedMapType);
                }
                BasemapType basemapType = (BasemapType)savedMapType;
                // This must come after MapView.Map is assigned, because SetBasemap writes
                // MapView.Map.Basemap.
                this.SetBasemap(basemapType);

                // Each new map starts with auto-pan off, and the crosshairs icon is set to match.
                this.MapView.LocationDisplay.AutoPanMode = Esri.ArcGISRuntime.UI.LocationDisplayAutoPanMode.Off;
                this.centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
            }

            // The overlay is built once, so switching back to map mode does not repeat the
            // geocoding or the zoom.
            if (this._plottedWorkOrdersGraphicsOverlay == null)
            {
                MapPoint workOrderMapPoint;
                this._plottedWorkOrdersGraphicsOverlay = new GraphicsOverlay();

                // Stored coordinates are used only when the WKID is not -1 and neither latitude
                // nor longitude is Double.MinValue or 0. A longitude of exactly 0, for example,
                // falls back to geocoding the street address.
                if (this._model.WorkOrder.CoordinateWKID != -1 && this._model.WorkOrder.Latitude != Double.MinValue && this._model.WorkOrder.Latitude != 0
                    && this._model.WorkOrder.Longitude != Double.MinValue && this._model.WorkOrder.Longitude != 0)
                {
                    // MapPoint takes x first, so longitude comes before latitude.
                    workOrderMapPoint = new MapPoint(
                        this._model.WorkOrder.Longitude,
                        this._model.WorkOrder.Latitude,
                        new SpatialReference(this._model.WorkOrder.CoordinateWKID)
                        );
                }
                else
                {
                    workOrderMapPoint = await MapUtilities.GetFirstMapPoint(this._model.WorkOrder.AddressStreet, this._model.WorkOrder.AddressCity, this._model.WorkOrder.AddressState, this._model.WorkOrder.AddressZip);
                }

                if (workOrderMapPoint == null)
                {
                    // Clearing the overlay lets a later map toggle try to locate the address again
                    // instead of skipping this block.
                    this._plottedWorkOrdersGraphicsOverlay = null;
                    await DisplayAlert("", "Map location for address could not be determined.", "OK");
                    // This nested call restores the list view and clears the activity indicator
                    // before the outer EnableMapMode continues.
                    await this.EnableMapMode(false);
                    return false;
                }

                Graphic workOrderGraphic = new Graphic(workOrderMapPoint, await MapUtilities.GetPictureMarkerSymbol(true));
                this._plottedWorkOrdersGraphicsOverlay.Graphics.Add(workOrderGraphic);

                // Clearing first keeps the work order's overlay as the only one on the view.
                this.MapView.GraphicsOverlays.Clear();
                this.MapView.GraphicsOverlays.Add(this._plottedWorkOrdersGraphicsOverlay);
                // Pans and zooms to the point at the default scale over 500 ms.
                bool setViewPointResult = await this.MapView.SetViewpointAsync(new Viewpoint(workOrderMapPoint, MapUtilities.DefaultScale), TimeSpan.FromMilliseconds(500));
                if (setViewPointResult)
                {
                    // Runs only when the navigation reports success. The camera that results
                    // becomes the map's initial viewpoint, and its scale becomes the zoom used
                    // when location display starts.
                    this.MapView.Map.InitialViewpoint = this.MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale);
                    this.MapView.LocationDisplay.InitialZoomScale = this.MapView.GetCurrentViewpoint(ViewpointType.CenterAndScale).TargetScale;
                }
            }

            return true;
        }

        /// <summary>
        /// Switches between the map and the text details, and shows the activity indicator while
        /// plotting runs.
        /// </summary>
        private async Task<object> EnableMapMode(bool doEnableMapMode)
        {
            this._model.ShowActivityIndicator = true;

            if (doEnableMapMode)
            {
                // get map details and point
                this.MapStackLayout.IsVisible = true;

                // Sizes the map to fill the page minus the tappable text strip. For example,
                // content 800 tall with a 120 tall strip gives a map 680 tall. The value is
                // measured each time map mode is entered.
                this.MapAbsoluteLayout.HeightRequest = this.Content.Height - this.mapWorkOrderTextStackLayout.Height;
                this.TextStackLayout.IsVisible = false;
                this.MapToggleToolbarItem.IconImageSource = "ic_view_list_white_24dp";
                await this.PlotWorkOrderOnMap();
            }
            else
            {
                this.MapToggleToolbarItem.IconImageSource = "ic_map_white_24dp";
                this.TextStackLayout.IsVisible = true;
                this.MapStackLayout.IsVisible = false;
            }

            this._model.ShowActivityIndicator = false;

            return new object();
        }

        /// <summary>
        /// The map layout's visibility is the only state used to choose the direction of the
        /// toggle.
        /// </summary>
        private async Task<object> ToggleMap()
        {
            if (!this.MapStackLayout.IsVisible)
                await this.EnableMapMode(true);
            else
                await this.EnableMapMode(false);
            return new object();
        }

        private async void MapToggleToolbarItem_Clicked(object sender, EventArgs e)
        {
            await this.ToggleMap();
        }

        private async void mapWorkOrderTextStackLayout_Tapped(object sender, EventArgs e)
        {
            await this.ToggleMap();
        }

        /// <summary>
        /// Turns on location display if needed, then enters recenter auto-pan and lights the
        /// crosshairs icon.
        /// </summary>
        private void centerOnCurrentLocation_Tapped(object sender, EventArgs e)
        {
            if (!this.MapView.LocationDisplay.IsEnabled)
            {
                this.MapView.LocationDisplay.IsEnabled = true;
            }

            // if we are already in recenter mode, don't continue
            if (this.MapView.LocationDisplay.AutoPanMode == Esri.ArcGISRuntime.UI.LocationDisplayAutoPanMode.Recenter)
                return;

            // Set before the pan mode changes, so the viewpoint changes caused by recentering are
            // not mistaken for the user dragging the map.
            this._isRecentering = true;

            this.MapView.LocationDisplay.AutoPanMode = Esri.ArcGISRuntime.UI.LocationDisplayAutoPanMode.Recenter;
            this.centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsActive;
        }

        /// <summary>
        /// Once a navigation finishes, the flag is cleared, so the next viewpoint change counts as
        /// a user move.
        /// </summary>
        private void MapView_NavigationCompleted(object sender, EventArgs e)
        {
            if (!this.MapView.LocationDisplay.IsEnabled)
            {
                return;
            }

            if (this._isRecentering)
                this._isRecentering = false;
        }

        private void MapView_ViewpointChanged(object sender, EventArgs e)
        {
            if (!this.MapView.LocationDisplay.IsEnabled)
            {
                return;
            }

            // While recentering is in progress, viewpoint changes are expected and are ignored.
            // Any other change in recenter mode turns auto-pan off and dims the icon.
            if (this.MapView.LocationDisplay.AutoPanMode == Esri.ArcGISRuntime.UI.LocationDisplayAutoPanMode.Recenter)
            {
                if (this._isRecentering)
                    return;

                this.MapView.LocationDisplay.AutoPanMode = Esri.ArcGISRuntime.UI.LocationDisplayAutoPanMode.Off;
                this.centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
            }
        }

        private void drivingDirectionsFAB_Tapped(object sender, EventArgs e)
        {
            // Uses the same coordinate test as PlotWorkOrderOnMap, so directions use the same
            // source as the plotted point.
            if (this._model.WorkOrder.CoordinateWKID != -1 && this._model.WorkOrder.Latitude != Double.MinValue && this._model.WorkOrder.Latitude != 0
                && this._model.WorkOrder.Longitude != Double.MinValue && this._model.WorkOrder.Longitude != 0)
            {
                // _basemapType.Value needs a basemap to have been set, which happens when the map
                // is first created in PlotWorkOrderOnMap.
                MapUtilities.OpenDrivingDirectionsApp(this._model.WorkOrder.Latitude, this._model.WorkOrder.Longitude, this._basemapType.Value);
            }
            else
            {
                MapUtilities.OpenDrivingDirectionsApp(this._model.WorkOrder.AddressStreet,
                                                      this._model.WorkOrder.AddressCity,
                                                      this._model.WorkOrder.AddressState,
                                                      this._model.WorkOrder.AddressZip,
                                                      this._basemapType.Value);
            }
        }

        private void mapLayersFAB_Tapped(object sender, EventArgs e)
        {
            // The layers button and the layers menu's background both call the same toggle, so a
            // tap opens the menu or closes it.
            ToggleBottomMenu(this.MapLayersMenuContentView, this.MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, 100);
        }

        private void MapLayersMenuOverlayBackground_Tapped(object sender, EventArgs e)
        {
            ToggleBottomMenu(this.MapLayersMenuContentView, this.MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, 100);
        }

        /// <summary>
        /// Applies a basemap and saves it to settings. It highlights the chosen menu row with
        /// SelectedItemColor and the selected text style, and resets the other two rows to white
        /// and the unselected style.
        /// </summary>
        private void SetBasemap(BasemapType basemapType)
        {
            // The HasValue check lets the first call always go through, even before any basemap is
            // stored. Later calls with the same type return without rebuilding the basemap.
            if (this._basemapType.HasValue && this._basemapType == basemapType)
                return;

            this._basemapType = basemapType;
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.BASEMAP_KEY, (int)this._basemapType.Value);

            // Only three basemap types are handled. Any other value is stored and saved, but it
            // matches no case, so the map and the menu rows stay as they were.
            switch (basemapType)
            {
                case BasemapType.StreetsVector:
                    this.MapView.Map.Basemap = Basemap.CreateStreetsVector();
                    this.StreetMapLayerMenuItemStackLayout.BackgroundColor = (Color)Application.Current.Resources["SelectedItemColor"];
                    this.StreetMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
                    this.SatelliteMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    this.SatelliteMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    this.TerrainMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    this.TerrainMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    break;

                case BasemapType.ImageryWithLabelsVector:
                    this.MapView.Map.Basemap = Basemap.CreateImageryWithLabelsVector();
                    this.SatelliteMapLayerMenuItemStackLayout.BackgroundColor = (Color)Application.Current.Resources["SelectedItemColor"];
                    this.SatelliteMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
                    this.StreetMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    this.StreetMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    this.TerrainMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    this.TerrainMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    break;

                case BasemapType.TopographicVector:
                    this.MapView.Map.Basemap = Basemap.CreateTopographicVector();
                    this.TerrainMapLayerMenuItemStackLayout.BackgroundColor = (Color)Application.Current.Resources["SelectedItemColor"];
                    this.TerrainMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
                    this.StreetMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    this.StreetMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    this.SatelliteMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    this.SatelliteMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    break;
            }
        }

        private void StreetMapLayer_Tapped(object sender, EventArgs e)
        {
            // The menu is open when a row is tapped, so the toggle after the selection closes it.
            this.SetBasemap(BasemapType.StreetsVector);
            ToggleBottomMenu(this.MapLayersMenuContentView, this.MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, 100);
        }

        private void SatelliteMapLayer_Tapped(object sender, EventArgs e)
        {
            this.SetBasemap(BasemapType.ImageryWithLabelsVector);
            ToggleBottomMenu(this.MapLayersMenuContentView, this.MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, 100);
        }

        private void TerrainMapLayer_Tapped(object sender, EventArgs e)
        {
            this.SetBasemap(BasemapType.TopographicVector);
            ToggleBottomMenu(this.MapLayersMenuContentView, this.MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, 100);
        }

        private async void pendingUploadIcon_Tapped(object sender, EventArgs e)
        {
            // The pending-activity text is shown on a new line after a fixed heading.
            string pendingUploadMessage = $"This work order has pending changes that haven't been uploaded yet:\n{this._model.WorkOrder.FormattedPendingActivityIncludingChildren}";
            await DisplayAlert("", pendingUploadMessage, "OK");
        }

        private async void editIcon_Tapped(object sender, EventArgs e)
        {
            // Status changes are blocked while custom data edits are unsaved, and the action sheet
            // is never shown in that case.
            if (this._model.HasDirtyCustomData)
            {
                var message = "You must save or cancel your Custom Data edits before status changes are allowed";

                await this.DisplayAlert("", message, "OK");
                return;
            }

            List<string> buttonList = new List<string>();

            buttonList.Add("Update Status");

            // assignee search start 
            if (AssigneeSearchUtilities.AssigneeSearchIsEnabled())
            {
                // Assignee options appear only when assignee search is enabled.
                buttonList.Add("Update Assignee");

                // "Assign to me" is offered only when all of these hold: the order has no assigned
                // employee or is assigned to someone else; the current user ID is not the default
                // 0; and the user is linked to the order's servicing department.
                if (this._model.WorkOrder.AssignedEmployee == null || this._model.WorkOrder.AssignedEmployeeId != DataCache.CurrentUserId)
                {
                    if (DataCache.CurrentUserId != default(int))
                    {
                        if (DataCache.EmployeeAssigneeDepartmentAssociations.Where(x => x.DepartmentCode == this._model.WorkOrder.ServicingDepartmentCode).Any(y => y.EmployeeId == DataCache.CurrentUserId))
                        {
                            buttonList.Add("Assign to me");
                        }
                    }
                }
            }
            // assignee search end 

            var action = await this.DisplayActionSheet("Edit Work Order", "Cancel", null, buttonList.ToArray());

            // The action sheet returns the text of the tapped button, so these case labels must
            // match the strings added to buttonList exactly. A null or unrecognized result falls
            // through to default and does nothing.
            switch (action)
            {
                case "Cancel":
                    break;
                case "Update Status":
                    this.openStatusActionPicker();
                    break;
                case "Update Assignee":
                    this.updateWorkOrderAssignee();
                    break;
                case "Assign to me":
                    // Asks for a Yes/No confirmation before self-assigning. Answering No leaves
                    // the assignment unchanged.
                    if (await this.DisplayAlert("", $"Assign Work Order {this._model.WorkOrder.Number} to yourself?", "Yes", "No"))
                    {
                        this.assignWorkOrderToMe();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
