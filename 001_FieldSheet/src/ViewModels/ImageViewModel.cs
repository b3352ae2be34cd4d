/*
 * Holds one image source for binding; assigning it stores the value without raising a
 * property-changed notification.
 */
using Xamarin.Forms;

namespace FieldSheet.ViewModels
{
    public class ImageViewModel : BaseViewModel
    {
        #region Member Variables

        private ImageSource _imageSource;

        public ImageSource ImageSource
        {
            get => _imageSource;
            set => _imageSource = value;
        }

        #endregion
    }
}
