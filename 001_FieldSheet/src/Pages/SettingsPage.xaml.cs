/*
 * Builds a settings screen whose view model is created once, on first appearance, from stored
 * settings and bound to the page content. Save writes the max-rows and baseline font size values
 * back to settings, awaits the caller's callback with the model's dirty flag, then pops the page.
 * Cancel does the same steps without the writes. A shared flag lets only the first save or cancel
 * tap proceed, so the callback and pop run at most once per page instance. The overflow menu opens
 * a diagnostics page.
 */
using System;
using System.Threading.Tasks;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : BasePage
    {
        private FieldSheet.ViewModels.SettingsViewModel _model;
        /// <summary>
        /// Supplied by the caller; it receives the model's IsDirty value on save or cancel and is
        /// awaited before the page pops.
        /// </summary>
        private Func<bool, Task<object>> _callback;

        /// <summary>
        /// Set by the first save or cancel tap; later taps return early, so the callback and
        /// navigation are not repeated.
        /// </summary>
        private bool _disableNavigationControls;

        public SettingsPage(Func<bool, Task<object>> callback) : base(true, false, true)
        {
            InitializeComponent();

            _callback = callback;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The null check keeps the model from being rebuilt when the page reappears, such as
            // after returning from the diagnostics page, which would discard unsaved edits.
            if (_model == null)
            {
                // Get the number of work orders to retrieve setting value.
                int maxWorkOrdersToRetrieveValue = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(Services.FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_KEY);
                // A stored value outside the view model's lower or upper limit is replaced by the
                // default, so the bound control starts in range.
                if (maxWorkOrdersToRetrieveValue < ViewModels.SettingsViewModel.WORK_ORDERS_TO_RETRIEVE_LOWER_LIMIT || maxWorkOrdersToRetrieveValue > ViewModels.SettingsViewModel.WORK_ORDERS_TO_RETRIEVE_UPPER_LIMIT)
                {
                    maxWorkOrdersToRetrieveValue = Services.FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_DEFAULT;
                }
                
                _model = new ViewModels.SettingsViewModel
                {
                    MaxWorkOrdersToRetrieve = maxWorkOrdersToRetrieveValue,
                    BaselineFontSize = BaselineFontSize,
                    GalrotiaMobileBuildNumber = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(Services.FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_NUMBER_KEY),
                };

                this.Content.BindingContext = _model;

                // Cleared after the binding context is set, so the model starts clean whatever the
                // initialization did to the flag.
                _model.IsDirty = false;
            }
        }

        protected override async void OverflowMenuToolbarItem_Clicked(object sender, EventArgs e)
        {
            string actionResult = await DisplayActionSheet("", "Cancel", null, new string[] { "Diagnostics" });
            if (actionResult == "Diagnostics")
            {
                await Navigation.PushAsync(new DiagnosticsPage());
            }
        }

        private async void FontSizeSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (_model == null)
            {
                return;
            }

            // Applies the model's current font size to the page's font resources; before
            // OnAppearing creates the model there is nothing to read, so the change is ignored.
            ResetFontSizeResources(_model.BaselineFontSize);
        }

        protected async void save_Tapped(object sender, EventArgs args)
        {
            if(_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;

            KeyboardUtility.HideKeyboard();
            // Both values are persisted before the callback runs, so the settings already hold the
            // new values when the caller is notified.
            FieldSheetApp.FieldSheetSettings.SetSettingValue(Services.FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_KEY, _model.MaxWorkOrdersToRetrieve);

            string fieldSheetSettingsKey = FieldSheetApp.FieldSheetSettingsKeys.BaselineFontSizeKey;
            FieldSheetApp.FieldSheetSettings.SetSettingValue(fieldSheetSettingsKey, _model.BaselineFontSize);

            await _callback.Invoke(_model.IsDirty);

            await Navigation.PopAsync();
        }

        protected async void cancel_Tapped(object sender, EventArgs args)
        {
            if (_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;

            KeyboardUtility.HideKeyboard();

            // Nothing is written here, but the caller still receives the same dirty flag as on
            // save.
            await _callback.Invoke(_model.IsDirty);

            await Navigation.PopAsync();
        }

        #region Web Service URL

        private async void WebServiceUrlInfo_Tapped(object sender, EventArgs e)
        {
            await DisplayAlert("", "Note that you must logout in order to change the Web Service URL. Choose the Connection Settings option from the login page.", "OK");
        }

        /// <summary>
        /// Toggles the model's expanded flag for the web service URL section.
        /// </summary>
        private void ToggleIsWebServiceURLExpanded_Tapped(object sender, EventArgs e)
        {
            if (_model.IsWebServiceURLExpanded)
            {
                _model.IsWebServiceURLExpanded = false;
            }
            else
            {
                _model.IsWebServiceURLExpanded = true;
            }
        }

        #endregion

        /// <summary>
        /// Updates only the model and the font resources; nothing is persisted until save is
        /// tapped.
        /// </summary>
        private void resetDefaults_Tapped(object sender, EventArgs e)
        {
            // Font Size
            _model.BaselineFontSize = 12;
            ResetFontSizeResources(_model.BaselineFontSize);

            // Max Work Orders
            _model.MaxWorkOrdersToRetrieve = Services.FieldSheetSettingsKeys.MAX_SEARCH_ROWS_TO_RETRIEVE_DEFAULT;
        }
    }
}
