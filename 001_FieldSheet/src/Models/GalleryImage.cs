/*
 * Holds a preview image, a thumbnail image and a caption text for one gallery entry.
 */
using Xamarin.Forms;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class GalleryImage
    {
        public ImageSource PreviewImageSource { get; set; }

        public ImageSource ThumbnailImageSource { get; set; }

        public string CaptionText { get; set; }
    }
}
