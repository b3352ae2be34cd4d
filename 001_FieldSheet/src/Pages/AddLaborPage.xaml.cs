/*
 * Lets the user add a labor entry to a task or edit an existing one, saves it locally, then tries
 * to upload it. The constructor builds an AddLaborViewModel in Add or Edit mode and binds it to
 * the page content. When adding online, OnAppearing loads the employee pay-info list, and the
 * search panel turns a tapped item into the model's EmployeeDefaultPayInfo, which submit_Tapped
 * reads. submit_Tapped validates the input, writes the entry into the task and the database,
 * uploads it when LoggedInAndOnline succeeds and undoes the local change if the upload fails. It
 * then hands the entry to the callback and pops the page, while cancel hands over null;
 * _disableNavigationControls keeps the two from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using IxroliaXamarin = Ixrolia.Xamarin;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddLaborPage : BasePage
    {
        #region Constructors

        /// <summary>
        /// Constructor for AddLaborPage
        /// </summary>
        /// <param name="laborEntry">LaborEntry being edited. Should be null if this instance is for adding</param>
        /// <param name="task">Task to get LaborEntry</param>
        /// <param name="callback">Callback to send LaborEntry back to caller</param>
        public AddLaborPage(
            FieldSheet.Models.WorkOrderDeep.LaborEntry laborEntry,
            FieldSheet.Models.WorkOrderDeep.Task task,
            Func<FieldSheet.Models.WorkOrderDeep.LaborEntry, Task<object>> callback)
            : base(showOverflowMenu: false, enableBackNavigation: false)
        {
            // InitializeComponent has to run first, because Content and the named controls used
            // below are created by the XAML.
            this.InitializeComponent();

            // A null laborEntry selects Add mode; only the task is set, so Date, Hours and Comment
            // keep the view model's defaults.
            if (laborEntry == null)
            {
                _model = new ViewModels.AddLaborViewModel
                {
                    Task = task,
                    EditMode = ViewModels.AddLaborViewModel.EditModeEnum.Add,
                };
            }
            else
            {
                // Edit mode copies Date, Quantity (as Hours) and Comment into the model and keeps
                // the original object in LaborEntryToEdit, so submit_Tapped changes that same
                // object in place.
                _model = new ViewModels.AddLaborViewModel
                {
                    Date = laborEntry.Date,
                    Hours = laborEntry.Quantity,
                    Task = task,
                    Comment = laborEntry.Comment,
                    LaborEntryToEdit = laborEntry,
                    EditMode = ViewModels.AddLaborViewModel.EditModeEnum.Edit,
                };
            }

            // The XAML bindings under Content read and write this model, which is how typed values
            // reach _model.Hours, _model.Comment and the rest.
            Content.BindingContext = _model;

            // The callback is awaited with the saved entry after a successful submit, and with
            // null on cancel or when no employees are configured.
            _callback = callback;
        }

#endregion

        #region Utilities

        private void WriteDiagnosticMessage(string message)
        {
            // Prefixes every diagnostic with the page name so its messages can be told apart in
            // the shared log.
            FieldSheetApp.WriteDiagnostic($"{nameof(AddLaborPage)}: {message}");
        }

#endregion

        #region Job Handlers

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Awaiting the test first makes IsNetworkConnected reflect the current state before
            // Edit mode reads it.
            await IxroliaXamarin.Utilities.NetworkTestUtility.Instance.TestNetworkConnectivity();

            // Edit mode loads no employee list because the employee of an existing entry cannot be
            // changed; the tap handler returns early in Edit mode.
            if (this._model.EditMode == ViewModels.AddLaborViewModel.EditModeEnum.Edit)
            {
                if (IxroliaXamarin.Utilities.NetworkTestUtility.Instance.IsNetworkConnected)
                {
                    _model.IsOnline = true;
                    _model.EmployeeDefaultPayInfo = new Droid.GalrotiaMobileWorkOrderService.EmployeeDefaultPayInfo();
                }
                else
                {
                    _model.IsOnline = false;
                }
            }
            else
            {
                // only calculate these thru our webservice call IF we have never been initalized
                if (_model.EmployeeDefaultPayInfos == null)
                {
                    // The numeric keyboard is set only on this first Add-mode appearance, while
                    // EmployeeDefaultPayInfos is still null.
                    hoursEntry.Keyboard = Keyboard.Numeric;

                    // LoggedInAndOnline comes from the base page; a false result leaves
                    // EmployeeDefaultPayInfos null, so the next OnAppearing tries the load again.
                    bool LoggedInAndOnlineSuccess = await LoggedInAndOnline(60);

                    if (LoggedInAndOnlineSuccess)
                    {
                        this._model.IsOnline = true;

                        try
                        {
                            this._model.ShowActivityIndicator = true;
                            // The list is fetched for the task's work order, and the finally block
                            // hides the activity indicator whether the fetch succeeds or throws.
                            _model.EmployeeDefaultPayInfos = await Services.WorkOrderProvider.GetEmployeeDefaultPayInfos(_model.Task.WorkOrder.Id);
                        }
                        catch (Exception exception)
                        {
                            WriteDiagnosticMessage($"{nameof(OnAppearing)}(): Exception: {exception}");

                            // The alert shows "Error retrieving data", plus the formatted
                            // exception tree when that text is not blank. The page then pops to
                            // the root and returns, so nothing else runs on failure.
                            string exceptionDetails = Ixrolia.Xamarin.Utilities.Formatters.FormatExceptionTree(exception);
                            string userMessage = $"Error retrieving data";
                            if (!string.IsNullOrWhiteSpace(exceptionDetails))
                            {
                                userMessage = $"{userMessage}\n{exceptionDetails}";
                            }

                            await DisplayAlert(string.Empty, userMessage, "OK");

                            // Return to work order page
                            await this.Navigation.PopToRootAsync();
                            return;
                        }
                        finally
                        {
                            this._model.ShowActivityIndicator = false;
                        }

                        // An empty list disables the name label, the submit button and the hours
                        // field. It also clears _isAddEnabled so submit_Tapped returns at once,
                        // then calls the callback with null and leaves the page.
                        if (_model.EmployeeDefaultPayInfos.Count == 0)
                        {
                            this.employeeDefaultPayInfoEmployeeNameAndNumberLabel.IsEnabled = false;
                            submitButton.IsEnabled = false;
                            hoursEntry.IsEnabled = false;
                            this._isAddEnabled = false;

                            string title = String.Empty;
                            string message = $"There are no appropriately configured employees for this servicing department.";
                            string accept = "OK";

                            await DisplayAlert(title, message, accept);
                            await _callback(null);
                            await Navigation.PopAsync();
                            return;
                        }
                    }
                    else
                    {
                        // Without a network but with a login or a deferred offline login, the page
                        // runs offline. With neither, only a diagnostic is written and IsOnline
                        // keeps its earlier value.
                        if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                        {
                            this._model.IsOnline = false;
                        }
                        else
                        {
                            WriteDiagnosticMessage($"{nameof(OnAppearing)}(): not logged in in any way");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the employee search panel only in Add mode and only while the label is enabled; it
        /// stays disabled once an empty employee list has been loaded.
        /// </summary>
        void employeeDefaultPayInfoEmployeeNameAndNumberLabel_Tapped(object sender, EventArgs e)
        {
            var label = sender as IxroliaXamarin.CustomControls.CustomLabel;
            if (label.IsEnabled == false)
            {
                return;
            }
            if (this._model.EditMode == ViewModels.AddLaborViewModel.EditModeEnum.Edit)
            {
                return;
            }

            this.normalStackLayout.IsVisible = false;
            this.employeeDefaultPayInfosSearchStackLayout.IsVisible = true;

            // If the bar held text, clearing it raises TextChanged, which refills the results with
            // every employee.
            this.employeeDefaultPayInfosSearchBar.Text = "";
        }

        /// <summary>
        /// Offline Add mode cannot pick an employee; submit_Tapped then uses the current user's
        /// display name instead.
        /// </summary>
        async void offlineEmployeeNameLabel_Tapped(object sender, EventArgs e)
        {
            if (this._model.EditMode == ViewModels.AddLaborViewModel.EditModeEnum.Add)
            { 
                string title = String.Empty;
                string message = $"Only the current user can be chosen for time entry when working offline.";
                string accept = "OK";

                await DisplayAlert(title, message, accept);                    
            }
        }

        /// <summary>
        /// An empty field is reset to "0" and not validated further. For example, focusing with
        /// Hours at 0 blanks the field through hoursEntry_Focused, and leaving without typing puts
        /// "0" back, which submit_Tapped later rejects.
        /// </summary>
        async void hoursEntry_Unfocused(Xamarin.Forms.Entry hoursEntry, EventArgs e)
        {
            if (hoursEntry.Text == "")
            {
                hoursEntry.Text = "0";
                return;
            }
            await ValidateHoursEntry(hoursEntry, e);
        }

        /// <summary>
        /// Blanking the field when Hours is 0 lets the user type a number without first deleting
        /// the zero.
        /// </summary>
        void hoursEntry_Focused(object sender, EventArgs e)
        {
            if (_model.Hours == 0)
            {
                hoursEntry.Text = "";
            }
        }

        /// <summary>
        /// Parses this.hoursEntry.Text with double.TryParse; for text such as "abc", it shows an
        /// alert and moves focus back to the field.
        /// </summary>
        async Task<object> ValidateHoursEntry(Xamarin.Forms.Entry hoursEntry, EventArgs e)
        {
            if (!double.TryParse(this.hoursEntry.Text, out double hoursNumber))
            {
                await DisplayAlert("", "Hours must be numeric.", "OK");
                this.hoursEntry.Focus();
            }
            return new TaskCompletionSource<object>();
        }

        /// <summary>
        /// Returns early after an empty employee list has been loaded.
        /// </summary>
        async void submit_Tapped(object sender, EventArgs e)
        {
            if (!this._isAddEnabled)
            {
                return;
            }

            if (_disableNavigationControls)
            {
                return;
            }
            // The flag is set before the first await, so a second tap on submit or cancel while
            // this runs returns at once. Every early return clears it again; the success path
            // leaves it set because the page is popped.
            _disableNavigationControls = true;

            this._model.ShowActivityIndicator = true;

            string errorString = "";

            // A name is required only online; offline entries take the current user's name
            // instead.
            if (this._model.IsOnline)
            {
                if (string.IsNullOrWhiteSpace(_model.EmployeeDefaultPayInfoEmployeeNameAndNumber))
                {
                    errorString += $"Name";
                }
            }

            if (!string.IsNullOrWhiteSpace(errorString))
            {
                this._model.ShowActivityIndicator = false;
                await DisplayAlert("", $"Required fields: {errorString}", "OK");

                _disableNavigationControls = false;
                return;
            }

            // Hours must be a positive number: 0 and -1.5 are rejected, while 0.25 passes. NaN is
            // rejected as well, since a NaN comparison with 0 is false.
            if (_model.Hours <= 0 || Double.IsNaN(_model.Hours))
            {
                this._model.ShowActivityIndicator = false;
                await DisplayAlert("", "Hours must be greater than 0.", "OK");

                _disableNavigationControls = false;
                return;
            }

            FieldSheet.Models.WorkOrderDeep.LaborEntry localLaborEntry;
            if (_model.EditMode == ViewModels.AddLaborViewModel.EditModeEnum.Edit)
            {
                localLaborEntry = _model.LaborEntryToEdit;
            }
            else
            {
                // A new entry gets an id of "offline_" followed by the current tick count, which
                // keeps ids from separate submits apart.
                localLaborEntry = new Models.WorkOrderDeep.LaborEntry
                {
                    Id = $"offline_{DateTime.Now.Ticks}",
                };
            }

            // In Edit mode these writes change LaborEntryToEdit directly, which is why the failure
            // path below has to restore its server values.
            localLaborEntry.Date = _model.Date;
            localLaborEntry.Quantity = _model.Hours;
            localLaborEntry.Comment = _model.Comment;
            
            if (_model.EditMode == ViewModels.AddLaborViewModel.EditModeEnum.Add)
            {
                if (_model.IsOnline)
                {
                    // Online Add mode takes the employee name, number, class code and pay code
                    // from the employee picked in the search panel, and sets RateCode to "H".
                    localLaborEntry.EmployeeFullName = Utilities.Formatters.FormatEmployeeName(_model.EmployeeDefaultPayInfo.ActualEmployee);
                    localLaborEntry.EmployeeNumber = _model.EmployeeDefaultPayInfo.ActualEmployee.Number;
                    localLaborEntry.PayInfoClassCode = _model.EmployeeDefaultPayInfo.PayInfo.ClassCode;
                    localLaborEntry.PayInfoPayTypeCode = _model.EmployeeDefaultPayInfo.PayInfo.PayCode;
                    localLaborEntry.RateCode = "H";
                    _model.Task.LaborEntries.Add(localLaborEntry);
                    localLaborEntry.Task = _model.Task;
                }
                else
                {
                    // Offline Add mode sets only the employee name from the current user; the
                    // number and pay codes are not filled in here.
                    localLaborEntry.EmployeeFullName = Services.DataCache.CurrentUserDisplayName;
                    _model.Task.LaborEntries.Add(localLaborEntry);
                    // Both branches set the back-reference to the task, since the code after
                    // saving goes through localLaborEntry.Task.
                    localLaborEntry.Task = _model.Task;
                }
            }

            // The entry is marked unsaved and the whole work order is stored with its children
            // before any network attempt. An offline entry therefore stays on the device for a
            // later upload.
            localLaborEntry.IsSavedToServer = false;
            Services.DbManager.SaveWithChildren(_model.Task.WorkOrder);

            // IsInteractive is set to true before the upload attempt and set to false again in the
            // offline branch below.
            localLaborEntry.Task.WorkOrder.IsInteractive = true;

            bool LoggedInAndOnlineSuccess = await LoggedInAndOnline(60);
            if (LoggedInAndOnlineSuccess)
            {
                // On failure, the local change is undone before the error is shown. Add mode
                // removes the entry from the task and the database; Edit mode calls
                // RestoreValuesFromServer on the edited entry, and both then update the work
                // order.
                bool success = await Services.DataCache.ProcessWorkOrderNeedingUpload(_model.Task.WorkOrder, true, false);
                if (!success)
                {
                    // Undo local change
                    if (_model.EditMode == ViewModels.AddLaborViewModel.EditModeEnum.Add)
                    {
                        _model.Task.LaborEntries.Remove(localLaborEntry);
                        Services.DbManager.Remove(localLaborEntry);
                        Services.DbManager.Update(_model.Task.WorkOrder);
                    }
                    else
                    {
                        _model.LaborEntryToEdit.RestoreValuesFromServer();
                        Services.DbManager.Update(_model.LaborEntryToEdit);
                        Services.DbManager.Update(_model.Task.WorkOrder);
                    }

                    // For example, a failed add reads "Error adding time", followed by the entry's
                    // LastMobileAppError on a new line when that text is not blank.
                    string userMessage = $"Error {(_model.EditMode == ViewModels.AddLaborViewModel.EditModeEnum.Add ? "adding" : "updating")} time";
                    if (!string.IsNullOrWhiteSpace(localLaborEntry.LastMobileAppError))
                    {
                        userMessage = $"{userMessage}\n{localLaborEntry.LastMobileAppError}";
                    }

                    _model.ShowActivityIndicator = false;
                    await DisplayAlert("", userMessage, "OK");
                    _disableNavigationControls = false;
                    return;
                }
            }
            else
            {
                // With a login but no network, the entry stays stored locally and execution falls
                // through to the callback and the page pop, as on success.
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    localLaborEntry.Task.WorkOrder.IsInteractive = false;
                    this._model.ShowActivityIndicator = false;
                    await DisplayAlert("", "No network available. Time entry will be automatically uploaded when back online.", "OK");
                }
                else
                {
                    // With neither a login nor a deferred offline login the method returns and
                    // the controls are released so the page is not left locked.
                    this._model.ShowActivityIndicator = false;
                    _disableNavigationControls = false;
                    return;
                }
            }

            // The callback receives the same object that was added to, or edited in,
            // _model.Task.LaborEntries.
            await _callback(localLaborEntry);
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Cancel writes nothing, so it only passes null to the callback, guarded by the same flag
        /// that submit uses.
        /// </summary>
        async void cancel_Tapped(object sender, EventArgs e)
        {
            if (_disableNavigationControls)
            {
                return;
            }

            _disableNavigationControls = true;

            await _callback(null);
            await Navigation.PopAsync();
        }

#endregion

        void dateDatePicker_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens it, so tapping anywhere on the date row works like tapping
            // the picker itself.
            dateDatePicker.Focus();
        }

        #region Search Job Handler

        /// <summary>
        /// Matching ignores case by upper-casing both sides. For example, "sm" becomes "SM" and
        /// matches any employee whose last, first or middle name or number contains it. A null or
        /// empty search lists everyone, and both branches sort by the formatted name and number.
        /// </summary>
        void SearchEmployeeDefaultPayInfos(string searchString)
        {
            var searchStringUppered = (searchString ?? string.Empty).ToUpper();

            IEnumerable<Droid.GalrotiaMobileWorkOrderService.EmployeeDefaultPayInfo> searchResults;

            if (!String.IsNullOrEmpty(searchStringUppered))
            {
                searchResults = _model.EmployeeDefaultPayInfos.Where((employeeDefaultPayInfo) =>
                    employeeDefaultPayInfo.ActualEmployee.LastName.ToUpper().Contains(searchStringUppered) ||
                    employeeDefaultPayInfo.ActualEmployee.FirstName.ToUpper().Contains(searchStringUppered) ||
                    employeeDefaultPayInfo.ActualEmployee.MiddleName.ToUpper().Contains(searchStringUppered) ||
                    employeeDefaultPayInfo.ActualEmployee.Number.ToUpper().Contains(searchStringUppered)).
                    OrderBy((employeeDefaultPayInfo) => Utilities.Formatters.FormatEmployeeDefaultPayInfoEmployeeNameAndNumber(employeeDefaultPayInfo.ActualEmployee)
                    );
            }
            else
            {
                searchResults = _model.EmployeeDefaultPayInfos.OrderBy((employeeDefaultPayInfo) => Utilities.Formatters.FormatEmployeeDefaultPayInfoEmployeeNameAndNumber(employeeDefaultPayInfo.ActualEmployee));
            }

            // A new collection replaces the old results on every change of the search text.
            _model.EmployeeDefaultPayInfosSearchResults = new ObservableCollection<Droid.GalrotiaMobileWorkOrderService.EmployeeDefaultPayInfo>(searchResults);
        }

        void employeeDefaultPayInfosSearchBar_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            SearchEmployeeDefaultPayInfos(e.NewTextValue);
        }

        void employeeDefaultPayInfosSearchResultsListView_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // The tapped item becomes the employee that submit_Tapped uses for an online Add; then
            // the normal layout comes back and the search bar loses focus.
            _model.EmployeeDefaultPayInfo = (Droid.GalrotiaMobileWorkOrderService.EmployeeDefaultPayInfo)e.Item;
            this.normalStackLayout.IsVisible = true;
            this.employeeDefaultPayInfosSearchStackLayout.IsVisible = false;
            this.employeeDefaultPayInfosSearchBar.Unfocus();
        }

        /// <summary>
        /// Closes the search panel without changing the employee already selected.
        /// </summary>
        void employeeDefaultPayInfosSearchCancel_Tapped(object sender, EventArgs e)
        {
            this.normalStackLayout.IsVisible = true;
            this.employeeDefaultPayInfosSearchStackLayout.IsVisible = false;

            this.employeeDefaultPayInfosSearchBar.Unfocus();
        }




        #endregion

        /// <summary>
        /// Cleared only when the loaded employee list is empty; it then blocks submit_Tapped for
        /// the rest of the page's life.
        /// </summary>
        bool _isAddEnabled = true;
        ViewModels.AddLaborViewModel _model;
        Func<FieldSheet.Models.WorkOrderDeep.LaborEntry, Task<object>> _callback;
        /// <summary>
        /// Set while a submit or cancel is running, so the two handlers cannot overlap or run
        /// twice.
        /// </summary>
        bool _disableNavigationControls;
    }
}
