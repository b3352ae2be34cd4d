// Stand-in for Esri.ArcGISRuntime.Mapping (ArcGIS Runtime SDK, not served): the map, its basemap and
// viewpoints. BasemapType keeps the SDK's numbers because the app stores them in its settings.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Mapping
{
    public enum BasemapType
    {
        Imagery = 0,
        ImageryWithLabels = 1,
        Streets = 2,
        Topographic = 3,
        TerrainWithLabels = 4,
        LightGrayCanvas = 5,
        NationalGeographic = 6,
        Oceans = 7,
        OpenStreetMap = 8,
        ImageryWithLabelsVector = 9,
        StreetsVector = 10,
        TopographicVector = 11,
        TerrainWithLabelsVector = 12,
        LightGrayCanvasVector = 13,
        NavigationVector = 14,
        StreetsNightVector = 15,
        StreetsWithReliefVector = 16,
        DarkGrayCanvasVector = 17
    }

    public class Basemap
    {
        private Basemap(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public static Basemap CreateStreetsVector()
        {
            return new Basemap("Streets");
        }

        public static Basemap CreateImageryWithLabelsVector()
        {
            return new Basemap("Imagery with labels");
        }

        public static Basemap CreateTopographicVector()
        {
            return new Basemap("Topographic");
        }
    }

    public class Map
    {
        public Basemap Basemap { get; set; }

        /// <summary>
        /// Where a map view showing this map starts.
        /// </summary>
        public Viewpoint InitialViewpoint { get; set; }
    }

    public enum ViewpointType
    {
        CenterAndScale = 0,
        BoundingGeometry = 1
    }

    public class Viewpoint
    {
        public Viewpoint(MapPoint center, double scale) : this((Geometry.Geometry)center, scale)
        {
        }

        internal Viewpoint(Geometry.Geometry targetGeometry, double scale)
        {
            TargetGeometry = targetGeometry;
            TargetScale = scale;
        }

        /// <summary>
        /// The centre given, or the visible envelope for a map view's bounding-geometry viewpoint.
        /// </summary>
        public Geometry.Geometry TargetGeometry { get; private set; }

        public double TargetScale { get; private set; }
    }
}
