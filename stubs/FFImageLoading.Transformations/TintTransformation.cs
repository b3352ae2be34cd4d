// Stand-in for FFImageLoading's TintTransformation (Xamarin.FFImageLoading.Transformations, not
// served): the tint settings of a CachedImage.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        /// <summary>
        /// Tint colour as "#RRGGBB" or "#AARRGGBB".
        /// </summary>
        public string HexColor { get; set; }

        /// <summary>
        /// True paints every opaque pixel in the colour instead of blending it in.
        /// </summary>
        public bool EnableSolidColor { get; set; }
    }
}
