// Stand-in for Esri.ArcGISRuntime.Data (ArcGIS Runtime SDK, not served): an identify result.
using System.Collections.Generic;
using Esri.ArcGISRuntime.UI;

namespace Esri.ArcGISRuntime.Data
{
    public class IdentifyGraphicsOverlayResult
    {
        internal IdentifyGraphicsOverlayResult(IReadOnlyList<Graphic> graphics)
        {
            Graphics = graphics;
        }

        /// <summary>
        /// The overlay's graphics under the tapped point, topmost first.
        /// </summary>
        public IReadOnlyList<Graphic> Graphics { get; private set; }
    }
}
