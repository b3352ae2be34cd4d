namespace FieldSheet.Pages
{
	using System;
	using System.Threading.Tasks;
	using FieldSheet.Models.WorkOrderDeep;
	using FieldSheet.Services;
	using FieldSheet.ViewModels;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UBWorkOrderCompletionPage : BasePage
	{
		UBWorkOrderCompletionViewModel _model;
		public UBWorkOrderCompletionPage(WorkOrder workOrder) : base(false, false, true)
		{
			InitializeComponent();

			_model = new UBWorkOrderCompletionViewModel(workOrder);
			Content.BindingContext = _model;
		}
		bool _disableNavigationControls;

		protected async override void OnAppearing()
		{
			base.OnAppearing();
		}
		async void expandUBCompletionErrors_Tapped(object sender, EventArgs e)
		{
			_model.AreCompletionErrorsExpanded = true;
		}
		async void collapseUBCompletionErrors_Tapped(object sender, EventArgs e)
		{
			_model.AreCompletionErrorsExpanded = false;
		}
		void completionDatePicker_Tapped(object sender, EventArgs e)
		{
			completionDatePicker.Focus();
		}
		async void cancel_Tapped(object sender, EventArgs e)
		{
			// The keyboard is hidden even when a repeat tap is ignored.
			KeyboardUtility.HideKeyboard();
			if (_disableNavigationControls)
			{
				return;
			}
			// Set before the first await so a second tap during PopAsync does nothing.
			_disableNavigationControls = true;

			if (_model.WorkOrder.UBCompletionInfo != null)
			{
				// Discards the page's edits so the order shows server values after leaving.
				_model.WorkOrder.UBCompletionInfo.RestoreValuesFromServer();
			}
			foreach (UBWorkOrderServiceInfo ubWorkOrderServiceInfo in _model.WorkOrder.UBWorkOrderServiceInfos.Items)
			{
				ubWorkOrderServiceInfo.RestoreValuesFromServer();
			}

			// Pop the page
			await Navigation.PopAsync();
		}
		async void submitOrNext_Tapped(object sender, EventArgs e)
		{
			_model.SetModelFromPickerValues();
			// Only a non-blank value is remembered, so an empty entry never overwrites the stored
			// setting.
			if (!string.IsNullOrWhiteSpace(_model.WorkOrder.UBCompletionInfo.RecordedBy))
			{
				FieldSheetApp.FieldSheetSettings.SetSettingValue(
					FieldSheetSettingsKeys.UB_RECORDED_BY_KEY,
					_model.WorkOrder.UBCompletionInfo.RecordedBy);
			}
			// Determine if we are on the last meet vs the next meter button
			if (_model.SubmitOrNextLinkText == "SUBMIT")
			{
				bool succeeded = await Save();
				if (succeeded)
				{
					// Pop the page
					await Navigation.PopAsync();
				}
			}
			else
			{
				// Determine next page
				await Navigation.PushAsync(
					new UBMeterDetailsPage(isCompletionMode: true,
						_model.WorkOrder, serviceInfoIndex: 0));
			}
		}
		/// <summary>
		/// Returns true when the order may leave the page: uploaded with no completion errors, or
		/// stored offline while logged in or with offline login deferred. Returns false after
		/// upload errors or when not logged in, so the caller keeps the page open.
		/// </summary>
		async Task<bool> Save()
		{
			_model.WorkOrder.UBCompletionInfo.IsSavedToServer = false;
			_model.WorkOrder.IsInteractive = true; // We are online
			_model.ShowActivityIndicator = true;
			// Cleared before the upload so that any errors left afterwards come from this attempt
			// alone.
			_model.WorkOrder.UBCompletionErrors.Clear();
			// The order is written locally before the connectivity check, so the edits survive
			// whether the upload runs, fails or is deferred.
			DbManager.SaveWithChildren(_model.WorkOrder);
			if (await LoggedInAndOnline(minimumSecondsUntilTokenExpiration: 60))
			{
				// Try the save
				if (await DataCache.ProcessWorkOrderNeedingUpload(_model.WorkOrder, isInteractive: true))
				{
					// Successful save
					if (_model.WorkOrder.UBCompletionErrors.Count > 0)
					{
						_model.ShowActivityIndicator = false;
						_disableNavigationControls = false;
						return false;
					}
					_model.ShowActivityIndicator = false;
					_disableNavigationControls = false;
					return true;
				}

				// Record the save error
				#region Get and record problems
				string postDataErrorMessage =
						_model.WorkOrder.UBCompletionInfo.LastMobileAppError;
				// Dealing with the bug where the update server would be called
				// more than once, even after the first failure
				// Need to treat this a success, but preserve the failure message,
				// but restore the number of errors to zero
				// We will process these when the data is uploaded
				_model.WorkOrder.UBCompletionInfo.IsSavedToServer = true;
				// The message was captured above, so clearing it here still lets the alert show
				// it.
				_model.WorkOrder.UBCompletionInfo.LastMobileAppError = "";
				_model.WorkOrder.UBCompletionInfo.MobileAppErrorCount = 0;
				DbManager.Update(_model.WorkOrder);
				#endregion

				string msg = "Error updating work order";
				if (!string.IsNullOrWhiteSpace(postDataErrorMessage))
				{
					msg = $"{msg}\n{postDataErrorMessage}";
				}
				_model.ShowActivityIndicator = false;
				await DisplayAlert("", msg, "OK");
				_disableNavigationControls = false;
				return false;
			}
			// Must be online for auto save
			// We are offline
			if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
			{
				// Logged in online to begin with
				_model.WorkOrder.IsInteractive = false; // We are off line
				// Stored with IsInteractive false so the later upload treats it as an offline
				// change.
				DbManager.Update(_model.WorkOrder);

				_model.ShowActivityIndicator = false;
				await DisplayAlert("", "No network available. Updated work order will be automatically uploaded when back online.", "OK");
				return true;
			}
			_model.ShowActivityIndicator = false;
			return false;
		}
	}
}
