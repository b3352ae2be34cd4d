/*
 * Runs a page that shows and edits the read meter and the other meter for one service of a work
 * order. The constructor builds a UBMeterDetailsViewModel and binds the page content to it, and
 * every tap handler works through that model. To assign a meter, the page opens UBMeterSearchPage,
 * whose callback copies the chosen meter into the read or other slot. Removing a meter puts a
 * blank meter in the slot, and both paths end with RefreshNewUBMeter for that slot. The QR path
 * checks camera support and permissions, then pushes a ZXing scanner modally, with two fields
 * carrying state from the tap to the scan handler. Reading entries are checked against the meter's
 * dial count when they lose focus.
 */
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.ViewModels;
using Ixrolia.Xamarin.CustomControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Plugin.Permissions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Task = System.Threading.Tasks.Task;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UBMeterDetailsPage : BasePage
    {
        UBMeterDetailsViewModel _model;
        /// <summary>
        /// Re-entry guard for the QR path. Set while permissions are checked and the scanner is
        /// pushed, so a second tap is ignored. Cleared on failure, after the push, on cancel and on
        /// a scan result.
        /// </summary>
        bool _disableNavigationControls;
        /// <summary>
        /// The row that started the scan, kept so the scan handler can reset its background after
        /// the result arrives.
        /// </summary>
        StackLayout _stackLayoutCallingQRScanner;
        /// <summary>
        /// Each launch creates a new scanner page and subscribes to its OnScanResult, so this
        /// always points at the latest scanner.
        /// </summary>
        ZXingScannerPage QRScanPage;

        public UBMeterDetailsPage(bool isCompletionMode, WorkOrder workOrder, int serviceInfoIndex) : base(false, false, true)
        {
            InitializeComponent();
            _model = new UBMeterDetailsViewModel(isCompletionMode, workOrder, serviceInfoIndex);
            // The binding is set on Content, so every bound control inside the page resolves
            // against the same view model.
            Content.BindingContext = _model;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // SelectedTab is only Null before the first appearance, so the read tab is selected
            // once. When the page reappears after a pushed page, the user's current tab is kept.
            if (_model.SelectedTab == UBMeterDetailsViewModel.TabEnum.Null)
            {
                await ReadMeterTabActivated();
            }

            // The activity indicator is hidden on every appearance, whichever tab was chosen.
            _model.ShowActivityIndicator = false;
        }

        void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic(string.Format("{0}: {1}", nameof(UBMeterDetailsPage), message));
        }

        private async void assignOrEditMeter_Tapped(object sender, EventArgs e)
        {
            StackLayout tappedStackLayout = sender as StackLayout;
            // The first gesture recognizer's StyleId tells which slot was tapped. An unmatched
            // StyleId falls through with the defaults: the Read slot and an empty serial.
            TapGestureRecognizer tapGestureRecognizer = (TapGestureRecognizer)tappedStackLayout.GestureRecognizers[0];
            string serialNumber = "";
            UBWorkOrderServiceMeter.ReadOrOtherEnum readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Read;
            switch (tapGestureRecognizer.StyleId)
            {
                case "readMeterAssignMeterGestureRecognizer":
                case "readMeterEditMeterGestureRecognizer":
                    readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Read;
                    // The existing serial is passed to the search page as its starting value. When
                    // the slot has no meter, an empty string is passed instead.
                    if (!string.IsNullOrWhiteSpace(_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber))
                    {
                        serialNumber = _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber;
                    }
                    break;
                case "otherMeterAssignMeterGestureRecognizer":
                case "otherMeterEditMeterGestureRecognizer":
                    readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Other;
                    if (!string.IsNullOrWhiteSpace(_model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber))
                    {
                        serialNumber = _model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber;
                    }
                    break;
            }

            // The lambda hands the search page's result back to MeterAssignedCallback, tagged with
            // the slot the search was opened for.
            await Navigation.PushAsync(new UBMeterSearchPage(serialNumber, readOrOther, async (readOrOtherParm, newMeter) =>
             {
                 return await MeterAssignedCallback(readOrOtherParm, newMeter);
             }));
        }

        /// <summary>
        /// Called by the search page with the slot and the chosen meter. Clone is called on the
        /// slot's existing meter object with the chosen meter, so the object itself is kept, and
        /// then the model is refreshed for that slot. A null meter leaves the model untouched.
        /// </summary>
        public async Task<object> MeterAssignedCallback(UBWorkOrderServiceMeter.ReadOrOtherEnum readOrOther, UBAvailableMeter newMeter)
        {
            TaskCompletionSource<object> returnReadingTask = new TaskCompletionSource<object>();

            if (newMeter != null)
            {
                switch (readOrOther)
                {
                    case UBWorkOrderServiceMeter.ReadOrOtherEnum.Read:
                        _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.Clone(newMeter);
                        break;
                    case UBWorkOrderServiceMeter.ReadOrOtherEnum.Other:
                        _model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter.Clone(newMeter);
                        break;
                }
                _model.RefreshNewUBMeter(readOrOther);
            }

            return returnReadingTask;
        }

        private async void removeMeter_Tapped(object sender, EventArgs e)
        {
            StackLayout tappedStackLayout = sender as StackLayout;
            TapGestureRecognizer tapGestureRecognizer = (TapGestureRecognizer)tappedStackLayout.GestureRecognizers[0];
            UBWorkOrderServiceMeter.ReadOrOtherEnum readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Read;
            // Selects the slot from the StyleId. An unmatched StyleId clears nothing but still
            // refreshes the Read slot.
            switch (tapGestureRecognizer.StyleId)
            {
                case "readMeterRemoveMeterGestureRecognizer":
                    // The slot gets a blank meter instead of null, because other handlers
                    // dereference UBWorkOrderMeter.SerialNumber and NumberOfDials without checking
                    // for null.
                    _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter = new UBWorkOrderMeter();
                    readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Read;
                    break;
                case "otherMeterRemoveMeterGestureRecognizer":
                    _model.UBWorkOrderServiceInfo.OtherWorkOrderServiceMeter.UBWorkOrderMeter = new UBWorkOrderMeter();
                    readOrOther = UBWorkOrderServiceMeter.ReadOrOtherEnum.Other;
                    break;
            }

            _model.RefreshNewUBMeter(readOrOther);
        }

        /// <summary>
        /// Checks run in order: plugin initialization, then device capabilities, then permissions.
        /// An unsupported device returns false without ever prompting the user.
        /// </summary>
        async Task<bool> CanAccessCameraAndPhotoGallery()
        {
            bool pluginMediaInitializeResult = await CrossMedia.Current.Initialize();
            if (!pluginMediaInitializeResult)
            {
                WriteDiagnosticMessage($"CanAccessCameraAndPhotoGallery(): Call to CrossMedia.Current.Initialize() failed");
                return false;
            }

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported || !CrossMedia.Current.IsPickPhotoSupported)
            {
                return false;
            }

            var cameraPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var photosPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
            // Both permissions are requested together when either one is missing. The statuses are
            // then re-read from the request result, so a denial of either one makes the method
            // return false.
            if (cameraPermissionStatus != PermissionStatus.Granted
                || photosPermissionStatus != PermissionStatus.Granted)
            {
                var permissionStatuses = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Photos);
                cameraPermissionStatus = permissionStatuses[Permission.Camera];
                photosPermissionStatus = permissionStatuses[Permission.Photos];
            }

            if (cameraPermissionStatus != PermissionStatus.Granted
                || photosPermissionStatus != PermissionStatus.Granted)
            {
                return false;
            }

            return true;
        }

        private async void QR_Tapped(object sender, EventArgs args)
        {
            // Drops taps that arrive while an earlier tap is still checking permissions or
            // launching the scanner.
            if (_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;

            bool result = await CanAccessCameraAndPhotoGallery();
            if (!result)
            {
                // The guard is released on failure so the user can try again, for example after
                // granting permissions in settings.
                _disableNavigationControls = false;
                return;
            }

            // Stored before the launch so QRScanPage_OnScan can reset this row's background once a
            // result arrives.
            _stackLayoutCallingQRScanner = (StackLayout)sender;
            await LaunchZXingScanner();
        }

        private void QRScanPage_OnScan(ZXing.Result result)
        {
            // Scanning stops and the handler is removed before anything else, so later frames
            // cannot deliver a second result for the same scan.
            QRScanPage.IsScanning = false;
            QRScanPage.OnScanResult -= QRScanPage_OnScan;
            _disableNavigationControls = false;
            // The result handling and the colour change touch the UI, so they are marshalled to
            // the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Pops the scanner, then puts the scanned meter into the slot that asked for it.
                HandleBarcodeScanResult(result);
                _stackLayoutCallingQRScanner.BackgroundColor = Color.Transparent;
            });
        }

        async Task<object> LaunchZXingScanner()
        {
            var container = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The overlay is a bottom-aligned white grid with a 70/30 star split: the instruction
            // label on the left and Cancel on the right.
            var tableLayout = new Grid()
            {
                VerticalOptions = new LayoutOptions() { Alignment = LayoutAlignment.End, Expands = true },
                HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Fill, Expands = true },
                BackgroundColor = Color.White
            };
            tableLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.7, GridUnitType.Star) });
            tableLayout.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.3, GridUnitType.Star) });
            tableLayout.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            var label = new Label()
            {
                Margin = new Thickness(5, 10, 5, 10),
                Text = "Point camera at the barcode. Scanning will happen automatically.",
                LineBreakMode = LineBreakMode.WordWrap,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaListText"],
                VerticalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Center, Expands = true },
                HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Start, Expands = false }
            };
            tableLayout.Children.Add(label, 0, 0);

            var cancelButton = new CustomButton()
            {
                Text = "Cancel",
                Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaLowEmphasisButton"],
                VerticalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Center, Expands = true },
                HorizontalOptions = new LayoutOptions() { Alignment = LayoutAlignment.Fill, Expands = true }
            };
            // Cancel stops scanning, releases the re-entry guard and pops the modal scanner
            // without producing a result.
            cancelButton.Clicked += async (clickSender, clickArgs) =>
            {
                QRScanPage.IsScanning = false;
                _disableNavigationControls = false;
                await Navigation.PopModalAsync();
            };
            tableLayout.Children.Add(cancelButton, 1, 0);

            container.Children.Add(tableLayout);
            // Frames are analysed every 150 ms after an initial 300 ms wait, with 1000 ms between
            // continuous scans. UseNativeScanning false selects ZXing's own decoder instead of the
            // platform scanner.
            var options = new MobileBarcodeScanningOptions
            {
                DelayBetweenAnalyzingFrames = 150,
                InitialDelayBeforeAnalyzingFrames = 300,
                DelayBetweenContinuousScans = 1000,
                UseNativeScanning = false,
                PossibleFormats = new List<ZXing.BarcodeFormat>()
            };

            QRScanPage = new ZXingScannerPage(options, container);
            // On iOS the scanner page is kept inside the safe area, so the bottom overlay is not
            // covered by device insets.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(QRScanPage.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            QRScanPage.OnScanResult += QRScanPage_OnScan;
            // The keyboard is hidden so it cannot cover the scanner overlay if a reading entry
            // still has focus.
            KeyboardUtility.HideKeyboard();
            // Some devices need more time to initialize the camera.
            //  Sometimes it works at 100ms and sometimes it doesn't.  It always works at 200ms.
            await Task.Delay(200);

            await Navigation.PushModalAsync(QRScanPage);
            // The guard is released once the modal is on screen; the scanner page itself now
            // blocks other taps on this page.
            _disableNavigationControls = false;
            return new TaskCompletionSource<object>();
        }

        private async void readMeterTab_Tapped(object sender, EventArgs e)
        {
            await switchToReadMeterTab();
        }

        async Task<object> switchToReadMeterTab()
        {
            // Tapping the tab that is already selected does nothing. The check sits here and not
            // in ReadMeterTabActivated because OnAppearing calls that method directly.
            if (_model.SelectedTab == UBMeterDetailsViewModel.TabEnum.ReadMeter)
            {
                return new object();
            }

            await ReadMeterTabActivated();

            return new object();
        }

        async Task<bool> ReadMeterTabActivated()
        {
            // The model's tab state and the two tab visuals are set together.
            // OtherMeterTabActivated mirrors this method, so a change to one must be made in the
            // other.
            _model.SelectedTab = UBMeterDetailsViewModel.TabEnum.ReadMeter;
            readMeterTabSelectedIndicatorBoxView.IsVisible = true;
            otherMeterTabSelectedIndicatorBoxView.IsVisible = false;
            readMeterTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabSelectedText"];
            otherMeterTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabUnSelectedText"];

            return true;
        }

        private async void otherMeterTab_Tapped(object sender, EventArgs e)
        {
            await switchToOtherMeterTab();
        }

        async Task<object> switchToOtherMeterTab()
        {
            // Same early return as switchToReadMeterTab, for the other-meter tab.
            if (_model.SelectedTab == UBMeterDetailsViewModel.TabEnum.OtherMeter)
            {
                return new object();
            }

            await OtherMeterTabActivated();

            return new object();
        }

        async Task<bool> OtherMeterTabActivated()
        {
            _model.SelectedTab = UBMeterDetailsViewModel.TabEnum.OtherMeter;
            readMeterTabSelectedIndicatorBoxView.IsVisible = false;
            otherMeterTabSelectedIndicatorBoxView.IsVisible = true;
            readMeterTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabUnSelectedText"];
            otherMeterTabLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["IxroliaBottomTabSelectedText"];

            return true;
        }

        private void readMeterDatePicker_Tapped(object sender, EventArgs e)
        {
            // The view model decides which of two pickers holds the existing meter's read date,
            // and that picker gets focus. Example: IsExistingMeterConsideredOldMeter true focuses
            // oldReadMeterDatePicker.
            if(_model.IsExistingMeterConsideredOldMeter)
            {
                oldReadMeterDatePicker.Focus();
            }
            else
            {
                existingReadMeterDatePicker.Focus();
            }   
        }
        private void otherMeterDatePicker_Tapped(object sender, EventArgs e)
        {
            // Same choice as readMeterDatePicker_Tapped, applied to the other-meter pickers.
            if (_model.IsExistingMeterConsideredOldMeter)
            {
                oldOtherMeterDatePicker.Focus();
            }
            else
            {
                existingOtherMeterDatePicker.Focus();
            } 
        }

        private void newReadMeterDatePicker_Tapped(object sender, EventArgs args)
        {
            newReadMeterDatePicker.Focus();
        }

        private async void readingEntry_Unfocused(CustomEntry entry, EventArgs e)
        {
            int positions = 0;
            // The dial limit depends on the work order type. TON, TOFF, READ and FINL use the
            // service's installed meter. CON and REPL use the meter assigned on the work order,
            // and only when it has a serial. Any other code keeps 0, so every non-empty reading
            // except an emptied field fails the length check.
            switch (_model.WorkOrder.UBWorkOrderTypeCode)
            {
                case "TON":
                case "TOFF":
                case "READ":
                case "FINL":
                    positions = _model.UBWorkOrderServiceInfo.ReadServiceMeter.UBMeter.NumberOfDials;
                    break;
                case "CON":
                case "REPL":
                    if (!string.IsNullOrWhiteSpace(_model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.SerialNumber))
                    {
                        positions = _model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter.UBWorkOrderMeter.NumberOfDials;
                    }
                    break;
            }

            bool valid = await ValidateMeterReadingEntry(entry, positions);
            if (!valid)
            {
                // On failure, focus goes back to the entry so the user must correct the value
                // before moving on.
                entry.Focus();
            }
            else
            {
                // Only a valid reading refreshes whether the override picker is shown.
                _model.RefreshShowReadMeterReadingValidationOverridePicker();
            }
        }

        private async void oldMeterReadingEntry_Unfocused(CustomEntry entry, EventArgs e)
        {
            // Unlike readingEntry_Unfocused, the installed meter's dial count is used here for
            // every work order type.
            int positions = _model.UBWorkOrderServiceInfo.ReadServiceMeter.UBMeter.NumberOfDials;
            bool valid = await ValidateMeterReadingEntry(entry, positions);
            if (!valid)
            {
                entry.Focus();
            }
            else
            {
                _model.RefreshShowReadMeterReadingValidationOverridePicker();
            }
        }

        public async Task<bool> ValidateMeterReadingEntry(CustomEntry entry, int positions)
        {
            // An emptied entry is rewritten to "0" and accepted, so the checks below never see an
            // empty string.
            if (entry.Text == "")
            {
                entry.Text = "0";
                return true;
            }

            // The decimal point is checked before parsing, so an input such as "12.5" gets this
            // message instead of the generic numeric one.
            if (entry.Text.Contains("."))
            {
                await DisplayAlert("", "Value may not contain a decimal point.", "OK");
                return false;
            }

            int meterReading;
            var readingParsed = int.TryParse(entry.Text, out meterReading);
            if (!readingParsed)
            {
                await DisplayAlert("", "Value must be numeric.", "OK");
                return false;
            }

            if (meterReading < 0)
            {
                await DisplayAlert("", "Value must be greater than or equal to zero.", "OK");
                return false;
            }
            
            // The length check counts raw characters, including leading zeros. Example: with
            // positions 4, "0123" passes but "12345" fails with the max-dials message.
            if (entry.Text.Length > positions)
            {
                await DisplayAlert("", string.Format("Reading exceeds max dials for this meter: {0}.", positions), "OK");
                return false;
            }
            if (meterReading > Int32.MaxValue)
            {
                await DisplayAlert("", "Reading exceeds max system precision", "OK");
                return false;
            }
         
            return true;
        }
    }
}
