// Stand-in for Esri.ArcGISRuntime.UI (ArcGIS Runtime SDK, not served): graphics, overlays and the
// map view's location display and drawing state.
using System;
using System.Collections.ObjectModel;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.UI
{
    public class Graphic
    {
        public Graphic(Geometry.Geometry geometry, Symbol symbol)
        {
            Geometry = geometry;
            Symbol = symbol;
        }

        public Geometry.Geometry Geometry { get; set; }
        public Symbol Symbol { get; set; }

        /// <summary>
        /// Graphics with a higher ZIndex draw, and are hit, above the others.
        /// </summary>
        public int ZIndex { get; set; }

        public bool IsSelected { get; set; }
    }

    public class GraphicsOverlay
    {
        public ObservableCollection<Graphic> Graphics { get; } = new ObservableCollection<Graphic>();
    }

    public enum LocationDisplayAutoPanMode
    {
        Off = 0,
        Recenter = 1
    }

    /// <summary>
    /// The device location shown on a map view. There is no location source here, so it only
    /// holds its settings.
    /// </summary>
    public class LocationDisplay
    {
        public bool IsEnabled { get; set; }
        public LocationDisplayAutoPanMode AutoPanMode { get; set; }
        public double WanderExtentFactor { get; set; } = 0.5;
        public double InitialZoomScale { get; set; }
    }

    public enum DrawStatus
    {
        InProgress = 0,
        Completed = 1
    }

    public class DrawStatusChangedEventArgs : EventArgs
    {
        internal DrawStatusChangedEventArgs(DrawStatus status)
        {
            Status = status;
        }

        public DrawStatus Status { get; private set; }
    }

    public enum WrapAroundMode
    {
        EnabledWhenSupported = 0,
        Disabled = 1
    }
}
