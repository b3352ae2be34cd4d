// Stand-in for Esri.ArcGISRuntime.Geometry (ArcGIS Runtime SDK, not served): points, envelopes,
// spatial references and the WGS84 <-> Web Mercator projection.
using System;

namespace Esri.ArcGISRuntime.Geometry
{
    public class SpatialReference
    {
        public SpatialReference(int wkid)
        {
            Wkid = wkid;
        }

        /// <summary>
        /// Internal here; the SDK's Wkid is public.
        /// </summary>
        internal int Wkid { get; private set; }

        internal bool IsWgs84 => Wkid == 4326;

        /// <summary>
        /// 3857 and its older ids 102100, 102113 and 900913.
        /// </summary>
        internal bool IsWebMercator => Wkid == 3857 || Wkid == 102100 || Wkid == 102113 || Wkid == 900913;
    }

    public static class SpatialReferences
    {
        public static SpatialReference Wgs84 { get; } = new SpatialReference(4326);

        /// <summary>
        /// Internal here, though the SDK's WebMercator is public.
        /// </summary>
        internal static SpatialReference WebMercator { get; } = new SpatialReference(3857);
    }

    public abstract class Geometry
    {
        protected Geometry(SpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }

        public SpatialReference SpatialReference { get; private set; }

        /// <summary>
        /// The smallest envelope holding the geometry; a point's has no width or height.
        /// </summary>
        public abstract Envelope Extent { get; }
    }

    public class MapPoint : Geometry
    {
        public MapPoint(double x, double y, SpatialReference spatialReference) : base(spatialReference)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public override Envelope Extent => new Envelope(X, Y, X, Y, SpatialReference);
    }

    public class Envelope : Geometry
    {
        public Envelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference) : base(spatialReference)
        {
            XMin = Math.Min(xMin, xMax);
            YMin = Math.Min(yMin, yMax);
            XMax = Math.Max(xMin, xMax);
            YMax = Math.Max(yMin, yMax);
        }

        public double XMin { get; private set; }
        public double YMin { get; private set; }
        /// <summary>
        /// Internal here, though the SDK's XMax and YMax are public.
        /// </summary>
        internal double XMax { get; private set; }
        internal double YMax { get; private set; }

        public override Envelope Extent => this;

        public MapPoint GetCenter()
        {
            return new MapPoint((XMin + XMax) / 2, (YMin + YMax) / 2, SpatialReference);
        }
    }

    public static class GeometryEngine
    {
        private const double EarthRadius = 6378137.0;
        private const double MaxLatitude = 85.0511287798066;

        /// <summary>
        /// Projects between WGS84 (4326) and Web Mercator (3857/102100); a geometry already in the
        /// wanted spatial reference is returned as it is.
        /// </summary>
        public static Geometry Project(Geometry geometry, SpatialReference outputSpatialReference)
        {
            SpatialReference from = geometry.SpatialReference;
            if (from == null || outputSpatialReference == null)
            {
                throw new ArgumentException("Projecting needs a spatial reference on both sides.");
            }
            if (from.Wkid == outputSpatialReference.Wkid || (from.IsWebMercator && outputSpatialReference.IsWebMercator))
            {
                return geometry;
            }

            Func<double, double, double[]> project;
            if (from.IsWgs84 && outputSpatialReference.IsWebMercator)
            {
                project = (lon, lat) =>
                {
                    double clamped = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, lat)) * Math.PI / 180;
                    return new[] { EarthRadius * lon * Math.PI / 180, EarthRadius * Math.Log(Math.Tan(Math.PI / 4 + clamped / 2)) };
                };
            }
            else if (from.IsWebMercator && outputSpatialReference.IsWgs84)
            {
                project = (x, y) => new[] { x / EarthRadius * 180 / Math.PI, (2 * Math.Atan(Math.Exp(y / EarthRadius)) - Math.PI / 2) * 180 / Math.PI };
            }
            else
            {
                // Any pair other than WGS84 and Web Mercator throws here, whereas the SDK's
                // GeometryEngine projects between the many spatial references it supports.
                throw new ArgumentException(string.Format("Projecting from wkid {0} to wkid {1} is not supported.", from.Wkid, outputSpatialReference.Wkid));
            }

            if (geometry is MapPoint point)
            {
                double[] xy = project(point.X, point.Y);
                return new MapPoint(xy[0], xy[1], outputSpatialReference);
            }
            Envelope envelope = geometry.Extent;
            double[] min = project(envelope.XMin, envelope.YMin);
            double[] max = project(envelope.XMax, envelope.YMax);
            return new Envelope(min[0], min[1], max[0], max[1], outputSpatialReference);
        }
    }
}
