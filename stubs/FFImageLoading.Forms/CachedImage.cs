// Stand-in for FFImageLoading's CachedImage (Xamarin.FFImageLoading.Forms, not served): an image view
// that carries its transformations; there is no image cache or renderer here.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>
        /// Applied to the picture in order when it is drawn.
        /// </summary>
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}

namespace FFImageLoading.Work
{
    /// <summary>
    /// A change applied to a picture when it is drawn.
    /// </summary>
    public interface ITransformation
    {
    }
}
