using System;
using System.Collections.Generic;
using FieldSheet.Services;
using FieldSheet.Services.Auth;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// Read-only texts for the diagnostics page, taken once when the page creates the model. The
    /// identity dictionaries are null until IxroliaIdentityProvider has been initialized, and a
    /// missing value shows as an empty string.
    /// </summary>
    public class DiagnosticsViewModel : BaseViewModel
    {
        public DiagnosticsViewModel()
        {
            // The cached capability test result; FieldSheetApp.IsUBEnabled() would run the test
            // again against the server.
            var ubServicesPresent = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.ARE_UB_SERVICES_PRESENT);
            IsUBEnabled = string.IsNullOrEmpty(ubServicesPresent) ? "Unknown" : ubServicesPresent;

            IxroliaIDBaseUrl = ValueOrEmpty(IxroliaIdentityProvider.ConfigDictionary, "base_url");
            IxroliaIDClientID = ValueOrEmpty(IxroliaIdentityProvider.ConfigDictionary, "client_id");
            IxroliaIDAllScopes = ValueOrEmpty(IxroliaIdentityProvider.ConfigDictionary, "all_scopes");
            IxroliaIDAuthorizationEndpoint = ValueOrEmpty(IxroliaIdentityProvider.DiscoveryDictionary, "authorization_endpoint");

            try
            {
                IxroliaIDAccessToken = IxroliaIdentityProvider.GetAccessToken();
            }
            catch (Exception ex)
            {
                // No signed-in account yet: the implicit flow indexes a missing account.
                IxroliaIDAccessToken = "";
                FieldSheetApp.WriteDiagnostic($"{nameof(DiagnosticsViewModel)}: no access token: {ex.Message}");
            }

            PushNotificationsFCMToken = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.PUSH_NOTIFICATIONS_FCM_TOKEN);
            PushNotificationsRegistrationId = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.PUSH_NOTIFICATIONS_REGISTRATION_ID);
        }

        public string IsUBEnabled { get; }

        public string IxroliaIDBaseUrl { get; }

        public string IxroliaIDClientID { get; }

        public string IxroliaIDAllScopes { get; }

        public string IxroliaIDAuthorizationEndpoint { get; }

        public string IxroliaIDAccessToken { get; }

        public string PushNotificationsFCMToken { get; }

        public string PushNotificationsRegistrationId { get; }

        private static string ValueOrEmpty(Dictionary<string, object> dictionary, string key)
        {
            if (dictionary != null && dictionary.TryGetValue(key, out object value) && value != null)
            {
                return value.ToString();
            }
            return "";
        }
    }
}
