/*
 * A page without an overflow menu that creates its diagnostics view model on first appearance and
 * binds the page content to it.
 */
using FieldSheet.ViewModels;
using FieldSheet.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsPage : BasePage
    {
        private DiagnosticsViewModel _model;

        public DiagnosticsPage() : base(showOverflowMenu: false, enableBackNavigation: true, enableLoggedInStateDetection: true)
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Only the first appearance creates and binds the model, so returning to the page
            // keeps the same instance and its state.
            if (_model == null)
            {
                _model = new DiagnosticsViewModel();
                Content.BindingContext = _model;
            }
        }

    }
}
