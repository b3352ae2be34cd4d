// Stand-in for Esri.ArcGISRuntime.Xamarin.Forms.MapView (ArcGIS Runtime SDK, not served). Nothing is
// drawn; the view holds what the real one shows: the bound map, graphics overlays, the location
// display and the viewpoint. The map is laid out in Web Mercator at 96 DPI, so the view's size in
// device-independent pixels and the scale give the visible envelope and the screen position of
// every point.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Xamarin.Forms;

namespace Esri.ArcGISRuntime.Xamarin.Forms
{
    public class GeoViewInputEventArgs : EventArgs
    {
        internal GeoViewInputEventArgs(Point position)
        {
            Position = position;
        }

        /// <summary>
        /// Where the view was touched, in device-independent pixels from its top left corner.
        /// </summary>
        public Point Position { get; private set; }
    }

    public class MapView : View
    {
        private const double DipsPerMeter = 96 / 0.0254;
        private const double WorldScale = 150000000;
        private const double MinScale = 1000;

        public static readonly BindableProperty MapProperty = BindableProperty.Create(nameof(Map), typeof(Map), typeof(MapView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MapView)bindable).OnMapChanged((Map)newValue));

        /// <summary>
        /// Centre of the view in Web Mercator; null until there is a map or a viewpoint.
        /// </summary>
        private MapPoint _center;
        private double _scale;
        /// <summary>
        /// The view was sent to a viewpoint since its map was set; the map then loads there
        /// instead of at its initial viewpoint.
        /// </summary>
        private bool _navigated;

        public event EventHandler ViewpointChanged;
        public event EventHandler NavigationCompleted;
        public event EventHandler<DrawStatusChangedEventArgs> DrawStatusChanged;
        public event EventHandler<GeoViewInputEventArgs> GeoViewTapped;

        public Map Map
        {
            get { return (Map)GetValue(MapProperty); }
            set { SetValue(MapProperty, value); }
        }

        public ObservableCollection<GraphicsOverlay> GraphicsOverlays { get; } = new ObservableCollection<GraphicsOverlay>();

        public LocationDisplay LocationDisplay { get; } = new LocationDisplay();

        public bool IsAttributionTextVisible { get; set; } = true;

        public WrapAroundMode WrapAroundMode { get; set; }

        public DrawStatus DrawStatus { get; private set; }

        /// <summary>
        /// Goes to the viewpoint at once (there is nothing to animate), raising ViewpointChanged and
        /// NavigationCompleted.
        /// </summary>
        public Task<bool> SetViewpointAsync(Viewpoint viewpoint, TimeSpan duration)
        {
            Navigate(viewpoint.TargetGeometry, viewpoint.TargetScale);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Centres the geometry and picks the scale that fits it in the view less the padding.
        /// </summary>
        public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry, double padding)
        {
            var extent = (Envelope)GeometryEngine.Project(boundingGeometry.Extent, SpatialReferences.WebMercator);
            double metersPerDip = Math.Max((extent.XMax - extent.XMin) / Math.Max(1, ViewWidth - 2 * padding),
                (extent.YMax - extent.YMin) / Math.Max(1, ViewHeight - 2 * padding));
            Navigate(extent, Math.Max(MinScale, metersPerDip * DipsPerMeter));
            return Task.FromResult(true);
        }

        /// <summary>
        /// The current scale with the centre, or for BoundingGeometry the visible envelope, as
        /// target geometry; null before there is anything to show.
        /// </summary>
        public Viewpoint GetCurrentViewpoint(ViewpointType viewpointType)
        {
            return _center == null ? null : new Viewpoint(viewpointType == ViewpointType.CenterAndScale ? _center : VisibleExtent(), _scale);
        }

        /// <summary>
        /// Graphics of each overlay within tolerance (device-independent pixels) of the screen
        /// point, topmost overlay and graphic first; overlays with none are left out. Graphics have
        /// no pop-ups, so asking for pop-ups only finds nothing.
        /// </summary>
        public Task<IReadOnlyList<IdentifyGraphicsOverlayResult>> IdentifyGraphicsOverlaysAsync(Point screenPoint, double tolerance, bool returnPopupsOnly)
        {
            var results = new List<IdentifyGraphicsOverlayResult>();
            if (_center != null && !returnPopupsOnly)
            {
                foreach (GraphicsOverlay overlay in GraphicsOverlays.Reverse())
                {
                    List<Graphic> hits = overlay.Graphics
                        .Select((graphic, index) => new { Graphic = graphic, Index = index })
                        .Where(g => g.Graphic.Geometry is MapPoint point && LocationToScreen(point).Distance(screenPoint) <= tolerance)
                        .OrderByDescending(g => g.Graphic.ZIndex)
                        .ThenByDescending(g => g.Index)
                        .Select(g => g.Graphic)
                        .ToList();
                    if (hits.Count > 0)
                    {
                        results.Add(new IdentifyGraphicsOverlayResult(hits));
                    }
                }
            }
            return Task.FromResult<IReadOnlyList<IdentifyGraphicsOverlayResult>>(results);
        }

        /// <summary>
        /// Where a location shows in the view, in device-independent pixels from its top left.
        /// </summary>
        public Point LocationToScreen(MapPoint location)
        {
            if (_center == null)
            {
                throw new InvalidOperationException("The map view shows no map yet.");
            }
            var point = (MapPoint)GeometryEngine.Project(location, SpatialReferences.WebMercator);
            Envelope extent = VisibleExtent();
            double metersPerDip = _scale / DipsPerMeter;
            return new Point((point.X - extent.XMin) / metersPerDip, (extent.YMax - point.Y) / metersPerDip);
        }

        /// <summary>
        /// A tap on the view at the given position (what the device's touch screen reports).
        /// </summary>
        public void RaiseGeoViewTapped(Point position)
        {
            GeoViewTapped?.Invoke(this, new GeoViewInputEventArgs(position));
        }

        /// <summary>
        /// Size in device-independent pixels; before layout, the requested size.
        /// </summary>
        private double ViewWidth => Width > 0 ? Width : WidthRequest > 0 ? WidthRequest : 360;
        private double ViewHeight => Height > 0 ? Height : HeightRequest > 0 ? HeightRequest : 640;

        private Envelope VisibleExtent()
        {
            double metersPerDip = _scale / DipsPerMeter;
            double halfWidth = ViewWidth / 2 * metersPerDip;
            double halfHeight = ViewHeight / 2 * metersPerDip;
            return new Envelope(_center.X - halfWidth, _center.Y - halfHeight, _center.X + halfWidth, _center.Y + halfHeight, SpatialReferences.WebMercator);
        }

        private void Navigate(Geometry.Geometry target, double scale)
        {
            _center = (MapPoint)GeometryEngine.Project(target.Extent.GetCenter(), SpatialReferences.WebMercator);
            _scale = scale > 0 ? scale : WorldScale;
            _navigated = true;
            ViewpointChanged?.Invoke(this, EventArgs.Empty);
            NavigationCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new map loads after the code that set it has run (the real view loads it in the
        /// background): it starts at its initial viewpoint, as set by then, unless the view was sent
        /// elsewhere meanwhile (else the whole world), and is drawn.
        /// </summary>
        private void OnMapChanged(Map map)
        {
            SetDrawStatus(DrawStatus.InProgress);
            if (map == null)
            {
                return;
            }
            _navigated = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Map != map)
                {
                    return;
                }
                if (map.InitialViewpoint != null && !_navigated)
                {
                    _center = (MapPoint)GeometryEngine.Project(map.InitialViewpoint.TargetGeometry.Extent.GetCenter(), SpatialReferences.WebMercator);
                    _scale = map.InitialViewpoint.TargetScale > 0 ? map.InitialViewpoint.TargetScale : WorldScale;
                }
                else if (_center == null)
                {
                    _center = new MapPoint(0, 0, SpatialReferences.WebMercator);
                    _scale = WorldScale;
                }
                SetDrawStatus(DrawStatus.Completed);
            });
        }

        private void SetDrawStatus(DrawStatus status)
        {
            if (DrawStatus != status)
            {
                DrawStatus = status;
                DrawStatusChanged?.Invoke(this, new DrawStatusChangedEventArgs(status));
            }
        }
    }
}
