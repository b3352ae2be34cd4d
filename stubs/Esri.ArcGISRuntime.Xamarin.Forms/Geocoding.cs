// Stand-in for Esri.ArcGISRuntime.Tasks.Geocoding (ArcGIS Runtime SDK, not served). There is no
// network, so the locator answers from the address table LocatorAddresses.csv (shipped with this
// stand-in): suggestions and geocodes match street and city, reverse geocodes take the nearest
// address within 500 m.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Security;

namespace Esri.ArcGISRuntime.Tasks.Geocoding
{
    public class SuggestResult
    {
        internal SuggestResult(string label)
        {
            Label = label;
        }

        public string Label { get; private set; }
    }

    public class GeocodeResult
    {
        internal GeocodeResult(MapPoint displayLocation, IReadOnlyDictionary<string, object> attributes)
        {
            DisplayLocation = displayLocation;
            Attributes = attributes;
        }

        /// <summary>
        /// The address's location in WGS84.
        /// </summary>
        public MapPoint DisplayLocation { get; private set; }

        /// <summary>
        /// "Address", "AddNum", "City", "Region" (state name) and "Postal".
        /// </summary>
        public IReadOnlyDictionary<string, object> Attributes { get; private set; }
    }

    public class LocatorTask
    {
        private const double MaxReverseGeocodeMeters = 500;
        private static readonly Lazy<List<Dictionary<string, object>>> _addresses = new Lazy<List<Dictionary<string, object>>>(LoadAddresses);

        /// <summary>
        /// The service address is kept only as a name; nothing is fetched from it.
        /// </summary>
        public LocatorTask(Uri uri)
        {
        }

        /// <summary>
        /// The uri and any credential are ignored and nothing loads, so the task is ready at once;
        /// the SDK's CreateAsync loads the locator from the service and signs in with the
        /// credential.
        /// </summary>
        public static Task<LocatorTask> CreateAsync(Uri uri, Credential credential = null)
        {
            return Task.FromResult(new LocatorTask(uri));
        }

        /// <summary>
        /// The SDK suggests from partial text as it is typed. Here a suggestion comes only when the
        /// text already holds a whole number, street and city from the table.
        /// </summary>
        public Task<IReadOnlyList<SuggestResult>> SuggestAsync(string searchText)
        {
            IReadOnlyList<SuggestResult> results = Matching(searchText).Select(a => new SuggestResult(Label(a))).ToList();
            return Task.FromResult(results);
        }

        public Task<IReadOnlyList<GeocodeResult>> GeocodeAsync(string searchText)
        {
            IReadOnlyList<GeocodeResult> results = Matching(searchText).Select(Result).ToList();
            return Task.FromResult(results);
        }

        public Task<IReadOnlyList<GeocodeResult>> ReverseGeocodeAsync(MapPoint location)
        {
            var point = (MapPoint)GeometryEngine.Project(location, SpatialReferences.Wgs84);
            IReadOnlyList<GeocodeResult> results = _addresses.Value
                .Select(a => new { Address = a, Meters = Meters(point, (MapPoint)a["Location"]) })
                .Where(a => a.Meters <= MaxReverseGeocodeMeters)
                .OrderBy(a => a.Meters)
                .Take(1)
                .Select(a => Result(a.Address))
                .ToList();
            return Task.FromResult(results);
        }

        /// <summary>
        /// Addresses whose number, street and city all appear in the text, in table order.
        /// </summary>
        private static IEnumerable<Dictionary<string, object>> Matching(string searchText)
        {
            string text = " " + Normalize(searchText) + " ";
            return _addresses.Value.Where(a => text.Contains(" " + Normalize((string)a["Address"]) + " ") && text.Contains(" " + Normalize((string)a["City"]) + " "));
        }

        private static GeocodeResult Result(Dictionary<string, object> address)
        {
            var attributes = address.Where(a => a.Key != "Location").ToDictionary(a => a.Key, a => a.Value);
            return new GeocodeResult((MapPoint)address["Location"], attributes);
        }

        private static string Label(Dictionary<string, object> address)
        {
            return string.Format("{0}, {1}, {2}, {3}", address["Address"], address["City"], address["Region"], address["Postal"]);
        }

        private static string Normalize(string text)
        {
            return Regex.Replace((text ?? "").ToLowerInvariant(), "[^a-z0-9]+", " ").Trim();
        }

        private static double Meters(MapPoint a, MapPoint b)
        {
            const double earthRadius = 6371000;
            double lat = (a.Y + b.Y) / 2 * Math.PI / 180;
            double dx = (b.X - a.X) * Math.PI / 180 * Math.Cos(lat);
            double dy = (b.Y - a.Y) * Math.PI / 180;
            return earthRadius * Math.Sqrt(dx * dx + dy * dy);
        }

        private static List<Dictionary<string, object>> LoadAddresses()
        {
            var addresses = new List<Dictionary<string, object>>();
            using (Stream stream = typeof(LocatorTask).Assembly.GetManifestResourceStream("LocatorAddresses.csv"))
            using (var reader = new StreamReader(stream))
            {
                reader.ReadLine();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] fields = line.Split(',');
                    if (fields.Length < 7)
                    {
                        continue;
                    }
                    addresses.Add(new Dictionary<string, object>
                    {
                        { "Address", fields[0] + " " + fields[1] },
                        { "AddNum", fields[0] },
                        { "City", fields[2] },
                        { "Region", fields[3] },
                        { "Postal", fields[4] },
                        { "Location", new MapPoint(double.Parse(fields[5], System.Globalization.CultureInfo.InvariantCulture),
                            double.Parse(fields[6], System.Globalization.CultureInfo.InvariantCulture), SpatialReferences.Wgs84) }
                    });
                }
            }
            return addresses;
        }
    }
}
