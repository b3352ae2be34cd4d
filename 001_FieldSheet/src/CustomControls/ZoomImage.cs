using Xamarin.Forms;

namespace FieldSheet.CustomControls
{
    /// <summary>
    /// Image that a platform renderer lets the user pinch-zoom and pan; the three switches say
    /// which gestures the renderer honours. Without such a renderer it shows as a plain Image.
    /// </summary>
    public class ZoomImage : Image
    {
        public static readonly BindableProperty ZoomEnabledProperty = BindableProperty.Create(
            nameof(ZoomEnabled), typeof(bool), typeof(ZoomImage), true);

        public static readonly BindableProperty DoubleTapToZoomEnabledProperty = BindableProperty.Create(
            nameof(DoubleTapToZoomEnabled), typeof(bool), typeof(ZoomImage), true);

        public static readonly BindableProperty ScrollEnabledProperty = BindableProperty.Create(
            nameof(ScrollEnabled), typeof(bool), typeof(ZoomImage), true);

        public bool ZoomEnabled
        {
            get { return (bool)GetValue(ZoomEnabledProperty); }
            set { SetValue(ZoomEnabledProperty, value); }
        }

        public bool DoubleTapToZoomEnabled
        {
            get { return (bool)GetValue(DoubleTapToZoomEnabledProperty); }
            set { SetValue(DoubleTapToZoomEnabledProperty, value); }
        }

        public bool ScrollEnabled
        {
            get { return (bool)GetValue(ScrollEnabledProperty); }
            set { SetValue(ScrollEnabledProperty, value); }
        }
    }
}
