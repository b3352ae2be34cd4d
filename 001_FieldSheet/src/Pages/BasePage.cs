/*
 * Provides the shared base for the app's pages: a centered title view, an overflow menu with Log
 * Out and Settings, a login-and-network gate, and a pop that trims the stack down to a chosen page
 * type. LoggedInAndOnline tests the network first. It then uses the stored Galrotia mobile version
 * setting to choose between checking the identity provider's token and the older web-service
 * login. When the user must sign in, it pushes LoginPage and awaits the TaskCompletionSource
 * handed to it. Several branches write the shared FieldSheetApp.IsLoggedIn flag, and the login
 * page is pushed only when the current thread is _uiThread.
 */
using FieldSheet.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;

namespace FieldSheet.Pages
{
    public class BasePage : Ixrolia.Xamarin.Pages.BaseContentPage
    {
        /// <summary>
        /// Determines whether we do any network tests or logged in safety checks in OnPageAppearing().
        /// </summary>
        protected bool EnableLoggedInStateDetection { get; set; } = true;

        /// <summary>
        /// Constructor
        /// </summary>
        protected BasePage(bool showOverflowMenu, bool enableBackNavigation, bool enableLoggedInStateDetection = true) : base(showOverflowMenu, enableBackNavigation)
        {
            EnableLoggedInStateDetection = enableLoggedInStateDetection;
            // These strings must match the case labels in DispatchOverflowMenuToolbarItem exactly,
            // because menu taps are dispatched by comparing text.
            OverflowMenuItems = new List<string>() { "Log Out", "Settings" };
        }

        /// <summary>
        /// Create the titleview for the page.
        /// Defaults to a label centered over the screen.
        /// </summary>
        public override void ConfigurePageTitle()
        {
            ConfigurePageTitle(this);
        }

        /// <summary>
        /// Create the titleview for the page.
        /// Defaults to a label centered over the screen.
        /// </summary>
        public static void ConfigurePageTitle(Ixrolia.Xamarin.Pages.BaseContentPage page)
        {
            string titleText = "Field Sheet";
            // A null or empty Title falls back to "Field Sheet", so a page with Title "" still
            // shows a heading.
            if (string.IsNullOrEmpty(page.Title) == false)
            {
                titleText = page.Title;
            }

            var label = new Label
            {
                Text = titleText,
                TextColor = Color.White,
                FontSize = TitleFontSize,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };

            NavigationPage.SetTitleView(page, label);
        }

        public static double TitleFontSize
        {
            get
            {
                // This is recomputed on every read from the platform's Medium named size for a
                // Label.
                return Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }

        /// <summary>
        /// This is async void, so the caller does not await the logout or navigation; menu text
        /// matching no case does nothing.
        /// </summary>
        protected override async void DispatchOverflowMenuToolbarItem(string menuText)
        {
            switch (menuText)
            {
                case "Log Out":
                    await FieldSheetApp.Instance.DoLogout();
                    break;

                case "Settings":
                    // The settings page receives a callback that forwards to the virtual
                    // SettingsChangedCallback, which lets a derived page react to changed
                    // settings.
                    await Navigation.PushAsync(new SettingsPage(async (wasChanged) => { return await SettingsChangedCallback(wasChanged); }));
                    break;

                default:
                    break;

            }
        }

        /// <summary>
        /// Determines whether the settings page callback should be useful to you. 
        /// </summary>
        protected virtual async Task<object> SettingsChangedCallback(bool wasChanged)
        {
            // The base version returns a new TaskCompletionSource instance itself as the object
            // result, not its Task.
            return new TaskCompletionSource<object>();            
        }

        /// <summary>
        /// Verifies/gets a valid auth token and returns whether we are logged in and online
        /// </summary>
        protected async Task<bool> LoggedInAndOnline(double minimumSecondsUntilTokenExpiration = 60)
        {
            WriteDiagnosticMessage($"LoggedInAndOnline(): enter. ");

            // The network test runs before every other check, so being offline returns false even
            // when logged-in detection is disabled.
            bool haveNetwork = await TestNetwork();

            if (haveNetwork == false)
            {
                WriteDiagnosticMessage($"LoggedInAndOnline(): no network. returning false. ");
                return false;
            }

            if (EnableLoggedInStateDetection == false)
            {
                WriteDiagnosticMessage($"LoggedInAndOnline(): EnableLoggedInStateDetection is not enabled. returning true. ");
                return true;
            }


            // A stored version at or above the provider's minimum selects the identity-token path;
            // anything lower uses the legacy web-service branch.
            if (FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) >= Services.Auth.IxroliaIdentityProvider.MinimumGalrotiaMobileVersionNumber)
            {
                //try to initialize the provider if we can
                if (Services.Auth.IxroliaIdentityProvider.IsInitialized == false)
                {
                    // Initialize reports failure through a non-empty message; null or empty means
                    // the provider is ready.
                    string errorMessage = await Services.Auth.IxroliaIdentityProvider.Initialize();
                    if (string.IsNullOrEmpty(errorMessage) == false)
                    {
                        WriteDiagnosticMessage($"LoggedInAndOnline(): Can't initialize IxroliaIdentityProvider: {errorMessage}");

                        FieldSheetApp.IsLoggedIn = false;
                        return false;
                    }
                }

                //Now check to see if the token has expired....
                bool expired = await Services.Auth.IxroliaIdentityProvider.IsTokenLifetimePassed(minimumSecondsUntilExpiration: minimumSecondsUntilTokenExpiration);

                if (expired)
                {
                    //we have to show the login page to get a new token
                    if (Thread.CurrentThread != _uiThread)
                    {
                        WriteDiagnosticMessage($"LoggedInAndOnline(): token expired and not in a UI thread. ");
                        throw new Exception("Unexpected error");
                    }

                    WriteDiagnosticMessage($"LoggedInAndOnline(): token expired. Navigating to LoginPage with taskCompletionSource. ");

                    FieldSheetApp.IsLoggedIn = false;  //redundant, but explicit;

                    TaskCompletionSource<bool> loginPageTaskCompletionSource = new TaskCompletionSource<bool>();
                    var loginpage = new LoginPage(loginPageTaskCompletionSource);
                    // The push has no animation, and the following await suspends this method
                    // until LoginPage completes the source; its bool becomes the return value
                    // without IsLoggedIn being set here.
                    await Navigation.PushAsync(loginpage, animated: false);

                    WriteDiagnosticMessage($"LoggedInAndOnline(): blocking while we wait for login page. ");
                    bool havenewtoken = await loginPageTaskCompletionSource.Task;
                    WriteDiagnosticMessage($"LoggedInAndOnline(): unblocked so login page must be done. Setting tcs to result of login page's tcs which is {havenewtoken} ");

                    WriteDiagnosticMessage($"LoggedInAndOnline(): returning ");
                    return havenewtoken;
                }
                else
                {
                    WriteDiagnosticMessage($"LoggedInAndOnline(): token still good. ");                    
                    FieldSheetApp.IsLoggedIn = true;
                    return true;
                }
            }
            else
            {
                //use the old web service logic

                //check if we have the login information to authenticate against the web service. if so, do so.       
                if (FieldSheetApp.IsLoggedIn)
                {
                    WriteDiagnosticMessage($"LoggedInAndOnline(): return true");

                    return true;
                }
                else
                {
                    string ws_error = string.Empty;
                    if (FieldSheetApp.HavePreIxroliaIDLoginInformation())
                    {
                        // Success is read from IsLoggedIn after the auto-login, not from the
                        // returned error text, which is used only in the alert.
                        ws_error = await FieldSheetApp.DoPreIxroliaIDAutoLogin();
                        if (FieldSheetApp.IsLoggedIn)
                        {
                            WriteDiagnosticMessage($"LoggedInAndOnline(): return true");
                            return true;
                        }
                        else
                        {
                            // A failed auto-login shows the server error and then logs the user
                            // out before returning false.
                            await DisplayAlert("", $"Authentication failure. Unable to exchange data with the Galrotia server.\n{ws_error}", "OK");
                            await FieldSheetApp.Instance.DoLogout();
                            return false;
                        }
                    }
                    else
                    {
                        // Unlike the token-expired branch, a non-UI thread without credentials
                        // returns false rather than throwing.
                        if (Thread.CurrentThread != _uiThread)
                        {
                            WriteDiagnosticMessage($"LoggedInAndOnline(): in a non-UI thread and we don't have the necessary login credentials so return false");
                            FieldSheetApp.IsLoggedIn = false;
                            return false;
                        }

                        TaskCompletionSource<bool> loginPageTaskCompletionSource = new TaskCompletionSource<bool>();
                        var loginpage = new LoginPage(loginPageTaskCompletionSource);
                        await Navigation.PushAsync(loginpage, animated: false);

                        bool haveNewTokenOrPermission = await loginPageTaskCompletionSource.Task;

                        WriteDiagnosticMessage($"LoggedInAndOnline(): leaving. returning {haveNewTokenOrPermission}");
                        return haveNewTokenOrPermission;

                    }
                }
            }            
        }

        /// <summary>
        /// Walks down from the page just below the top toward index 1, counting pages until the
        /// nearest page of destinationPageType. For example, with the stack [Root, A, Dest, B, C,
        /// Top], the loop sees C (startloc 4, count 1), then B (startloc 3, count 2), then stops at
        /// Dest. Index 0 is never checked, so if no match is found every page between the root and
        /// the top is removed.
        /// </summary>
        public async Task<object> PopUntilDestination(Type destinationPageType)
        {
            int startloc = 0;
            int pagestopop = 0;
            for (int i = Navigation.NavigationStack.Count - 2; i > 0; i--)
            {
                if (Navigation.NavigationStack[i].GetType().Equals(destinationPageType))
                {
                    break;
                }
                startloc = i;
                pagestopop++;
            }
            // Each removal shifts the next page down into index startloc, so removing at the same
            // index twice takes out B and then C.
            for (int i = 0; i < pagestopop; i++)
            {
                Navigation.RemovePage(Navigation.NavigationStack[startloc]);
            }

            // Popping the top page afterwards reveals the destination, or the root when no
            // destination was found; the method always returns null.
            await Navigation.PopAsync();
            return null;
        }

        private void WriteDiagnosticMessage(string message)
        {
            // Messages are prefixed with the class name so BasePage entries can be picked out in
            // the app's diagnostic output.
            FieldSheetApp.WriteDiagnostic($"{nameof(BasePage)}: {message}");
        }

    }
}
