using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using FieldSheet.Services;
using FieldSheet.Services.Auth;
using FieldSheet.Pages;
using FieldSheet.Utilities;
using FieldSheet.Interfaces;
using FieldSheet.Droid.Services;
using FieldSheet.Models;
using System.Timers;
using System.Web;
using Ixrolia.Xamarin.Services;
using Ixrolia.Xamarin.Utilities;
using Ixrolia.Xamarin.Models;
using Ixrolia.Xamarin;
using Formatters = Ixrolia.Xamarin.Utilities.Formatters;
using ZXing.Net.Mobile.Forms;

namespace FieldSheet
{
	public partial class FieldSheetApp : Application, IIxroliaApp
	{
		public const string WebServiceEndPointFixedName = "WorkOrderService.svc";

		public static FieldSheetApp Instance = null;
		public static Uri StartupUri { get; set; } = null;
		public static bool IsLoggedIn { get; set; } = false;
		// Determines whether a pre-ixrolia login is OK but needs to be revalidated when back online
		public static bool IsOfflineLoginDeferred { get; set; } = false;
		public static bool ForceLoginPrompt = false;
		private static IFieldSheetSettings _fieldSheetSettings = null;
		private static FieldSheetSettingsKeys _fieldSheetSettingsKeys = new FieldSheetSettingsKeys();
		private static readonly DateTime MinimumMobileGalrotiaBuildDate = new DateTime(2017, 8, 22);

		public static readonly string FieldSeparator = "•";

		public static readonly float ScheduledDateToDatetimeMinimumGalrotiaVersion = 2018.3f; // Galrotia Mobile version
																						  // Messages
		public static readonly string AppLaunchedFromDeepLinkMessage = "AppLaunchedFromDeepLink";

		public FieldSheetApp()
		{
			FieldSheetApp.Instance = this;

			WriteDiagnostic("ctor(): Enter ");
			// Xamarin.Forms 3 fix to reset the radio button size to the old default
			Plugin.InputKit.Shared.Controls.RadioButton.GlobalSetting.Size = 20;

			// This must come before Initialize so the merged resource dictionaries exist before
			// any page is created.
			InitializeComponent();

			Initialize();

			// Settings can only be read after Initialize, because InitializeSettings creates the
			// store behind FieldSheetSettings.
			string url = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.WebServiceURIKey);
			float galrotiaVersion = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);

			// If there is a previously defined server url and its version supports the identity provider, 
			// allow an offline login 

			if (!string.IsNullOrWhiteSpace(url) && galrotiaVersion >= IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
			{
				// Deferred sign-in: the home page opens with no server call, and
				// IsOfflineLoginDeferred marks that the stored login still has to be checked once
				// the server can be reached.
				IsLoggedIn = false;
				IsOfflineLoginDeferred = true;
				this.ShowHomePage();
			} else
			{
				this.ShowLoginPage();
			}
		}

		private void Initialize()
		{
			PageOrientationService.SetPageOrientationLockMode(PageOrientationService.LockModeEnum.Portrait);

			// This line is needed before calling the arcGIS ArcGISRuntimeEnvironment.GetLicenseInfo()
			Esri.ArcGISRuntime.ArcGISRuntimeEnvironment.SetLicense("ESRI_RUNTIME_LICENSE_KEY");

			// The handler only fires for messages sent with a string sender. It rebuilds the home
			// page each time and stays subscribed for the life of the app.
			MessagingCenter.Subscribe<string>("", AppLaunchedFromDeepLinkMessage, async (sender) =>
			{
				WriteDiagnostic($"AppLaunchedFromDeepLink message handler: enter. ");
				await ShowHomePage();
			});

			InitializeSettings();
		}

		private Timer _refreshCachedReadOnlyReferenceDataTimer;
		
		public static IFieldSheetSettings FieldSheetSettings
		{
			get { return FieldSheetApp._fieldSheetSettings; }
		}

		public static FieldSheetSettingsKeys FieldSheetSettingsKeys
		{
			get { return FieldSheetApp._fieldSheetSettingsKeys; }
		}

		public static void InitializeSettings()
		{
			// The application context is used, so the settings store does not depend on any
			// activity.
			FieldSheetApp._fieldSheetSettings = new FieldSheetSettingsImpl(global::Android.App.Application.Context);
		}

		#region IIxroliaApp implementation

		/// <summary>
		/// These values are fixed, so the setters ignore any assignment.
		/// </summary>
		public string AppName { get { return "FieldSheet"; } set { } }

		public IAppSettings AppSettings { get { return FieldSheetSettings; } set { } }

		public IAppSettingsKeys AppSettingsKeys { get { return FieldSheetSettingsKeys; } set { } }

		public void WriteDiagnosticMessage(string message)
		{
			WriteDiagnostic(message);
		}

		#endregion

		public static void WriteDiagnostic(string message)
		{
		}

		public async Task<object> ShowHomePage()
		{
		
			WriteDiagnostic($"ShowHomePage(): enter. ");

			try
			{
				await FieldSheet.Services.DataCache.HomeViewModel.FilterCriteria.GetFromSettings();
				NavigationPage navigationPage = null;

				navigationPage = new NavigationPage(new FieldSheet.Pages.HomePage(true));

				// Configure navigation page
				ConfigureNavigationPage(navigationPage);
				WriteDiagnostic($"ShowHomePage(): leaving");
				this.MainPage = navigationPage;

				// From the first home page on, reference data that has gone stale (after
				// CachedReadOnlyReferenceDataRefreshTimeSpan) is reloaded in the background.
				if (_refreshCachedReadOnlyReferenceDataTimer == null)
				{
					_refreshCachedReadOnlyReferenceDataTimer = new Timer(DataCache.CachedReadOnlyReferenceDataRefreshTimeSpan.TotalMilliseconds);
					_refreshCachedReadOnlyReferenceDataTimer.Elapsed += RefreshCachedReadOnlyReferenceDataIfStale;
					_refreshCachedReadOnlyReferenceDataTimer.Start();
				}
			}
			catch (Exception ex)
			{
				WriteDiagnostic($"ShowHomePage(): Exception: {ex.ToString()}");
				string errorMessage = Formatters.FormatExceptionTree(ex);

				string fullMessage = "Error during startup";

				if (!string.IsNullOrWhiteSpace(errorMessage))
				{
					fullMessage = $"{fullMessage}\n{errorMessage}";
				}

				// An empty page is installed first so the alert has a page to show on. The login
				// page then replaces it.
				NavigationPage navigationPage = new NavigationPage(new ContentPage());

				// Configure navigation page
				FieldSheetApp.ConfigureNavigationPage(navigationPage);

				this.MainPage = navigationPage;

				await this.MainPage.DisplayAlert("", fullMessage, "Ok");
				WriteDiagnostic($"ShowHomePage(): leaving due to error.");

				this.ShowLoginPage();
			}
			
			return new TaskCompletionSource<object>();
		}

		/// <summary>
		/// Both checks must pass: a version number of at least 11.1 and a build date no older than
		/// MinimumMobileGalrotiaBuildDate.
		/// </summary>
		public static bool IsValidGalrotiaMobileVersion()
		{
			// Require firmware of 11.1.1007 or greater (April, 2017 fixes)
			if (FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) < 11.1f)
			{
				return false;
			}

			// Check the build date
			if (FieldSheetSettings.GetSettingDateTimeValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_DATE_KEY) < MinimumMobileGalrotiaBuildDate)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// This needs no server call. It compares the stored version with MIN_WOC_FILTER_VERSION
		/// and saves the result each time, so it never needs a reset.
		/// </summary>
		public static async Task<bool> enableWOCFilter()
		{
			// Check if Galrotia Mobile version supports WOC Filter

			float galrotiaMobileVersionNumber = FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
			bool returnValue = galrotiaMobileVersionNumber >= FieldSheetSettingsKeys.MIN_WOC_FILTER_VERSION;
			FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.ENABLE_WOC_FILTER, returnValue);
			return returnValue;
		}

		public static string IsUBEnabledTestErrorMessage { get; set; }

		/// <summary>
		/// The result is cached in settings as "True" or "False". An empty value means the server
		/// has not been asked yet, and LoginSuccess empties it to force a new check.
		/// </summary>
		public static async Task<bool> IsUBEnabled()
		{
			bool returnValue = false;

			if (string.IsNullOrEmpty(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT)))
			{
				try
				{
					bool hasNetwork = await NetworkTestUtility.Instance.TestNetworkConnectivity();

					if (hasNetwork)
					{
						// There's no UBMobileService any more, but it could be there. Since it can potentially not authorize a new session,
						// we need to call it first.
						var reasons = await WorkOrderProvider.GetUBMeterReasons(testMethodExistsOnly: true);
						// The call succeeding is what counts, so the returned reasons are not
						// used. The exception type decides the result.
						returnValue = true;
						FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT, returnValue.ToString());
					}
				}
				catch (ActionNotSupportedException)
				{
					returnValue = false;
					FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT, returnValue.ToString());
					FieldSheetApp.IsUBEnabledTestErrorMessage = "This version of Galrotia Mobile doesn't support UB"; // This is a localizable string but we don't need localization on this message since unsupported versions of Galrotia Mobile won't support language translation
				}
				catch (Exception ex)
				{
					returnValue = false;
					FieldSheetApp.IsUBEnabledTestErrorMessage = Formatters.FormatExceptionTree(ex);
				}

				// The result is written only on success or ActionNotSupportedException. With no
				// network or any other failure nothing is stored, so the next call asks again.
			}
			else
			{
				// Only bool.ToString() output is ever stored here, so bool.Parse sees "True" or
				// "False".
				returnValue = bool.Parse(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT));
			}


			return returnValue;
		}

		public static string IsUpdateWOStatusAndResolutionAvailableTestErrorMessage { get; set; }

		/// <summary>
		/// Like the other capability checks, this caches its answer only on success or
		/// ActionNotSupportedException. With no network or any other failure nothing is stored, so
		/// the next call asks the server again.
		/// </summary>
		public static async Task<bool> IsUpdateWOStatusAndResolutionAvailable()
		{
			bool returnValue = false;

			if (string.IsNullOrEmpty(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE)))
			{
				try
				{
					bool hasNetwork = await NetworkTestUtility.Instance.TestNetworkConnectivity();

					if (hasNetwork)
					{
						// Try to use a method available in the latest version of the Galrotia Mobile service
						returnValue = await WorkOrderProvider.TestIsUpdateWOStatusAndResolutionAvailable();
						FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE, returnValue.ToString());
					}
				}
				catch (ActionNotSupportedException)
				{
					returnValue = false;
					FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE, returnValue.ToString());
					FieldSheetApp.IsUpdateWOStatusAndResolutionAvailableTestErrorMessage = "This version of Galrotia Mobile doesn't support adding resolution codes to work orders"; // This is a localizable string but we don't need localization on this message since unsupported versions of Galrotia Mobile won't support language translation
				}
				catch (Exception ex)
				{
					// No value is saved here, so a passing failure does not fix the capability as
					// unavailable.
					returnValue = false;
					FieldSheetApp.IsUpdateWOStatusAndResolutionAvailableTestErrorMessage = Formatters.FormatExceptionTree(ex);
				}
			}
			else
			{
				returnValue = bool.Parse(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE));
			}

			return returnValue;
		}

		public static string IsAddWorkOrderWithSpecifiedAssigneeAvailableTestErrorMessage { get; set; }

		public static async Task<bool> IsAddWorkOrderWithAssigneeAvailable()
		{
			bool returnValue = false;

			if (string.IsNullOrEmpty(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_SPECIFIED_ASSIGNEE_AVAILABLE)))
			{
				try
				{
					bool hasNetwork = await NetworkTestUtility.Instance.TestNetworkConnectivity();

					if (hasNetwork)
					{
						returnValue = await WorkOrderProvider.TestIsAddWorkOrderWithSpecifiedAssigneeAvailable();
						FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_SPECIFIED_ASSIGNEE_AVAILABLE, returnValue.ToString());
					}
				}
				catch (ActionNotSupportedException)
				{
					returnValue = false;
					FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_SPECIFIED_ASSIGNEE_AVAILABLE, returnValue.ToString());
					FieldSheetApp.IsAddWorkOrderWithSpecifiedAssigneeAvailableTestErrorMessage = "This version of Galrotia Mobile doesn't support adding workorder with specified assignee"; // This is a localizable string but we don't need localization on this message since unsupported versions of Galrotia Mobile won't support language translation
				}
				catch (Exception ex)
				{
					returnValue = false;
					FieldSheetApp.IsAddWorkOrderWithSpecifiedAssigneeAvailableTestErrorMessage = Formatters.FormatExceptionTree(ex);
				}
			}
			else
			{
				returnValue = bool.Parse(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_SPECIFIED_ASSIGNEE_AVAILABLE));
			}

			return returnValue;
		}

		public static string IsAddWorkOrderWithCustomDataAvailableTestErrorMessage { get; set; }

		public static async Task<bool> IsAddWorkOrderWithCustomAvailable()
		{
			bool returnValue = false;

			if (string.IsNullOrEmpty(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_CUSTOM_DATA_AVAILABLE)))
			{
				try
				{
					bool hasNetwork = await NetworkTestUtility.Instance.TestNetworkConnectivity();

					if (hasNetwork)
					{
						returnValue = await WorkOrderProvider.TestIsAddWorkOrderWithCustomDataAvailable();
						FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_CUSTOM_DATA_AVAILABLE, returnValue.ToString());
					}
				}
				catch (ActionNotSupportedException)
				{
					returnValue = false;
					FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_CUSTOM_DATA_AVAILABLE, returnValue.ToString());
					FieldSheetApp.IsAddWorkOrderWithCustomDataAvailableTestErrorMessage = "This version of Galrotia Mobile doesn't support adding workorder with custom data"; // This is a localizable string but we don't need localization on this message since unsupported versions of Galrotia Mobile won't support language translation
				}
				catch (Exception ex)
				{
					returnValue = false;
					FieldSheetApp.IsAddWorkOrderWithCustomDataAvailableTestErrorMessage = Formatters.FormatExceptionTree(ex);
				}
			}
			else
			{
				returnValue = bool.Parse(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_CUSTOM_DATA_AVAILABLE));
			}

			return returnValue;
		}

		public static string IsAddWorkOrderWithAddressAndContactAvailableTestErrorMessage { get; set; }

		public static async Task<bool> IsAddWorkOrderWithAddressAndContactAvailable()
		{
			bool returnValue = false;

			if (string.IsNullOrEmpty(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_ADDRESS_AND_CONTACT_AVAILABLE)))
			{
				try
				{
					bool hasNetwork = await NetworkTestUtility.Instance.TestNetworkConnectivity();

					if (hasNetwork)
					{
						returnValue = await WorkOrderProvider.TestIsAddWorkOrderWithAddressAndContactAvailable();
						FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_ADDRESS_AND_CONTACT_AVAILABLE, returnValue.ToString());
					}
				}
				catch (ActionNotSupportedException)
				{
					returnValue = false;
					FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_ADDRESS_AND_CONTACT_AVAILABLE, returnValue.ToString());
					FieldSheetApp.IsAddWorkOrderWithAddressAndContactAvailableTestErrorMessage = "This version of Galrotia Mobile doesn't support adding workorder with address and contact"; // This is a localizable string but we don't need localization on this message since unsupported versions of Galrotia Mobile won't support language translation
				}
				catch (Exception ex)
				{
					returnValue = false;
					FieldSheetApp.IsAddWorkOrderWithAddressAndContactAvailableTestErrorMessage = Formatters.FormatExceptionTree(ex);
				}
			}
			else
			{
				returnValue = bool.Parse(FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_ADDRESS_AND_CONTACT_AVAILABLE));
			}

			return returnValue;
		}

		/// <summary>
		/// Returns null on success, after all three version keys are stored. On failure it returns
		/// the formatted exception tree, and callers treat any non-blank result as a failure.
		/// </summary>
		public static async Task<string> RetrieveGalrotiaMobileVersion()
		{
			string formattedErrorString = null;

			try
			{
				GalrotiaMobileVersion version = await ServerInfoService.Instance().GetGalrotiaMobileVersion(FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey));
				
				FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_NUMBER_KEY, version.RawText);
				FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_DATE_KEY, version.BuildDate);
				FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY, version.VersionNumber);
			}
			catch (System.Exception ex)
			{
				formattedErrorString = Formatters.FormatExceptionTree(ex);
			}

			return formattedErrorString;
		}

		#region Handling device back button

		public static Action EmulateBackPressed { get; internal set; }

		#endregion

		/// <summary>
		/// Matches the Timer.Elapsed signature and runs a refresh that is not forced, so only stale
		/// data is reloaded.
		/// </summary>
		private async void RefreshCachedReadOnlyReferenceDataIfStale(Object sender, ElapsedEventArgs e)
		{
			await this.RefreshCachedReadOnlyReferenceDataIfStale(false);
		}

		public async Task<bool> RefreshCachedReadOnlyReferenceDataIfStale(bool forceRefresh = false)
		{
			//
			// Read only reference data timer event handler
			//

			bool returnValue = await FieldSheet.Services.DataCache.RefreshLocalReadOnlyReferenceDataIfStale(forceRefresh);

			return returnValue;
		}

		public async Task DoLogout()
		{
			FieldSheet.Services.DataCache.ClearViewModels();
			FieldSheetApp.IsLoggedIn = false;
			// This records that the user chose to log out, which is separate from never having
			// logged in.
			this.PreTIDManuallyLoggedOut = true;
			// The next IxroliaID sign-in asks for the user again instead of reusing a browser session.
			ForceLoginPrompt = true;

			if (FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) >= IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
			{
				// Invalidate the TID access token if the server version allows it
				await IxroliaIdentityProvider.Logout();
			}

			// The delay runs off the UI thread, so navigation has to be sent back to the main
			// thread before MainPage is replaced.
			await Task.Run(async () =>
			{
				// Since we're going to immediately navigate to a different page, give TID a little time to invalidate the token. 
				// Any async POST to the identity service will block the navigation which will result in an exception when the POST completes.
				await Task.Delay(300);

				Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
				{
					this.ShowLoginPage();
				});
			});

		}

		public bool PreTIDManuallyLoggedOut { get; set; }

		public void ShowLoginPage()
		{
			NavigationPage navigationPage = new NavigationPage(new LoginPage(null));
			FieldSheetApp.ConfigureNavigationPage(navigationPage);
			this.MainPage = navigationPage;
		}

		/// <summary>
		/// Each capability key is emptied before its check so the check asks the server instead of
		/// returning the answer cached for the previous session. UB is checked first, as
		/// IsUBEnabled requires.
		/// </summary>
		public static async Task LoginSuccess()
		{
			// Login is good.

			// Reset pre-TID UB availability flag
			FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT, string.Empty);
			// The results are discarded. The calls are made for the values they cache in settings.
			bool _ = await FieldSheetApp.IsUBEnabled();

			// Reset the Add workorder with address and contact flag
			FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_ADDRESS_AND_CONTACT_AVAILABLE, string.Empty);
			_ = await FieldSheetApp.IsAddWorkOrderWithAddressAndContactAvailable();

			// Reset the Add workorder with custom data flag
			FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_CUSTOM_DATA_AVAILABLE, string.Empty);
			_ = await FieldSheetApp.IsAddWorkOrderWithCustomAvailable();

			// Reset the Add workordeer with specified assignee flag
			FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_SPECIFIED_ASSIGNEE_AVAILABLE, string.Empty);
			_ = await FieldSheetApp.IsAddWorkOrderWithAssigneeAvailable();

			// Reset the Update WO with from/to status and resolution flag
			FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE, string.Empty);
			_ = await FieldSheetApp.IsUpdateWOStatusAndResolutionAvailable();

			//reset the is wochome filter variable
			_ = await FieldSheetApp.enableWOCFilter();

			# region Push Notification

			// Register for push
			await PushNotificationService.RegisterForPushNotifications();

			#endregion
		}

		public static bool HavePreIxroliaIDLoginInformation()
		{
			// Make sure we have a username, password and url
			var username = FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.USERNAME_KEY);
			var password = FieldSheetSettings.RetrieveCurrentUserPassword();
			var webServiceUrl = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.WebServiceURIKey);


			// IsNullOrEmpty is used, so a username, password or url made only of whitespace still
			// counts as present.
			if (String.IsNullOrEmpty(username) || String.IsNullOrEmpty(password) || String.IsNullOrEmpty(webServiceUrl))
			{

				WriteDiagnostic($"HavePreIxroliaIDLoginInformation(): One or more required elements missing. Leaving");
				return false;
			}
			else
			{
				return true;
			}
		}
		/// <summary>
		/// This throws when the stored credentials are incomplete. Otherwise it returns an error
		/// string that is empty when no error was caught. An empty result with IsLoggedIn false can
		/// still mean a failed version check or rejected credentials, so callers must read
		/// IsLoggedIn and IsOfflineLoginDeferred.
		/// </summary>
		public static async Task<string> DoPreIxroliaIDAutoLogin()
		{
			Instance.WriteDiagnosticMessage($"DoPreIxroliaIDAutoLogin(): Enter");
			string errorMessage = string.Empty;

			// Make sure we have a username, password and url
			var username = FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.USERNAME_KEY);
			var password = FieldSheetSettings.RetrieveCurrentUserPassword();
			var webServiceUrl = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.WebServiceURIKey);

			if (!HavePreIxroliaIDLoginInformation())
			{
				throw new Exception($"DoPreIxroliaIDAutoLogin(): One or more login criteria missing");
			}

			// Set credentials
			WorkOrderProvider.Url = webServiceUrl;
			WorkOrderProvider.Username = username;
			WorkOrderProvider.Password = password;

			// Reset variables that control login
			FieldSheetApp.IsLoggedIn = false;
			// Both flags are cleared before any network work, so every path that does not succeed
			// ends with IsLoggedIn false.
			FieldSheetApp.IsOfflineLoginDeferred = false;

			// Make sure we can reach the web service
			bool hasNetwork = await NetworkTestUtility.Instance.TestNetworkConnectivity();

			if (hasNetwork)
			{
				bool serverIsValid = false;

				// Retrieve and valid the version information from the server
				try
				{
					errorMessage = await FieldSheetApp.RetrieveGalrotiaMobileVersion();

					// A blank message means the version was fetched and stored, so
					// IsValidGalrotiaMobileVersion reads fresh values.
					if (!string.IsNullOrWhiteSpace(errorMessage))
					{
						serverIsValid = false;
						Instance.WriteDiagnosticMessage($"DoPreIxroliaIDAutoLogin(): RetrieveGalrotiaMobileVersion failed with error: {errorMessage}");
					}
					else
					{
						serverIsValid = FieldSheetApp.IsValidGalrotiaMobileVersion();
					}
				}
				catch (System.Exception ex)
				{
					serverIsValid = false;
					Instance.WriteDiagnosticMessage($"DoPreIxroliaIDAutoLogin(): IsValidGalrotiaMobileVersion failed with exception: {ex.ToString()}");
					errorMessage = ex.ToString();
				}

				// If the server is valid, attempt to login
				if (serverIsValid)
				{
					// Try to logon to the galrotia mobile webservice using provided username and password
					try
					{
						IsLoggedIn = await WorkOrderProvider.ValidatePreIxroliaIDCredentialsAsync();

					}
					catch (System.Exception ex)
					{
						IsLoggedIn = false;
						Instance.WriteDiagnosticMessage($"DoPreIxroliaIDAutoLogin(): ValidateCreditials failed with exception: {ex.ToString()}");
						errorMessage = ex.ToString();
					}
				}
			}
			else
			{
				Instance.WriteDiagnosticMessage($"DoPreIxroliaIDAutoLogin(): No network");
				// With no network the stored login is accepted for now and checked later.
				// errorMessage stays empty.
				IsOfflineLoginDeferred = true;
			}

			Instance.WriteDiagnosticMessage($"DoPreIxroliaIDAutoLogin(): login results: {IsLoggedIn}");
			return errorMessage;
		}

		#region QR and barcode scanning

		/// <summary>
		/// An asset's QR code holds the same link as the createWorkOrder deep link, and the asset is
		/// known by its assetCode parameter. Null when the link names no asset.
		/// </summary>
		public static string ResolveAssetIdFromQRCode(Uri qrCodeUri)
		{
			var queryString = HttpUtility.ParseQueryString(qrCodeUri.Query);
			string assetCode = queryString["assetCode"];
			return string.IsNullOrWhiteSpace(assetCode) ? null : assetCode;
		}

		/// <summary>
		/// The add page looks up its requested asset each time it appears. The scan sets that asset
		/// after the scanner has closed, so the page on top of the stack is shown once more.
		/// </summary>
		public static void HandleQRScanForAddingWorkOrder(INavigation navigation)
		{
			Page addWorkOrderPage = navigation.NavigationStack.LastOrDefault();
			if (addWorkOrderPage != null)
			{
				addWorkOrderPage.SendDisappearing();
				addWorkOrderPage.SendAppearing();
			}
		}

		/// <summary>
		/// Shows the scanner as a modal page and returns its first result. The scanner stays open:
		/// the caller closes it with PopModalAsync.
		/// </summary>
		public async Task<ZXing.Result> ScanBarcodeAsync()
		{
			var scannerPage = new ZXingScannerPage();
			var tcs = new TaskCompletionSource<ZXing.Result>();
			scannerPage.OnScanResult += (result) =>
			{
				scannerPage.IsScanning = false;
				tcs.TrySetResult(result);
			};
			await this.MainPage.Navigation.PushModalAsync(scannerPage);
			return await tcs.Task;
		}

		#endregion

		public static void ConfigureNavigationPage(NavigationPage navigationPage)
		{
		}


		public static void CloseApp()
		{
			IApplicationCloser applicationCloser = DependencyService.Get<IApplicationCloser>();
			// If no IApplicationCloser is registered, this does nothing.
			if (applicationCloser != null)
			{
				applicationCloser.CloseApplication();
			}
		}

		protected override void OnSleep()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume()
		{
			// Handle when your app resumes
		}

	}
}
