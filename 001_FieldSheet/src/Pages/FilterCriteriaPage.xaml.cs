/*
 * Lets the user edit filter criteria on a private copy and write them back to the caller's
 * instance only when the filter is confirmed. The constructor keeps the caller's criteria and
 * callback and subscribes to the invalid-assignee message, and OnAppearing builds the copy once
 * and binds a view model around it. Filter checks the network, the statuses and the assignee,
 * turns picker indexes into stored values, copies the result back, marks it dirty, saves it,
 * awaits the callback and pops the page. Cancel only clears the dirty flag and pops, while a
 * shared flag blocks repeated Filter or Cancel taps.
 */
using Esri.ArcGISRuntime.Geometry;
using FieldSheet.Models;
using FieldSheet.ViewModels;
using System;
using System.Threading.Tasks;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterCriteriaPage : BasePage
    {
        #region Fields

        /// <summary>
        /// View model over the working copy; it stays null until the first OnAppearing and is
        /// replaced wholesale by Reset.
        /// </summary>
        private FilterCriteriaViewModel _model = null;
        /// <summary>
        /// The caller's instance, changed here only by the copy-back in Filter and by the IsDirty
        /// writes in Filter and Cancel.
        /// </summary>
        private FilterCriteria _originalFilterCriteria = null;
        /// <summary>
        /// Awaited after the copy-back and before the page pops; its returned object is ignored.
        /// </summary>
        private Func<Task<object>> _callback = null;
        /// <summary>
        /// Set by the first Filter or Cancel tap; Filter clears it on each failed check so the user
        /// can retry, while a successful Filter and Cancel leave it set because the page is
        /// leaving.
        /// </summary>
        private bool _disableNavigationControls = false;

        #endregion

        #region Constructors 

        public FilterCriteriaPage(FilterCriteria filterCriteria, Func<Task<object>> callback): base(false, false, true)
        {
            this.InitializeComponent();

            // The alert resets the assignee type display on the copy being edited, not on the
            // caller's criteria instance.
            MessagingCenter.Subscribe<AssigneeSearchDefinition>(this, "User is not a valid assignee.", async (message) =>
            {
                await DisplayAlert("", "Invalid Assignee.  User must have a valid employee record and be added to a Servicing Department via the Crew and Labor Program.", "OK");
                _model.FilterCriteria.AssigneeFilter.RefreshAssigneeTypeDisplay();
            });

            _originalFilterCriteria = filterCriteria;
            _callback = callback;
        }

        #endregion

        #region Methods and Event Handlers

        private void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic(String.Format("{0}: {1}", nameof(FilterCriteriaPage), message));
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing also runs when the page shows again after a page pushed over it, so the
            // null check keeps the user's pending edits instead of copying the original again.
            if (_model == null)
            {
                try
                {
                    FilterCriteria filterCriteria = new FilterCriteria();
                    // Editing a copy means Cancel leaves the caller's criteria exactly as they
                    // were.
                    FilterCriteria.Copy(_originalFilterCriteria , filterCriteria);
                    _model = new FilterCriteriaViewModel(filterCriteria);
                }
                catch (Exception ex)
                {
                    WriteDiagnosticMessage(String.Format("OnAppearing(): Exception: {0}" , ex.ToString()));
                    string text = Formatters.FormatExceptionTree(ex);
                    var message = "Error retrieving data";
                    if (!String.IsNullOrWhiteSpace(text))
                        message = String.Format("{0}\n{1}", message, text);
                    await DisplayAlert("", message, "OK");
                    await Navigation.PopToRootAsync();
                }
            }

            // Rebinding on every appearance also rebinds the model created by Reset.
            Content.BindingContext = _model;
        }


        private async void reset_Tapped(System.Object sender, System.EventArgs e)
        {
            // Reset discards all edits in favour of default criteria, but the caller's instance
            // keeps its values until Filter copies back.
            FilterCriteria filterCriteria = new FilterCriteria();
            _model = new FilterCriteriaViewModel(filterCriteria);
            Content.BindingContext = _model;
        }

        private async void filter_Tapped(System.Object sender, System.EventArgs e)
        {
            if (_disableNavigationControls == true)
                    return; 
            _disableNavigationControls = true; 
            bool bNetworkAvailable = await TestNetwork();
            if (!bNetworkAvailable)
            {
                await DisplayAlert("", "No network connection. Unable to change filter.", "OK");
                _disableNavigationControls = false;
                return;
            }

            // Rejects a filter with no status selected.
            if (_model.FilterCriteria.GetSelectedStatusCodes().Count == 0)
            {
                await DisplayAlert("", "At least one Status must be specified.", "OK");
                _disableNavigationControls = false;
                return;
            }

            // Without a chosen assignee id, only the three types that need no specific person
            // pass; any other type index, such as one that names a person, with a null id is
            // treated as an unfinished assignee filter.
            if (_model.FilterCriteria.AssigneeFilter.AssignedToId == null)
            {
                if ((_model.FilterCriteria.AssigneeFilter.AssignedToType != _model.FilterCriteria.AssigneeFilter.AssigneeTypes.IndexOf("Assigned to me")) &&
                    (_model.FilterCriteria.AssigneeFilter.AssignedToType != _model.FilterCriteria.AssigneeFilter.AssigneeTypes.IndexOf("Assigned to anyone")) &&
                    (_model.FilterCriteria.AssigneeFilter.AssignedToType != _model.FilterCriteria.AssigneeFilter.AssigneeTypes.IndexOf("Unassigned")))
                {
                    await DisplayAlert("", "Please complete assignee filter.", "Ok");
                    _disableNavigationControls = false;
                    return;
                }
            }

            // The view model holds picker indexes, so they are turned into the code and day offset
            // here, before the copy-back, so the caller receives real values.
            _model.FilterCriteria.ServicingDepartmentCode = _model.ServicingDepartmentIndexToCode();
            _model.FilterCriteria.StartingDayOffset = _model.StartingDayOffsetIndexToInt();

            // Reverse of the copy in OnAppearing: the working copy now overwrites the caller's
            // criteria.
            FilterCriteria.Copy(_model.FilterCriteria, _originalFilterCriteria);
            // IsDirty tells the caller that the criteria changed, the opposite of what Cancel
            // sets.
            _originalFilterCriteria.IsDirty = true;
            _model.FilterCriteria.SaveToSettings();

            // The callback runs while this page is still on the stack, and the page pops only
            // after it finishes.
            await _callback();
            await Navigation.PopAsync();
        }

        private async void cancel_Tapped(System.Object sender, System.EventArgs e)
        {
            if (_disableNavigationControls == true)
                return;
            _disableNavigationControls = true;
            _originalFilterCriteria.IsDirty = false; 
            await Navigation.PopAsync();
        }

        private async void activeSection_Tapped(System.Object sender, System.EventArgs e)
        {
            // Flips whether the active status section is expanded.
            _model.IsActiveExpanded = !_model.IsActiveExpanded;
        }

        private async void inactiveSection_Tapped(System.Object sender, System.EventArgs e)
        {
            _model.IsInactiveExpanded = !_model.IsInactiveExpanded;
        }

        // Enforce behavior such that if any active status is selected, all active statuses are selected
        // and if any inactive status is selected, all inactive statuses are selected.
        // toggle all other active fields if any are toggled on or off
        void selectActiveChanged(Object sender, System.EventArgs e)
        {
            WriteDiagnosticMessage("selectActiveChanged - enter");
            // Sets each of the five active statuses to the single ActiveSelected value.
            _model.FilterCriteria.NewStatus = _model.ActiveSelected;
            _model.FilterCriteria.InProgressStatus = _model.ActiveSelected; 
            _model.FilterCriteria.ApprovedStatus = _model.ActiveSelected; 
            _model.FilterCriteria.UBEnteredStatus = _model.ActiveSelected; 
            _model.FilterCriteria.UBPrintedExportedStatus = _model.ActiveSelected; 
            WriteDiagnosticMessage("selectActiveChanged - exit");

        }

        // See comment for selectActiveChanged.
        void selectInactiveChanged(Object sender, System.EventArgs e)
        {
            WriteDiagnosticMessage("selectInactiveChanged - enter");
            // Sets each of the nine inactive statuses to the single InactiveSelected value.
            _model.FilterCriteria.RejectedStatus = _model.InactiveSelected;
            _model.FilterCriteria.SubmittedStatus = _model.InactiveSelected; 
            _model.FilterCriteria.OnHoldStatus = _model.InactiveSelected; 
            _model.FilterCriteria.ClosedStatus = _model.InactiveSelected; 
            _model.FilterCriteria.AccountingCompleteStatus = _model.InactiveSelected;
            _model.FilterCriteria.CanceledStatus = _model.InactiveSelected; 
            _model.FilterCriteria.UBFieldCompleteStatus = _model.InactiveSelected; 
            _model.FilterCriteria.CloseSubmittedStatus = _model.InactiveSelected; 
            _model.FilterCriteria.UBThirdPartyCompleteStatus = _model.InactiveSelected; 
            WriteDiagnosticMessage("selectInactiveChanged - exit");
        }

     
        #endregion
    }
}
