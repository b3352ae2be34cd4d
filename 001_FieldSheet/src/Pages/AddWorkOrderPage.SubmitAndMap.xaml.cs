/*
 * Drives the save and map parts of the add-work-order page. add_Tapped checks the form, copies the
 * view-model selections into the work order, caches it and stores it locally, then tries an upload
 * and hands the result to _callback before closing the page. The map handlers build the map once
 * in EnableMapMode and track the map centre with a crosshair graphic. Each pan of the map starts a
 * one-shot timer that reverse-geocodes the centre, and the "use" buttons copy either that address
 * or the centre's latitude and longitude into the work order. _disableNavigationControls blocks
 * double taps, and _reverseGeolocateTimerSemaphore guards the shared timer.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Esri.ArcGISRuntime.UI;
using FieldSheet.CustomControls;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.Utilities;
using FieldSheet.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MapView = Esri.ArcGISRuntime.Xamarin.Forms.MapView;
using Viewpoint = Esri.ArcGISRuntime.Mapping.Viewpoint;

namespace FieldSheet.Pages
{
    public partial class AddWorkOrderPage : BasePage
    {
        /// <summary>
        /// Validates the form in stages: custom data, then required fields, then dates. Each
        /// failing stage shows an alert, clears _disableNavigationControls and returns, so the user
        /// can correct the form and tap again without the work order being changed.
        /// </summary>
        private async void add_Tapped(object sender, EventArgs e)
        {
            // A save or cancel is already under way, so this tap is ignored. This stops the work
            // order from being submitted twice.
            if (_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;

            string workOrderTypeCode = _model.WorkOrderTypeIndexToCode();

            // When work orders have no types, the code "P" is used, so the type check below never
            // fails in that case.
            if (!_model.DoWorkOrdersHaveTypes)
            {
                workOrderTypeCode = "P";
            }

            // Custom data is checked first and on its own, so the focus can move straight to the
            // first blank required view.
            View missingRequiredCustomDataView = CustomDataUtilities.HasMissingRequiredCustomDataInForm(this.customDataStackLayout);

            if (missingRequiredCustomDataView != null)
            {
                _disableNavigationControls = false;

                await DisplayAlert("", "All required Custom Data fields must have values", "OK");

                missingRequiredCustomDataView.Focus();
                return;
            }

            // Builds a comma-separated list of the missing fields. The separator is added only
            // after the first name, so a missing Description and Activity give "Description,
            // Activity".
            string missingRequiredFields = "";

            if (string.IsNullOrWhiteSpace(workOrderTypeCode))
            {
                missingRequiredFields = missingRequiredFields + (missingRequiredFields != "" ? ", " : "") + "Work Order Type";
            }

            if (string.IsNullOrWhiteSpace(_model.WorkOrder.Description))
            {
                missingRequiredFields = missingRequiredFields + (missingRequiredFields != "" ? ", " : "") + "Description";
            }

            if (this._model.RequestingDepartmentIndexToCode() == "")
            {
                missingRequiredFields = missingRequiredFields + (missingRequiredFields != "" ? ", " : "") + "Requesting Department";
            }

            if (_model.ServicingDepartmentIndexToCode() == "")
            {
                missingRequiredFields = missingRequiredFields + (missingRequiredFields != "" ? ", " : "") + "Servicing Department";
            }

            if (_model.FilteredActivityIndexToActivity() == null)
            {
                missingRequiredFields = missingRequiredFields + (missingRequiredFields != "" ? ", " : "") + "Activity";
            }

            // The contact name is required only when a citizen contact is being added. Contacts[0]
            // is the contact that the form edits.
            if (_model.IsAddingCitizenContact && string.IsNullOrWhiteSpace(_model.WorkOrder.Contacts[0].Name))
            {
                missingRequiredFields = missingRequiredFields + (missingRequiredFields != "" ? ", " : "") + "(Citizen Contact) Name";
            }

            if (this._model.ShowUBReason && _model.UBReasonIndexToCode() == "")
            {
                missingRequiredFields = missingRequiredFields + (missingRequiredFields != "" ? ", " : "") + "Reason";
            }

            if (!string.IsNullOrWhiteSpace(missingRequiredFields))
            {
                await DisplayAlert("", $"Required fields: {missingRequiredFields}", "OK");

                _disableNavigationControls = false;
                return;
            }

            // The start and end dates are compared only when both are enabled. A disabled date
            // keeps whatever value it had, and that value is replaced below.
            if (_model.RequestedStartDateEnabled && _model.RequestedEndDateEnabled && this._model.WorkOrder.RequestedStartDate > _model.WorkOrder.RequestedEndDate)
            {
                await DisplayAlert("", "Requested Start Date must be the same or earlier than Requested End Date.", "OK");

                _disableNavigationControls = false;
                return;
            }

            if (_model.RequestedStartDateEnabled)
            {
                // Only the date parts are compared, so today's date passes whatever time of day it
                // holds.
                if (this._model.WorkOrder.RequestedStartDate.Date < DateTime.Now.Date)
                {
                    await DisplayAlert("", "Requested Start Date can't be before today.", "OK");

                    _disableNavigationControls = false;
                    return;
                }
            }

            if (_model.RequestedEndDateEnabled)
            {
                if (this._model.WorkOrder.RequestedEndDate.Date < DateTime.Now.Date)
                {
                    await DisplayAlert("", "Requested End Date can't be before today.", "OK");

                    _disableNavigationControls = false;
                    return;
                }
            }

            // From this point the form is valid, and the view-model indexes are turned into codes
            // and ids on the work order.
            _model.WorkOrder.Status = WorkOrder.StatusEnum.New;

            _model.WorkOrder.LegacyWorkOrderTypeCode = workOrderTypeCode;

            _model.WorkOrder.RequestingDepartmentCode = _model.RequestingDepartmentIndexToCode();

            FieldSheet.Droid.GalrotiaMobileWorkOrderService.Department department = _model.ServicingDepartmentIndexToDepartment();

            _model.WorkOrder.ServicingDepartmentCode = department.Code;
            _model.WorkOrder.ServicingDepartmentId = department.Id;

            // A disabled requested date is stored as DateTime.MinValue rather than as the value
            // left in the picker.
            _model.WorkOrder.RequestedStartDate = _model.RequestedStartDateEnabled ? _model.WorkOrder.RequestedStartDate : DateTime.MinValue;
            _model.WorkOrder.RequestedEndDate = _model.RequestedEndDateEnabled ? _model.WorkOrder.RequestedEndDate : DateTime.MinValue;

            // Int32.Parse throws if the activity Id is not a number. The Activity check above has
            // already made sure an activity is selected.
            _model.WorkOrder.Tasks[0].ActivityId = Int32.Parse(_model.FilteredActivityIndexToActivity().Id);

            // Without a citizen contact, the placeholder contact is removed so that it is not
            // saved or uploaded.
            if (!_model.IsAddingCitizenContact)
            {
                _model.WorkOrder.Contacts.Clear();
            }
            else
            {
                _model.WorkOrder.Contacts[0].PreferredMethodCode = _model.CitizenContactPreferredContactMethodIndexToCode();
            }

            // Without a location, every address field is blanked and both coordinates are set to
            // Double.MinValue. This is the same value that ClearLatLong_Tapped and
            // UseAddress_Tapped write.
            if (!_model.IsAddingLocation)
            {
                _model.WorkOrder.AddressStreetNumber = "";
                _model.WorkOrder.AddressStreetName = "";
                _model.WorkOrder.AddressUnitApartmentNumber = "";
                _model.WorkOrder.AddressCity = "";
                _model.WorkOrder.AddressState = "";
                _model.WorkOrder.AddressZip = "";
                _model.WorkOrder.Latitude = Double.MinValue;
                _model.WorkOrder.Longitude = Double.MinValue;
            }

            if (_model.ShowUBReason)
            {
                _model.WorkOrder.UBReasonCode = _model.UBReasonIndexToCode();
            }
            else
            {
                _model.WorkOrder.UBReasonCode = "";
            }

            // The asset, if any, is linked through the first task's Id.
            if (_model.Asset == null)
            {
                _model.WorkOrder.Tasks[0].TaskAsset = null;
            }
            else
            {
                _model.WorkOrder.Tasks[0].TaskAsset = new TaskAsset(_model.WorkOrder.Tasks[0].Id, _model.Asset);
            }

            CustomDataUtilities.CustomDataFormToWorkOrder(customDataStackLayout, _model, _model.WorkOrder);

            // The assignee type string is taken from AssigneeTypes at the index AssignedToType.
            // That string then decides which cached list is searched for AssignedToId. If no id
            // matches, FirstOrDefault leaves the assignee null.
            if (_model.IsAssigneeSearchFunctionalityPresent)
            {
                _model.WorkOrder.AssignToMe = false;

                switch (_model.AssigneeSearchDefinition.AssigneeTypes[_model.AssigneeSearchDefinition.AssignedToType])
                {
                    case "Employee":
                    case "Assign to me":
                        // "Assign to me" is stored as an employee assignment, and AssignToMe was
                        // cleared just above.
                        _model.WorkOrder.AssignedEmployee = DataCache.EmployeeAssignees.Where(x => x.Id == _model.AssigneeSearchDefinition.AssignedToId).FirstOrDefault();
                        _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Employee";
                        break;
                    case "Crew":
                        _model.WorkOrder.AssignedCrew = DataCache.CrewAssignees.Where(x => x.Id == _model.AssigneeSearchDefinition.AssignedToId).FirstOrDefault();
                        // For a crew, the crew leader is also stored as the assigned employee.
                        // This reads AssignedCrew, so it depends on the crew lookup in the line
                        // before having found a crew.
                        _model.WorkOrder.AssignedEmployee = DataCache.EmployeeAssignees.Where(x => x.Id == _model.WorkOrder.AssignedCrew.CrewLeaderId).FirstOrDefault();
                        _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Crew";
                        break;
                    case "Vendor":
                        _model.WorkOrder.AssignedVendor = DataCache.VendorAssignees.Where(x => x.Id == _model.AssigneeSearchDefinition.AssignedToId).FirstOrDefault();
                        _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Vendor";
                        break;
                    case "Utility Billing Assignee":
                        _model.WorkOrder.AssignedUBTech = DataCache.UBTechAssignees.Where(x => x.Id == _model.AssigneeSearchDefinition.AssignedToId).FirstOrDefault();
                        _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "UBTech";
                        break;
                    case "Custom":
                        _model.WorkOrder.CustomAssignee = DataCache.CustomAssignees.Where(x => x.Id == _model.AssigneeSearchDefinition.AssignedToId).FirstOrDefault();
                        _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "Custom";
                        break;
                    default:
                        _model.WorkOrder.AssigneeSyncTracker.AssigneeType = "None";
                        break;
                }

                // A null assignee id is stored as 0 in the sync tracker.
                _model.WorkOrder.AssigneeSyncTracker.AssigneeId = _model.AssigneeSearchDefinition.AssignedToId == null ? 0 : (int)_model.AssigneeSearchDefinition.AssignedToId;
            }

            _model.WorkOrder.IsInteractive = true;
            _model.WorkOrder.IsContainedInFilterResults = false;
            _model.WorkOrder.IsSavedToServer = false;

            // Only a new request is added to the in-memory list. The local database save happens
            // in either case, before any network attempt, so the order exists offline even if the
            // upload never runs.
            if (_model.IsNewRequest)
            {
                DataCache.WorkOrders.Add(_model.WorkOrder);
            }
            DbManager.SaveWithChildren(this._model.WorkOrder);

            bool loggedInAndOnline = await LoggedInAndOnline(60);

            if (loggedInAndOnline)
            {
                _model.ShowActivityIndicator = true;

                // The upload runs with the activity indicator shown, and the indicator is turned
                // off whether the upload succeeds or fails.
                bool status = await DataCache.ProcessNewWorkOrder(_model.WorkOrder, true, false);

                _model.ShowActivityIndicator = false;

                if (status)
                {
                    await DisplayAlert("", $"Work Order {_model.WorkOrder.Number} added.", "OK");
                }
                else
                {
                    // On a failed upload the order is taken out of both the cache and the
                    // database. The page then stays open with its error fields reset, so a later
                    // tap starts again from a clean state.
                    DataCache.WorkOrders.Remove(_model.WorkOrder);
                    DbManager.Remove(_model.WorkOrder);

                    string errorStr = "Error uploading work order";

                    if (!String.IsNullOrWhiteSpace(_model.WorkOrder.LastMobileAppError))
                    {
                        errorStr = $"{errorStr}\n{_model.WorkOrder.LastMobileAppError}";
                    }

                    await DisplayAlert("", errorStr, "OK");

                    _disableNavigationControls = false;
                    _model.WorkOrder.MobileAppErrorCount = 0;
                    _model.WorkOrder.LastMobileAppError = String.Empty;
                    return;
                }
            }
            else
            {
                // Not logged in and no deferred offline login means the order stays stored
                // locally, but the page stays open without a message.
                if (!FieldSheetApp.IsLoggedIn && !FieldSheetApp.IsOfflineLoginDeferred)
                {
                    _disableNavigationControls = false;
                    return;
                }

                // An order saved offline is marked non-interactive before the callback receives
                // it.
                _model.WorkOrder.IsInteractive = false;

                string message = "No network available. Work order will be automatically uploaded when back online.";

                if (_model.IsNewRequest)
                {
                    message = message + "\n\nThe \"Pending Offline Activity\" screen is accessed via the \"...\" menu on the home screen";
                }

                await DisplayAlert("", message, "OK");
            }

            // This line is reached only after a successful upload or an accepted offline save. The
            // caller gets the work order, and then the page is popped.
            await _callback(_model.WorkOrder);
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Cancelling passes null to the callback. The same guard flag stops a cancel from running
        /// while a save is in progress, and a cancel from running twice.
        /// </summary>
        private async void cancel_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;
            await _callback(null);
            await Navigation.PopAsync();
        }

        /// <summary>
        /// The map needs network access, so the network is tested before map mode is entered.
        /// </summary>
        private async void showMap_Tapped(object sender, EventArgs e)
        {
            bool status = await TestNetwork();

            if (status)
            {
                await EnableMapMode(true);
            }
            else
            {
                await DisplayAlert("", "Unable to view map while offline. Try again when online", "OK");
            }
        }

        /// <summary>
        /// Builds the map, basemap, crosshair overlay, location display and geocoder only the first
        /// time, when _model.Map is null. Later calls only show or hide the map. The returned
        /// object carries no data.
        /// </summary>
        private async Task<object> EnableMapMode(bool doEnableMapMode)
        {
            _model.ShowActivityIndicator = true;

            if (_model.Map == null)
            {
                _model.Map = new Map();
                MapView.Map = _model.Map;

                int basemapInt = FieldSheetApp.FieldSheetSettings.GetSettingIntValue(FieldSheetSettingsKeys.BASEMAP_KEY);

                // When the stored basemap setting reads -1, the default 10 is saved back to
                // settings and then used. It is then cast to BasemapType.
                if (basemapInt == -1)
                {
                    const int defaultBasemapInt = 10;
                    FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.BASEMAP_KEY, defaultBasemapInt);
                    basemapInt = defaultBasemapInt;
                }

                BasemapType basemapType = (BasemapType)basemapInt;

                SetBasemap(basemapType);

                // The overlay and the floating buttons are raised above the map view, so the
                // overlay receives the first pan or pinch gesture.
                MapAbsoluteLayout.RaiseChild(MapViewOverlay);
                MapAbsoluteLayout.RaiseChild(MapLayersFABStackLayout);

                if (_centerOfMapCrosshairsGraphicsOverlay == null)
                {
                    _centerOfMapCrosshairsGraphicsOverlay = new GraphicsOverlay();
                    MapView.GraphicsOverlays.Add(_centerOfMapCrosshairsGraphicsOverlay);
                }

                // When location permission is held, the map follows the device in Recenter mode.
                // WanderExtentFactor 0 makes it recenter on each location update. The crosshair
                // button icon shows which mode is active.
                if (_model.HasLocationServicePermission)
                {
                    MapView.LocationDisplay.IsEnabled = true;
                    MapView.LocationDisplay.WanderExtentFactor = 0;
                    MapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Recenter;
                    centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsActive;
                }
                else
                {
                    MapView.LocationDisplay.IsEnabled = false;
                    MapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
                    centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
                }

                Uri locatorUri = new Uri("http://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer");
                // _locatorTask is created once here, and ReverseGeolocate uses it on every timer
                // tick.
                _locatorTask = new LocatorTask(locatorUri);
            }

            if (doEnableMapMode)
            {
                // The map is sized to fill the page height minus the address panel below it.
                MapAbsoluteLayout.HeightRequest = (Content.Height) - mapTextAddressStackLayout.HeightRequest;
                _model.ShowMap = true;
            }
            else
            {
                _model.ShowMap = false;
            }

            _model.ShowActivityIndicator = false;

            return new object();
        }

        /// <summary>
        /// The overlay is raised again so the next gesture on it turns auto-pan off again. Without
        /// location permission, nothing more is done.
        /// </summary>
        private void centerOnCurrentLocation_Tapped(object sender, EventArgs e)
        {
            MapAbsoluteLayout.RaiseChild(MapViewOverlay);
            MapAbsoluteLayout.RaiseChild(MapLayersFABStackLayout);

            if (!_model.HasLocationServicePermission)
            {
                return;
            }

            if (!MapView.LocationDisplay.IsEnabled)
            {
                MapView.LocationDisplay.IsEnabled = true;
            }

            MapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Recenter;

            centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsActive;
        }

        /// <summary>
        /// The timer is disposed and nulled first, under the semaphore. This lets the next
        /// viewpoint change schedule a new one while this lookup runs.
        /// </summary>
        private async System.Threading.Tasks.Task ReverseGeolocate()
        {
            await _reverseGeolocateTimerSemaphore.WaitAsync();
            try
            {
                if (_reverseGeolocateTimer != null)
                {
                    _reverseGeolocateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _reverseGeolocateTimer.Dispose();
                    _reverseGeolocateTimer = null;
                }
            }
            finally
            {
                _reverseGeolocateTimerSemaphore.Release();
            }

            // The centre is taken from the current bounding envelope. A missing viewpoint or a
            // non-envelope geometry ends the lookup without changing the stored address.
            Viewpoint center = MapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry);

            if (center == null)
            {
                return;
            }

            Envelope envelope = center.TargetGeometry as Envelope;

            if (envelope == null)
            {
                return;
            }

            var mapPoint = new MapPoint(envelope.GetCenter().X, envelope.GetCenter().Y, envelope.SpatialReference);

            var results = await _locatorTask.ReverseGeocodeAsync(mapPoint);

            // Only the first geocode result is used. With no result, the previously geocoded
            // address fields stay as they were.
            GeocodeResult geocodeResult = results.FirstOrDefault();

            if (geocodeResult != null)
            {
                var fullAddress = geocodeResult.Attributes["Address"].ToString();
                var addressStreetName = fullAddress;

                _model.ReverseGeolocatedAddressStreetNumber = geocodeResult.Attributes["AddNum"].ToString();

                if (!String.IsNullOrWhiteSpace(_model.ReverseGeolocatedAddressStreetNumber))
                {
                    // The house number is removed from the front of the full address to get the
                    // street name. For example, "123 Main St" with AddNum "123" gives "Main St"
                    // after TrimStart.
                    if (fullAddress.StartsWith(_model.ReverseGeolocatedAddressStreetNumber))
                    {
                        addressStreetName = fullAddress.Substring(_model.ReverseGeolocatedAddressStreetNumber.Length);
                        addressStreetName = addressStreetName.TrimStart();
                    }
                }

                _model.ReverseGeolocatedAddressStreetName = addressStreetName;
                _model.ReverseGeolocatedAddressCity = geocodeResult.Attributes["City"].ToString();

                string stateName = geocodeResult.Attributes["Region"].ToString();

                // The region name is turned into a state code only when the lookup table knows
                // that name. Otherwise the previous state value is kept.
                if (MapUtilities.StateCodesByStateName.ContainsKey(stateName))
                {
                    _model.ReverseGeolocatedAddressState = MapUtilities.StateCodesByStateName[stateName];
                }

                _model.ReverseGeolocatedAddressZip = geocodeResult.Attributes["Postal"].ToString();
            }
        }

        /// <summary>
        /// The timer callback starts the lookup but does not wait for it to finish.
        /// </summary>
        private void TimerTriggeredReverseGeolocate(object state)
        {
            ReverseGeolocate();
        }

        /// <summary>
        /// Moves the crosshair graphic to the new map centre, creating it on the first change. This
        /// reads the overlay that EnableMapMode creates, so it depends on map mode having been set
        /// up first.
        /// </summary>
        private async void MapView_ViewpointChanged(object sender, EventArgs e)
        {
            Viewpoint center = MapView.GetCurrentViewpoint(ViewpointType.BoundingGeometry);

            if (center != null)
            {
                Envelope envelope = center.TargetGeometry as Envelope;
                if (envelope != null)
                {
                    var mapPoint = new MapPoint(envelope.GetCenter().X, envelope.GetCenter().Y, envelope.SpatialReference);

                    var centerOfMapCrosshairsMarker = _centerOfMapCrosshairsGraphicsOverlay.Graphics.FirstOrDefault();

                    if (centerOfMapCrosshairsMarker == null)
                    {
                        PictureMarkerSymbol pictureMarkerSymbol = await MapUtilities.GetCenterOfMapCrosshairsMarkerSymbol();
                        var markerGraphic = new Esri.ArcGISRuntime.UI.Graphic(mapPoint, pictureMarkerSymbol);
                        _centerOfMapCrosshairsGraphicsOverlay.Graphics.Add(markerGraphic);
                    }
                    else
                    {
                        centerOfMapCrosshairsMarker.Geometry = mapPoint;
                    }

                    await _reverseGeolocateTimerSemaphore.WaitAsync();
                    try
                    {
                        // A timer is created only when none is pending, so a burst of viewpoint
                        // changes causes one lookup. The first change starts the one-shot
                        // countdown, and later changes before it fires find the timer non-null and
                        // add nothing.
                        if (_reverseGeolocateTimer == null)
                        {
                            _reverseGeolocateTimer = new Timer(TimerTriggeredReverseGeolocate, new object(),
                                _minReverseGeolocateFrequencyMilliseconds, Timeout.Infinite);
                        }
                    }
                    finally
                    {
                        _reverseGeolocateTimerSemaphore.Release();
                    }

                    // The centre is projected to WGS84 for latitude and longitude. The point's
                    // extent has equal minimum and maximum, so YMin is the latitude and XMin is
                    // the longitude.
                    Esri.ArcGISRuntime.Geometry.Geometry projectedGeometry = GeometryEngine.Project(mapPoint, SpatialReferences.Wgs84);
                    _model.MapCenterLatitude = projectedGeometry.Extent.YMin;
                    _model.MapCenterLongitude = projectedGeometry.Extent.XMin;
                }
            }
        }

        /// <summary>
        /// Using the address clears the coordinates, and UseLatLong_Tapped clears the address. This
        /// way the work order holds only one kind of location. Map mode is then hidden without
        /// being rebuilt, because the map already exists.
        /// </summary>
        private async void UseAddress_Tapped(object sender, EventArgs e)
        {
            _model.WorkOrder.AddressStreetNumber = _model.ReverseGeolocatedAddressStreetNumber;
            _model.WorkOrder.AddressStreetName = _model.ReverseGeolocatedAddressStreetName;
            _model.WorkOrder.AddressUnitApartmentNumber = "";
            _model.WorkOrder.AddressCity = _model.ReverseGeolocatedAddressCity;
            _model.WorkOrder.AddressState = _model.ReverseGeolocatedAddressState;
            _model.WorkOrder.AddressZip = _model.ReverseGeolocatedAddressZip;
            _model.WorkOrder.Latitude = Double.MinValue;
            _model.WorkOrder.Longitude = Double.MinValue;

            await EnableMapMode(false);
        }

        private async void UseLatLong_Tapped(object sender, EventArgs e)
        {
            _model.WorkOrder.Latitude = _model.MapCenterLatitude;
            _model.WorkOrder.Longitude = _model.MapCenterLongitude;
            _model.WorkOrder.AddressStreetNumber = string.Empty;
            _model.WorkOrder.AddressStreetName = string.Empty;
            _model.WorkOrder.AddressUnitApartmentNumber = string.Empty;
            _model.WorkOrder.AddressCity = string.Empty;
            _model.WorkOrder.AddressState = string.Empty;
            _model.WorkOrder.AddressZip = string.Empty;

            await EnableMapMode(false);
        }

        private async void CancelAddress_Tapped(object sender, EventArgs e)
        {
            await EnableMapMode(false);
        }

        /// <summary>
        /// Checks the when-in-use location permission and requests it once if it is not granted. It
        /// returns true only when the final status is Granted.
        /// </summary>
        private async Task<bool> HasLocationServicePermission()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.LocationWhenInUse);

            if (status != PermissionStatus.Granted)
            {
                var result = await CrossPermissions.Current.RequestPermissionsAsync(Permission.LocationWhenInUse);
                status = result[Permission.LocationWhenInUse];
            }

            if (status == PermissionStatus.Granted)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The user's first pan turns off auto-recenter and lowers the overlay. After that the map
        /// view itself receives the gestures until the overlay is raised again.
        /// </summary>
        private void MapViewOverlayPanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            MapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
            centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
            MapAbsoluteLayout.LowerChild(MapViewOverlay);
        }

        /// <summary>
        /// A pinch is handled the same way as a pan, so zooming also stops the map from following
        /// the device.
        /// </summary>
        private void MapViewOverlayPinchGestureRecognizer_PinchUpdated(object sender, EventArgs e)
        {
            MapView.LocationDisplay.AutoPanMode = LocationDisplayAutoPanMode.Off;
            centerOnCurrentLocationFAB.ImageResource = FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive;
            MapAbsoluteLayout.LowerChild(MapViewOverlay);
        }

        private void ClearLatLong_Tapped(object sender, EventArgs e)
        {
            _model.WorkOrder.Latitude = Double.MinValue;
            _model.WorkOrder.Longitude = Double.MinValue;
        }

        /// <summary>
        /// The button and the dimmed background both call the same toggle, so a tap on either one
        /// opens or closes the layers menu.
        /// </summary>
        private void mapLayersFAB_Tapped(object sender, EventArgs e)
        {
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }

        private void MapLayersMenuOverlayBackground_Tapped(object sender, EventArgs e)
        {
            ToggleBottomMenu(MapLayersMenuContentView, MapLayersMenuOverlayBackgroundContentView, _mapLayersMenuHeight, _mapLayersMenuAnimationTimeMilliSeconds);
        }
    }
}
