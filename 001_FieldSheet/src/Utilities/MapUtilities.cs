/*
 * Map helpers shared across the app. Addresses are geocoded through the ArcGIS World geocoding
 * service using a LocatorTask that is created lazily and then reused. The native
 * driving-directions app is launched by URI on iOS or Android. Marker symbols are built from
 * embedded images fetched through ResourceUtilities, and each is cached after its first creation.
 * Two lookup tables convert between US state codes and names. All caches are static fields shared
 * by every caller.
 */
using Android.Content.PM;
using ExifLib;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using System.Linq.Expressions;
using Android.Hardware.Camera2;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using Android.Graphics;

namespace FieldSheet.Utilities
{
    public static class MapUtilities
    {
        public static double DefaultScale = 125000;
        /// <summary>
        /// Stays null until a creation succeeds, so a failed attempt is retried on the next call.
        /// </summary>
        static private LocatorTask _locatorTask = null;
        static private PictureMarkerSymbol _selectedPictureMarkerSymbol = null;
        static private PictureMarkerSymbol _unselectedPictureMarkerSymbol = null;

        // This is used for compling/distributing US states into a proper dropdown.
        public static readonly Dictionary<string, string> StateNamesByStateCode = new Dictionary<string, string>
        {
            { "AL", "Alabama" },
            { "AK", "Alaska" },
            { "AZ", "Arizona" },
            { "AR", "Arkansas" },
            { "CA", "California" },
            { "CO", "Colorado" },
            { "CT", "Connecticut" },
            { "DE", "Delaware" },
            { "DC", "District of Columbia" },
            { "FL", "Florida" },
            { "GA", "Georgia" },
            { "HI", "Hawaii" },
            { "ID", "Idaho" },
            { "IL", "Illinois" },
            { "IN", "Indiana" },
            { "IA", "Iowa" },
            { "KS", "Kansas" },
            { "KY", "Kentucky" },
            { "LA", "Louisiana" },
            { "ME", "Maine" },
            { "MD", "Maryland" },
            { "MA", "Massachusetts" },
            { "MI", "Michigan" },
            { "MN", "Minnesota" },
            { "MS", "Mississippi" },
            { "MO", "Missouri" },
            { "MT", "Montana" },
            { "NE", "Nebraska" },
            { "NV", "Nevada" },
            { "NH", "New Hampshire" },
            { "NJ", "New Jersey" },
            { "NM", "New Mexico" },
            { "NY", "New York" },
            { "NC", "North Carolina" },
            { "ND", "North Dakota" },
            { "OH", "Ohio" },
            { "OK", "Oklahoma" },
            { "OR", "Oregon" },
            { "PA", "Pennsylvania" },
            { "RI", "Rhode Island" },
            { "SC", "South Carolina" },
            { "SD", "South Dakota" },
            { "TN", "Tennessee" },
            { "TX", "Texas" },
            { "UT", "Utah" },
            { "VT", "Vermont" },
            { "VA", "Virginia" },
            { "WA", "Washington State" },
            { "WV", "West Virginia" },
            { "WI", "Wisconsin" },
            { "WY", "Wyoming" },
            { "PR", "Puerto Rico" }
        };
        /// <summary>
        /// Inverse of StateNamesByStateCode, so any entry added to one table needs its mirror in
        /// the other. A duplicate key throws when the class is first used.
        /// </summary>
        public static readonly Dictionary<string, string> StateCodesByStateName = new Dictionary<string, string>
        {
            { "Alabama", "AL" },
            { "Alaska", "AK" },
            { "Arizona", "AZ" },
            { "Arkansas", "AR" },
            { "California", "CA" },
            { "Colorado", "CO" },
            { "Connecticut", "CT" },
            { "Delaware", "DE" },
            { "District of Columbia", "DC" },
            { "Florida", "FL" },
            { "Georgia", "GA" },
            { "Hawaii", "HI" },
            { "Idaho", "ID" },
            { "Illinois", "IL" },
            { "Indiana", "IN" },
            { "Iowa", "IA" },
            { "Kansas", "KS" },
            { "Kentucky", "KY" },
            { "Louisiana", "LA" },
            { "Maine", "ME" },
            { "Maryland", "MD" },
            { "Massachusetts", "MA" },
            { "Michigan", "MI" },
            { "Minnesota", "MN" },
            { "Mississippi", "MS" },
            { "Missouri", "MO" },
            { "Montana", "MT" },
            { "Nebraska", "NE" },
            { "Nevada", "NV" },
            { "New Hampshire", "NH" },
            { "New Jersey", "NJ" },
            { "New Mexico", "NM" },
            { "New York", "NY" },
            { "North Carolina", "NC" },
            { "North Dakota", "ND" },
            { "Ohio", "OH" },
            { "Oklahoma", "OK" },
            { "Oregon", "OR" },
            { "Pennsylvania", "PA" },
            { "Rhode Island", "RI" },
            { "South Carolina", "SC" },
            { "South Dakota", "SD" },
            { "Tennessee", "TN" },
            { "Texas", "TX" },
            { "Utah", "UT" },
            { "Vermont", "VT" },
            { "Virginia", "VA" },
            { "Washington State", "WA" },
            { "West Virginia", "WV" },
            { "Wisconsin", "WI" },
            { "Wyoming", "WY" },
            { "Puerto Rico", "PR" }
        };

        /// <summary>
        /// Connects to the service with a null credential. On failure it logs and returns null
        /// without caching anything.
        /// </summary>
        static async private Task<LocatorTask> GetLocatorTask()
        {
            if (_locatorTask == null)
            {
                Uri serviceUri = new Uri("https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer");
                try
                {
                    LocatorTask locatorTask = await LocatorTask.CreateAsync(serviceUri,(Esri.ArcGISRuntime.Security.Credential)null);

                    _locatorTask = locatorTask;
                }
                catch (Exception ex)
                {
                    WriteDiagnosticMessage(string.Format("GetLocatorTask(): Exception creating LocatorTask: {0}",
                        ex.ToString()));
                    return null;
                }
            }

            return _locatorTask;
        } // async private Task<LocatorTask> GetLocatorTask()

        /// <summary>
        /// Returns null when street, city or state is blank (zip may be empty), when no locator is
        /// available, or when either lookup finds nothing. It first asks SuggestAsync for
        /// candidates, then geocodes the first suggestion's Label and returns the first result's
        /// DisplayLocation. Exceptions from those two calls are not caught here.
        /// </summary>
        async public static Task<MapPoint> GetFirstMapPoint(string strStreet, string strCity, string strState, string strZip)
        {
            // Sanity checks.
            if (string.IsNullOrWhiteSpace(strStreet) ||
                string.IsNullOrWhiteSpace(strCity) ||
                string.IsNullOrWhiteSpace(strState))
            {
                return null;
            }

            // http://developers.arcgis.com/windows/sample-code/locator-getaddresscandidates/

            LocatorTask locatorTask = await GetLocatorTask();
            if (locatorTask == null)
            {
                return null;
            }

            // For example, '1 Main St, Springfield, IL,62701'. A null zip concatenates as empty,
            // which leaves a trailing comma.
            string strAddress = strStreet + ", " + strCity + ", " + strState + "," + strZip;
            IReadOnlyList<SuggestResult> suggestResults = await locatorTask.SuggestAsync(strAddress);
            if (suggestResults.Count < 1)
            {
                return null;
            }

            IReadOnlyList<GeocodeResult> geocodeResults = await locatorTask.GeocodeAsync(suggestResults.First().Label);
            if (geocodeResults.Count < 1)
            {
                return null;
            }

            return geocodeResults[0].DisplayLocation;
        } // async public static Task<MapPoint> GetFirstMapPoint(string strStreet, string strCity, string strState, string strZip)

        /// <summary>
        /// Joins the parts as 'street, city, state zip', with a space before the zip.
        /// </summary>
        public static void OpenDrivingDirectionsApp(string strStreet, string strCity, string strState, string strZip, BasemapType basemapType = BasemapType.StreetsVector)
        {
            OpenDrivingDirectionsApp(strStreet + ", " + strCity + ", " + strState + " " + strZip, basemapType);
        } // public static void OpenDrivingDirectionsApp(string strStreet, string strCity, string strState, string strZip)

        public static void OpenDrivingDirectionsApp(double latitude, double longitude, BasemapType basemapType = BasemapType.StreetsVector)
        {
            // Formats as "lat,long", for example "41.5,-87.6"; the numbers always use a period
            // as the decimal separator.
            OpenDrivingDirectionsApp(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude), basemapType);
        } // public static void OpenDrivingDirectionsApp(double latitude, double longitude)

        /// <summary>
        /// Platforms other than iOS and Android match no case, so nothing is opened.
        /// </summary>
        private static void OpenDrivingDirectionsApp(string strDestinationAddress, BasemapType basemapType = BasemapType.StreetsVector)
        {
            switch (Device.RuntimePlatform)
            {
                // Apple Maps.
                case Device.iOS:

                    string strMapType;
                    // Imagery basemaps ask Apple Maps for its satellite view 'k', and all other
                    // basemap types ask for the standard map 'm'.
                    switch (basemapType)
                    {
                        case BasemapType.Imagery:
                        case BasemapType.ImageryWithLabels:
                        case BasemapType.ImageryWithLabelsVector:
                            strMapType = "k";
                            break;

                        default:
                            strMapType = "m";
                            break;
                    }

                    // The dirflg=d parameter requests driving directions to daddr.
                    Device.OpenUri(new Uri(string.Format("http://maps.apple.com/?daddr={0}&dirflg=d&t={1}",
                        WebUtility.UrlEncode(strDestinationAddress), // Encode it since it might have spaces in it.
                        strMapType)));
                    break;

                // Google Maps.
                case Device.Android:
                    // The mode=d parameter requests driving. A coordinate pair such as
                    // '41.5,-87.6' is sent as '41.5%2C-87.6' because UrlEncode escapes the comma.
                    Device.OpenUri(new Uri(string.Format("google.navigation:q={0}&mode=d",
                        WebUtility.UrlEncode(strDestinationAddress)))); // Encode it since it might have spaces in it.
                    break;
            }
        } // private static void OpenDrivingDirectionsApp(string strDestinationAddress, BasemapType basemapType = BasemapType.StreetsVector)

        /// <summary>
        /// Keeps one cached symbol for the selected state and one for the unselected state. The
        /// first call for a state loads its PNG at the display's density. The same instance is
        /// returned every time, so changes a caller makes to it affect all later callers.
        /// </summary>
        async public static Task<PictureMarkerSymbol> GetPictureMarkerSymbol(bool isSelected)
        {
            if (isSelected && _selectedPictureMarkerSymbol != null)
            {
                return _selectedPictureMarkerSymbol;
            }
            else if (!isSelected && _unselectedPictureMarkerSymbol != null)
            {
                return _unselectedPictureMarkerSymbol;
            }

            string strPictureMarkerImageFileName;
            if (isSelected)
            {
                strPictureMarkerImageFileName = @"ic_map_marker_red_24dp";
            }
            else
            {
                strPictureMarkerImageFileName = @"ic_map_marker_circle_red_24dp";
            }

            Stream pictureMarkerStream = ResourceUtilities.GetDisplayResolutionAdjustedImageStream(strPictureMarkerImageFileName, "png", true);
            PictureMarkerSymbol pictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(pictureMarkerStream);
            if (isSelected)
            {
                _selectedPictureMarkerSymbol = pictureMarkerSymbol;

                // http://developers.arcgis.com/net/latest/android/api-reference/reference/Esri.ArcGISRuntime/Esri.ArcGISRuntime.Symbology.MarkerSymbol.html#Esri_ArcGISRuntime_Symbology_MarkerSymbol_OffsetY_Double_

                // See the link above for where this comes from.
                pictureMarkerSymbol.OffsetY = 9;
            }
            else
            {
                _unselectedPictureMarkerSymbol = pictureMarkerSymbol;
            }

            return pictureMarkerSymbol;
        } // async public static Task<PictureMarkerSymbol> GetPictureMarkerSymbol(bool isSelected)

        static private PictureMarkerSymbol _centerOfMapCrosshairsPictureMarkerSymbol = null;
        /// <summary>
        /// Caches the crosshairs symbol the same way: it is loaded once from the density-matched
        /// PNG and then reused.
        /// </summary>
        async public static Task<PictureMarkerSymbol> GetCenterOfMapCrosshairsMarkerSymbol()
        {
            if (_centerOfMapCrosshairsPictureMarkerSymbol != null)
            {
                return _centerOfMapCrosshairsPictureMarkerSymbol;
            }

            Stream centerOfMapCrosshairsPictureMarkerStream = ResourceUtilities.GetDisplayResolutionAdjustedImageStream(@"centerOfMapCrosshairsOverlay", "png", true);
            PictureMarkerSymbol pictureMarkerSymbol = await PictureMarkerSymbol.CreateAsync(centerOfMapCrosshairsPictureMarkerStream);
            _centerOfMapCrosshairsPictureMarkerSymbol = pictureMarkerSymbol;

            return pictureMarkerSymbol;
        } // async public static Task<PictureMarkerSymbol> GetCenterOfMapCrosshairsMarkerSymbol()

        /// <summary>
        /// Prefixes each message with 'MapUtilities: ' before passing it to the app's diagnostic
        /// writer.
        /// </summary>
        private static void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic(string.Format("{0}: {1}", "MapUtilities", message));
        }
    } // public static class MapUtilities
} // namespace FieldSheet.Utilities
