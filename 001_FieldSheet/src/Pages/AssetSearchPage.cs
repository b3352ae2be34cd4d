namespace FieldSheet.Pages {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;
    using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
    using FieldSheet.Services;
    using FieldSheet.ViewModels;
    using Plugin.Media;
    using Plugin.Permissions;
    using Plugin.Permissions.Abstractions;
    using Ixrolia.Xamarin.CustomControls;
    using Ixrolia.Xamarin.Utilities;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ZXing;
    using ZXing.Mobile;
    using ZXing.Net.Mobile.Forms;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssetSearchPage : FieldSheet.Pages.BasePage {
        
        /// <summary>
        /// View model bound to the page content; it holds the search string, the result list, the
        /// paging counters and the refresh and activity flags that the handlers below read and
        /// write.
        /// </summary>
        private AssetSearchViewModel _model;
        
        /// <summary>
        /// Awaited with the tapped asset before the page pops itself, so the caller sees the
        /// selection while this page is still on the stack.
        /// </summary>
        private Func<Asset, Task<object>> _callback;
        
        /// <summary>
        /// Blocks a second QR tap while the permission check and scanner launch from the first tap
        /// are still in progress.
        /// </summary>
        private bool _disableNavigationControls;
        
        /// <summary>
        /// Debounce delay: the timer is created on the first keystroke of a burst and not
        /// restarted, so typing at 0, 300 and 700 ms searches once at about 800 ms with the latest
        /// text.
        /// </summary>
        private const int _minSearchFrequencyMilliseconds = 800;
        
        /// <summary>
        /// One-shot search timer; null means no search is pending, and it is only created, stopped
        /// or disposed while holding the semaphore.
        /// </summary>
        private Timer _searchTimer;
        
        /// <summary>
        /// Text from the previous TextChanged event, used to ignore events that repeat the same
        /// value.
        /// </summary>
        private string _lastSearchString;
        
        /// <summary>
        /// Set when a fresh first page arrives with rows, and cleared by ItemAppearing after it
        /// scrolls the list back to the first result.
        /// </summary>
        private bool _scrollToTop;
        
        private ZXingScannerPage QRScanPage;
        
        /// <summary>
        /// Starts as a new instance so the comparison in ItemAppearing matches no list item before
        /// the first disappear event.
        /// </summary>
        private Asset _lastAssetToDisappear = new Asset();
        
        /// <summary>
        /// Static, so every instance of the page shares it; it serializes timer access between the
        /// UI thread and the thread-pool thread the timer callback runs on.
        /// </summary>
        private static SemaphoreSlim _searchTimerSemaphore = new SemaphoreSlim(1);
        
        public AssetSearchPage(string assetCode, Func<Asset, Task<object>> callback) : base(false, true, true) {
            InitializeComponent();
            // A non-blank asset code here makes the first OnAppearing search ask for an exact
            // asset-code match.
            _model = new AssetSearchViewModel { SearchString = assetCode };
            Content.BindingContext = _model;
            _callback = callback;
        }
        
        protected override async void OnAppearing() {
            _model.ShowActivityIndicator = true;
            // SearchAssets returns as soon as the fetch is posted to the main thread, so the
            // activity indicator clears at once while the list's refresh flag covers the actual
            // request.
            await SearchAssets(!string.IsNullOrWhiteSpace(_model.SearchString));
            base.OnAppearing();
            _model.ShowActivityIndicator = false;
        }
        
        protected override async void OnDisappearing() {
            // Cancels any pending debounced search so no request fires after the page has gone.
            await _searchTimerSemaphore.WaitAsync();
            try {
                if (_searchTimer != null) {
                    // Stops the pending callback before disposal so a queued tick cannot start a
                    // search during teardown.
                    _searchTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _searchTimer.Dispose();
                    _searchTimer = null;
                }
            }
            finally {
                _searchTimerSemaphore.Release();
            }
            base.OnDisappearing();
        }
        
        protected override void AddAdditionalToolbarItems() {
            CustomToolbarItem infoToolbarItem = new CustomToolbarItem();
            infoToolbarItem.Clicked += infoToolbarItem_Clicked;
            infoToolbarItem.IconImageSource = "ic_information_outline_white_24dp";
            // Placed at index 1, directly after the first existing toolbar item.
            ToolbarItems.Insert(1, infoToolbarItem);
        }
        
        private async void infoToolbarItem_Clicked(object sender, EventArgs e) {
            await DisplayAlert("", "Searching is case insensitive and will find all Assets that have an Asset Code, Description, or Asset Type that contain the search string", "OK");
        }
        
        /// <summary>
        /// Cancels any pending timer first, so a direct call and a timer-driven search do not both
        /// run, then posts the fetch to the main thread because it updates bound properties and may
        /// be called from the timer thread.
        /// </summary>
        private async Task<object> SearchAssets(bool requireExactAssetCodeMatch) {
            await _searchTimerSemaphore.WaitAsync();
            try {
                if (_searchTimer != null) {
                    _searchTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _searchTimer.Dispose();
                    _searchTimer = null;
                }
            }
            finally {
                _searchTimerSemaphore.Release();
            }
            Device.BeginInvokeOnMainThread(async () => {
                try {
                    _model.SearchResultsListViewIsRefreshing = true;
                    if (await LoggedInAndOnline(60d)) {
                        // Requests one page of up to 100 rows sorted by Code ascending; Item1
                        // holds the rows for the model's current page number and Item2 the total
                        // number of matches on the server.
                        Tuple<ObservableCollection<Asset>, int> result = await WorkOrderProvider.GetAssets(_model.SearchString, requireExactAssetCodeMatch, "Code", "ascending", _model.LastRetrievedPageNumber, 100);
                        ObservableCollection<Asset> assets = result.Item1;
                        _model.TotalRowsMatchedOnServer = result.Item2;
                        // Later pages are appended and page 0 replaces the list; with 250 matches,
                        // page 0 gives 100 rows, then scrolling to the end loads 200 and then 250,
                        // after which ItemAppearing stops requesting.
                        if (_model.LastRetrievedPageNumber > 0) {
                            foreach (Asset asset in assets) {
                                _model.SearchResults.Add(asset);
                            }
                        }
                        else {
                            _model.SearchResults = assets;
                            if (_model.SearchResults.Count > 0) {
                                _scrollToTop = true;
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    // Any failure, including one from the login check, shows the formatted
                    // exception text, or "Unknown error" when that text is blank, and then leaves
                    // the page.
                    string exceptionText = Formatters.FormatExceptionTree(ex);
                    string message = "Unknown error";
                    if (!string.IsNullOrWhiteSpace(exceptionText)) {
                        message = exceptionText;
                    }
                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", string.Format("Error retrieving assets: {0}", message), "OK");
                    await Navigation.PopAsync();
                }
                finally {
                    // Runs on every path, including when LoggedInAndOnline returns false and the
                    // results are left as they were.
                    _model.SearchResultsListViewIsRefreshing = false;
                }
            });
            return new object();
        }
        
        private async void searchBar_TextChanged(object sender, TextChangedEventArgs e) {
            if (e.NewTextValue == _lastSearchString) {
                return;
            }
            // The page is reset after the duplicate-text check, so only new text restarts paging
            // from the first page.
            _model.LastRetrievedPageNumber = 0;
            await _searchTimerSemaphore.WaitAsync();
            try {
                if (_searchTimer == null) {
                    // The period is Infinite, so the timer fires once; keystrokes inside the
                    // window only update SearchString, which the search reads when the timer
                    // fires.
                    _searchTimer = new Timer(TimerTriggeredSearch, new object(), _minSearchFrequencyMilliseconds, Timeout.Infinite);
                }
            }
            finally {
                _searchTimerSemaphore.Release();
            }
            _model.SearchString = e.NewTextValue;
            _lastSearchString = e.NewTextValue;
        }
        
        private void TimerTriggeredSearch(object state) {
            // Not awaited and runs on a thread-pool thread; it always uses partial matching,
            // unlike the exact match OnAppearing can request.
            SearchAssets(false);
        }
        
        private async void searchResultsListView_ItemTapped(object sender, ItemTappedEventArgs e) {
            // The cast yields null for an item that is not an Asset, and the callback receives
            // that null.
            await _callback(e.Item as Asset);
            await Navigation.PopAsync();
        }
        
        /// <summary>
        /// Drives incremental loading: when the last loaded row comes into view and the server has
        /// more matches, the next page is requested.
        /// </summary>
        private async void searchResultsListView_ItemAppearing(object sender, ItemVisibilityEventArgs e) {
            Asset asset = e.Item as Asset;
            int lastAssetId = -1;
            if (_model.SearchResults.Count > 0) {
                lastAssetId = _model.SearchResults[_model.SearchResults.Count - 1].Id;
            }
            // An item reappearing right after it disappeared, as when scrolling back and forth at
            // the edge, is ignored so it cannot trigger a repeat scroll or page load.
            if (asset == _lastAssetToDisappear) {
                return;
            }
            if (_scrollToTop) {
                _scrollToTop = false;
                searchResultsListView.ScrollTo(_model.SearchResults[0], ScrollToPosition.Start, true);
            }
            // Count below the server total means more pages exist; when they are equal no further
            // request is made.
            if (asset.Id == lastAssetId && _model.SearchResults.Count < _model.TotalRowsMatchedOnServer) {
                _model.LastRetrievedPageNumber++;
                await SearchAssets(false);
            }
        }
        
        private void searchResultsListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e) {
            // Remembered for the check at the start of ItemAppearing.
            _lastAssetToDisappear = e.Item as Asset;
        }
        
        private void WriteDiagnosticMessage(string message) {
            FieldSheetApp.WriteDiagnostic(string.Format("{0}: {1}", "AssetSearchPage", message));
        }
        
        /// <summary>
        /// Returns true only if the media plugin initializes, the camera exists, taking and picking
        /// photos are supported, and both Camera and Photos permissions end up granted.
        /// </summary>
        private async Task<bool> CanAccessCameraAndPhotoGallery() {
            if (!await CrossMedia.Current.Initialize()) {
                WriteDiagnosticMessage("CanAccessCameraAndPhotoGallery(): Call to CrossMedia.Current.Initialize() failed");
                return false;
            }
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsPickPhotoSupported) {
                return false;
            }
            PermissionStatus cameraPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            PermissionStatus photosPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
            if (cameraPermissionStatus != PermissionStatus.Granted || photosPermissionStatus != PermissionStatus.Granted) {
                // Both permissions are requested together when either is missing, so both keys can
                // be read from the results.
                Dictionary<Permission, PermissionStatus> results = await CrossPermissions.Current.RequestPermissionsAsync(new Permission[] { Permission.Camera, Permission.Photos });
                cameraPermissionStatus = results[Permission.Camera];
                photosPermissionStatus = results[Permission.Photos];
            }
            if (cameraPermissionStatus != PermissionStatus.Granted || photosPermissionStatus != PermissionStatus.Granted) {
                return false;
            }
            return true;
        }
        
        private async void QR_Tapped(object sender, EventArgs args) {
            // Cleared again on a failed capability check, after the scanner is pushed, and when a
            // scan result arrives.
            if (_disableNavigationControls) {
                return;
            }
            _disableNavigationControls = true;
            if (!await CanAccessCameraAndPhotoGallery()) {
                _disableNavigationControls = false;
                return;
            }
            await LaunchZXingScanner();
        }
        
        private void QRScanPage_OnScan(Result result) {
            // Stops scanning and unsubscribes first, so only the first result is handled even
            // though the scanner may keep reporting frames.
            QRScanPage.IsScanning = false;
            QRScanPage.OnScanResult -= QRScanPage_OnScan;
            _disableNavigationControls = false;
            // UI work is posted to the main thread, and the search string changes only for a
            // non-blank scan; the same page then reappears with the scanned text as its search
            // string.
            Device.BeginInvokeOnMainThread(async () => {
                if (result != null && !string.IsNullOrWhiteSpace(result.Text)) {
                    _model.SearchString = result.Text;
                }
                await Navigation.PopModalAsync();
                _disableNavigationControls = false;
                _model.ShowActivityIndicator = false;
            });
        }
        
        private async Task<object> LaunchZXingScanner() {
            // Builds an overlay with a white bar at the bottom holding the instructions in the 70%
            // column; the 30% column stays empty.
            StackLayout overlay = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid grid = new Grid {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label instructionsLabel = new Label {
                Margin = new Thickness(5d, 10d, 5d, 10d),
                Text = "Point camera at the barcode. Scanning will happen automatically.",
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Xamarin.Forms.Style)Application.Current.Resources["IxroliaListText"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            grid.Children.Add(instructionsLabel, 0, 0);
            overlay.Children.Add(grid);
            // Delays are in milliseconds: 300 before the first frame is analysed, 150 between
            // frames, and 1000 between continuous scans.
            MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions {
                DelayBetweenAnalyzingFrames = 150,
                InitialDelayBeforeAnalyzingFrames = 300,
                DelayBetweenContinuousScans = 1000,
                UseNativeScanning = false,
                PossibleFormats = new List<BarcodeFormat>()
            };
            QRScanPage = new ZXingScannerPage(options, overlay);
            // Keeps the scanner page and its overlay inside the iOS safe area.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(QRScanPage.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            QRScanPage.OnScanResult += QRScanPage_OnScan;
            KeyboardUtility.HideKeyboard();
            // Waits 200 ms after hiding the keyboard before the modal scanner is pushed.
            await Task.Delay(200);
            await Navigation.PushModalAsync(QRScanPage);
            _disableNavigationControls = false;
            return new TaskCompletionSource<object>();
        }
    }
}
