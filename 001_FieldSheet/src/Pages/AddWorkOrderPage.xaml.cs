using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Security;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.Xamarin.Forms;
using FieldSheet.CustomControls;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Models;
using FieldSheet.Services;
using FieldSheet.Utilities;
using FieldSheet.ViewModels;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Result = ZXing.Result;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddWorkOrderPage : BasePage
    {
        FieldSheet.ViewModels.AddWorkOrderViewModel _model;

        /// <summary>
        /// Picker indexes last acted on. -1 means nothing handled yet, so the first real selection
        /// always passes the "unchanged" check in the handlers.
        /// </summary>
        int _previousWorkOrderTypeIndex = -1;
        int _previousServicingDepartmentIndex = -1;
        int _previousRequestingDepartmentIndex = -1;
        int _previousActivityIndex = -1;

        Func<FieldSheet.Models.WorkOrderDeep.WorkOrder, Task<object>> _callback;
        bool _disableNavigationControls;

        ZXingScannerPage QRScanPage;

        #region Map
        const int _minReverseGeolocateFrequencyMilliseconds = 800;
        System.Threading.Timer _reverseGeolocateTimer;
        // Declare a LocatorTask instance.
        LocatorTask _locatorTask;
        GraphicsOverlay _centerOfMapCrosshairsGraphicsOverlay;
        private const double _mapLayersMenuHeight = 220;
        private const int _mapLayersMenuAnimationTimeMilliSeconds = 100;
        private BasemapType? _basemapType;
        #endregion

        public AddWorkOrderPage(FieldSheet.Models.WorkOrderDeep.WorkOrder localWorkOrder, FieldSheet.Droid.GalrotiaMobileWorkOrderService.Asset requestedAsset, Func<FieldSheet.Models.WorkOrderDeep.WorkOrder, Task<object>> callback) : base(showOverflowMenu: false, enableBackNavigation: false)
        {
            InitializeComponent();

            // Both subscriptions use this page as subscriber and the message text as key; the
            // sender must publish exactly these strings for the alerts to show.
            MessagingCenter.Subscribe<AssigneeSearchDefinition>(this, "User is not a valid assignee.", async (message) =>
            {
                await DisplayAlert("", $"Invalid Assignee.  User must have a valid employee record and be added to the selected Servicing Department via the Crew and Labor Program.", "OK");
                _model.AssigneeSearchDefinition.RefreshAssigneeTypeDisplay();
            });

            MessagingCenter.Subscribe<AssigneeSearchDefinition>(this, "UB Assignees are not valid for this work order.", async (message) =>
            {
                await DisplayAlert("", $"Invalid Assignee.  Utility Billing Assignees are not valid for work orders without a Utility Billing Activity.", "OK");
                _model.AssigneeSearchDefinition.RefreshAssigneeTypeDisplay();
            });

            if (localWorkOrder == null)
            {
                _model = new AddWorkOrderViewModel()
                {
                    RequestedAsset = requestedAsset,
                };
            }
            else
            {
                _model = new AddWorkOrderViewModel(localWorkOrder);
                // Seed the previous indexes from the loaded order so the pickers' initial binding
                // does not look like a user change and clear custom data. The requesting
                // department index is not seeded and stays -1.
                _previousWorkOrderTypeIndex = _model.WorkOrderTypeIndex;
                _previousServicingDepartmentIndex = _model.ServicingDepartmentIndex;
                _previousActivityIndex = _model.FilteredActivityIndex;
            }

            this.Content.BindingContext = _model;
            _callback = callback;

            // Assumes the work order has at least one task; Tasks[0] supplies the activity used to
            // build the custom data form.
            CustomDataUtilities.PopulateCustomData(customDataStackLayout,
                _model.WorkOrder, _model.WorkOrder.ServicingDepartmentId, _model.WorkOrder.Tasks[0].ActivityId,
                _model, CustomDataFormFieldIsDirtyHandler, true);
        }

        public void CustomDataFormFieldIsDirtyHandler(object sender, EventArgs e)
        {
            // Determine if the form is dirty based on existence of any dirty control in the Custom Data form.
            CustomDataUtilities.DetermineIfCustomDataFormIsDirty(customDataStackLayout, _model, this);
        }

        #region Diagnostic Messages
        private void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(AddWorkOrderPage)}: {message}");
        }
        #endregion

        #region Page Events
        /// <summary>
        /// Async void override: exceptions here are not observed by a caller, and the page can be
        /// shown before the checks below finish, so the activity indicator covers that window.
        /// </summary>
        override protected async void OnAppearing()
        {
            _model.ShowActivityIndicator = true;

            base.OnAppearing();

            _model.HasLocationServicePermission = false;
            // Check, and request if not granted, that the app has been granted location permissions.
            var hasLocationServicePermission = await HasLocationServicePermission();
            if (hasLocationServicePermission)
            {
                _model.HasLocationServicePermission = true;
            }

            if (_model.RequestedAsset != null)
            {
                var loggedInAndOnline = await LoggedInAndOnline(60);
                if (loggedInAndOnline)
                {
                    // The search is by code and returns at most 100 rows; the asset counts as
                    // found only if one of those rows has the same Id, so a code shared by more
                    // than 100 assets could report not found.
                    var assets = await WorkOrderProvider.GetAssets(_model.RequestedAsset.Code, true, "Code", "ascending", 0, 100);
                    var returnedAssets = assets.Item1;
                    var numberReturned = assets.Item2;

                    var matchingAsset = returnedAssets.Where(returnedAsset => { return returnedAsset.Id == _model.RequestedAsset.Id; }).FirstOrDefault();
                    var foundAsset = matchingAsset != null;
                    if (foundAsset)
                    {
                        _model.Asset = _model.RequestedAsset;
                    }
                    else
                    {
                        _model.Asset = null;
                        _model.ShowActivityIndicator = false;
                        await DisplayAlert("", $"No asset found for {_model.RequestedAsset.Code}", "OK");
                    }
                }
                else if (!FieldSheetApp.IsLoggedIn && !FieldSheetApp.IsOfflineLoginDeferred)
                {
                    // User has not logged in yet; keep the Requested Asset so it can be looked up after login.
                    return;
                }
                // Reached after a lookup attempt or when offline but logged in; clearing the
                // request keeps later appearances of the page from searching again.
                _model.RequestedAsset = null;
            }

            // Focus the description only for a new or empty order so returning to an edited page
            // does not pop the keyboard.
            if (string.IsNullOrEmpty(_model.WorkOrder.Description))
            {
                descriptionEditor.Focus();
            }

            _model.ShowActivityIndicator = false;
        }
        #endregion

        #region Picker Events
        private void workOrderTypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = sender as Picker;

            // Sometimes the event fires when the index has not actually changed. Return early when that happens:
            if (_previousWorkOrderTypeIndex == picker.SelectedIndex)
            {
                return;
            }
            _previousWorkOrderTypeIndex = picker.SelectedIndex;

            // We are changing the backing data for the CustomDataStackLayout; need to clear it.  Otherwise, changing backing data will result in crash.
            _model.DoShowCustomData = false;
            customDataStackLayout.Children.Clear();
            _model.HasDirtyCustomData = false;

            _model.ShowActivityIndicator = true;
            _model.FilterActivities();
            _model.ShowActivityIndicator = false;
        }

        private async void servicingDepartmentPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = sender as Picker;

            // Sometimes the event fires when the index has not actually changed. Return early when that happens:
            if (_previousServicingDepartmentIndex == picker.SelectedIndex)
            {
                return;
            }
            // Both confirmations run before _previousServicingDepartmentIndex is updated, so on
            // "No" the picker is reset to the stored index; that reset raises this event again and
            // returns early because the index then matches.
            if (_model.HasDirtyCustomData)
            {
                var confirmResults = await DisplayAlert("", "Changing Servicing Department requires refreshing Custom Data. Continue and lose your Custom Data edits?", "Yes", "No");
                if (!confirmResults)
                {
                    picker.SelectedIndex = _previousServicingDepartmentIndex;
                    return;
                }
            }
            // Changing Servicing Departments may change what Assignees are available; alert user that Assignee is being removed if this could be the case:
            if (_model.IsAssigneeSearchFunctionalityPresent && _model.AssigneeSearchDefinition.AssignedToType != 0)
            {
                var confirmResults = await DisplayAlert("", "Changing Servicing Department will erase your assignee selection. Continue and lose your assignee selection?", "Yes", "No");
                if (!confirmResults)
                {
                    picker.SelectedIndex = _previousServicingDepartmentIndex;
                    return;
                }
            }

            // We are changing the backing data for the CustomDataStackLayout; need to clear it.  Otherwise, changing backing data will result in crash.
            _model.DoShowCustomData = false;
            customDataStackLayout.Children.Clear();
            _model.HasDirtyCustomData = false;
            // Store the new index only after the user has agreed, so a cancelled change can still
            // be undone.
            _previousServicingDepartmentIndex = picker.SelectedIndex;

            _model.ShowActivityIndicator = true;
            _model.FilterActivities();
            _model.AssigneeSearchDefinition.UpdateAssigneeTypes();
            _model.ShowActivityIndicator = false;
        }

        private void requestingDepartmentPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = sender as Picker;

            // Sometimes the event fires when the index has not actually changed. Return early when that happens:
            if (_previousRequestingDepartmentIndex == picker.SelectedIndex)
            {
                return;
            }
            _previousRequestingDepartmentIndex = picker.SelectedIndex;

            _model.ShowActivityIndicator = true;
            _model.FilterActivities();
            _model.ShowActivityIndicator = false;
        }

        private async void activityPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = sender as Picker;

            // Sometimes the event fires when the index has not actually changed. Return early when that happens:
            if (_previousActivityIndex == picker.SelectedIndex)
            {
                return;
            }
            // As in the department handler, the index is stored only after the confirmation, so
            // answering "No" resets the picker to the previous activity.
            if (_model.HasDirtyCustomData)
            {
                var confirmResults = await DisplayAlert("", "Changing the Activity requires refreshing Custom Data. Continue and lose your Custom Data edits?", "Yes", "No");
                if (!confirmResults)
                {
                    picker.SelectedIndex = _previousActivityIndex;
                    return;
                }
            }
            _previousActivityIndex = picker.SelectedIndex;

            // -1 is passed when nothing is selected. Activity
            // Ids are strings and int.Parse throws if one is not numeric.
            var selectedServicingDepartmentId = -1;
            var selectedServicingDepartment = _model.ServicingDepartmentIndexToDepartment();
            if (selectedServicingDepartment != null)
            {
                selectedServicingDepartmentId = selectedServicingDepartment.Id;
            }
            var selectedActivityId = -1;
            var selectedActivity = _model.FilteredActivityIndexToActivity();
            if (selectedActivity != null)
            {
                selectedActivityId = int.Parse(selectedActivity.Id);
            }

            // Changing Activities may change whether the Assignee is valid IF not using custom UB Assignee Types; ensure the chosen Assignee is valid for the new Activity:
            if (_model.IsAssigneeSearchFunctionalityPresent && !AssigneeSearchUtilities.CustomAssigneesAreAvailable())
            {
                // Update the ShowUBAssignees property based on the newly selected activity.
                if (selectedActivity != null)
                {
                    _model.AssigneeSearchDefinition.ShowUBAssignees = selectedActivity.IsUtilityBilling;
                }
                else
                {
                    _model.AssigneeSearchDefinition.ShowUBAssignees = false;
                }

                // If a Utility Billing Assignee is selected but UB Assignees are no longer shown, update the Assignee Types.
                if (_model.AssigneeSearchDefinition.AssignedToType == _model.AssigneeSearchDefinition.AssigneeTypes.IndexOf("Utility Billing Assignee") && !_model.AssigneeSearchDefinition.ShowUBAssignees)
                {
                    _model.AssigneeSearchDefinition.UpdateAssigneeTypes();
                }
            }

            CustomDataUtilities.PopulateCustomData(customDataStackLayout,
               _model.WorkOrder, selectedServicingDepartmentId, selectedActivityId,
               _model, CustomDataFormFieldIsDirtyHandler, true);
        }
        #endregion

        #region Asset
        /// <summary>
        /// User is requesting to assign an asset to the work order. Opens the asset search page when online.
        /// </summary>
        async void assignAsset_Tapped(object sender, EventArgs e)
        {
            var loggedInAndOnline = await LoggedInAndOnline(60);
            if (loggedInAndOnline)
            {
                // The search starts from the current asset's code, or an empty string when none is
                // attached.
                await Navigation.PushAsync(new AssetSearchPage(_model.Asset != null ? _model.Asset.Code : "", (newAsset) => { return AssetAssignedCallback(newAsset); }));
            }
            else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
            {
                await DisplayAlert("", "Unable to assign asset while offline. Try again when online", "OK");
            }
        }

        /// <summary>
        /// Callback for when an asset has been assigned from Asset Search Page.
        /// </summary>
        /// <param name="newAsset"></param>
        /// <returns></returns>
        public async Task<object> AssetAssignedCallback(FieldSheet.Droid.GalrotiaMobileWorkOrderService.Asset newAsset)
        {
            // The returned value is a TaskCompletionSource that is never completed; the caller
            // only gets a non-null object back, and the assignment is already done.
            var returnTask = new TaskCompletionSource<object>();

            // A null asset, as from a cancelled search, leaves the current asset in place.
            if (newAsset != null)
            {
                _model.Asset = newAsset;
            }

            return returnTask;
        }
        #endregion

        #region Scanner
        /// <summary>
        /// Checks whether user has granted permission for the app to access the camera and 
        /// the device photo gallery. Requests permission if need be.
        /// </summary>
        /// <returns>True if the app has been granted permission to access the camera and 
        /// device photo gallery, and false otherwise.</returns>
        private async System.Threading.Tasks.Task<bool> CanAccessCameraAndPhotoGallery()
        {
            var crossMediaInitializeResults = await CrossMedia.Current.Initialize();
            if (!crossMediaInitializeResults)
            {
                WriteDiagnosticMessage($"CanAccessCameraAndPhotoGallery(): Call to CrossMedia.Current.Initialize() failed");
                return false;
            }
            var isSupported = CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported && CrossMedia.Current.IsPickPhotoSupported;
            if (!isSupported) return false;

            // Check if the permission is already granted; if it is not, then request the permission.
            var cameraPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var photosPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
            // Ask only when one of the two is missing; both are requested together, and the
            // results replace the earlier statuses.
            if (cameraPermissionStatus != PermissionStatus.Granted || photosPermissionStatus != PermissionStatus.Granted)
            {
                var permissionStatusResults = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Photos);
                cameraPermissionStatus = permissionStatusResults[Permission.Camera];
                photosPermissionStatus = permissionStatusResults[Permission.Photos];
            }

            // Check whether the permission has been granted after the requst.
            if (cameraPermissionStatus != PermissionStatus.Granted || photosPermissionStatus != PermissionStatus.Granted)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// User is requesting to show the QR code scanner by tapping the QR code button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        async void QR_Tapped(object sender, System.EventArgs args)
        {
            // Prevent accidental acceleration of navigation.
            if (_disableNavigationControls)
            {
                return;
            }
            _disableNavigationControls = true;

            var canAccessCameraAndPhotoGallery = await CanAccessCameraAndPhotoGallery();
            if (!canAccessCameraAndPhotoGallery)
            {
                // Do not show the photo editing page if the app has not been granted camera permissions.
                _disableNavigationControls = false;
                return;
            }

            await LaunchZXingScanner();
        }

        /// <summary>
        /// User has scanned a QR code.
        /// </summary>
        /// <param name="result"></param>
        private void QRScanPage_OnScan(Result result)
        {
            // Stop scanning and unsubscribe first so continuous scanning cannot deliver a second
            // result and navigate twice.
            QRScanPage.IsScanning = false;
            QRScanPage.OnScanResult -= QRScanPage_OnScan;
            _disableNavigationControls = false;
            // Scan results can arrive off the UI thread; the pop and the navigation that follows
            // must run on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PopModalAsync();
                // TryCreate leaves the Uri null for null or non-URI text, which the check below skips.
                Uri idStringUri;
                Uri.TryCreate(result?.Text, UriKind.Absolute, out idStringUri); // NOTE: Null if not a valid URI.
                if (idStringUri != null)
                {
                    var assetIdString = FieldSheetApp.ResolveAssetIdFromQRCode(idStringUri);

                    if (assetIdString != null)
                    {
                        // Set Requested Asset in model. If there is a situation where we do not have network access and have not logged in, the Add page
                        // will want to search for the asset itself after login. In that specific case, we need to know what asset we need to get. In the
                        // common case where we are already logged in again, we already have the asset search data cached.
                        _model.RequestedAsset = null;
                        // Matches by Code against the cached search list; the first match wins if
                        // codes repeat.
                        var cachedAsset = AssetSearchUtilities.Assets.Where(asset => { return asset.Code == assetIdString; }).FirstOrDefault();
                        if (cachedAsset != null)
                        {
                            _model.RequestedAsset = cachedAsset;
                        }
                        else
                        {
                            // Not seen in a search yet: the link names the asset as the createWorkOrder
                            // deep link does, and the page looks it up on the server when it appears.
                            var queryString = System.Web.HttpUtility.ParseQueryString(idStringUri.Query);
                            Int32.TryParse(queryString["assetId"], out int assetId);
                            _model.RequestedAsset = new Asset() { Id = assetId, Code = assetIdString, Description = queryString["assetDescription"] };
                        }

                        // Launch the work order adding process to immediately add a work order associated to this asset.
                        FieldSheetApp.HandleQRScanForAddingWorkOrder(this.Navigation);
                    }
                }
            });
        }

        /// <summary>
        /// Show the ZXing QR scanner.
        /// </summary>
        /// <returns></returns>
        private async System.Threading.Tasks.Task<object> LaunchZXingScanner()
        {
            var container = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            var topLevelGrid = new Grid
            {
                VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.End, Expands = true },
                HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true },
                BackgroundColor = Color.White
            };
            // Label takes 70% of the width and the Cancel button 30%, in a single row sized to its
            // content.
            topLevelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
            topLevelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
            topLevelGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var patienceLabel = new Label()
            {
                Margin = new Thickness(5, 10, 5, 10),
                Text = "Point camera at the barcode. Scanning will happen automatically.",
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)Application.Current.Resources["IxroliaListText"],
                VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Center, Expands = true },
                HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Start, Expands = false }
            };
            topLevelGrid.Children.Add(patienceLabel, 0, 0);

            var cancelButton = new CustomButton
            {
                Text = "Cancel",
                Style = (Style)Application.Current.Resources["IxroliaLowEmphasisButton"],
                VerticalOptions = new LayoutOptions { Alignment = LayoutAlignment.Center, Expands = true },
                HorizontalOptions = new LayoutOptions { Alignment = LayoutAlignment.Fill, Expands = true }
            };
            cancelButton.Clicked += async (a, b) =>
            {
                // Cancel does not remove the OnScanResult handler; a new scanner page and
                // subscription are created on the next launch.
                QRScanPage.IsScanning = false;
                _disableNavigationControls = false;
                await Navigation.PopModalAsync();
            };
            topLevelGrid.Children.Add(cancelButton, 1, 0);

            container.Children.Add(topLevelGrid);

            // Waits 300 ms before the first frame, then analyzes a frame every 150 ms, with 1000
            // ms between continuous scans.
            var scannerOptions = new MobileBarcodeScanningOptions
            {
                DelayBetweenAnalyzingFrames = 150,
                InitialDelayBeforeAnalyzingFrames = 300,
                DelayBetweenContinuousScans = 1000,
                UseNativeScanning = false,
                PossibleFormats = new System.Collections.Generic.List<BarcodeFormat>()
            };
            QRScanPage = new ZXingScannerPage(scannerOptions, container);

            // Keeps the overlay out of the notch and status areas on iOS; on other platforms this
            // has no effect.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(QRScanPage.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            QRScanPage.OnScanResult += QRScanPage_OnScan;

            // Hide the keyboard. Note that due to a quirk, still need to sleep for it so hide, despite calling KeyboardUtility.
            KeyboardUtility.HideKeyboard();
            // The 200 ms delay lets the keyboard finish hiding before the modal scanner covers the
            // page.
            await System.Threading.Tasks.Task.Delay(200);

            await Navigation.PushModalAsync(QRScanPage);

            // Cleared once the scanner is shown, so the page's controls respond again after the
            // modal closes.
            _disableNavigationControls = false;

            // Returns an uncompleted TaskCompletionSource as an object; callers only await the
            // method itself.
            return new TaskCompletionSource<object>();
        }
        #endregion

        #region Citizen Contact
        /// <summary>
        /// User is requesting that the section to enter the citizen contact info is to be expanded so as to allow the user to enter in the 
        /// citizen data. Adjust the page accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void expandCitizenContactDetails_Tapped(object sender, EventArgs e)
        {
            _model.IsAddingCitizenContact = true;

            // Scrolling to the end marker after setting the flag brings the newly shown fields
            // into view.
            await scrollView.ScrollToAsync(endOfCitizenContactBlock, ScrollToPosition.MakeVisible, animated: true);
        }
        /// <summary>
        /// User is requesting that the section to enter the citizen contact details is to be collapsed so as to not show as much of the page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void collapseCitizenContactDetails_Tapped(object sender, EventArgs e)
        {
            _model.IsAddingCitizenContact = false;
        }
        #endregion

        #region Asset
        /// <summary>
        /// Remove the Asset from the page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removeAsset_Tapped(object sender, EventArgs e)
        {
            _model.Asset = null;
        }
        #endregion
    }
}
