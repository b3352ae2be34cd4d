/*
 * Equality comparer that treats two MapPoints as equal when their X and Y values match exactly, so
 * points can serve as keys in dictionaries and sets.
 */
using Esri.ArcGISRuntime.Geometry;
using System.Collections.Generic;

namespace FieldSheet.Utilities
{
    // https://www.geeksforgeeks.org/c-sharp-create-operator-for-non-inherited-class/
    public class MapPointComparer : EqualityComparer<MapPoint>
    {
        /// <summary>
        /// Two nulls are equal, and a null never equals a point. Only X and Y are compared, with
        /// exact double equality.
        /// </summary>
        public override bool Equals(MapPoint mapPoint1, MapPoint mapPoint2)
        {
            if (mapPoint2 == null && mapPoint1 == null) return true;
            else if (mapPoint1 == null || mapPoint2 == null) return false;
            else if (mapPoint1.X == mapPoint2.X && mapPoint1.Y == mapPoint2.Y) return true;
            else return false;
        } // public override bool Equals(MapPoint mapPoint1, MapPoint mapPoint2)

        /// <summary>
        /// Hashes the text 'X,Y', so points equal under Equals produce the same string and
        /// therefore the same hash.
        /// </summary>
        public override int GetHashCode(MapPoint mapPoint)
        {
            var hashCodeString = mapPoint.X.ToString() + "," + mapPoint.Y.ToString();
            return hashCodeString.GetHashCode();
        } // public override int GetHashCode(MapPoint mapPoint)
    } // public class MapPointComparer : EqualityComparer<MapPoint>
} // namespace FieldSheet.Utilities
