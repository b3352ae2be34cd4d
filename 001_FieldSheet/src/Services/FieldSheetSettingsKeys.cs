/*
 * Gathers the text keys under which settings are stored and read, along with a few numeric
 * defaults and minimum version thresholds. The two instance properties meet the IAppSettingsKeys
 * interface with fixed keys. Callers such as the push notification and web service classes pass
 * the static fields straight to the settings store's getters and setters.
 */
using System;
using Ixrolia.Xamarin.Services;


namespace FieldSheet.Services
{
    public class FieldSheetSettingsKeys : IAppSettingsKeys
    {
        /// <summary>
        /// Each getter returns a fixed key, and the setter throws NotImplementedException, so any
        /// assignment through IAppSettingsKeys fails at runtime instead of changing the key.
        /// </summary>
        public string WebServiceURIKey { get { return "Uri"; } set { throw new NotImplementedException(); } }
        public string BaselineFontSizeKey { get { return "BaselineFontSize"; } set { throw new NotImplementedException(); } }

        /// <summary>
        /// Unlike the fields around it, this is a count and not a settings key.
        /// </summary>
        public static int MAX_SEARCH_ROWS_TO_RETRIEVE_DEFAULT = 100;
        /// <summary>
        /// Apart from OAuth2RefreshTokenKey, these static fields are not readonly, so assigning one
        /// changes the key for every later read and write in the app.
        /// </summary>
        public static string VAULT_RESOURCE = "[FieldSheet] Credentials";
        public static string REMEMBER_ME_KEY = "RememberMe";
        public static string USERNAME_KEY = "Username";
        public static string PASSWORD_KEY = "Password";
        public static readonly string OAuth2RefreshTokenKey = "OAuth2:RefreshToken";
        public static string MAX_SEARCH_ROWS_TO_RETRIEVE_KEY = "MaxWorkOrdersToRetrieve";
        public static string FILTER_CRITERIA_PREFIX_KEY = "FilterCriteria_";
        public static string SORT_BY_FIELD_KEY = "SortByField";
        public static string SORT_BY_DIRECTION_KEY = "SortByDirection";
        public static string BASEMAP_KEY = "Basemap";
        public static string UB_RECORDED_BY_KEY = "UBRecordedBy";
        public static string NEVER_SHOW_LAUNCH_FIELD_SURVEYOR_DIALOG = "NeverShowLaunchFieldSurveyorDialog";
        public static string CURRENT_USER_DISPLAY_NAME = "CurrentUserDisplayName";
        /// <summary>
        /// Values already saved stay under this exact text, so editing a key string leaves them
        /// unreadable under the new one.
        /// </summary>
        public static string CURRENT_USER_DEFAULT_REQUESTING_DEPARTMENT_CODE = "CurrentUserDetaultRequestingDepartmentCode";
        public static string CURRENT_USER_EMPLOYEE_ID = "CurrentUserEmployeeId";
        public static string GALROTIA_MOBILE_BUILD_NUMBER_KEY = "GalrotiaMobileBuildNumber";
        public static string GALROTIA_MOBILE_BUILD_DATE_KEY = "GalrotiaMobileBuildDate";
        /// <summary>
        /// Read as a float and compared against minimum versions before push registration and
        /// before requests get an authorization header.
        /// </summary>
        public static string GALROTIA_MOBILE_VERSION_NUMBER_KEY = "GalrotiaMobileVersionNumberKey";
        public static string PREFERED_LOCATION_CODE_KEY = "PreferedLocationCode";
        public static string PREFERED_EMPLOYEE_NUMBER_KEY = "PreferedEmployeeNumberCode";
        public static string PREFERED_DEPARTMENT_CODE_KEY = "PreferedDepartmentCode";
        /// <summary>
        /// PushNotificationService reads the token under this key and saves the returned
        /// registration id under the next one.
        /// </summary>
        public static string PUSH_NOTIFICATIONS_FCM_TOKEN = "PushNotificationsFCMToken";
        public static string PUSH_NOTIFICATIONS_REGISTRATION_ID = "PushNotificationsRegistrationId";
        public static string ARE_UB_SERVICES_PRESENT = "AreUBServicesPresent";
        public static string IS_ADD_WORKORDER_WITH_ADDRESS_AND_CONTACT_AVAILABLE = "IsAddWorkOrderWithAddressAndContactAvailable";
        public static string IS_ADD_WORKORDER_WITH_CUSTOM_DATA_AVAILABLE = "IsAddWorkOrderWithCustomDataAvailable";
        public static string IS_ADD_WORKORDER_WITH_SPECIFIED_ASSIGNEE_AVAILABLE = "IsAddWorkOrderWithSpecifiedAssigneeAvailable";
        public static string IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE = "IsUpdateWorkOrderStatusAndResolutionAvailable";
        public static string ENABLE_WOC_FILTER = "EnableWOCFilter";

        //this value is used to check WOF checklist version
        //checklist ITEM is supported >= 2019.1
        //COMPLETED status is supported >= 2019.1
        public static float MIN_CHECKLIST_ITEMS_VERSION = 2019.1f;
        /// <summary>
        /// Versions compare as float values, so a stored "2020.10" parses to 2020.1 and falls below
        /// this threshold rather than above it.
        /// </summary>
        public static float MIN_WOC_FILTER_VERSION = 2020.4f;
    }

}
