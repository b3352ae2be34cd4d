using System.Collections.Generic;
using Esri.ArcGISRuntime.Geometry;
using FieldSheet.Utilities;
using Xunit;

namespace FieldSheet.Tests.Utilities
{
    /// <summary>
    /// The home map keys its plotted work orders by map point with this comparer, so work orders at
    /// one location share one marker and a tapped marker's point finds them.
    /// </summary>
    public class MapPointComparerTests
    {
        [Fact]
        public void PointsProjectedFromOneLocationShareOneEntry()
        {
            var webMercator = new SpatialReference(3857);
            var plotted = (MapPoint)GeometryEngine.Project(new MapPoint(-89.652, 39.7995, SpatialReferences.Wgs84), webMercator);
            var again = (MapPoint)GeometryEngine.Project(new MapPoint(-89.652, 39.7995, SpatialReferences.Wgs84), webMercator);
            var nextDoor = (MapPoint)GeometryEngine.Project(new MapPoint(-89.6522, 39.7985, SpatialReferences.Wgs84), webMercator);

            var workOrdersByPoint = new Dictionary<MapPoint, List<string>>(new MapPointComparer()) { { plotted, new List<string> { "100" } } };

            Assert.True(workOrdersByPoint.ContainsKey(again));
            Assert.False(workOrdersByPoint.ContainsKey(nextDoor));
        }

        [Fact]
        public void OnlyCoordinatesCountAndNullEqualsOnlyNull()
        {
            var comparer = new MapPointComparer();

            Assert.True(comparer.Equals(new MapPoint(10, 20, SpatialReferences.Wgs84), new MapPoint(10, 20, new SpatialReference(3857))));
            Assert.True(comparer.Equals(null, null));
            Assert.False(comparer.Equals(new MapPoint(10, 20, SpatialReferences.Wgs84), null));
        }
    }
}
