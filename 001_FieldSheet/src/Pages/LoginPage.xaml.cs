/*
 * Runs the login page and chooses one of two sign-in paths. On each appearance it makes sure a
 * service URL is set, opening the connection settings page if not. When the network is reachable
 * it refreshes the server's mobile version, then compares the stored version with
 * IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber. Below that minimum,
 * WorkOrderProvider checks a username and password; at or above it, an OAuth2 hybrid flow
 * (OidcClientService) or implicit flow (Xamarin.Auth presenter) runs. State is shared through
 * static members of FieldSheetApp and AuthenticationState, and the optional TaskCompletionSource
 * is completed before the page pops itself.
 */
using Xamarin.Auth;
using Xamarin.Auth.Presenters;
using Xamarin.Auth.XamarinForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using FieldSheet.CustomControls;
using FieldSheet.Services;
using FieldSheet.Services.Auth;
using FieldSheet.ViewModels;
using Ixrolia.Xamarin.Utilities;
using OAuth2Authenticator = FieldSheet.Services.Auth.OAuth2Authenticator;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : BasePage
	{
        /// <summary>
        /// View model bound to the page content. Besides the entered credentials and UI flags, it
        /// carries the caller's TaskCompletionSource and the LoginAttemptInProgress flag that
        /// DealWithPreviousLoginAttempt reads on later appearances.
        /// </summary>
        private LoginViewModel _model;
        /// <summary>
        /// Double-tap guard set by Login_Tapped. It is cleared by each validation failure there, by
        /// DoLogin before or after each flow, and by PreIxroliaIdentityLogin on its offline and
        /// failure paths.
        /// </summary>
        private bool _disableNavigationControls = false;

        // save the username value as passed in from the previous page
        // this is so that if the username is different on this page we can clear
        // the "current user display name" key
        private string _previousUsername;
        /// <summary>
        /// Only the first appearance without a URL opens the settings page by itself. Later
        /// appearances return quietly, so closing the modal page without saving a URL does not push
        /// it again on every OnAppearing.
        /// </summary>
        private bool _connectionSettingsPageShownAtLeastOnce = false;


        /// <summary>
        /// A null taskCompletionSource means no caller waits for a result: success then shows the
        /// home page instead of popping this page, and Initialize never starts a login
        /// automatically. The base is asked for an overflow menu, no back navigation and no
        /// logged-in state detection.
        /// </summary>
        public LoginPage(TaskCompletionSource<bool> taskCompletionSource = null): base(showOverflowMenu: true, enableBackNavigation: false, enableLoggedInStateDetection: false)
        {
            WriteDiagnosticMessage($"ctor(): enter. taskCompletionSource == null ? {(taskCompletionSource == null ? "True" : "False") }");

            InitializeComponent ();

            // Resets the app-wide outcome flags, so the checks after auto-login in OnAppearing
            // reflect only attempts made from this page.
            FieldSheetApp.IsOfflineLoginDeferred = false;
            FieldSheetApp.IsLoggedIn = false;


            // Fields are prefilled from saved settings. ShowActivityIndicator starts true and is
            // turned off once OnAppearing has finished its checks.
            _model = new LoginViewModel
            {
                Username = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.USERNAME_KEY),
                Password = FieldSheetApp.FieldSheetSettings.RetrieveCurrentUserPassword(),
                RememberMe = FieldSheetApp.FieldSheetSettings.GetSettingBooleanValue(FieldSheetSettingsKeys.REMEMBER_ME_KEY),
                ShowActivityIndicator = true,
                TaskCompletionSource = taskCompletionSource
            };

            // Null becomes "", matching Login_Tapped, which also turns a null Username into ""
            // before comparing. An untouched empty field therefore never counts as a changed
            // username.
            _previousUsername = (_model.Username == null) ? "": _model.Username;

            // The binding context is set on Content rather than on the page itself.
            this.Content.BindingContext = _model;

            WriteDiagnosticMessage($"ctor(): leaving");

        }

        /// <summary>
        /// Field initializers run before the constructor body, so even the constructor's first
        /// diagnostic line carries this tick value. It tells apart the output of separate LoginPage
        /// instances.
        /// </summary>
        private long _instanceId = DateTime.Now.Ticks;


        /// <summary>
        /// Declared async void, so the framework does not wait for it. Control leaves at the first
        /// await, and a later appearance can overlap a run that has not finished.
        /// </summary>
        protected override async void OnAppearing()
        {
            WriteDiagnosticMessage($"OnAppearing(): enter");

            base.OnAppearing();

            // if we don't have a galrotia url then we can't continue; instead
            // prompt user to set it
            var galrotiaServiceUrl = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey);
            // With no URL nothing else can run, because the version request and every login need
            // it.
            if (string.IsNullOrEmpty(galrotiaServiceUrl))
            {
                if (!_connectionSettingsPageShownAtLeastOnce)
                {
                    WriteDiagnosticMessage($"OnAppearing(): calling ShowConnectionSettingsPage");
                    _connectionSettingsPageShownAtLeastOnce = true;
                    await ShowConnectionSettingsPage();
                }
                // Returns even after the settings page is pushed. The awaited call only completes
                // the push; setup continues in UrlChangedEventHandler once a URL is saved there.
                return;
            }

            var errorMessage = string.Empty;
            // The version is refreshed only while online. Offline, the version number already in
            // settings decides the path below.
            if (await NetworkTestUtility.Instance.TestNetworkConnectivity())
            {
                _model.ShowActivityIndicator = true;

                // An empty or whitespace result means success. The value compared below is read
                // back from settings, not taken from this call.
                errorMessage = await FieldSheetApp.RetrieveGalrotiaMobileVersion();

                _model.ShowActivityIndicator = false;

                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    _model.LoginAttemptInProgress = false;
                    errorMessage = "Error retreiving Galrotia Mobile version. Check Url in \"...\" -> Connection Settings\n" + errorMessage;
                    await DisplayAlert("", errorMessage, "OK");
                    return;
                }
            }

            // For example, with a minimum of 5.0, a stored 4.9 takes the username and password
            // path, while 5.0 or more takes the IxroliaID path.
            var galrotiaMobileVersionFromSettings = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);

            // A version below the minimum uses username and password validated by Galrotia. At or
            // above the minimum, IxroliaID is used.
            if (galrotiaMobileVersionFromSettings < IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
            {
                // pre-TID support: show the username and password fields
                this._model.ShowPreIxroliaIDFields = true;

                // InitialLoadComplete is set before any auto-login, so the credential fields
                // appear while that runs.
                FieldSheetApp.IsLoggedIn = false;
                FieldSheetApp.IsOfflineLoginDeferred = false;
                _model.InitialLoadComplete = true;

                // Auto-login runs only when saved credentials exist and the user did not just log
                // out by hand. Otherwise the page waits for a tap on Login.
                if (FieldSheetApp.HavePreIxroliaIDLoginInformation() && (!FieldSheetApp.Instance.PreTIDManuallyLoggedOut))
                {
                    // The result is read afterwards from FieldSheetApp.IsLoggedIn and
                    // IsOfflineLoginDeferred, which the constructor and the lines above reset to
                    // false.
                    errorMessage = await FieldSheetApp.DoPreIxroliaIDAutoLogin();
                    
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        await DisplayAlert("", $"Error logging in:\n{errorMessage}", "OK");
                    }
                }
                else
                {
                    // wait for user interaction
                    _model.LoginAttemptInProgress = false;
                }

                // The manual-logout flag is used up here, so the next appearance attempts
                // auto-login again.
                FieldSheetApp.Instance.PreTIDManuallyLoggedOut = false;

                _model.ShowActivityIndicator = false;

                // if successful or if offline login deferred...
                if (FieldSheetApp.IsLoggedIn || FieldSheetApp.IsOfflineLoginDeferred)
                {
                    // LoginSuccess is awaited before navigating, so the home page is shown only
                    // after the success handling has finished.
                    await FieldSheetApp.LoginSuccess();
                    await FieldSheetApp.Instance.ShowHomePage();
                    return;
                }
                else
                    _model.LoginAttemptInProgress = false;
            }
            else
            {
                // don't show the pre-TID fields
                this._model.ShowPreIxroliaIDFields = false;

                // clear the existing user credentials if we were upgraded to TID
                FieldSheetApp.FieldSheetSettings.ClearCurrentUserCredentials();
                // Chained assignment clears both the provider's copy and the bound fields, so no
                // password-path credentials survive into the IxroliaID path.
                WorkOrderProvider.Username = _model.Username = "";
                WorkOrderProvider.Password = _model.Password = "";

                errorMessage = string.Empty;
                // Initialized only once here. IxroliaIdentityLogin re-initializes if the
                // configuration turns out to be incomplete.
                if(!IxroliaIdentityProvider.IsInitialized)
                {
                    _model.ShowActivityIndicator = true;
                    // Initialize reports failure as non-empty text. When it succeeds, later
                    // appearances skip this block because IsInitialized is checked first.
                    errorMessage = await IxroliaIdentityProvider.Initialize();
                    _model.ShowActivityIndicator = false;

                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        _model.LoginAttemptInProgress = false;
                        errorMessage = "Error initializing IxroliaID configuration. \n" + errorMessage;
                        await DisplayAlert("", errorMessage, "OK");
                        return;
                    }
                }

                // Runs only on the IxroliaID path. The password path above finishes its work
                // inside OnAppearing.
                await DealWithPreviousLoginAttempt();
            }

            WriteDiagnosticMessage($"OnAppearing(): leaving");
        }


        /// <summary>
        /// Matches the page's own LoginAttemptInProgress flag against IxroliaIdentityProvider's. If
        /// neither, or only the page, shows an attempt, Initialize runs at once. If both show one,
        /// this polls once a second until the provider finishes or the limit is reached, then
        /// cancels and calls Initialize with the timeout flag.
        /// </summary>
        async Task DealWithPreviousLoginAttempt()
        {
            WriteDiagnosticMessage($"DealWithPreviousLoginAttempt(): enter");

            if (_model.LoginAttemptInProgress)
            {
                WriteDiagnosticMessage($"DealWithPreviousLoginAttempt(): local state: Login attempt in progress");

                // wait up to fifteen seconds for an existing pending attempt to complete. if
                // it doesn't, cancel it
                if (IxroliaIdentityProvider.IsLoginAttemptInProgress())
                {
                    WriteDiagnosticMessage($"DealWithPreviousLoginAttempt(): TID Provider: Login attempt in progress");
                    
                    // The counter lives on the view model and is reset for each wait, so a new
                    // appearance starts a fresh count.
                    _model.LoginAttemptPollCounter = 0;
                    // Device.StartTimer runs the callback on the UI thread each second for as long
                    // as it returns true. This method therefore returns before the wait is over.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        WriteDiagnosticMessage($"DealWithPreviousLoginAttempt(): waiting loop. poll counter = {_model.LoginAttemptPollCounter}");

                        bool keepWaiting = true;
                        bool timedOutWaitingForAuthenticationResults = false;

                        // Post-increment compares the old value. If
                        // MaxSecondsToWaitForLoginToComplete were 15, ticks see 0 to 14 and keep
                        // waiting, and the 16th tick sees 15 and times out, about 16 seconds in.
                        if (_model.LoginAttemptPollCounter++ >= LoginViewModel.MaxSecondsToWaitForLoginToComplete)
                        {
                            WriteDiagnosticMessage($"DealWithPreviousLoginAttempt(): waiting loop. max polls reached");
                            timedOutWaitingForAuthenticationResults = true;
                            // Cancels the provider's stalled attempt before Initialize, so a new
                            // DoLogin is not started beside it.
                            IxroliaIdentityProvider.CancelLoginAttempt();
                            keepWaiting = false;
                        }
                        else if (!IxroliaIdentityProvider.IsLoginAttemptInProgress())
                        {
                            WriteDiagnosticMessage($"DealWithPreviousLoginAttempt(): waiting loop. TID Provider no longer showing login attempt in progress");
                            keepWaiting = false;
                        }

                        // Either exit reaches Initialize exactly once, because returning false
                        // stops the timer.
                        if (!keepWaiting)
                            Initialize(timedOutWaitingForAuthenticationResults);

                        return keepWaiting;
                    });
                }
                else
                {
                    WriteDiagnosticMessage($"DealWithPreviousLoginAttempt(): TID Provider: Login attempt not in progress");

                    await Initialize();
                }
            }
            else
            {
                WriteDiagnosticMessage($"DealWithPreviousLoginAttempt(): local state: Login attempt not in progress");
                await Initialize();
            }
        }


        /// <summary>
        /// Starts a login only when a caller awaits a result. If no attempt is marked, it sets the
        /// flag and calls DoLogin. If one is marked, it clears the flag only after a timeout;
        /// otherwise it leaves the flag as it is. InitialLoadComplete is set on every path.
        /// </summary>
        async Task Initialize(bool timedOutWaitingForAuthenticationResults = false)
        {
            WriteDiagnosticMessage($"Initialize(): enter");

            if (_model.TaskCompletionSource != null)
            {
                if (_model.LoginAttemptInProgress)
                {
                    if (timedOutWaitingForAuthenticationResults)
                    {
                        WriteDiagnosticMessage($"Initialize(): local state: login in progress but timed out waiting for auth results. Disabling login-in-progress");
                        _model.LoginAttemptInProgress = false;
                    }
                }
                else
                {
                    WriteDiagnosticMessage($"Initialize(): local state: login not in progress. Calling DoLogin()");
                    // The flag is set before DoLogin, so an appearance during the attempt takes
                    // the waiting branch of DealWithPreviousLoginAttempt.
                    _model.LoginAttemptInProgress = true;
                    await DoLogin();
                }
            }

            // Reached after DoLogin returns. For the implicit flow, that is once the presenter has
            // been launched, not when authentication ends.
            _model.InitialLoadComplete = true;
        }


        /// <summary>
        /// Raised by ConnectionSettingsPage when the URL changes. The site caches are cleared
        /// first: clearing blanks the build number and date that the version retrieval writes.
        /// </summary>
        async void UrlChangedEventHandler(object sender, EventArgs e)
        {
            // connection Url could have changed so clear caches
            FieldSheet.Services.DataCache.ClearSiteSpecificCaches();

            // Repeats OnAppearing's version check for the new URL. Unlike OnAppearing, it calls
            // IxroliaIdentityProvider.Initialize even when the provider already reports
            // IsInitialized, and it never calls DealWithPreviousLoginAttempt.
            if (await NetworkTestUtility.Instance.TestNetworkConnectivity())
            {
                var errorMessage = await FieldSheetApp.RetrieveGalrotiaMobileVersion();
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    _model.LoginAttemptInProgress = false;
                    errorMessage = "Error retreiving Galrotia version. Check Url in \"...\" -> Connection Settings\n" + errorMessage;
                    await DisplayAlert("", errorMessage, "OK");
                    return;
                }

                var galrotiaMobileVersionFromSettings = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);

                if (galrotiaMobileVersionFromSettings >= IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
                {
                    // don't show the pre-TID fields
                    this._model.ShowPreIxroliaIDFields = false;

                    // clear the existing user credentials if we were upgraded to TID
                    FieldSheetApp.FieldSheetSettings.ClearCurrentUserCredentials();

                    errorMessage = await IxroliaIdentityProvider.Initialize();
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        _model.LoginAttemptInProgress = false;
                        errorMessage = "Error initializing IxroliaID configuration. \n" + errorMessage;
                        await DisplayAlert("", errorMessage, "OK");
                    }
                }
                else
                {
                    // Below the minimum, only the credential fields are revealed. No auto-login is
                    // tried from here.
                    this._model.ShowPreIxroliaIDFields = true;
                    _model.ShowActivityIndicator = false;
                    _model.InitialLoadComplete = true;
                }

            }
        }


        /// <summary>
        /// Prefixes every message with the class name and _instanceId, so output from overlapping
        /// page instances can be told apart.
        /// </summary>
        void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(LoginPage)} {_instanceId}: {message}");
        }


        /// <summary>
        /// Pushes the settings page modally inside its own NavigationPage and subscribes
        /// UrlChangedEventHandler, so saving a URL there reruns the version check. The returned
        /// object only marks that the push finished, not that the page was closed.
        /// </summary>
        async Task<object> ShowConnectionSettingsPage()
        {
            var urlController = new ConnectionSettingsPage();
            urlController.UrlChangedEventHandler += UrlChangedEventHandler;

            var url_page = new NavigationPage(urlController);
            FieldSheetApp.ConfigureNavigationPage(url_page);
            await Navigation.PushModalAsync(url_page);

            return new object();
        }


        /// <summary>
        /// The switch matches the returned button text. Cancel, or dismissing the sheet, matches no
        /// case and does nothing.
        /// </summary>
        protected override async void OverflowMenuToolbarItem_Clicked(object sender, EventArgs e)
        {
            var action = await DisplayActionSheet("", "Cancel", null, "Connection Settings");
            switch (action)
            {
                case "Connection Settings":
                    await ShowConnectionSettingsPage();
                    break;
            }
        }


        /// <summary>
        /// Handles taps on the Login button for both the password path and the IxroliaID path.
        /// </summary>
        public async void Login_Tapped(object sender, EventArgs args)
        {
            WriteDiagnosticMessage($"Login_tapped(): enter");

            // Guards against double taps. It is reset by each early return below and in DoLogin
            // around the login flows.
            if (_disableNavigationControls)
            {
                return;
            }
            _disableNavigationControls = true;

            // The keyboard is hidden before any alert or navigation that follows.
            KeyboardUtility.HideKeyboard();

            // this method is called whenever the Login button is tapped, which can be
            // for locally authenticated user or for TID-based authenticated user
            // the local password may have changed so save it to or clear it from settings

            var galrotiaMobileVersionFromSettings = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
            // The path is chosen again from the stored version, which OnAppearing or
            // UrlChangedEventHandler last refreshed.
            if (galrotiaMobileVersionFromSettings < IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
            {
                // RememberMe is saved before validation, so the choice is kept even when the
                // alerts below end the tap.
                FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.REMEMBER_ME_KEY, _model.RememberMe);

                if (_model.Username == null)
                    _model.Username = "";

                // if the username has changed since it was passed in we want
                // to clear the "display name" value from settings
                if (_model.Username != this._previousUsername)
                {
                    // A different username makes the stored display name stale, so it is blanked
                    // here before validating.
                    FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.CURRENT_USER_DISPLAY_NAME, "");
                }


                if (_model.Password == null)
                    _model.Password = "";

                // Saving or clearing happens before the empty-field checks, so RememberMe with an
                // empty password stores the empty value.
                if (_model.RememberMe)
                {
                    FieldSheetApp.FieldSheetSettings.SaveUserCredentials(_model.Username, _model.Password);
                }
                else
                {
                    FieldSheetApp.FieldSheetSettings.ClearCurrentUserCredentials();
                }

                // Each early return clears the tap guard first, so the user can correct the field
                // and tap again.
                if (string.IsNullOrEmpty(_model.Username) )
                {
                    _disableNavigationControls = false;
                    await DisplayAlert("", "Username is required.", "OK");
                    return;
                }
                else if (string.IsNullOrEmpty(_model.Password))
                {
                    _disableNavigationControls = false;
                    await DisplayAlert("", "Password is required.", "OK");
                    return;
                }

                // pre-TID: Galrotia is the one validating credentials
                WorkOrderProvider.Username = _model.Username;
                // WorkOrderProvider reads these credentials in PreIxroliaIdentityLogin's
                // validation call.
                WorkOrderProvider.Password = _model.Password;

                // DoLogin chooses the password path again from the same stored version, and clears
                // the guard after PreIxroliaIdentityLogin returns.
                await DoLogin();
                return;
            }

            
            // TaskCompletionSource will be non-null if we are authenticating to get a security token
            var doIxroliaIDLogin = _model.TaskCompletionSource != null ? true : false;

            // Without a TaskCompletionSource no result can be delivered, so this page does not
            // start the IxroliaID flow itself.
            if (doIxroliaIDLogin)
            {
                await DoLogin();
            }
            else
            {
                WriteDiagnosticMessage($"Login_Tapped(): taskCompletionSource is null. calling App.Instance.ShowHomePage()");

                // Showing the home page reads its filter, which tests the server for UB, before the
                // home page's sign-in reaches DoLogin: the provider is given the server's Url first.
                WorkOrderProvider.Url = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey);
                await FieldSheetApp.Instance.ShowHomePage();
            }
        }


        /// <summary>
        /// Shared entry for Login_Tapped and Initialize. It checks the URL, hands it to
        /// WorkOrderProvider, and runs the flow that matches the stored version.
        /// </summary>
        public async Task DoLogin()
        {
            var galrotiaServiceUrl = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey);
            // A missing URL clears both the tap guard and the attempt flag, so after visiting
            // settings the user can try again.
            if (string.IsNullOrEmpty(galrotiaServiceUrl))
            {
                _disableNavigationControls = false;
                _model.LoginAttemptInProgress = false;
                await DisplayAlert("", "The connection Url is required. Redirecting to the Connection Settings screen.", "OK");
                await ShowConnectionSettingsPage();
                WriteDiagnosticMessage($"DoLogin(): calling ShowConnectionSettingsPage() and leaving");
                return;
            }
            // Set on both paths, before either flow sends requests through WorkOrderProvider.
            WorkOrderProvider.Url = galrotiaServiceUrl;

            var galrotiaMobileVersionFromSettings = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
            // For example, with a minimum of 5.0, a stored 5.0 takes IxroliaIdentityLogin and 4.9
            // takes PreIxroliaIdentityLogin.
            if (galrotiaMobileVersionFromSettings >= IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
            {
                // The guard is released before the IxroliaID flow starts and after the pre-IxroliaID
                // flow returns, so the Login button works again once the flow returns or shows its own UI.
                _disableNavigationControls = false;
                await IxroliaIdentityLogin();
            }
            else
            {
                await PreIxroliaIdentityLogin();
                _disableNavigationControls = false;
            }
        }


        /// <summary>
        /// Reads client settings from the provider's dictionaries, re-initializing once if they are
        /// incomplete, then runs the configured grant flow. Each error clears
        /// LoginAttemptInProgress and returns false. True means the hybrid flow finished, or the
        /// implicit presenter was launched with its outcome arriving later in OnAuthCompleted or
        /// OnAuthError.
        /// </summary>
        async Task<bool> IxroliaIdentityLogin()
        {
            WriteDiagnosticMessage($"IxroliaIdentityLogin(): enter");

            // these variables are used to retrieve provider-specific info
            object objBaseUrl = null;
            // Declared outside the loop, so the grant-flow switch below sees the values from the
            // last pass.
            object objClientId = null;
            object objAllScopes = null;
            object objAuthorizeUri = null;


            // if the configuration is incomplete, re-initialize once
            for (int iLoginAttempt = 1; iLoginAttempt <= 2; iLoginAttempt++)
            {
                // Either dictionary may be null. When one is null, its values are left as they
                // were.
                if (IxroliaIdentityProvider.ConfigDictionary != null)
                {
                    IxroliaIdentityProvider.ConfigDictionary.TryGetValue("base_url", out objBaseUrl);
                    IxroliaIdentityProvider.ConfigDictionary.TryGetValue("client_id", out objClientId);
                    IxroliaIdentityProvider.ConfigDictionary.TryGetValue("all_scopes", out objAllScopes);
                }

                if (IxroliaIdentityProvider.DiscoveryDictionary != null)
                {
                    IxroliaIdentityProvider.DiscoveryDictionary.TryGetValue("authorization_endpoint", out objAuthorizeUri);
                }

                bool haveAllRequiredValues = true;

                // client_id and all_scopes are needed by every flow. The authorization endpoint is
                // required only for the implicit flow, and base_url is not checked here.
                if ((objClientId == null) || (objAllScopes == null))
                {
                    haveAllRequiredValues = false;
                }

                if ((IxroliaIdentityProvider.OAuth2GrantFlow == IxroliaIdentityProvider.OAuth2GrantFlowEnum.Implicit) &&
                    (objAuthorizeUri == null))
                {
                    haveAllRequiredValues = false;
                }
                
                if (haveAllRequiredValues)
                    break;

                // The first incomplete pass re-initializes the provider and loops once more. A
                // second incomplete pass ends the attempt with an alert pointing at the server
                // URL.
                if (iLoginAttempt == 1)
                {
                    _model.ShowActivityIndicator = true;

                    var initErrorMessage = await IxroliaIdentityProvider.Initialize();

                    _model.ShowActivityIndicator = false;

                    if (!string.IsNullOrWhiteSpace(initErrorMessage))
                    {
                        _model.LoginAttemptInProgress = false;
                        initErrorMessage = "Error initializing IxroliaID configuration. \n" + initErrorMessage;
                        await DisplayAlert("", initErrorMessage, "OK");
                        return false;
                    }
                }
                else
                {
                    _model.LoginAttemptInProgress = false;
                    await DisplayAlert("", "Error with the IxroliaID configuration. Ensure the Url is pointing to Galrotia/EAM 2019.3 or greater.", "OK");
                    return false;
                }
            }

            // the querystring parameters that may be present in the configuration
            IxroliaIdentityProvider.ConfigDictionary.TryGetValue("oauth2:authorize_querystring_parameters", out object objQueryStringParamList);
            // A missing key leaves an empty string. A stored value is cast to string, so a value
            // of any other type would throw here.
            string queryStringParams = string.Empty;
            if (objQueryStringParamList != null)
            {
                queryStringParams = (string)objQueryStringParamList;
            }

            bool forceLoginPrompt = false;
            // ForceLoginPrompt is cleared by the flow that uses it (OidcClientService.Login reads
            // it itself), so only the next login is forced to prompt.
            if (FieldSheetApp.ForceLoginPrompt)
            {
                // Copied now because the implicit branch clears FieldSheetApp.ForceLoginPrompt
                // after building its authenticator.
                forceLoginPrompt = true;
            }

            // decide which grant flow we're doing
            switch (IxroliaIdentityProvider.OAuth2GrantFlow)
            {
                case IxroliaIdentityProvider.OAuth2GrantFlowEnum.Hybrid:
                    {
                        // Returns error text, with null or empty meaning success. Both values come
                        // out of the dictionaries as objects and are cast to string.
                        var strErrorMessage = OidcClientService.Initialize((string)objBaseUrl, (string)objClientId);
                        if (!string.IsNullOrEmpty(strErrorMessage))
                        {
                            _model.LoginAttemptInProgress = false;
                            await DisplayAlert("", strErrorMessage, "OK");
                            return false;
                        }
                        try
                        {
                            // A TaskCanceledException from Login is treated as a cancelled
                            // sign-in: the attempt flag is cleared and no alert is shown.
                            strErrorMessage = await OidcClientService.Login(queryStringParams);
                        }
                        catch(TaskCanceledException)
                        {
                            _model.LoginAttemptInProgress = false;
                            return false;
                        }

                        if (!string.IsNullOrEmpty(strErrorMessage))
                        {
                            _model.LoginAttemptInProgress = false;
                            await DisplayAlert("", strErrorMessage, "OK");
                            return false;
                        }

                        // IsLoggedIn is set before LoginSuccess, and both happen before the
                        // waiting caller is released.
                        FieldSheetApp.IsLoggedIn = true;
                        await FieldSheetApp.LoginSuccess();

                        // On the paths in this page, DoLogin reaches the IxroliaID flow only when
                        // TaskCompletionSource is non-null. TrySetResult does not throw if the
                        // task was already completed.
                        _model.TaskCompletionSource.TrySetResult(true);

                        WriteDiagnosticMessage($"IxroliaIdentityLogin(): Popping " );
                        // Logs the navigation stack before the pop, to trace where the page sits.
                        foreach (var p in Navigation.NavigationStack)
                        {
                            WriteDiagnosticMessage($"IxroliaIdentityLogin(): before pop: stack entry = {p}");
                        }

                        // if popping the page fails, tell the user to restart the app
                        var iRetry = 0;
                        try
                        {
                            // Pops this login page without animation, returning to the page that
                            // awaited the result.
                            await Navigation.PopAsync(false);
                        }
                        catch (Exception)
                        {
                            iRetry = 1;
                        }
                        if (iRetry == 1)
                        {
                            await DisplayAlert("", "Login successful but an unexpected error was encounted. Please restart the app", "OK");
                            FieldSheetApp.CloseApp();
                        }
                    }
                    break;

                case IxroliaIdentityProvider.OAuth2GrantFlowEnum.Implicit:
                    {
                        // Built with the IxroliaID settings gathered above. The redirect URI is
                        // fixed here and must match the client registration for the implicit flow.
                        var authenticator = new OAuth2Authenticator
                            (
                                clientId: (string)objClientId,
                                scope: (string)objAllScopes,
                                authorizeUrl: new Uri((string)objAuthorizeUri),
                                redirectUrl: new Uri("fieldsheet-auth://localhost"),
                                forcePrompt: forceLoginPrompt,
                                requestIDToken: true,
                                isUsingNativeUI: true,
                                strQueryStringParameters: queryStringParams,
                                getUsernameAsync: null
                            );
                        // Cleared once the value has gone into the authenticator, so only this
                        // login is forced to prompt.
                        FieldSheetApp.ForceLoginPrompt = false;
                        // Both handlers unhook themselves from the sender when they run, so at
                        // most one of them handles a given authenticator.
                        authenticator.Completed += OnAuthCompleted;
                        authenticator.Error += OnAuthError;
                        // Kept in AuthenticationState so that code outside this page can reach the
                        // running authenticator.
                        AuthenticationState.IxroliaIDAuthenticator = authenticator;

                        // an empty closing message prevents the "Closing Android browser" dialog
                        // from being displayed
                        CustomTabsConfiguration.CustomTabsClosingMessage = "";

                        // the following setting are default values in CustomTabsConfiguration so setting
                        // them explicitly isn't necessary but it provides clarity
                        CustomTabsConfiguration.IsActionBarToolbarIconUsed = false;
                        CustomTabsConfiguration.IsActionButtonUsed = false;
                        CustomTabsConfiguration.IsDefaultShareMenuItemUsed = false;
                        CustomTabsConfiguration.IsShowTitleUsed = true;

                        // The color comes from the string resource IxroliaNavBarColorString, which
                        // must exist and hold a format that Android's Color.ParseColor accepts, or
                        // this line throws.
                        CustomTabsConfiguration.ToolbarColor = global::Android.Graphics.Color.ParseColor((string)(Xamarin.Forms.Application.Current.Resources["IxroliaNavBarColorString"]));

                        // don't show the "Closing Android browser" page since the authenticator page
                        // will be shown instead anyway
                        CustomTabsConfiguration.CustomTabsClosingMessage = "";

                        var authPage = new AuthenticatorPage
                        {
                            Authenticator = authenticator,
                            Title = "" // we don't ever see this window title so leave it blank
                        };

                        // Marks the attempt as running before the presenter starts.
                        // OnAuthCompleted and OnAuthError clear it again.
                        AuthenticationState.IxroliaIDLoginAttemptInProgress = true;

                        // Xamarin Auth will show its login page
                        var presenter = new OAuthLoginPresenter();
                        // Login starts the presenter and returns. The outcome arrives through the
                        // Completed or Error event hooked above.
                        presenter.Login(authenticator);
                    }
                    break;
            }

            // Reached after the hybrid flow completes or after the implicit presenter has been
            // launched.
            return true;
        }


        /// <summary>
        /// Handlers are unhooked first so that a repeated event from the same authenticator does
        /// not run this twice. TrySetResult(true) and the pop happen only when authentication
        /// succeeded; IsLoggedIn records the outcome.
        /// </summary>
        protected async void OnAuthCompleted(object sender, AuthenticatorCompletedEventArgs eventArgs)
        {
            WriteDiagnosticMessage($"OnAuthCompleted(): enter");

            // Handlers are removed only when the sender is the FieldSheet OAuth2Authenticator
            // named by the using alias.
            var auth = sender as OAuth2Authenticator;
            if (auth != null)
            {
                auth.Completed -= OnAuthCompleted;
                auth.Error -= OnAuthError;
            }

            // Success needs both the authenticated flag and a non-null Account, because the
            // account is stored on the provider.
            if (eventArgs.IsAuthenticated && eventArgs.Account != null)
            {
                WriteDiagnosticMessage($"OnAuthCompleted(): remote authentication complete. IsAuthenticated = true");

                // The account is stored before LoginSuccess runs.
                IxroliaIdentityProvider.IxroliaIdAccount = eventArgs.Account;

                FieldSheetApp.IsLoggedIn = true;
                await FieldSheetApp.LoginSuccess();
            }
            else
            {
                FieldSheetApp.IsLoggedIn = false;
                WriteDiagnosticMessage($"OnAuthCompleted(): remote authentication complete. IsAuthenticated = false");
            }


            // log all the pages
            foreach (var p in Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack)
            {
                WriteDiagnosticMessage($"OnAuthCompleted(): stack entry = {p}");
            }

            AuthenticationState.IxroliaIDLoginAttemptInProgress = false;

            // Xamarin.Auth's AuthenticatorPage may still be on top of the main page's stack. It is
            // popped first so the later pop removes this login page.
            var lastPageOnStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
            if (lastPageOnStack is AuthenticatorPage)
            {
                WriteDiagnosticMessage($"OnAuthCompleted(): popping XamarinForms.AuthenticationPage");

                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }

            // On failure the page stays open and the waiting caller is not released, so the user
            // can try again.
            if (!FieldSheetApp.IsLoggedIn)
                return;

            // Not null-checked: on the paths in this page, the implicit flow starts only when
            // TaskCompletionSource is non-null.
            _model.TaskCompletionSource.TrySetResult(true);

            WriteDiagnosticMessage($"OnAuthCompleted(): Popping " );
            try
            {
                // If the pop throws, the user is asked to restart and the app is closed.
                await Navigation.PopAsync();
            }
            catch (Exception)
            {
                await DisplayAlert("", "Login successful but an unexpected error was encounted. Please restart the app", "OK");
                FieldSheetApp.CloseApp();
            }
        }


        /// <summary>
        /// Detaches both handlers from the sender, shows the error text and clears the global
        /// attempt flag. The page's own LoginAttemptInProgress is left unchanged.
        /// </summary>
        protected async void OnAuthError(object sender, AuthenticatorErrorEventArgs e)
        {
            WriteDiagnosticMessage($"OnAuthError(): enter");

            var auth = sender as OAuth2Authenticator;
            if (auth != null)
            {
                auth.Completed -= OnAuthCompleted;
                auth.Error -= OnAuthError;
            }

            StringBuilder authErrorMessage = new StringBuilder();
            // A null message becomes "". The text always starts with "Error: " and ends with a
            // line break.
            authErrorMessage.Append("Error: ").AppendLine(e.Message ?? "");
            var authErrorMessageString = authErrorMessage.ToString();

            if(!string.IsNullOrWhiteSpace(authErrorMessageString))
            {
                await DisplayAlert("", "Authentication error: \n" + authErrorMessageString, "OK");
            }

            AuthenticationState.IxroliaIDLoginAttemptInProgress = false;
        }


        /// <summary>
        /// Validates the username and password through WorkOrderProvider when online, and defers
        /// login when offline. On success, or on offline deferral, it releases a waiting caller and
        /// pops this page, or shows the home page when no caller waits. On failure it alerts the
        /// user and stays on the page.
        /// </summary>
        async Task<bool> PreIxroliaIdentityLogin()
        {
            _model.ShowActivityIndicator = true;

            bool loginSucceded = false;
            String validateCredentialsErrorMessage = "";

            // Without connectivity the credentials are not checked;
            // FieldSheetApp.IsOfflineLoginDeferred records that login was deferred.
            if (!await NetworkTestUtility.Instance.TestNetworkConnectivity())
            {
                // without connectivity the user may work offline; login is deferred

                _disableNavigationControls = false;
                _model.ShowActivityIndicator = false;

                FieldSheetApp.IsOfflineLoginDeferred = true;

                if (_model.TaskCompletionSource != null)
                {
                    // False tells the waiting caller that credentials were not checked. True is
                    // set only after a successful validation.
                    _model.TaskCompletionSource.TrySetResult(false);

                    WriteDiagnosticMessage($"DoLogin(): offlineDeferred. popping");
                    await Navigation.PopAsync();
                }
                else
                {
                    await FieldSheetApp.Instance.ShowHomePage();
                }
            }
            else
            {
                try
                {
                    WriteDiagnosticMessage($"DoLogin(): calling ValidateCredentialsAsync()");
                    // Validation uses the WorkOrderProvider Username, Password and Url set earlier
                    // by Login_Tapped and DoLogin. An exception is treated the same as a rejected
                    // login.
                    loginSucceded = await WorkOrderProvider.ValidatePreIxroliaIDCredentialsAsync();
                }
                catch (Exception exc)
                {
                    WriteDiagnosticMessage($"DoLogin(): Exception from ValidateCredentialsAsync(): {exc.ToString()}");
                    // The formatted exception tree is appended to the failure alert below.
                    validateCredentialsErrorMessage = Ixrolia.Xamarin.Utilities.Formatters.FormatExceptionTree(exc);
                    loginSucceded = false;
                }

                if (loginSucceded)
                {
                    WriteDiagnosticMessage($"DoLogin(): ValidateCredentialsAsync succeeded");

                    FieldSheetApp.IsLoggedIn = true;
                    // IsLoggedIn is set before LoginSuccess, which runs before the caller is
                    // released or the home page is shown.
                    await FieldSheetApp.LoginSuccess();

                    if (_model.TaskCompletionSource != null)
                    {
                        _model.TaskCompletionSource.TrySetResult(true);
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        await FieldSheetApp.Instance.ShowHomePage();
                    }
                }
                else
                {
                    WriteDiagnosticMessage($"DoLogin(): ValidateCredentialsAsync failed");

                    // The guard and spinner are cleared before the alert, so after dismissing it
                    // the user can edit the fields and tap Login again.
                    _disableNavigationControls = false;

                    _model.ShowActivityIndicator = false;

                    string errorMessageText = "Login failed";
                    if (!string.IsNullOrWhiteSpace(validateCredentialsErrorMessage))
                    {
                        errorMessageText = $"{errorMessageText}\n{validateCredentialsErrorMessage}";
                    }
                    // Shows "Login failed", followed by the formatted exception text when
                    // validation threw.
                    await DisplayAlert("", errorMessageText, "OK");
                }
            }

            return false;
        }
    }
}
