// Stand-in for Esri.ArcGISRuntime.Symbology (ArcGIS Runtime SDK, not served): marker symbols.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Esri.ArcGISRuntime.Symbology
{
    public abstract class Symbol
    {
    }

    public abstract class MarkerSymbol : Symbol
    {
        /// <summary>
        /// Vertical shift of the marker from its point, in device-independent pixels.
        /// </summary>
        public double OffsetY { get; set; }
    }

    public class PictureMarkerSymbol : MarkerSymbol
    {
        private readonly byte[] _image;

        private PictureMarkerSymbol(byte[] image)
        {
            _image = image;
        }

        /// <summary>
        /// Takes the marker picture from the stream (read to its end).
        /// </summary>
        public static async Task<PictureMarkerSymbol> CreateAsync(Stream imageStream)
        {
            if (imageStream == null)
            {
                throw new ArgumentNullException(nameof(imageStream));
            }
            using (var memory = new MemoryStream())
            {
                await imageStream.CopyToAsync(memory);
                return new PictureMarkerSymbol(memory.ToArray());
            }
        }
    }
}
