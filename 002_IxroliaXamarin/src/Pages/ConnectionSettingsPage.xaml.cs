/*
 * Lets the user view, test and save the web service URL kept in the app settings, typed in or read
 * from a QR code. The constructor loads the stored URL into a view model that the page content
 * binds to. Showing the page, leaving the URL entry or scanning a code runs TestConnection, which
 * normalizes nothing itself but records the last URL tested, checks the device network and the
 * URL, then asks the server for its build number. The save, cancel and QR handlers share one busy
 * flag so only one of them runs at a time. Save writes the setting, raises UrlChangedEventHandler
 * when the stored value actually changes, then closes this modal page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixrolia.Xamarin.Utilities;
using ZXing;
using ZXing.Net.Mobile.Forms;
using ZXing.Mobile;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Ixrolia.Xamarin.CustomControls;

namespace Ixrolia.Xamarin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionSettingsPage : BaseContentPage
    {
        /// <summary>
        /// Bound to the page content; carries the URL, the test flags and results, the server build
        /// number and its retrieval error text.
        /// </summary>
        protected ViewModels.ConnectionSettingsViewModel _model;
        /// <summary>
        /// Busy flag shared by save, cancel and QR. Each early return clears it, and the scanner's
        /// cancel and scan-result handlers clear it. Save and cancel leave it set once they pop the
        /// page.
        /// </summary>
        bool _disableNavigationControls = false;
        bool _isScanningQRCode = false;
        /// <summary>
        /// A new scanner page is built on each launch; the cancel tap and the scan-result handler
        /// reach it through this field.
        /// </summary>
        ZXing.Net.Mobile.Forms.ZXingScannerPage QRScanPage = null;

        /// <summary>
        /// TestConnection compares against this to skip retesting. It starts empty, so the first
        /// non-blank URL is always tested. It is set before the test runs, so a failed URL is not
        /// retried until the text changes.
        /// </summary>
        string LastTestedUrl { get; set; } = "";

        /// <summary>
        /// Raised by save only when the URL being written differs from the stored one.
        /// </summary>
        public event UrlChangedEventHandler UrlChangedEventHandler;

        /// <summary>
        /// The fixed name is the endpoint segment that FixUpUrl appends to every URL entered or
        /// scanned.
        /// </summary>
        public ConnectionSettingsPage(string webServiceEndPointFixedName) : base(false, false)
        {
            InitializeComponent();
            _model = new ViewModels.ConnectionSettingsViewModel
            {
                Url = ((IIxroliaApp) Application.Current).AppSettings.GetSettingStringValue(((IIxroliaApp) Application.Current).AppSettingsKeys.WebServiceURIKey),
                WebServiceEndPointFixedName = webServiceEndPointFixedName
            };
            // Cleared after the initializer has assigned Url, so the page opens with the model
            // marked unchanged.
            _model.IsDirty = false;
            this.Content.BindingContext = _model;
        }

        /// <summary>
        /// Builds neither the XAML components nor the model, so it can only be reached from inside
        /// this class.
        /// </summary>
        private ConnectionSettingsPage() : base(false, false)
        {
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Blank URLs are not tested. TestConnection itself also skips a URL equal to the last
            // one tested.
            if (!_isScanningQRCode && !string.IsNullOrWhiteSpace(_model.Url))
            {
                await TestConnection();
            }
        }

        protected void WriteDiagnosticMessage(string message)
        {
            // Prefixes the class name, e.g. "x" is written as "ConnectionSettingsPage: x".
            Formatters.WriteDiagnosticMessage(string.Format("{0}: {1}", nameof(ConnectionSettingsPage), message));
        }

        void CrashTheApp()
        {
            var nullList = (List<string>)null;
            var length = nullList.FirstOrDefault().Length;
        }

        async void urlEntry_Unfocused(object sender, EventArgs args)
        {
            bool abortTest = false;
            DependencyService.Get<IKeyboardUtility>().HideKeyboard();
            // A blank URL shows an alert and stops here, so it is neither normalized nor tested.
            if (string.IsNullOrWhiteSpace(_model.Url))
            {
                await DisplayAlert("", "Url is required.", "OK");
                abortTest = true;
            }
            if (!abortTest)
            {
                if (_model.Url == "CrashTheApp")
                {
                    CrashTheApp();
                }
                // Normalizing before the test makes the tested URL the same text that save later
                // stores.
                _model.Url = FixUpUrl(_model.Url);
                await TestConnection();
            }
        }

        async Task TestConnection()
        {
            if (_model.Url == LastTestedUrl)
            {
                // don't retest
                return;
            }
            LastTestedUrl = _model.Url;
            // Both are cleared first, so save's check for an empty build number reflects only this
            // test.
            _model.GalrotiaMobileBuildNumber = "";
            _model.GalrotiaMobileBuildNumberRetrieveError = "";
            // With no network, only an alert is shown; ConnectionTestResults keeps whatever value
            // an earlier test left.
            bool isDeviceConnected = await TestNetwork();
            if (!isDeviceConnected)
            {
                await DisplayAlert("", "No network connection.", "OK");
            }
            else
            {
                _model.ShowActivityIndicator = true;
                _model.ConnectionTestPerformed = false;
                bool isConnected = await NetworkTestUtility.TestConnection(_model.Url);
                if (isConnected)
                {
                    _model.ConnectionTestResults = true;
                }
                else
                {
                    _model.ConnectionTestResults = false;
                }
                // Set only after the result is stored, so anything bound to it sees the final
                // outcome.
                _model.ConnectionTestPerformed = true;

                // The version is fetched only from a reachable URL. A failure is formatted into
                // the error property, shown at once, and kept for the tap handler to show again.
                if (_model.ConnectionTestResults)
                {
                    try
                    {
                        var serverVersion = await Services.ServerInfoService.Instance().GetGalrotiaMobileVersion(_model.Url);
                        _model.GalrotiaMobileBuildNumber = serverVersion.RawText;
                    }
                    catch (Exception ex)
                    {
                        _model.GalrotiaMobileBuildNumberRetrieveError = Formatters.FormatExceptionTree(ex);
                        await ShowGalrotiaMobileBuildNumberRetrieveError();
                    }
                }
                // Reached on both the success and the caught-exception path of the version
                // request.
                _model.ShowActivityIndicator = false;
            }
        }

        async void  save_Tapped(object sender, EventArgs args)
        {
            if (_disableNavigationControls)
                return;
            
            _disableNavigationControls = true;

            DependencyService.Get<IKeyboardUtility>().HideKeyboard();

            // The first prompt covers a failed connectivity test or a blank URL. The second covers
            // a reachable URL whose build number could not be retrieved. Answering No to either
            // returns without saving.
            if (!_model.ConnectionTestResults || string.IsNullOrWhiteSpace(_model.Url))
            {
                if (!await DisplayAlert("", "Network connectivity test to the Url failed. Proceed with Save?", "Yes", "No"))
                {
                    _disableNavigationControls = false;
                    return;
                }
            }
            if (_model.ConnectionTestResults && string.IsNullOrEmpty(_model.GalrotiaMobileBuildNumber))
            {
                if (!await DisplayAlert("", "Web Service test failed. Proceed with Save?", "Yes", "No"))
                {
                    _disableNavigationControls = false;
                    return;
                }
            }

            string urlSettingsKey = ((IIxroliaApp)Application.Current).AppSettingsKeys.WebServiceURIKey;
            string existingUrl = ((IIxroliaApp)Application.Current).AppSettings.GetSettingStringValue(urlSettingsKey);
            bool isSettingsValueChanging = false;
            if(string.IsNullOrWhiteSpace(existingUrl) || _model.Url.ToLower() != existingUrl.ToLower())
            {
                isSettingsValueChanging = true;
            }
            // Short-circuit evaluation means PromptBeforeSavingUrl is only called when the value
            // is changing.
            if(isSettingsValueChanging && !await PromptBeforeSavingUrl())
            {
                _disableNavigationControls = false;
                return;
            }

            ((IIxroliaApp)Application.Current).AppSettings.SetSettingValue((urlSettingsKey), _model.Url);
            
            if(isSettingsValueChanging && this.UrlChangedEventHandler != null)
            {
                this.UrlChangedEventHandler(this, new EventArgs());
            }
            // The busy flag stays set because this page is being closed.
            await this.Navigation.PopModalAsync();
        }

        async void cancel_Tapped(object sender, EventArgs args)
        {
            if (_disableNavigationControls)
                return;
            
            _disableNavigationControls = true;

            DependencyService.Get<IKeyboardUtility>().HideKeyboard();

            // Only a blank URL asks for confirmation. Cancel never writes the setting, so any edit
            // is discarded.
            if (string.IsNullOrWhiteSpace(_model.Url))
                if (!await DisplayAlert("", "Url not set. The app will not be usable. Proceed?", "Yes", "No"))
                {
                    _disableNavigationControls = false;
                    return;
                }
            await this.Navigation.PopModalAsync();
        }

        async void QR_Tapped(object sender, EventArgs args)
        {
            if (_disableNavigationControls)
                return;
            
            _disableNavigationControls = true;
            
            // Without camera and photo access the flag is released and no scanner is shown.
            if (!await CanAccessCameraAndPhotoGallery())
            {
                _disableNavigationControls = false;
                return;
            }

            await LaunchZXingScanner();
            return;
        }

        async Task LaunchZXingScanner()
        {
            StackLayout overlay = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // End alignment with Expands pins this bar to the bottom of the overlay.
            Grid cancelGrid = new Grid
            {
                VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.End, Expands = true },
                HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
                BackgroundColor       = Color.White
            };
            // cancel bar
            cancelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength (0.7, GridUnitType.Star) });
            // Star widths split the bar 70/30: the instructions get 0.7 of the width and the
            // cancel button 0.3.
            cancelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
            cancelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // cancel bar: text
            Label textInstructions = new Label // textInstructions
            {
                Margin                = new Thickness(5, 10, 5, 10),
                Text = "Point camera at the barcode. Scanning will happen automatically.",
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)global::Xamarin.Forms.Application.Current.Resources["IxroliaListText"],
                VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Center, Expands = true },
                HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Start, Expands = false }
            };
            cancelGrid.Children.Add (textInstructions, 0, 0);

            // cancel bar: cancel button
            var cancelButton = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness (10, 10, 10, 10),
                VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Center, Expands = true },
                HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.End, Expands = true },
                Style = (Style) global::Xamarin.Forms.Application.Current.Resources["IxroliaTapAreaStackLayout"]
            };
            var cancelButtonText = new Label
            {
                Text = "CANCEL",
                LineBreakMode = LineBreakMode.NoWrap,
                Style = (Style)global::Xamarin.Forms.Application.Current.Resources["IxroliaLesserNavigationLink"],
                VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Center, Expands = true },
                HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true }
            };
            cancelButton.Children.Add(cancelButtonText);
            cancelGrid.Children.Add(cancelButton, 1, 0);
            // Cancel stops scanning, releases the busy flag and pops the scanner page, leaving the
            // URL unchanged.
            var cancelTapGestureRecognizer = new TapGestureRecognizer();
            cancelTapGestureRecognizer.Tapped += async (object sender, EventArgs e) =>
            {
                QRScanPage.IsScanning = false;
                _disableNavigationControls = false;
                await this.Navigation.PopModalAsync();
                return;
            };
            cancelButton.GestureRecognizers.Add(cancelTapGestureRecognizer);
            overlay.Children.Add(cancelGrid);

            // Timings are in milliseconds: a 300 ms wait before the first frame is analyzed, 150
            // ms between frames and 1000 ms between continuous scans.
            var options = new ZXing.Mobile.MobileBarcodeScanningOptions
            {
                DelayBetweenAnalyzingFrames = 150,
                InitialDelayBeforeAnalyzingFrames = 300,
                DelayBetweenContinuousScans = 1000,
                UseNativeScanning = false,
                PossibleFormats = new List<BarcodeFormat>()
            };

            // The overlay is drawn over the camera view, giving the scanner its instructions and
            // cancel bar.
            QRScanPage = new ZXingScannerPage ( options, overlay );

            // Uses the iOS safe area so the bottom bar is not drawn under screen insets.
            global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(QRScanPage.On<global::Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            QRScanPage.OnScanResult += QRScanPage_OnScan;
            await this.Navigation.PushModalAsync(QRScanPage);
        }

        /// <summary>
        /// Scanning is stopped and the handler detached first, so only the first result is handled.
        /// The UI and navigation work then runs on the main thread.
        /// </summary>
        void QRScanPage_OnScan(ZXing.Result result)
        {
            QRScanPage.IsScanning = false;
            QRScanPage.OnScanResult -= QRScanPage_OnScan;
            _disableNavigationControls = false;
            global::Xamarin.Forms.Device.BeginInvokeOnMainThread ( async() =>
            {
                if(result != null)
                {
                    // A scanned URL is normalized the same way as a typed one, then tested.
                    _model.Url = FixUpUrl(result.Text);
                    TestConnection();
                }
                await this.Navigation.PopModalAsync();
                return;
            });
        }

        async Task<bool> CanAccessCameraAndPhotoGallery()
        {
            if(! await CrossMedia.Current.Initialize())
            {
                WriteDiagnosticMessage(string.Format("CanAccessCameraAndPhotoGallery(): Call to CrossMedia.Current.Initialize() failed"));
                return false;
            }

            // Needs a camera plus both take-photo and pick-photo support; any one missing refuses
            // the scan without asking for permissions.
            if(!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsPickPhotoSupported)
            {
                return false;
            }

            // Permissions are requested only if either one is not already granted, and both are
            // requested in one call. The returned statuses replace the checked ones.
            var cameraPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var photosPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
            if(cameraPermissionStatus != PermissionStatus.Granted ||
               photosPermissionStatus != PermissionStatus.Granted)
            {
                var permissionStatuses = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Photos);
                cameraPermissionStatus = permissionStatuses[Permission.Camera];
                photosPermissionStatus = permissionStatuses[Permission.Photos];
            }
            
            // Both must be granted after any request; denying either one refuses the scan.
            if(cameraPermissionStatus != PermissionStatus.Granted ||
               photosPermissionStatus != PermissionStatus.Granted)
            {
                return false;
            }
            return true;
        }


        string FixUpUrl(string inputUrl)
        {
            if (string.IsNullOrWhiteSpace(inputUrl))
                return "";

            var outputUrl = new StringBuilder(inputUrl);
            if (!inputUrl.ToLower().EndsWith(_model.WebServiceEndPointFixedName.ToLower()))
            {
                if (!inputUrl.EndsWith("/"))
                    outputUrl.Append("/");
                outputUrl.Append(_model.WebServiceEndPointFixedName);
            }
            return outputUrl.ToString();
        }

        /// <summary>
        /// Shows the stored error text; the tap handler below calls this so the user can reopen it
        /// later.
        /// </summary>
        async Task ShowGalrotiaMobileBuildNumberRetrieveError()
        {
            await DisplayAlert("Error retrieving Galrotia Mobile Build Number", _model.GalrotiaMobileBuildNumberRetrieveError, "OK");
        }

        async void ShowGalrotiaMobileBuildNumberRetrieveError_Tapped(object sender, EventArgs args)
        {
            await ShowGalrotiaMobileBuildNumberRetrieveError();
        }

        /// <summary>
        /// Hook run by save only when the URL is changing. This default approves without asking;
        /// returning false from an override cancels the save and releases the busy flag.
        /// </summary>
        protected virtual async Task<bool> PromptBeforeSavingUrl()
        {
            return true;
        }
    }
}
