/*
 * Lets a user add or edit one labor entry on a work order, then saves it online or to an offline
 * store. The constructor builds the employee search-result rows and wires the search bar to open a
 * work order page for scanning a labor code. SetPageOwnedViewModelPropertiesByParams fills the
 * shared view model from incoming PageParams in one of three modes: editing an existing labor,
 * adding a new one, or returning from a scan. OnSubmit checks the view model first, then saves
 * through one of three paths. On success it marks shared state dirty and navigates back, or to the
 * labor list after an edit.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FieldSheet.Extensions;
using FieldSheet.Pages.Equipment;
using FieldSheet.Pages.WorkOrder;
using FieldSheet.ViewModels;
using FieldSheet.ViewModels.EmployeeDefaultPayInfos;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
    /// <summary>
    /// AddLabor page class.
    /// Makes use of the code behind here instead of an MVVM pattern like the rest of the app primarily due to the way the picker is populated.
    /// Puts employee list into the viewmodel, then the pickerlist is a an {X}-to-1, which I didn't feel like creating another viewmodel for.
    /// Additional attempts to bind through the viewmodel were beeing blocked.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddLaborPage : BasePage
    {
        /// <summary>
        /// InitializeComponent has to run first, because the list view and search bar used below
        /// are the named controls it creates.
        /// </summary>
        public AddLaborPage()
        {
            InitializeComponent();

            // The template is built in code, so each result row is a fresh ViewCell whose labels
            // bind to the item shown in that row.
            employeeDefaultPayInfosSearchResultsListView.ItemTemplate = CreateEmployeeDefaultPayInfosItemTemplate();
            
            // New entries default to today. In edit mode SetPageOwnedViewModelPropertiesByParams
            // later replaces this only when the labor has a StartTime.
            vm.StartDate.Date = DateTime.Today;

            // Pressing search opens the work order page with this view model as ResultIdReceiver.
            // The scan result comes back through the branch that checks ReceipientId and ResultId.
            employeeDefaultPayInfosSearchBar.SearchBar.SearchCommand = new Command(() => OnLaborCodeBarcodeScan(new PageParams
            {
                ResultIdReceiver = vm
            }));
        }

        /// <summary>
        /// Each row is a two-column grid: number, then last, first and middle name. The star widths
        /// split the row 1:3, so a 400-wide row gives 100 to the number and 300 to the names.
        /// </summary>
        private static DataTemplate CreateEmployeeDefaultPayInfosItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.75, GridUnitType.Star) }
                    }
                };

                var numberLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // Every binding path goes through ActualEmployee, so each item in the list's
                // source must expose that property.
                numberLabel.SetBinding(Label.TextProperty, "ActualEmployee.Number");
                Grid.SetRow(numberLabel, 0);
                Grid.SetColumn(numberLabel, 0);
                grid.Children.Add(numberLabel);

                var nameStackLayout = new StackLayout
                {
                    Spacing = 6,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(nameStackLayout, 0);
                Grid.SetColumn(nameStackLayout, 1);

                var lastNameLabel = new Label { VerticalOptions = LayoutOptions.Center };
                // The format adds a trailing comma, so the names read as "Smith, John Allen",
                // spaced 6 apart in the horizontal stack.
                lastNameLabel.SetBinding(Label.TextProperty, "ActualEmployee.LastName", stringFormat: "{0},");
                nameStackLayout.Children.Add(lastNameLabel);

                var firstNameLabel = new Label { VerticalOptions = LayoutOptions.Center };
                firstNameLabel.SetBinding(Label.TextProperty, "ActualEmployee.FirstName");
                nameStackLayout.Children.Add(firstNameLabel);

                var middleNameLabel = new Label { VerticalOptions = LayoutOptions.Center };
                middleNameLabel.SetBinding(Label.TextProperty, "ActualEmployee.MiddleName");
                nameStackLayout.Children.Add(middleNameLabel);

                // The stack is added to the grid only after its three labels. Its row and column
                // were already set when it was created.
                grid.Children.Add(nameStackLayout);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// The branches are checked in order, so a passed WorkOrderLabor means edit mode even if
        /// AddNewTransaction is also set. When no branch matches, only the three header values
        /// below are copied.
        /// </summary>
        protected override async Task SetPageOwnedViewModelPropertiesByParams(PageParams passedParams)
        {
            vm.WorkOrderHeader = passedParams.WorkOrderHeader;
            vm.ViewWorkOrder = passedParams.ViewWorkOrder;
            vm.WorkOrderInputParams = passedParams.WorkOrderInputParams;

            if (passedParams.WorkOrderLabor != null)
            {
                // workorder labor is an edited transaction
                vm.IsEditTransaction = true;
                // FirstOrDefault leaves SelectedEmployee null when the labor's employee number is
                // not in Config.EmployeeList.
                vm.SelectedEmployee = Config.EmployeeList.FirstOrDefault(x => x.Number == passedParams.WorkOrderLabor.EmployeeNumber);
                
                // StartTime is a string parsed with DateTime.Parse. A null StartTime keeps the
                // today default set in the constructor.
                if (passedParams.WorkOrderLabor.StartTime != null)
                    vm.StartDate.Date = DateTime.Parse(passedParams.WorkOrderLabor.StartTime);
                
                vm.WorkOrderLabor = passedParams.WorkOrderLabor;
                vm.Hours = passedParams.WorkOrderLabor.Hours.ToString();
                // Only the id and display text are copied into a new LaborCode. A labor with no
                // code leaves vm.LaborCode null.
                vm.LaborCode = passedParams.WorkOrderLabor.LaborCode != null ? new LaborCode { LaborCodeId = passedParams.WorkOrderLabor.LaborCode.Id, SearchDisplay = passedParams.WorkOrderLabor.LaborCode.ToString() } : null;
                vm.WorkComment = passedParams.WorkOrderLabor.Comment;
            }
            else if (passedParams.AddNewTransaction)
            {
                // editting adding a new transaction
                vm.SelectedEmployee = Config.EmployeeList.FirstOrDefault(x => x.Number == Config.GetUserEmployeeNumber());

                // A new entry defaults to the signed-in user's employee and, when the header has
                // one, to the header's last labor code.
                if (vm.WorkOrderHeader?.LastLaborCode != null)
                {
                    vm.LaborCode = new LaborCode { LaborCodeId = vm.WorkOrderHeader.LastLaborCode.Id, SearchDisplay = vm.WorkOrderHeader.LastLaborCode.ToString() };
                }
            }
            else if (passedParams.ReceipientId > 0 && passedParams.ResultId > 0)
            {
                // coming back from barcode scan
                await vm.WorkOrderRepository.SaveWorkOrderLaborCode(passedParams.ResultId, passedParams.ReceipientId);
                // The display text comes from the cached labor code list. An id missing from
                // Config.LaborCodeList leaves the display text empty.
                vm.LaborCode = new LaborCode { LaborCodeId = passedParams.ReceipientId, SearchDisplay = Config.LaborCodeList.FirstOrDefault(x => x.Id == passedParams.ReceipientId)?.ToString() };
            }
        }
        
        /// <summary>
        /// Opens the work order page modally, passing along the params built by the search command.
        /// </summary>
        private void OnLaborCodeBarcodeScan(PageParams passedParams)
        {
            PushModalMainPage(new WorkOrderPage(vm.WorkOrderInputParams)
            {
                Params = passedParams
            }, false);
        }

        /// <summary>
        /// Nothing is saved unless CheckForSubmitReady returns true. Then one of three paths runs:
        /// editing a transaction, adding offline (device offline and the work order in offline
        /// mode), or adding through the online repository.
        /// </summary>
        private async void OnSubmit(object sender, EventArgs e)
        {
            var success = await vm.CheckForSubmitReady();

            if (!success) return;

            if (vm.IsEditTransaction)
            {
                // Edits go to the offline repository only when the device is both an offline
                // device and currently in offline mode. Otherwise they go to the server.
                if (Config.IsOfflineDevice && Config.IsOfflineMode)
                {
                    try
                    {
                        await vm.OfflineLaborRepository.UpdateOfflineLabor(vm.WorkOrderLabor);
                        await App.Current.MainPage.DisplayToastAsync("Labor successfully updated");
                    }
                    catch (Exception ex)
                    {
                        // On failure the error is logged and the page goes back. The return skips
                        // the dirty flag and navigation at the end of the method.
                        SubmitLogError(ex);
                        await OnBackButtonPressed();
                        return;
                    }
                }
                else
                {
                    var response = await vm.WorkOrderRepository.UpdateWorkOrderLabor(vm.WorkOrderLabor);

                    // Only status 200 counts as success. Any other status goes back without a
                    // message and skips the success handling below.
                    if (response.Status == 200)
                    {
                        await App.Current.MainPage.DisplayToastAsync("Labor successfully updated");
                    }
                    else
                    {
                        await OnBackButtonPressed();
                        return;
                    }
                }
            }
            else if (Config.IsOfflineDevice && vm.ViewWorkOrder.IsOfflineMode)
            {
                try
                {
                    // Only the FastView offline action writes the labor. Any other offline action
                    // saves nothing, so the page stays open with the entry and says so.
                    if (vm.OfflineAction == OfflineAction.FastView)
                    {
                        // The work order type is sent as "PROJECT" or "RETAIL" from IsProj. Hours
                        // are converted from text, and the current time is passed as the last
                        // argument.
                        await vm.FastViewRepository.AddWorkOrderLabor(vm.ViewWorkOrder.FormattedWorkOrderNumber, vm.ViewWorkOrder.IsProj ? "PROJECT" : "RETAIL",
                            vm.ViewWorkOrder.StartDate, vm.ViewWorkOrder.StopDate, vm.Hours.ToDouble(), vm.SelectedEmployee.Number, vm.ViewWorkOrder.HeaderLocationId, 
                            vm.StartDate.Date, vm.LaborCode.LaborCodeId, vm.WorkComment, vm.ViewWorkOrder.HeaderLastUpdateCount , DateTime.Now);

                        await App.Current.MainPage.DisplayToastAsync("Labor successfully added");
                    }
                    else
                    {
                        await DisplayAlert("Error", "Labor could not be added offline.", "OK");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    SubmitLogError(ex);
                    await OnBackButtonPressed();
                    return;
                }
            }
            else
            {
                // The online add sends the header, hours, date, labor code id, comment, employee
                // number, WorkId and ViewOnly flag. It reads vm.LaborCode directly, so the call
                // needs a labor code to be set.
                var response = await vm.WorkOrderRepository.AddWorkOrderLabor(vm.WorkOrderHeader, vm.Hours.ToDouble(), vm.StartDate.Date, 
                    vm.LaborCode.LaborCodeId, vm.WorkComment, vm.SelectedEmployee.Number, vm.WorkId, vm.ViewOnly);

                if (response.Status == 200)
                {
                    await App.Current.MainPage.DisplayToastAsync("Labor successfully added");
                }
                else if (response.Status == -15 && response.Text == "LaborCode Required!")
                {
                    // If the work order settings for the location are not configured properly this error will be thrown.
                    // This applies to any configuration whose packet setting is set to require a Labor Code.

                    await DisplayAlert("Error", "Labor Code is not valid.", "OK");
                    // Returning here keeps the page and its entries open, so the user can pick
                    // another labor code and submit again.
                    return;
                }
                else
                {
                    await OnBackButtonPressed();
                    return;
                }
            }

            // This point is reached only after one of the success toasts above. It marks the
            // shared state dirty and sets LastTransactionDate to -1 on the work order view.
            IsDirtyManager.SetIsDirty(true);
            vm.ViewWorkOrder.LastTransactionDate = -1;

            if (vm.IsEditTransaction)
            {
                // After an edit, a LaborPage already on the navigation stack is reused, or a new
                // one is created. It is refreshed explicitly before the stack is popped to its
                // root.
                var stackPages = App.Current.MainPage.Navigation.NavigationStack;
                var newRootPage = stackPages.FirstOrDefault(x => x is LaborPage) ?? new LaborPage(vm.WorkOrderInputParams);

                // Not usually needed as an entry point on the LaborPage onAppearing, but here from an edit transaction we need it on a refresh
                await ((LaborPage)newRootPage).LaborPageOnAppearing();
                

                if (newRootPage != null)
                    App.Current.MainPage.Navigation.PopToRootAsync();
            }
            else
            {
                // After adding a new labor, the page simply goes back to where it was opened from.
                await OnBackButtonPressed();
            }
        }

        /// <summary>
        /// Logs the exception with the current entry's values. Header, work order view and labor
        /// code are read with null-conditionals, so missing ones are logged as empty. The method
        /// returns void, so callers go on to navigate back while the log call is still running.
        /// </summary>
        private async void SubmitLogError(Exception ex)
        {
            // log the error
            await Config.Logger.LogError(ex, new LogParam
            {
                { "WorkId", $"{vm.WorkId}" },
                { "WorkOrderNumber", vm.WorkOrderHeader?.FormattedWorkOrderNumber },
                { "IsOfflineDevice", $"{Config.IsOfflineDevice}" },
                { "IsOfflineMode", $"{Config.IsOfflineMode}" },
                { "ViewWorkOrderFeetureBarcodeGuid", vm.ViewWorkOrder?.FeatureBarcodeGuid },
                { "ViewWorkOrderFeatureId", vm.ViewWorkOrder?.FeatureId.ToString() },
                { "ViewWorkOrderFormattedWorkOrderNumber", vm.ViewWorkOrder?.FormattedWorkOrderNumber },
                { "ViewWorkOrderIsProject", vm.ViewWorkOrder?.IsProj.ToString() },
                { "ViewWorkOrderLayerId", vm.ViewWorkOrder?.LayerId.ToString() },
                { "ViewWorkOrderStartDate", vm.ViewWorkOrder?.StartDate.ToDisplayLongDateString() },
                { "ViewWorkOrderStopDate", vm.ViewWorkOrder?.StopDate.ToDisplayLongDateString() },
                { "ViewWorkOrderPWDisplayCode", vm.ViewWorkOrder?.PWDisplayCode.ToString() },
                { "TransactionDate", vm.StartDate.Date.ToDisplayLongDateString() },
                { "Hours", vm.Hours },
                { "LaborCodeId", $"{vm.LaborCode?.LaborCodeId}" },
                { "Comments", vm.WorkComment },
                { "EmployeeNumber", vm.SelectedEmployee.Number },
                { "ViewOnly", $"{vm.ViewOnly}" },
            });
        }
    }
}
