/*
 * Lets the user add a supply entry to a work-order task or edit an existing one, and then save it
 * locally and upload it. The constructor picks Add or Edit mode and fills the bound view model.
 * OnAppearing matches the entry's vendor against the cached vendor list. The vendor search panel
 * swaps places with the main form. Submit validates the form, writes the values into the entry,
 * saves the work order, uploads it when online and undoes the change if the upload fails. Only
 * then does it invoke the caller's callback and pop the page; a shared busy flag stops Submit and
 * Cancel from running twice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Interfaces;
using FieldSheet.Models;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.ViewModels;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FieldSheet.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddSupplyPage : BasePage
	{
		/// <summary>
		/// Bound to the page content; holds the form values and, in Edit mode, the entry being
		/// edited.
		/// </summary>
		AddSupplyViewModel _model;
		/// <summary>
		/// Awaited once just before the page pops: with the saved entry on submit, or with null on
		/// cancel.
		/// </summary>
		private Func<SupplyEntry, Task<object>> _callback;
		/// <summary>
		/// Busy guard shared by Submit and Cancel; it is cleared again only on paths where the page
		/// stays open.
		/// </summary>
		bool _disableNavigationControls = false;

		/// <summary>
		/// A null supplyEntry means Add mode; otherwise the form is prefilled and that same object
		/// is changed on submit. The vendor is not copied here; OnAppearing resolves it.
		/// </summary>
		public AddSupplyPage(SupplyEntry supplyEntry, Models.WorkOrderDeep.Task task, Func<SupplyEntry, Task<object>> callback) : base(false, false, true)
		{
			InitializeComponent();
			
			if(supplyEntry != null)
			{
				_model = new AddSupplyViewModel() {
					AddedOnDate = supplyEntry.Date,
					Description = supplyEntry.Description,
					Quantity = supplyEntry.Quantity,
					Rate = supplyEntry.Rate,
					PartNumber = supplyEntry.PartNumber,
					Task = task,
					Comment = supplyEntry.Comment,
					SupplyEntryToEdit = supplyEntry,
					EditMode = AddSupplyViewModel.EditModeEnum.Edit
				};
			}
			else
			{
				_model = new AddSupplyViewModel()
				{ 
					Task = task,
					EditMode = AddSupplyViewModel.EditModeEnum.Add
				};
			}

			Content.BindingContext = _model;

			_callback = callback;
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			_model.ShowActivityIndicator = true;

			// Runs LoadVendors, which reads DataCache.Vendors, on a thread-pool thread while the
			// activity indicator shows.
			await System.Threading.Tasks.Task.Run(() => LoadVendors());

			if(_model.EditMode == AddSupplyViewModel.EditModeEnum.Edit)
			{
				// Edit mode: the first cached vendor whose Code equals the entry's stored
				// VendorCode becomes the selected vendor.
				foreach (Vendor vendor in DataCache.Vendors)
				{
					if (vendor.Code == _model.SupplyEntryToEdit.VendorCode)
					{
						_model.Vendor = vendor;
						break;
					}
				}

				// vendor no longer exists
				if(_model.Vendor == null || String.IsNullOrWhiteSpace(_model.Vendor.Code))
				{
					// With no match, a placeholder vendor is built from the entry's stored code
					// and name so the alert can show them. All controls are disabled and Submit is
					// hidden, and Cancel is re-enabled so the user can only leave the page.
					_model.Vendor = new Vendor() { 
						Code = _model.SupplyEntryToEdit.VendorCode,
						Name = _model.SupplyEntryToEdit.VendorName
					};

					UIUtilities.DisableAllControls((Layout<View>)Content);

					await DisplayAlert("", $"Vendor {_model.VendorCodeAndName} is no longer valid. Editing is disabled", "OK");

					submitButton.IsVisible = false;
					cancelButton.IsEnabled = true;
				}
			}

			rateEntry.Keyboard = Keyboard.Numeric;
			quantityEntry.Keyboard = Keyboard.Numeric;

			_model.ShowActivityIndicator = false;
		}

		private void WriteDiagnosticMessage(string message)
		{
			FieldSheetApp.WriteDiagnostic($"AddSupplyPage: {message}");
		}

		/// <summary>
		/// Shows the search panel in place of the form. If the bar held text, clearing it raises
		/// TextChanged, which refills the results with every vendor sorted by name.
		/// </summary>
		private async void vendorPseudoPickerLabel_Tapped(object sender, EventArgs e)
		{
			WriteDiagnosticMessage($"vendorPseudoPickerLabel_Tapped(): Enter");

			normalStackLayout.IsVisible = false;
			vendorsSearchStackLayout.IsVisible = true;

			vendorsSearchBar.Text = "";
		}

		async Task<object> LoadVendors()
		{
			var results = DataCache.Vendors;
			return new TaskCompletionSource<object>();
		}

		/// <summary>
		/// Leaving the field empty puts back "0" and skips validation; any other text must parse as
		/// a number.
		/// </summary>
		private async void quantityEntry_Unfocused(Ixrolia.Xamarin.CustomControls.CustomEntry quantityEntry, EventArgs e)
		{
			if(quantityEntry.Text == "")
			{
				quantityEntry.Text = "0";
				return;
			}

			await ValidateQuantityEntry(quantityEntry, e);
		}

		/// <summary>
		/// Clears a zero quantity on focus so the user can type without deleting the "0"; Unfocused
		/// restores "0" if the field is left empty.
		/// </summary>
		private void quantityEntry_Focused(object sender, EventArgs e)
		{
			if(_model.Quantity == 0)
			{
				quantityEntry.Text = "";
			}
		}

		/// <summary>
		/// Non-numeric text, for example "2x", shows an alert and returns focus to the field.
		/// </summary>
		private async Task<object> ValidateQuantityEntry(object sender, EventArgs e)
		{
			Entry quantityEntry = sender as Entry;

			if(!Double.TryParse(quantityEntry.Text, out double discarded))
			{
				await DisplayAlert("", "Quantity must be numeric.", "OK");
				quantityEntry.Focus();
			}

			return new TaskCompletionSource<object>();
		}

		private async void rateEntry_Unfocused(Ixrolia.Xamarin.CustomControls.CustomEntry rateEntry, EventArgs e)
		{
			if(rateEntry.Text == "")
			{
				rateEntry.Text = "0";
				return;
			}

			await ValidateRateEntry(rateEntry, e);
		}

		/// <summary>
		/// Same zero-clearing as for quantity; the rate is labelled "Cost" in every message.
		/// </summary>
		private void rateEntry_Focused(object sender, EventArgs e)
		{
			if(_model.Rate == 0)
			{
				rateEntry.Text = "";
			}
		}

		private async Task<object> ValidateRateEntry(object sender, EventArgs e)
		{
			Entry rateEntry = sender as Entry;

			if(!Double.TryParse(rateEntry.Text, out double discarded))
			{
				await DisplayAlert("", "Cost must be numeric.", "OK");
				rateEntry.Focus();
			}

			return new TaskCompletionSource<object>();
		}

		private async void submit_Tapped(object sender, EventArgs e)
		{
			if(_disableNavigationControls) { return; }
			_disableNavigationControls = true;

			_model.ShowActivityIndicator = true;

			StringBuilder errorMessage = new StringBuilder();

			// Builds a comma-separated list; with both fields blank the message reads "Required
			// fields: Description, Vendor".
			string missingRequiredFields = "";

			if (String.IsNullOrWhiteSpace(_model.Description))
			{
				missingRequiredFields += (missingRequiredFields != "" ? ", " : "") + "Description";
			}

			if (String.IsNullOrWhiteSpace(_model.VendorCodeAndName))
			{
				missingRequiredFields += (missingRequiredFields != "" ? ", " : "") + "Vendor";
			}

			if (!String.IsNullOrWhiteSpace(missingRequiredFields))
			{
				errorMessage.Append($"Required fields: {missingRequiredFields}");
			}

			string notGreaterThanZeroFields = "";

			// NaN needs its own check because NaN <= 0 is false. Rate 0 with quantity 2 gives
			// "Must be greater than 0: Cost".
			if (_model.Rate <= 0 || Double.IsNaN(_model.Rate))
			{
				notGreaterThanZeroFields += (notGreaterThanZeroFields != "" ? ", " : "") + "Cost";
			}
			if (_model.Quantity <= 0 || Double.IsNaN(_model.Quantity))
			{
				notGreaterThanZeroFields += (notGreaterThanZeroFields != "" ? ", " : "") + "Quantity";
			}

			if (!String.IsNullOrWhiteSpace(notGreaterThanZeroFields))
			{
				if (!String.IsNullOrWhiteSpace(errorMessage.ToString()))
				{
					// Separates the required-fields group from the greater-than-zero group with a
					// blank line when both are present.
					errorMessage.Append("\n\n");
				}

				errorMessage.Append($"Must be greater than 0: {notGreaterThanZeroFields}");
			}

			if (!String.IsNullOrWhiteSpace(errorMessage.ToString()))
			{
				_model.ShowActivityIndicator = false;
				await DisplayAlert("", errorMessage.ToString(), "OK");
				_disableNavigationControls = false;
				return;
			}

			SupplyEntry supplyEntry;

			if (_model.EditMode == AddSupplyViewModel.EditModeEnum.Edit)
			{
				supplyEntry = _model.SupplyEntryToEdit;
			}
			else
			{
				// Add mode: the new entry gets a tick-based Id, is attached to the task's
				// SupplyEntries and is linked back to the task before the save.
				supplyEntry = new SupplyEntry() { Id = DateTime.Now.Ticks.ToString() ?? "" };
				_model.Task.SupplyEntries.Add(supplyEntry);
				supplyEntry.Task = _model.Task;
			}

			supplyEntry.Comment = _model.Comment;
			supplyEntry.Date = _model.AddedOnDate;
			supplyEntry.Description = _model.Description;
			supplyEntry.PartNumber = _model.PartNumber;
			supplyEntry.Quantity = _model.Quantity;
			supplyEntry.Rate = _model.Rate;
			supplyEntry.VendorCode = _model.Vendor.Code;
			supplyEntry.VendorName = _model.Vendor.Name;

			// Flags the entry as not yet uploaded. The whole work order, with its children, is
			// saved locally before any network attempt, so an offline entry persists.
			supplyEntry.IsSavedToServer = false;

			DbManager.SaveWithChildren(_model.Task.WorkOrder);

			supplyEntry.Task.WorkOrder.IsInteractive = true;

			// The result, together with the login flags below, picks one of three paths: upload
			// now, defer the upload, or stay on the page.
			bool onNetworkAndLoggedIn = await LoggedInAndOnline(60);

			if (onNetworkAndLoggedIn)
			{
				var result = await DataCache.ProcessWorkOrderNeedingUpload(_model.Task.WorkOrder, true, false);

				// A failed upload rolls back: Add mode removes the entry from the task and the
				// database, and Edit mode restores the server values and stores them. The page
				// stays open.
				if (!result)
				{
					if (_model.EditMode == AddSupplyViewModel.EditModeEnum.Add)
					{
						_model.Task.SupplyEntries.Remove(supplyEntry);
						DbManager.Remove(supplyEntry);
						DbManager.Update(_model.Task.WorkOrder);
					}
					else
					{
						_model.SupplyEntryToEdit.RestoreValuesFromServer();
						DbManager.Update(_model.SupplyEntryToEdit);
						DbManager.Update(_model.Task.WorkOrder);
					}

					string errorMessageResult = $"Error {(_model.EditMode == AddSupplyViewModel.EditModeEnum.Add ? "adding" : "updating")} supply";

					// Adds the entry's last recorded app error, when there is one, under the
					// generic message.
					if(!String.IsNullOrWhiteSpace(supplyEntry.LastMobileAppError))
					{
						errorMessageResult = $"{errorMessageResult}\n{supplyEntry.LastMobileAppError}";
					}
					

					_model.ShowActivityIndicator = false;
					await DisplayAlert("", errorMessageResult, "OK");

					_disableNavigationControls = false;
					return;
				}
			}
			else if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
			{
				// Offline but logged in, or with login deferred: the local save stands, the work
				// order is marked non-interactive, and the flow goes on to the callback and the
				// pop.
				supplyEntry.Task.WorkOrder.IsInteractive = false;

				_model.ShowActivityIndicator = false;
				await DisplayAlert("", "No network available. Supply entry will be automatically uploaded when back online.", "OK");
			}
			else
			{
				// Neither online nor logged in: the page stays open, and the busy guard and
				// activity indicator are reset so Submit and Cancel work again.
				_model.ShowActivityIndicator = false;
				_disableNavigationControls = false;
				return;
			}

			// Reached only after a successful upload or a deferred offline save. The guard is not
			// reset because the page is leaving.
			await _callback(supplyEntry);

			await Navigation.PopAsync();
		}

		private async void cancel_Tapped(object sender, EventArgs e)
		{
			if(_disableNavigationControls) { return; }
			_disableNavigationControls = true;

			// Cancel hands null to the caller; nothing was written to the entry, because only
			// Submit copies the form values into it.
			await _callback(null);

			await Navigation.PopAsync();
		}

		private void addedOnDatePicker_Tapped(object sender, EventArgs e)
		{
			// Tapping the label opens the date picker by focusing it.
			addedOnDatePicker.Focus();
		}

		private async void vendorsSearchBar_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Matching ignores case and finds substrings in Name or Code; "ab" matches the name
			// "Cabco" or the code "AB12". Results sort by name and replace the collection on each
			// keystroke.
			string searchStringUppered = (e.NewTextValue ?? string.Empty).ToUpper();

			IEnumerable<Vendor> searchResults;

			if (!String.IsNullOrEmpty(searchStringUppered))
			{
				searchResults = DataCache.Vendors.Where(vendor => vendor.Name.ToUpper().Contains(searchStringUppered) || vendor.Code.ToUpper().Contains(searchStringUppered)).OrderBy(vendor => vendor.Name);
			}
			else
			{
				searchResults = DataCache.Vendors.OrderBy(vendor => vendor.Name);
			}

			_model.VendorsSearchResults = new ObservableCollection<Vendor>(searchResults);

			_model.ShowActivityIndicator = false;
		}

		private void vendorsSearchResultsListView_Focused(object sender, FocusEventArgs e)
		{
			
		}

		private void vendorsSearchResultsListView_Unfocused(object sender, FocusEventArgs e)
		{
			
		}

		private async void vendorsSearchResultsListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// Picking a row sets the vendor and returns to the form; an item that is not a Vendor
			// would leave the vendor null.
			_model.Vendor = e.Item as Vendor;

			normalStackLayout.IsVisible = true;
			vendorsSearchStackLayout.IsVisible = false;

			vendorsSearchBar.Unfocus();

			_model.ShowActivityIndicator = false;
		}

		private async void vendorsSearchCancel_Tapped(object sender, EventArgs e)
		{
			// Closing the search keeps the previously selected vendor.
			normalStackLayout.IsVisible = true;
			vendorsSearchStackLayout.IsVisible = false;

			vendorsSearchBar.Unfocus();

			_model.ShowActivityIndicator = false;
		}

		private void quantityEntry_Unfocused(object sender, FocusEventArgs e)
		{
			
		}
	}
}
