using Android.Content;
using Android.Views;
using Android.Widget;

namespace FieldSheet.Droid.CustomRenderers
{
    /// <summary>
    /// Image view that a double tap zooms in around the tapped point and the next double tap zooms
    /// back out; the zoomed image is kept over the whole view.
    /// </summary>
    public class ScaleImageView : ImageView
    {
        private const float MaxScale = 3f;
        private readonly GestureDetector _gestureDetector;

        public ScaleImageView(Context context) : base(context)
        {
            _gestureDetector = new GestureDetector(context, new ScaleImageViewGestureDetector(this));
        }

        public float Scale { get; private set; } = 1f;

        public float TranslateX { get; private set; }

        public float TranslateY { get; private set; }

        /// <summary>
        /// Toggles between the fitted size and MaxScale; the point under (x, y) stays where it is.
        /// </summary>
        public void TapZoomTo(int x, int y)
        {
            float newScale = Scale > 1f ? 1f : MaxScale;
            TranslateX = x - (x - TranslateX) * newScale / Scale;
            TranslateY = y - (y - TranslateY) * newScale / Scale;
            Scale = newScale;
        }

        /// <summary>
        /// Clamps the translation so no empty space shows beside the scaled image.
        /// </summary>
        public void Cutting()
        {
            TranslateX = Clamp(TranslateX, Width - Width * Scale);
            TranslateY = Clamp(TranslateY, Height - Height * Scale);
            Invalidate();
        }

        private static float Clamp(float translate, float min)
        {
            return translate < min ? min : translate > 0f ? 0f : translate;
        }
    }
}
