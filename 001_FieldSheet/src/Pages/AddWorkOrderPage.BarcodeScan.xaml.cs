/*
 * Handles a tap on the barcode-scan link by recentering on the current location, running the
 * scanner, closing its modal, and then searching assets by the scanned text. One match is assigned
 * to the model, several open the asset search page with the text filled in, and none raises an
 * alert. Fetch errors show an alert and pop the page. The flag _disableNavigationControls and the
 * activity indicator are cleared before each alert or navigation.
 */
using FieldSheet.CustomControls;
using FieldSheet.Droid;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Services;
using FieldSheet.Utilities;
using FieldSheet.ViewModels;
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    public partial class AddWorkOrderPage : BasePage
    {
        private static readonly SemaphoreSlim _reverseGeolocateTimerSemaphore = new SemaphoreSlim(1);

        public async void BarcodeScannerLinkTapped(object sender, EventArgs e)
        {
            // While navigation controls are disabled, the tap is ignored so a second scan cannot
            // start.
            if (_disableNavigationControls)
            {
                return;
            }

            centerOnCurrentLocation_Tapped(this, EventArgs.Empty);

            var result = await FieldSheetApp.Instance.ScanBarcodeAsync();

            // The scanner's modal is popped even when the scan returns nothing.
            await Navigation.PopModalAsync();

            try
            {
                var assetSearchText = string.Empty;

                if (result != null)
                {
                    assetSearchText = result.Text;
                }

                // An empty or cancelled scan skips the search and falls through to the final
                // reset.
                if (!string.IsNullOrWhiteSpace(assetSearchText))
                {
                    _model.ShowActivityIndicator = true;

                    var loggedIn = await LoggedInAndOnline(60);

                    if (loggedIn)
                    {
                        // Only the first two results are requested, which is enough to tell one
                        // match from many. For example, five matches return two, so Count is 2 and
                        // the search page is pushed.
                        var assetInfo = await WorkOrderProvider.GetAssets(assetSearchText, true, "Code", "ascending", 0, 2);

                        var assets = assetInfo.Item1;
                        var nResults = assetInfo.Item2;

                        if (assets.Count > 1)
                        {
                            // More than one item found in the search. Push
                            // user to AssetSearchPage with the search results
                            // pre-populated.

                            _disableNavigationControls = false;
                            _model.ShowActivityIndicator = false;

                            await Navigation.PushAsync(new AssetSearchPage(assetSearchText, AssetAssignedCallback));
                            return;
                        }
                        else if (assets.Count == 1)
                        {
                            // Only one asset matched the search from barcode scan.

                            _model.Asset = assets[0];
                        }
                        else
                        {
                            _disableNavigationControls = false;
                            _model.ShowActivityIndicator = false;

                            await DisplayAlert("", $"No matching asset found for {assetSearchText}", "OK");
                            return;
                        }
                    }
                    else
                    {
                        // If the user is not logged in and no offline login is deferred, the
                        // method returns here. A deferred offline login falls through to the final
                        // reset.
                        if (FieldSheetApp.IsLoggedIn == false && FieldSheetApp.IsOfflineLoginDeferred == false)
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                var message = Ixrolia.Xamarin.Utilities.Formatters.FormatExceptionTree(exc);

                // An empty formatted message is replaced by "Unknown error" so the alert never
                // shows a blank reason.
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = "Unknown error";
                }

                _disableNavigationControls = false;
                _model.ShowActivityIndicator = false;

                await DisplayAlert("", $"Error retrieving assets: {message}", "OK");

                // Pop back to previous page so any partial changes to model
                // are discarded.

                await Navigation.PopAsync();
            }

            // This is reached after a single match is assigned, after an empty scan, or after a
            // deferred offline login.
            _disableNavigationControls = false;
            _model.ShowActivityIndicator = false;
        }
    }
}
