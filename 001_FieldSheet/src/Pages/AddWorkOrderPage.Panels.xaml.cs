/*
 * Drives the work-order page's map-layer bottom menu and its expandable form sections. A tap on a
 * layer row calls SetBasemap, which swaps the map's basemap, saves the choice to app settings and
 * highlights the chosen row. The tap then calls ToggleBottomMenu to close the menu.
 * ToggleBottomMenu slides a bottom-anchored panel open or shut on a 15 ms timer. The expand and
 * collapse handlers flip view-model flags, and opening the location block also scrolls it into
 * view.
 */
using System;

using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Esri.ArcGISRuntime.Tasks.Geocoding;

using Xamarin.Forms;
using PlatformPoint = Esri.ArcGISRuntime.Geometry.MapPoint;

using FieldSheet.ViewModels;
using FieldSheet.Messages;

using ZXing.Net.Mobile.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Auth;
using FieldSheet.Services;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading;

namespace FieldSheet.Pages
{
    public partial class AddWorkOrderPage : BasePage
    {
        /// <summary>
        /// Keeps _basemapType in step with the map and the menu. Each case sets the chosen row to
        /// the selected color and style and resets the other two rows to white and the unselected
        /// style, so exactly one row looks selected. A value outside the three cases still updates
        /// the field and the stored setting but leaves the map and menu unchanged.
        /// </summary>
        void SetBasemap(BasemapType basemapType)
        {
            // Re-tapping the current layer returns here, so the basemap is not rebuilt and the
            // setting is not rewritten.
            if (_basemapType == basemapType)
                return;

            _basemapType = basemapType;

            // The enum is saved as its int value before the switch, so the choice persists even if
            // no case matches.
            FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.BASEMAP_KEY, (int)_basemapType);

            switch (basemapType)
            {
                case BasemapType.StreetsVector:
                    MapView.Map.Basemap = Basemap.CreateStreetsVector();
                    StreetMapLayerMenuItemStackLayout.BackgroundColor = (Color)Application.Current.Resources["SelectedItemColor"];
                    StreetMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
                    SatelliteMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    SatelliteMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    TerrainMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    TerrainMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    break;
                case BasemapType.ImageryWithLabelsVector:
                    MapView.Map.Basemap = Basemap.CreateImageryWithLabelsVector();
                    SatelliteMapLayerMenuItemStackLayout.BackgroundColor = (Color)Application.Current.Resources["SelectedItemColor"];
                    SatelliteMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabSelectedText"];
                    StreetMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    StreetMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    TerrainMapLayerMenuItemStackLayout.BackgroundColor = Color.White;
                    TerrainMapLayerMenuItemLabel.Style = (Style)Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
                    break;
                case BasemapType.TopographicVector:
                    MapView.Map.Basemap = Basemap.CreateTopographicVector();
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
        /// ToggleBottomMenu picks its direction from the menu's IsVisible, so when the menu is
        /// showing, this tap collapses it after the basemap changes.
        /// </summary>
        void StreetMapLayer_Tapped(object sender, EventArgs e)
        {
            SetBasemap(BasemapType.StreetsVector);
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        void SatelliteMapLayer_Tapped(object sender, EventArgs e)
        {
            SetBasemap(BasemapType.ImageryWithLabelsVector);
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        void TerrainMapLayer_Tapped(object sender, EventArgs e)
        {
            SetBasemap(BasemapType.TopographicVector);
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        async void expandCustomData_Tapped(object sender, EventArgs e)
        {
            _model.IsCustomDataExpanded = true;
        }

        async void collapseCustomData_Tapped(object sender, EventArgs e)
        {
            _model.IsCustomDataExpanded = false;
        }

        /// <summary>
        /// The flag is set before scrolling, so the location block is in the layout when
        /// ScrollToAsync looks for endOfLocationBlock.
        /// </summary>
        async void expandLocation_Tapped(object sender, EventArgs e)
        {
            _model.IsAddingLocation = true;
            await scrollView.ScrollToAsync(endOfLocationBlock, ScrollToPosition.MakeVisible, true);
        }

        async void collapseLocation_Tapped(object sender, EventArgs e)
        {
            _model.IsAddingLocation = false;
        }

        /// <summary>
        /// Direction is fixed once from contentView.IsVisible at call time. Each timer tick sets
        /// the panel height to the elapsed fraction of the animation times the target height. For
        /// example, with 300 ms and a height of 200, a tick at 150 ms gives 0.5, which is 100 when
        /// expanding and also 100 (1 − 0.5) when collapsing.
        /// </summary>
        static void ToggleBottomMenu(ContentView contentView, ContentView contentViewBackground, double height, int animationTimeMilliSeconds)
        {
            var animationTimeSpan = TimeSpan.FromMilliseconds(animationTimeMilliSeconds);
            var animationStartDateTime = DateTime.Now;

            bool isExpanding;

            if (contentView.IsVisible)
            {
                isExpanding = false;
            }
            else
            {
                isExpanding = true;
            }

            // X, Y and width are proportional but height is not, so Rectangle(0, 1, 1, h) pins the
            // panel to the bottom at full width with an absolute height of h.
            AbsoluteLayout.SetLayoutFlags(contentView, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            Device.StartTimer(TimeSpan.FromMilliseconds(15), () =>
            {
                // Progress is measured from wall-clock time, not by counting ticks, so a late
                // timer tick jumps ahead instead of stretching the animation.
                var elapsedTime = DateTime.Now - animationStartDateTime;

                var progressPercentOfAnimation = elapsedTime.TotalMilliseconds / animationTimeSpan.TotalMilliseconds;

                var stillAnimating = progressPercentOfAnimation < 1;

                // On the last tick, a collapse hides both the panel and its background. An
                // expansion clamps progress to 1 so the panel ends at exactly the requested
                // height.
                if (!stillAnimating)
                {
                    if (!isExpanding && contentView.IsVisible)
                    {
                        contentView.IsVisible = false;
                        contentViewBackground.IsVisible = false;
                    }
                    else if (isExpanding)
                    {
                        progressPercentOfAnimation = 1;
                    }
                }

                if (isExpanding)
                {
                    AbsoluteLayout.SetLayoutBounds(contentView, new Rectangle(0, 1, 1, progressPercentOfAnimation * height));
                }
                else
                {
                    var progressPercentInvert = 1 - progressPercentOfAnimation;
                    AbsoluteLayout.SetLayoutBounds(contentView, new Rectangle(0, 1, 1, progressPercentInvert * height));
                }

                // An expanding panel and its background become visible on the first tick, once the
                // first small height has been set.
                if (isExpanding && !contentView.IsVisible)
                {
                    contentView.IsVisible = true;
                    contentViewBackground.IsVisible = true;
                }

                // Returning false stops Device.StartTimer, so the timer ends on the tick where
                // progress reaches 1.
                return stillAnimating;
            });
        }
    }
}
