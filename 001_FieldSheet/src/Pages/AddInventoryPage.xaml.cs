/*
 * Lets a user add a new inventory entry to a work-order task or edit an existing one, picking a
 * location and then an item by a search list or a barcode scan. On first appearance the page
 * checks the login and online state, loads locations, preselects one (the edited entry's location
 * or a saved preferred one), loads that location's items and fetches the posting configuration. In
 * edit mode it then locks most controls, or disables editing entirely when the entry's item is no
 * longer at the location. All handlers share one view model, which is also the content's binding
 * context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using Plugin.Media;
using ZXing.Mobile;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Ixrolia.Xamarin.Utilities;
using Ixrolia.Xamarin.CustomControls;
using FieldSheet.Services;
using FieldSheet.ViewModels;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddInventoryPage : FieldSheet.Pages.BasePage
    {
        /// <summary>
        /// Set before the first await in OnAppearing so that later appearances, such as returning
        /// from the scanner modal, skip the loading sequence for this page instance.
        /// </summary>
        private bool _isPageLoaded = false;
        /// <summary>
        /// Shared state for every handler here; constructed in the constructor and bound to the
        /// page content.
        /// </summary>
        private AddInventoryViewModel _model;
        /// <summary>
        /// Awaited with false just before the page pops itself because the user is logged in but
        /// offline.
        /// </summary>
        Func<bool, Task<object>> _callback;
        /// <summary>
        /// Reentrancy guard for the scan tap: set when a scan starts and cleared on a permission
        /// failure, after the scanner page is pushed, on a scan result and on cancel.
        /// </summary>
        private bool _disableNavigationControls = false;
        /// <summary>
        /// A new scanner page is created on each launch; the field lets the scan and cancel
        /// handlers stop scanning and detach the result handler.
        /// </summary>
        private ZXing.Net.Mobile.Forms.ZXingScannerPage QRScanPage;
        // _previousLocationNamesIndex notes the "previous" selected index into AddInventoryViewModel.m_locationNames.
        // This lets us detect when the user really picked a location, as opposed to wishy-washy events fired by Xamarin's Picker
        // control, like Focused events that happen when the Picker becomes focused without the user selecting a new Location.
        private int _previousLocationNamesIndex = -1;

        /// <summary>
        /// A non-null entry selects edit mode and copies its date, quantity, task and comment; in
        /// that case the task argument is not used. With a null entry the page is in add mode for
        /// the given task.
        /// </summary>
        public AddInventoryPage(InventoryEntry inventoryEntry, FieldSheet.Models.WorkOrderDeep.Task task, Func<bool, Task<object>> callback)
            : base(false, false, true)
        {
            InitializeComponent();
            if (inventoryEntry != null)
            {
                _model = new AddInventoryViewModel
                {
                    AssignmentDate = inventoryEntry.Date,
                    Quantity = inventoryEntry.Quantity,
                    Task = inventoryEntry.Task,
                    Comment = inventoryEntry.Comment,
                    InventoryEntryToEdit = inventoryEntry,
                    EditMode = AddInventoryViewModel.EditModeEnum.Edit
                };
            }
            else
            {
                _model = new AddInventoryViewModel
                {
                    Task = task,
                    EditMode = AddInventoryViewModel.EditModeEnum.Add
                };
            }

            // The binding context goes on Content rather than on the page itself.
            this.Content.BindingContext = _model;
            _callback = callback;
        }

        private void WriteDiagnosticMessage(string message)
        {
            // Prefixes each message with the page name, e.g. "AddInventoryPage: OnAppearing():
            // enter. ...".
            FieldSheetApp.WriteDiagnostic(string.Format("{0}: {1}", "AddInventoryPage", message));
        }

        protected override async void OnAppearing()
        {
            WriteDiagnosticMessage(String.Format("OnAppearing(): enter. _isPageLoaded = {0}", _isPageLoaded));
            base.OnAppearing();

            if (_isPageLoaded)
            {
                return;
            }
            _isPageLoaded = true;
            // Every later step needs the service, so nothing loads until this check passes.
            bool loggedIn = await LoggedInAndOnline(60.0);
            if (!loggedIn)
            {
                WriteDiagnosticMessage(String.Format("OnAppearing(): after LoggedInAndOnline() call, which returned false"));
                // Logged in but offline: tell the user, report false through the callback and
                // leave. With no login at all, the page stays shown with nothing loaded.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    WriteDiagnosticMessage(String.Format("OnAppearing(): logged in but offline"));
                    await DisplayAlert("", "Adding or Updating inventory only supported when online and logged in", "OK");
                    await _callback(false);
                    await this.Navigation.PopAsync();
                    return;
                }
                else
                {
                    WriteDiagnosticMessage(String.Format("OnAppearing(): not logged in in any way"));
                    return;
                }
            }
            WriteDiagnosticMessage(String.Format("OnAppearing(): after LoggedInAndOnline() call, which returned true"));

            // Locations is null only before the first successful load, so this block fetches and
            // preselects once.
            if (_model.Locations == null)
            {
                WriteDiagnosticMessage(String.Format("OnAppearing(): Locations not set yet"));
                _model.ShowActivityIndicator = true;
                quantityEntry.Keyboard = Keyboard.Numeric;

                try
                {
                    _model.Locations = await WorkOrderProvider.GetLocations();
                    // Did user launch this page for editing an existing inventory entry?
                    if (_model.EditMode == AddInventoryViewModel.EditModeEnum.Edit)
                    {
                        // Linear search on location Code; if no code matches, LocationNamesIndex
                        // is left unchanged.
                        for (int i = 0; i < _model.Locations.Count; i++)
                        {
                            if (_model.Locations[i].Code == _model.InventoryEntryToEdit.LocationCode)
                            {
                                _model.LocationNamesIndex = i;
                                break;
                            }
                        }
                    }
                    // Did user not launch this page for editing, but has a persisted Preferred Location?
                    else if (!string.IsNullOrWhiteSpace(_model.PreferredLocationCode))
                    {
                        // In add mode, a saved preferred location code is mapped to its index in
                        // the location list.
                        _model.LocationNamesIndex = _model.LocationCodeToLocationNamesIndex(_model.PreferredLocationCode);
                    }
                    // Items are loaded directly here for the preselected location, rather than
                    // waiting for a picker selection event.
                    if (_model.LocationNamesIndex != -1)
                    {
                        await LocationChanged();
                    }
                    // Did user launch this page for editing an existing inventory entry?
                    if (_model.EditMode == AddInventoryViewModel.EditModeEnum.Edit)
                    {
                        // Did user edit the entry of an inventory item that is no longer present at this location??
                        for (int i = 0; i < _model.InventoryItemsForLocation.Count; i++)
                        {
                            // The matched item is found by Code among the items now loaded for the
                            // location.
                            if (_model.InventoryItemsForLocation[i].Code == _model.InventoryEntryToEdit.InventoryCode)
                            {
                                _model.InventoryItem = _model.InventoryItemsForLocation[i];
                                break;
                            }
                        }
                        // A blank Code means the loop above found no match, so the edited entry's
                        // item is no longer stocked at this location.
                        if (string.IsNullOrWhiteSpace(_model.InventoryItem.Code))
                        {
                            // Inventory item is no longer present at Location - disable editing on it.
                            _model.InventoryItem = new InventoryItem
                            {
                                Code = _model.InventoryEntryToEdit.InventoryCode,
                                Description = _model.InventoryEntryToEdit.Description,
                            };
                            // Everything is disabled, then the submit button is hidden and cancel
                            // is re-enabled, so the user can only back out.
                            inventoryItemPseudoPickerLabel.IsEnabled = false;
                            UIUtilities.DisableAllControls(this.Content);
                            await DisplayAlert("", string.Format("Inventory item {0} is no longer present at this location. Editing is disabled", _model.InventoryEntryToEdit.InventoryCode), "OK");
                            submitButton.IsVisible = false;
                            cancelButton.IsEnabled = true;
                        }
                        else
                        {
                            // User wants to edit an existing inventory item to be had on an existing Inventory Entry.
                            //   Make bar-code-scan-related and select-an-item-related controls unavailable.
                            locationPicker.IsEnabled = false;
                            // Removing the gesture recognizers makes the barcode area stop
                            // reacting to taps in edit mode.
                            barcodeScanStackLayout.GestureRecognizers.Clear();
                            inventoryItemPseudoPickerLabel.IsEnabled = false;
                            quantityEntry.IsEnabled = false;
                         }
                    }
                    // Fetched last, after the location and item are set; ValidateQuantityEntry
                    // reads this configuration when checking quantities.
                    _model.InventoryPostingConfiguration = await WorkOrderProvider.GetInventoryPostMethod(_model.Task.WorkOrder.ServicingDepartmentCode);
                }
                catch (Exception ex)
                {
                    // Any failure in the load sequence is logged, shown to the user with the
                    // formatted exception tree appended when one is produced, and the app returns
                    // to its root page.
                    WriteDiagnosticMessage(String.Format("OnAppearing(): Exception: {0}", ex.ToString()));
                    string exceptionExtraInfo = Formatters.FormatExceptionTree(ex);
                    string errorMessage = "Error retrieving data";
                    if (!string.IsNullOrWhiteSpace(exceptionExtraInfo))
                    {
                        errorMessage = String.Format("{0}\n{1}", errorMessage, exceptionExtraInfo);
                    }

                    await DisplayAlert("", errorMessage, "OK");
                    await this.Navigation.PopToRootAsync();
                }
                finally
                {
                    // Runs on success and failure alike, so the activity indicator never stays
                    // visible.
                    _model.ShowActivityIndicator = false;
                }
            }
        }

        /// <summary>
        /// Picker selection handler. It saves the new choice as the preferred location when
        /// appropriate, then reloads the items for that location.
        /// </summary>
        private async void locationPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = sender as Picker;

            // This property gets fired when user selects a different List Item, but it also gets fired when the PopupList's Page is instantiated,
            // which we don't want - we want to do the heavy lifting of refreshing the PopupList only when the user changes list items. 
            // So we use _previousLocationNamesIndex to figure out when the user has selected a different list item.
            if (_previousLocationNamesIndex == picker.SelectedIndex)
            {
                return;
            }

            // Are we adding a new Inventory Entry, or editing an existing one?
            if ((_model.EditMode == AddInventoryViewModel.EditModeEnum.Add) ||
                ((_model.EditMode == AddInventoryViewModel.EditModeEnum.Edit) && (_previousLocationNamesIndex != -1)))
            {
                // Save the new Location choice as the user's new Preferred Location.
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.PREFERED_LOCATION_CODE_KEY, _model.LocationNamesIndexToCode());
            }

            // Recorded before the await, so repeated events for the same index that arrive while
            // items are loading return early.
            _previousLocationNamesIndex = picker.SelectedIndex;
            await LocationChanged();
        }

        /// <summary>
        /// Shows the retrieving indicator, repeats the login and online check, asks the model to
        /// filter items by location and servicing department, and in add mode enables item
        /// selection only when the location has items. The returned object is not used by the
        /// callers here.
        /// </summary>
        private async Task<object> LocationChanged()
        {
            retrievingInventoryStackLayout.IsVisible = true;
            bool loggedIn = await LoggedInAndOnline(60.0);
            if (!loggedIn)
            {
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    WriteDiagnosticMessage(String.Format("OnAppearing(): logged in but offline"));
                    await DisplayAlert("", "Adding or Updating inventory only supported when online and logged in", "OK");
                    await _callback(false);
                    await this.Navigation.PopAsync();
                    // Same offline handling as in OnAppearing: alert, callback with false, pop the
                    // page.
                    return new TaskCompletionSource<object>();
                }
                else
                {
                    WriteDiagnosticMessage(String.Format("OnAppearing(): not logged in in any way"));
                    return new TaskCompletionSource<object>();
                }
            }
            try
            {
                // The model fills InventoryItemsForLocation, which the item search, scan matching
                // and the edit-mode lookup all read.
                await _model.FilterInventoryItemsByLocationAndServicingDepartment();
            }
            catch (Exception ex)
            {
                WriteDiagnosticMessage(String.Format("LocationChanged(): Exception: {0}", ex.ToString()));
                string exceptionExtraInfo = Formatters.FormatExceptionTree(ex);
                string errorMessage = "Error retrieving inventory data";
                if (!string.IsNullOrWhiteSpace(exceptionExtraInfo))
                {
                    errorMessage = String.Format("{0}\n{1}", errorMessage, exceptionExtraInfo);
                }

                await DisplayAlert("", errorMessage, "OK");
                // A load failure is shown with the formatted exception tree and returns the app to
                // its root page.
                await this.Navigation.PopToRootAsync();
            }
            finally
            {
                // Hidden on every path past the login check, whether or not filtering threw.
                retrievingInventoryStackLayout.IsVisible = false;
            }
            // Only add mode changes the item label here; in edit mode OnAppearing has already set
            // its state.
            if (_model.EditMode == AddInventoryViewModel.EditModeEnum.Add)
            {
                // Set Enabled states for this and the next control based on whether any items are at this Location.
                if (_model.InventoryItemsForLocation != null && _model.InventoryItemsForLocationCount > 0)
                {
                    inventoryItemPseudoPickerLabel.IsEnabled = true;
                }
                else
                {
                    inventoryItemPseudoPickerLabel.IsEnabled = false;
                }
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Opens the item search panel in place of the normal form. Nothing happens when the label
        /// is disabled or when no location is chosen yet.
        /// </summary>
        private async void inventoryItemPseudoPickerLabel_Tapped(object sender, EventArgs e)
        {
            if (!inventoryItemPseudoPickerLabel.IsEnabled)
            {
                return;
            }
            if (_model.LocationNamesIndex == -1)
            {
                await DisplayAlert("", "A Location must be chosen before Items can be chosen.", "OK");
                return;
            }

            // Refresh the search results from the current location's items, so that items
            //   from a previously selected location are not shown.
            _model.InventoryItemsSearchResults = new ObservableCollection<InventoryItem>(
                    _model.InventoryItemsForLocation.OrderBy(inventoryItem => inventoryItem.Description));

            // The two layouts are swapped rather than navigating, so the search panel works within
            // this page.
            normalStackLayout.IsVisible = false;
            inventoryItemsSearchStackLayout.IsVisible = true;
        }

        /// <summary>
        /// Returns true only if the media plugin initializes, the camera, photo-taking and
        /// photo-picking are all reported available, and both camera and photo permissions end up
        /// granted.
        /// </summary>
        private async Task<bool> CanAccessCameraAndPhotoGallery()
        {
            bool gotMediaAccess;
            PermissionStatus photoGalleryPermissionStatus;
            // CrossMedia.Current.IsTakePhotoSupported might not be false if no camera, which might cause 
            //   TakePhotoAsync() to fail/throw?
            gotMediaAccess = await CrossMedia.Current.Initialize();
            if (!gotMediaAccess)
            {
                WriteDiagnosticMessage(String.Format("CanAccessCameraAndPhotoGallery(): Call to CrossMedia.Current.Initialize() failed"));
                return false;
            }
            if (!(
                CrossMedia.Current.IsCameraAvailable &&
                CrossMedia.Current.IsTakePhotoSupported &&
                CrossMedia.Current.IsPickPhotoSupported
            ))
            {
                return false;
            }
            PermissionStatus cameraPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            photoGalleryPermissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
            if (cameraPermissionStatus != PermissionStatus.Granted || photoGalleryPermissionStatus != PermissionStatus.Granted)
            {
                // If either permission is missing, both are requested together, and the results
                // replace the earlier statuses.
                Dictionary<Permission, PermissionStatus> results = 
                    await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Photos });
                cameraPermissionStatus = results[Permission.Camera];
                photoGalleryPermissionStatus = results[Permission.Photos];
            }

            // Re-checked after the request, so a denial of either permission fails the check.
            if (cameraPermissionStatus != PermissionStatus.Granted || photoGalleryPermissionStatus != PermissionStatus.Granted)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scan entry point. The guard flag blocks a second tap while permissions are checked and
        /// the scanner page is built.
        /// </summary>
        private async void QR_Tapped(object sender, EventArgs args)
        {
            if (_disableNavigationControls)
            {
                return;
            }
            _disableNavigationControls = true;
            bool canAccessCamera = await CanAccessCameraAndPhotoGallery();
            if (!canAccessCamera)
            {
                _disableNavigationControls = false;
                return;
            }

            await LaunchZXingScanner();
        }

        /// <summary>
        /// Runs once per scan: scanning stops and the handler detaches itself before any other
        /// work, so a further frame cannot deliver a second result. The UI work is posted to the
        /// main thread.
        /// </summary>
        private void QRScanPage_OnScan(ZXing.Result result)
        {
            QRScanPage.IsScanning = false;
            QRScanPage.OnScanResult -= QRScanPage_OnScan;
            _disableNavigationControls = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The search list is rebuilt from the current location's items, sorted by
                // description, before the scanned code is looked up.
                _model.InventoryItemsSearchResults = new ObservableCollection<InventoryItem>(
                    _model.InventoryItemsForLocation.OrderBy(inventoryItem => inventoryItem.Description));
                string searchStringUppered = "";
                if (result != null)
                {
                    // Both sides are uppercased, so a scanned "ab12" matches an item whose Code is
                    // "AB12".
                    searchStringUppered = result.Text.ToUpper();
                }
                // The scanner modal is closed first, so any alert below appears over this page.
                await Navigation.PopModalAsync();

                if (!string.IsNullOrEmpty(searchStringUppered))
                {
                    InventoryItem found = null;
                    // Only the current location's items are searched; the first Code match becomes
                    // the selected item.
                    found = _model.InventoryItemsForLocation.Where(inventoryItem => inventoryItem.Code.ToUpper().Equals(searchStringUppered)).FirstOrDefault();
                    if (found == null)
                    {
                        _disableNavigationControls = false;
                        _model.ShowActivityIndicator = false;
                        string msg = string.Format("Item code \"{0}\" not found at this location.", result.Text);
                        await DisplayAlert("", msg, "OK");
                    }
                    else
                    {
                        _model.InventoryItem = found;
                    }
                }

                _disableNavigationControls = false;
                _model.ShowActivityIndicator = false;
                return;
            });
        }

        /// <summary>
        /// Builds the scanner page with a bottom overlay: a one-row grid whose star columns 0.7 and
        /// 0.3 split the width 70 to 30, e.g. 280 and 120 units of a 400-unit row. The instruction
        /// label sits on the left and a cancel button on the right. It then pushes the page
        /// modally.
        /// </summary>
        private async Task<object> LaunchZXingScanner()
        {
            // **** Create Page to display the ZXingScanner **********************
            StackLayout StackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            Grid grid = new Grid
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
                    new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Label label = new Label()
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
            };
            grid.Children.Add(label, 0, 0);

            CustomButton btnCancel = new CustomButton()
            {
                Text = "Cancel",
                Style = (Style)Application.Current.Resources["IxroliaLowEmphasisButton"],
                VerticalOptions = new LayoutOptions 
                {
                    Alignment = LayoutAlignment.Center,
                    Expands = true
                },
                HorizontalOptions = new LayoutOptions 
                {
                    Alignment = LayoutAlignment.Fill,
                    Expands = true
                }
            };
            // Cancel stops scanning, clears the guard flag and closes the modal without changing
            // the selected item.
            btnCancel.Clicked += async (_, __) =>
            {
                QRScanPage.IsScanning = false;
                _disableNavigationControls = false;
                await Navigation.PopModalAsync();
            };
            grid.Children.Add(btnCancel, 1, 0);

            StackLayout.Children.Add(grid);
            // ZXing takes these delays in milliseconds: 300 before the first frame is analyzed,
            // 150 between frames and 1000 between continuous scans.
            MobileBarcodeScanningOptions opts = new MobileBarcodeScanningOptions()
            {
                DelayBetweenAnalyzingFrames = 150,
                InitialDelayBeforeAnalyzingFrames = 300,
                DelayBetweenContinuousScans = 1000,
                UseNativeScanning = false,
                PossibleFormats = new List<ZXing.BarcodeFormat>()
            };
            QRScanPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage(opts, StackLayout);
            // On iOS the scanner page keeps its content inside the safe area.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(QRScanPage.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            QRScanPage.OnScanResult += QRScanPage_OnScan;
            // The keyboard is hidden and a 200 ms pause allowed before the modal push.
            KeyboardUtility.HideKeyboard();
            await System.Threading.Tasks.Task.Delay(200);

            // Navigate to it
            await Navigation.PushModalAsync(QRScanPage);
            // The guard clears once the scanner is shown, so it only blocks taps during the
            // permission check and the page setup.
            _disableNavigationControls = false;
            return new TaskCompletionSource<object>();
        }

        // whenever the Unfocused event happens, if there's nothing in the entry, just put in the default of '0', then validate the quantity entered
        private async void quantityEntry_Unfocused(Entry quantityEntry, EventArgs e)
        {
            // A blank entry is reset to "0" and left unvalidated; any other text goes to
            // ValidateQuantityEntry.
            if (quantityEntry.Text == "")
            {
                quantityEntry.Text = "0";
                return;
            }
            await ValidateQuantityEntry(quantityEntry, e);
        }

        // whenever the Focused event happens, if the quantity is 0, just clear out the entry so users don't have to manually clear out the '0' themselves
        private void quantityEntry_Focused(object sender, EventArgs e)
        {
            // Reads the model's Quantity rather than the entry's text, so the field clears only
            // when the bound value is 0.
            if (_model.Quantity == 0)
            {
                quantityEntry.Text = "";
            }
        }

        /// <summary>
        /// Checks that the text is numeric, then, for posting method "T" or "B" without permission
        /// to override the quantity on hand, that it does not exceed the item's quantity on hand.
        /// It reads the page's quantityEntry field rather than the parameter of the same name.
        /// </summary>
        private async Task<object> ValidateQuantityEntry(Entry quantityEntry, EventArgs e)
        {
            double quantityDoubleValue;

            // When parsing fails the user is alerted and focus returns to the entry; TryParse
            // leaves quantityDoubleValue at 0 for the check below.
            if (!Double.TryParse(this.quantityEntry.Text, out quantityDoubleValue))
            {
                await DisplayAlert("", "Quantity must be numeric.", "OK");
                this.quantityEntry.Focus();
            }

            Double quantityOnHand;
            // A non-numeric on-hand quantity parses as 0.
            Double.TryParse(_model.InventoryItem.Quantity, out quantityOnHand);
            // If the inventory item doesn't have sufficient quantity available - and we're not allowed to overcommit, throw an alert.
            if (_model.InventoryPostingConfiguration.Method == "T" || _model.InventoryPostingConfiguration.Method == "B")
            {
                // Example: on hand "5" and CanOverrideQuantityOnHand false; entering 7 shows the
                // error and resets the entry to "0", while entering 5 passes because it is not
                // greater.
                if (quantityDoubleValue > quantityOnHand && ! _model.InventoryPostingConfiguration.CanOverrideQuantityOnHand)
                {
                    await DisplayAlert("", String.Format("Error:\n\n Quantity entered, {0}, can not exceed Quantity On Hand, {1}", quantityDoubleValue, _model.InventoryItem.Quantity), "Ok");
                    this.quantityEntry.Text = "0";
                }
            }
            return new TaskCompletionSource<object>();
        }
    }
}
