/*
 * Shows one image in a modal page, with free rotation while it is visible and a portrait lock set
 * again before it closes. Back and delete share _disableNavigationControls, so only the first
 * accepted tap acts. Delete awaits the caller's callback before closing the page.
 */
using Android.Widget;
using FieldSheet.Services;
using FieldSheet.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePage : ContentPage
    {
        private ImageViewModel _model;
        private bool _disableNavigationControls;
        private Func<Task<object>> _deleteCallback;

        public ImagePage(ImageSource imageSource, Func<Task<object>> deleteCallback)
        {
            InitializeComponent();

            _model = new ImageViewModel { ImageSource = imageSource };
            this.SizeChanged += OnSizeChanged;
            _deleteCallback = deleteCallback;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            PageOrientationService.SetPageOrientationLockMode(PageOrientationService.LockModeEnum.None);
            Content.BindingContext = _model;
        }

        protected async void back_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
                return;

            _disableNavigationControls = true;
            PageOrientationService.SetPageOrientationLockMode(PageOrientationService.LockModeEnum.Portrait);
            await Navigation.PopModalAsync();
        }

        protected async void delete_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
                return;

            _disableNavigationControls = true;
            // DisplayAlert returns true for Yes. No clears the flag so the page stays usable.
            if (!await DisplayAlert("", "Deleting photo from server. This action cannot be undone.\n\nProceed?", "Yes", "No"))
            {
                _disableNavigationControls = false;
                return;
            }

            PageOrientationService.SetPageOrientationLockMode(PageOrientationService.LockModeEnum.Portrait);
            // The page closes only after the callback finishes. If the callback throws, the pop is
            // skipped and the controls stay disabled.
            await _deleteCallback.Invoke();
            await Navigation.PopModalAsync();
        }


        private void OnSizeChanged(object sender, EventArgs e)
        {
            if (zoomImage == null)
                return;

            // A page taller than it is wide sizes the image by height (400x800 gives HeightRequest
            // 800). A wider page sizes it by width. The other request keeps its earlier value.
            if (this.Height > this.Width)
                zoomImage.HeightRequest = this.Height;
            else
                zoomImage.WidthRequest = this.Width;
        }
    }
}
