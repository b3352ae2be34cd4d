/*
 * Lets the user pick an available meter from a cached list, filtered by a search bar or a scanned
 * barcode, and hands the choice back through a callback before popping the page. Meters come from
 * DataCache.UBAvailableMeters. They are filtered and sorted into the view model's AllSearchResults
 * and shown 100 rows at a time in SearchResults, with more rows appended as the last one scrolls
 * into view. Each burst of keystrokes arms a one-shot timer guarded by a static semaphore, and
 * SearchMeters and OnDisappearing both clear it. Scanning opens a modal ZXing page once camera and
 * photo permissions are granted, and pull-to-refresh reloads the cache when online.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using FFImageLoading.Forms;
using FieldSheet.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Ixrolia.Xamarin;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Timer = System.Threading.Timer;
using Application = Xamarin.Forms.Application;

namespace FieldSheet.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UBMeterSearchPage : BasePage
	{
		/// <summary>
		/// Bound to the page content and holds all search state and results; it is set only by the
		/// second constructor.
		/// </summary>
		private ViewModels.UBMeterSearchViewModel _model;
		/// <summary>
		/// Called with the read-or-other choice and the tapped meter; ItemTapped awaits it before
		/// popping this page.
		/// </summary>
		private Func<Models.WorkOrderDeep.UBWorkOrderServiceMeter.ReadOrOtherEnum, Models.UBAvailableMeter, Task<object>> _callback;
		/// <summary>
		/// Guards the scanner flow against repeated taps; set in QR_Tapped and cleared on denied
		/// access, on scan, on cancel, or after the modal push.
		/// </summary>
		private bool _disableNavigationControls = false;
		private const int _minSearchFrequencyMilliseconds = 300; // Don't call search on every keystroke. Throttle to no more than every X milliseconds.
		/// <summary>
		/// Static, so one semaphore is shared by every instance of this page; it serializes
		/// creating and disposing _searchTimer between UI handlers and the timer's callback.
		/// </summary>
		private static SemaphoreSlim _searchTimerSemaphore = new SemaphoreSlim(1);
		/// <summary>
		/// One-shot timer (period Timeout.Infinite) that runs TimerTriggeredSearch; null means no
		/// search is pending.
		/// </summary>
		private Timer _searchTimer;
		private DateTime _lastSearchDateTime = System.DateTime.Now;
		/// <summary>
		/// Set when a page-0 search replaces the results; the next ItemAppearing consumes it and
		/// scrolls to the first row.
		/// </summary>
		private bool _scrollToTop = false;
		/// <summary>
		/// Last text handled by TextChanged; an event carrying the same text again is ignored.
		/// </summary>
		private string _lastSearchString = "";
		private StackLayout _stackLayoutCallingQRScanner = null;
		/// <summary>
		/// Row most recently scrolled out of view; starts as a fresh instance rather than null.
		/// </summary>
		private FieldSheet.Models.UBAvailableMeter _lastMeterToDisappear = new Models.UBAvailableMeter();
		/// <summary>
		/// Created by LaunchZXingScanner and used by the scan and cancel handlers to stop scanning.
		/// </summary>
		private ZXingScannerPage QRScanPage;

		public UBMeterSearchPage() : base(false, true, true)
		{
		}

		/// <summary>
		/// A non-blank serialNumber makes the first search a case-insensitive exact serial match
		/// instead of a substring match.
		/// </summary>
		public UBMeterSearchPage(string serialNumber, Models.WorkOrderDeep.UBWorkOrderServiceMeter.ReadOrOtherEnum readOrOther,
			Func<Models.WorkOrderDeep.UBWorkOrderServiceMeter.ReadOrOtherEnum, Models.UBAvailableMeter, Task<object>> callback) : base(false, true, true)
		{
			InitializeComponent();

            _model = new ViewModels.UBMeterSearchViewModel
            {
                SearchString = serialNumber,
                IsExactSerialNumberSearch = !string.IsNullOrWhiteSpace(serialNumber),
                IsLoadingAllAvailableMeters = true,
                ReadOrOther = readOrOther
            };

			Content.BindingContext = _model;
			_callback = callback;
		}

		/// <summary>
		/// Loads only while AllSearchResults is null; LoadLists sets it, so coming back from the
		/// scanner does not reload.
		/// </summary>
		protected override async void OnAppearing()
        {
			base.OnAppearing();

			if (_model.AllSearchResults == null)
			{
				_model.ShowActivityIndicator = true;
				await LoadLists();
	        }
		}

		/// <summary>
		/// The cache is snapshotted sorted by serial number. With a blank search string,
		/// SearchResults is first filled with the whole list and then SearchMeters cuts it to the
		/// first 100 rows; with a non-blank string no search runs here.
		/// </summary>
		protected async Task<object> LoadLists()
		{
            WriteDiagnosticMessage("LoadLists(): Enter");

			_model.IsLoadingAllAvailableMeters = true;
			// A copy of the DataCache.UBAvailableMeters (if we used the object from the DataCache, it could change right under us while processing).
			_model.AllSearchResults = DataCache.UBAvailableMeters.OrderBy(meter => meter.SerialNumber).ToList();

			if (String.IsNullOrWhiteSpace(_model.SearchString))
			{
				_model.SearchResults = new ObservableCollection<FieldSheet.Models.UBAvailableMeter>(_model.AllSearchResults);

				await SearchMeters();
			}

			_model.IsLoadingAllAvailableMeters = false;
			_model.ShowActivityIndicator = false;

            WriteDiagnosticMessage("LoadLists(): Exit");

			return new TaskCompletionSource<object>();
		}

		/// <summary>
		/// Stops and drops any pending search timer under the shared semaphore so a queued search
		/// does not fire after the page leaves.
		/// </summary>
		protected override async void OnDisappearing()
		{
			await _searchTimerSemaphore.WaitAsync();

			try
			{
				if (_searchTimer != null)
				{
					_searchTimer.Change(Timeout.Infinite, Timeout.Infinite);
					_searchTimer.Dispose();
					_searchTimer = null;
				}
			}
			finally
			{
				_searchTimerSemaphore.Release();
			}

			base.OnDisappearing();
		}

		/// <summary>
		/// Disposing the pending timer first means a queued keystroke search does not run again
		/// after this call, whoever made it, and the next keystroke can arm a fresh timer.
		/// </summary>
		private async Task<object> SearchMeters()
		{
			await _searchTimerSemaphore.WaitAsync();

			try
			{
				if (_searchTimer != null)
				{
					_searchTimer.Change(Timeout.Infinite, Timeout.Infinite);
					_searchTimer.Dispose();
					_searchTimer = null;
				}
			}
			finally
			{
				_searchTimerSemaphore.Release();
			}

            // Filtering and paging are queued to the main thread, so the returned task completes
            // before the results change.
            Device.BeginInvokeOnMainThread(async () =>
			{			
                _model.SearchResultsListViewIsRefreshing = true;

                // Keeps the refreshing indicator up for at least 500 ms before the list is
                // rebuilt.
                await Task.Delay(500);

                if (String.IsNullOrWhiteSpace(_model.SearchString))
				{
					// A copy of the DataCache.UBAvailableMeters (if we used the object from the DataCache, it could change right under us while processing).
					_model.AllSearchResults = DataCache.UBAvailableMeters.OrderBy(meter => meter.SerialNumber).ToList();
				}
				else
				{
					// Both the serial numbers and the search text are upper-cased, so matching
					// ignores case.
					string searchStringUppered = _model.SearchString.ToUpper();

					if (_model.IsExactSerialNumberSearch)
					{   // We're searching for exactly one specific serial number.
						_model.AllSearchResults = DataCache.UBAvailableMeters.Where(meter =>
								meter.SerialNumber.ToUpper().Equals(searchStringUppered))
							.OrderBy(meter => meter.SerialNumber)
							.ToList();
					}
					else
					{
						// Evaluate the filter logic into a list object
						_model.AllSearchResults = DataCache.UBAvailableMeters.Where(meter =>
								meter.SerialNumber.ToUpper().Contains(searchStringUppered))
							.OrderBy(meter => meter.SerialNumber)
							.ToList();
					}
				}

				// Later searches in this page instance always use substring matching.
				_model.IsExactSerialNumberSearch = false;    // We only need to run this kind of search once per instantiation.

				ObservableCollection<Models.UBAvailableMeter> resultsToAppend = new ObservableCollection<FieldSheet.Models.UBAvailableMeter>();

				// Page N covers rows N*100 to N*100+99. Example: page 2 with 250 matches gives
				// firstIndex 200, lastIndex 300 clamped to 250, so rows 200–249 are appended.
				int firstIndex = 0;

				if (_model.LastRetrievedPageNumber > 0)
				{
					firstIndex = (_model.LastRetrievedPageNumber * 100);
				}

				int lastIndex = firstIndex + 100;

				if (lastIndex > _model.AllSearchResults.Count())
				{
					lastIndex = _model.AllSearchResults.Count();
				}

				for (int i = firstIndex; i < lastIndex; i++)
				{
					resultsToAppend.Add(_model.AllSearchResults[i]);
				}

                // Add to the list and refresh.
                if (_model.LastRetrievedPageNumber > 0)
				{
					foreach (var meter in resultsToAppend)
					{
						_model.SearchResults.Add(meter);
					}
				}
				else
				{
					// Page 0 replaces the whole collection, so a new search discards rows loaded
					// for earlier pages.
					_model.SearchResults = resultsToAppend;

                    if (_model.SearchResults.Count > 0)
                    {
                    	_scrollToTop = true;
                    }
				}

				_model.SearchResultsListViewIsRefreshing = false;
			});

			return new object();
		}

		private async void searchBar_TextChanged(object sender, TextChangedEventArgs e)
		{
			// The Android system was calling this event handler over and over without the user typing. I've found
			//  that a quick workaround is to only process the search text if it is different than the last time.
			if (e.NewTextValue == _lastSearchString)
			{
				return;
			}

			// The page is reset after the duplicate-text check, so only new text starts paging
			// from the top again.
			_model.LastRetrievedPageNumber = 0;

			// Set the search timer if still enabled.
			await _searchTimerSemaphore.WaitAsync();

			try
			{
				// A timer is only armed when none is pending, so further keystrokes do not push
				// the search back: it fires 300 ms after the first keystroke of a burst and reads
				// whatever SearchString holds then.
				if (_searchTimer == null)
				{
					_searchTimer = new Timer(TimerTriggeredSearch, new object(), _minSearchFrequencyMilliseconds, Timeout.Infinite);
				}
			}
			finally
			{
				_searchTimerSemaphore.Release();
			}

            // Set after the timer is armed; the search reads SearchString only when the timer
            // fires.
            _model.SearchString = e.NewTextValue;
			_lastSearchString = e.NewTextValue;
		}

		/// <summary>
		/// Runs on a thread-pool thread; the returned task is discarded, and SearchMeters moves its
		/// UI work to the main thread itself.
		/// </summary>
		private void TimerTriggeredSearch(object state)
		{
			_ = SearchMeters();
		}

		/// <summary>
		/// The selection reaches the callback while this page is still on the navigation stack.
		/// </summary>
		private async void searchResultsListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			await _callback(_model.ReadOrOther, (FieldSheet.Models.UBAvailableMeter)e.Item);

			await Navigation.PopAsync();
		}

		/// <summary>
		/// Infinite scroll: when the last loaded row appears and fewer rows are loaded than
		/// TotalMatchingRowsCount, the next page of 100 is requested.
		/// </summary>
		private async void searchResultsListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var currentLastItem = e.Item as Models.UBAvailableMeter;
			var listViewLastItem = _model.SearchResults[_model.SearchResults.Count - 1];

			// A row that just scrolled out and back in is ignored, so the last row bouncing at the
			// bottom does not request another page.
			if (currentLastItem == _lastMeterToDisappear)
			{
				return;
			}

			if (_scrollToTop)
			{
				_scrollToTop = false;

				searchResultsListView.ScrollTo(_model.SearchResults[0], ScrollToPosition.Start, true);
			}

			// Rows are matched by Id rather than by reference.
			if (currentLastItem.Id == listViewLastItem.Id
				&& _model.SearchResults.Count < _model.TotalMatchingRowsCount)
			{
				_model.LastRetrievedPageNumber++;
				await SearchMeters();
			}
		}

		private async void searchResultsListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
		{
			_lastMeterToDisappear = e.Item as Models.UBAvailableMeter;
		}

		private void WriteDiagnosticMessage(string message)
	    {
			FieldSheetApp.WriteDiagnostic($"{nameof(UBMeterSearchPage)}: {message}");
	    }

        /// <summary>
        /// Returns true only if the media plugin initializes, camera capture and photo pick are
        /// supported, and both camera and photo permissions end up granted; both are requested
        /// together when either is missing.
        /// </summary>
        private async Task<bool> CanAccessCameraAndPhotoGallery()
		{
			if (!await CrossMedia.Current.Initialize())
		    {
				WriteDiagnosticMessage($"CanAccessCameraAndPhotoGallery(): Call to CrossMedia.Current.Initialize() failed");

			    return false;
		    }

			if (!CrossMedia.Current.IsCameraAvailable
				|| !CrossMedia.Current.IsTakePhotoSupported
			    || !CrossMedia.Current.IsPickPhotoSupported)
			{
				return false;
			}

            // Check for and request needed permissions
            var cameraPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var photoGalleryPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);

            if (cameraPermissionStatus != PermissionStatus.Granted || photoGalleryPermissionStatus != PermissionStatus.Granted)
            {
	            var permissions = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Photos);

	            cameraPermissionStatus = permissions[Permission.Camera];
	            photoGalleryPermissionStatus = permissions[Permission.Photos];
            }

            if (cameraPermissionStatus != PermissionStatus.Granted || photoGalleryPermissionStatus != PermissionStatus.Granted)
            {
	            return false;
            }
			 
		    return true;

		}

        /// <summary>
        /// Taps are ignored while a scan is being set up; if access is refused the flag is cleared
        /// so the user can try again.
        /// </summary>
        private async void QR_Tapped(object sender, EventArgs args)
        {
	        if (_disableNavigationControls)
	        {
		        return;
	        }

	        _disableNavigationControls = true;

	        var result = await CanAccessCameraAndPhotoGallery();

	        if (!result)
	        {
		        _disableNavigationControls = false;

		        return;
	        }

	        _stackLayoutCallingQRScanner = (StackLayout)sender;

	        await LaunchZXingScanner();
        }

		/// <summary>
		/// Scanning stops and the handler is detached before anything else, and the page changes
		/// are marshaled to the main thread.
		/// </summary>
		private void QRScanPage_OnScan(ZXing.Result result)
	    {
		    // Stop scanning
		    QRScanPage.IsScanning = false;

		    // Have to remove the delegate; otherwise multiple
            QRScanPage.OnScanResult -= QRScanPage_OnScan;

		    _disableNavigationControls = false;

		    Device.BeginInvokeOnMainThread(async () =>
		    {
			    // A null or blank result leaves the search string unchanged, but the scanner still
			    // closes.
			    if (result != null && !string.IsNullOrWhiteSpace(result.Text))
			    {
				    _model.SearchString = result.Text;
			    }

			    await Navigation.PopModalAsync();

			    _disableNavigationControls = false;
			    _model.ShowActivityIndicator = false;
		    });
	    }

        /// <summary>
        /// Builds a white overlay along the bottom of the scanner: the 0.7* and 0.3* star columns
        /// give the message about 70% and the cancel button about 30% of the width.
        /// </summary>
        private async Task<object> LaunchZXingScanner()
	    {
            var stackLayoutScanningMessageAndCancel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var scanningMessageGrid = new Grid
            {
            VerticalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.End,
					Expands = true
				},
            HorizontalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.Fill,
					Expands = true
				},
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition
					{
						Width = new GridLength(0.7, GridUnitType.Star)
					},
                    new ColumnDefinition
					{
						Width = new GridLength(0.3, GridUnitType.Star)
					}
                },
            RowDefinitions =
				{
					new RowDefinition
					{
						Height = GridLength.Auto
					}
				}
            };

            scanningMessageGrid.Children.Add(new Label
            {
            Margin = new Thickness(5, 10, 5, 10),
	            Text = "Point camera at the barcode. Scanning will happen automatically.",
	            LineBreakMode = LineBreakMode.WordWrap,
	            Style = (Style)Application.Current.Resources["IxroliaListText"],
            VerticalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.Center,
					Expands = true
				},
            HorizontalOptions = new LayoutOptions
				{
					Alignment = LayoutAlignment.Start,
					Expands = false
				}
            },0,0);

	        var cancelButton = new CustomButton();
	        cancelButton.Text = "Cancel";
	        cancelButton.Style = (Style)Application.Current.Resources["IxroliaLowEmphasisButton"];
	        cancelButton.VerticalOptions = new LayoutOptions
	        {
		        Alignment = LayoutAlignment.Center,
		        Expands = true
	        };

			// Cancel stops scanning and closes the modal without changing the search string.
			cancelButton.Clicked += async (a, b)	=> {
				QRScanPage.IsScanning = false;

				_disableNavigationControls = false;

				await Navigation.PopModalAsync();
			};

	        cancelButton.HorizontalOptions = new LayoutOptions
	        {
		        Alignment = LayoutAlignment.Fill,
		        Expands = true
            };

            scanningMessageGrid.Children.Add(cancelButton,1,0);

            stackLayoutScanningMessageAndCancel.Children.Add(scanningMessageGrid);
			
            // Frames are analyzed every 150 ms after an initial delay that reuses the 300 ms
            // search-throttle constant, with 1000 ms between continuous scans and native scanning
            // off.
            var scannerOptions = new ZXing.Mobile.MobileBarcodeScanningOptions
            {
	            DelayBetweenAnalyzingFrames = 150,
	            InitialDelayBeforeAnalyzingFrames = _minSearchFrequencyMilliseconds,
	            DelayBetweenContinuousScans = 1000,
	            UseNativeScanning = false,
                PossibleFormats = new List<ZXing.BarcodeFormat>()
            };

			QRScanPage = new ZXingScannerPage(scannerOptions, stackLayoutScanningMessageAndCancel);
	        // Keeps the overlay inside the iOS safe area.
	        Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(QRScanPage.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            QRScanPage.OnScanResult += QRScanPage_OnScan;

	        KeyboardUtility.HideKeyboard();

            // Prevents from showing a black screen before the camera is ready on iOS
	        await Task.Delay(200);
			
			await Navigation.PushModalAsync(QRScanPage);

			// Cleared once the modal is shown, so the guard covers only the setup phase.
			_disableNavigationControls = false;
			
			return new TaskCompletionSource<object>();
	    }

		/// <summary>
		/// Pull-to-refresh: only when LoggedInAndOnline(60) reports a connection are the cache
		/// refreshed and the lists reloaded. Logged in or with a deferred offline login, it stops
		/// the spinner and shows an alert; otherwise it returns at once without touching the
		/// spinner or writing the Leave message.
		/// </summary>
		private async void searchResultsListView_Refreshing(object sender, EventArgs args)
		{
            WriteDiagnosticMessage($"searchResultsListView_Refreshing(): Enter");

            bool connected = await LoggedInAndOnline(60);

			if (connected)
			{
				_model.ShowActivityIndicator = true;

                WriteDiagnosticMessage($"searchResultsListView_Refreshing(): calling DataCache.RefreshUBAvailableMeters()");
                await DataCache.RefreshUBAvailableMeters(true, true, true);

                WriteDiagnosticMessage($"searchResultsListView_Refreshing(): calling LoadLists()");
				// LoadLists reassigns AllSearchResults and, for a blank search, rebuilds page 0.
				await LoadLists();

				searchResultsListView.IsRefreshing = false;
			}
			else
			{
				if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
				{
					searchResultsListView.IsRefreshing = false;

					await DisplayAlert("", "Network connection not available.", "OK");
				}
				else // They probably used the navigation bar and got logged off by tapping back. We're no longer logged in.
				{
					return;
				}
			}

            WriteDiagnosticMessage($"searchResultsListView_Refreshing(): Leave");
		}
	}
}
