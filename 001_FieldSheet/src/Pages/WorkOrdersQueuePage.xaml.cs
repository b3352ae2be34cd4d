using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.ViewModels;
using Ixrolia.Xamarin;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkOrdersQueuePage : BasePage
    {
        WorkOrdersQueueViewModel _model;

        public WorkOrdersQueuePage() : base(true, true, true)
        {
            InitializeComponent();

            // Makes the pending-actions parts of the shared work order template visible on this
            // page.
            Resources["DoShowPendingActions"] = true;
        }


        void WriteDiagnosticMessage(string message) => FieldSheetApp.WriteDiagnostic($"{nameof(WorkOrdersQueuePage)}: {message}");

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The view model is created and loaded only on the first appearance; later appearances
            // keep the existing list, which is reloaded after each action and on pull-to-refresh.
            if (_model == null)
            {
                _model = new WorkOrdersQueueViewModel();
                _model.LoadWorkOrders();
                Content.BindingContext = _model;
            }
        }


        // Actions:
        // 
        // Work order details
        // Refresh from server (if online) or Discard changes (if offline)
        // Discard new work order request
        // Clear Errors To Retry Upload (if there are any upload errors)

        async void workOrdersListView_ItemTapped(object sender, ItemTappedEventArgs args)
        {
            WorkOrder workOrder = args.Item as WorkOrder;

            List<string> menuItems = new List<string>
            {
                "Work order details",
            };

            // A positive GalrotiaId marks a work order already known to the server; zero or negative
            // marks a new request that exists only on the device, so it can only be discarded, not
            // refreshed.
            if (workOrder.GalrotiaId > 0)
            {
                // The refresh option is offered only when connectivity tests good at tap time;
                // otherwise the only way to drop pending edits is to discard them locally.
                bool isNetworkAvailable = await NetworkTestUtility.Instance.TestNetworkConnectivity();

                if (isNetworkAvailable)
                {
                    menuItems.Add("Refresh from server");
                }
                else
                {
                    menuItems.Add("Discard changes");
                }
            }
            else
            {
                menuItems.Add("Discard new work order request");
            }

            if (workOrder.HasMobileAppErrorsIncludingChildren || workOrder.UBCompletionErrors.Count > 0)
            {
                menuItems.Add("Clear Errors To Retry Upload");
            }


            string action = await DisplayActionSheet("Select Action", "Cancel", null, menuItems.ToArray());

            try
            {
                // These strings must match the menu item texts added above exactly, since the
                // chosen action is identified only by its text.
                if (action == "Cancel")
                {

                }
                else if (action == "Work order details")
                {
                    // For new work order requests, return to the Add Work Order page with all the previously-entered data so the user can make more changes, or just re-submit the request. Pass a callback which updates the UI when changes are made on the add page. 
                    if (workOrder.GalrotiaId <= 0)
                    {
                        AddWorkOrderPage page = new AddWorkOrderPage(workOrder, null, async (newWorkOrder) => await AddWorkOrderCallback(newWorkOrder));
                        await Navigation.PushAsync(page);
                    }

                    // For previously submitted work orders, go to the work order details page where the user can see the previously-submitted details along with any pending modifications. 
                    else if (workOrder.NeedsUpload)
                    {
                        WorkOrderDetailsPage page = new WorkOrderDetailsPage(workOrder);
                        await Navigation.PushAsync(page);
                    }
                }
                else if (action == "Refresh from server")
                {
                    bool okToReset = await DisplayAlert("", "Any pending changes will be discarded. This action cannot be undone. Continue?", "Yes", "No");

                    if (!okToReset)
                        return;

                    // Connectivity is checked again after confirmation, because it may have
                    // changed while the menu and alert were open.
                    if (await LoggedInAndOnline())
                    {
                        // Show the spinner, refresh the work order and then turn off the spinner
                        _model.ShowActivityIndicator = true;

                        string errorMessage = await Services.DataCache.ReloadWorkOrder(workOrder);

                        // The spinner is turned off before any alert so it does not stay visible
                        // behind the message.
                        _model.ShowActivityIndicator = false;

                        if (!String.IsNullOrWhiteSpace(errorMessage))
                        {
                            errorMessage = $"Error refreshing work order\n{errorMessage}";
                            await DisplayAlert("", errorMessage, "OK");
                        }
                        else
                        {
                            // The list is reloaded only on success, since a refreshed work order
                            // may no longer have anything pending and would drop off the list.
                            _model.LoadWorkOrders();
                            await DisplayAlert("", "Work order refresh successful.", "OK");
                        }

                    }


                }
                else if (action == "Discard changes")
                {
                    bool okToReset = await DisplayAlert("", "Any pending changes will be discarded. This action cannot be undone. Continue?", "Yes", "No");

                    if (!okToReset)
                        return;

                    DataCache.DiscardWorkOrderPendingChanges(workOrder);
                    _model.LoadWorkOrders();
                    await DisplayAlert("", "Work order changes discarded.", "OK");

                }
                else if (action == "Discard new work order request")
                {
                    bool okToReset = await DisplayAlert("", "This change cannot be undone. Discard this new work order request?", "Yes", "No");

                    if (!okToReset)
                        return;

                    DataCache.DiscardWorkOrder(workOrder);
                    _model.LoadWorkOrders();
                    await DisplayAlert("", "New work order request discarded.", "OK");
                }
                else if (action == "Clear Errors To Retry Upload")
                {
                    // Errors are cleared before the upload so that the retried upload does not
                    // skip or re-report this work order on the basis of its old errors.
                    workOrder.ClearMobileAppErrorsIncludingChildren();
                    workOrder.UBCompletionErrors.Clear();

                    await DisplayAlert("", "Errors cleared. Uploading all pending activity.", "OK");

                    _model.ShowActivityIndicator = true;

                    // This uploads all pending activity, not just the tapped work order.
                    await DataCache.UploadPendingActivity();

                    _model.ShowActivityIndicator = false;
                }
            }
            finally
            {
                // Clearing the selection in every exit path, including the early returns after a
                // declined confirmation, lets the same row be tapped again and keeps it from
                // staying highlighted.
                workOrdersListView.SelectedItem = null;
            }
        }

        async void workOrdersListView_Refreshing(object sender, EventArgs args)
        {
            _model.LoadWorkOrders();

            workOrdersListView.IsRefreshing = false;
        }

        /// <summary>
        /// Called by the add page when changes are made; a null work order means nothing changed,
        /// so the list is left as is.
        /// </summary>
        public async Task<object> AddWorkOrderCallback(WorkOrder newWorkOrder)
        {
            var tcs = new TaskCompletionSource<object>();

            if (newWorkOrder != null)
            {
                _model.LoadWorkOrders();
            }

            return tcs;
        }
    }
}
