/*
 * Holds assignee type names and search enums, and reads two app settings to decide whether
 * assignee search and custom assignees are available.
 */
using FieldSheet.Services;

namespace FieldSheet.Utilities
{
    public class AssigneeSearchUtilities
    {
        public const string EmployeeAssigneeType = "Employee";
        public const string CrewAssigneeType = "Crew";
        public const string VendorAssigneeType = "Vendor";
        public const string CustomAssigneeType = "Custom";
        public const string UtilityBillingAssigneeType = "Utility Billing Assignee";
        /// <summary>
        /// Lowest version number at which CustomAssigneesAreAvailable returns true.
        /// </summary>
        public static readonly float CustomAssigneeMinimumGalrotiaMobileVersion = 2020.1f;

        public enum AssigneeSearchTypeEnum
        {
            Filter,
            Assignment
        }

        /// <summary>
        /// Indexes into the filter list of AssigneeSearchDefinition.AssigneeTypes, whose order
        /// starts "Assigned to me", "Assigned to anyone".
        /// </summary>
        public enum AssignedToTypeEnum
        {
            AssignedToMe = 0,
            AssignedToAnyone = 1
        }

        public enum AssigneeTypeEnum
        {
            Employee,
            Vendor,
            Crew,
            Custom,
            UtilityBillingAssignee
        }

        public static bool AssigneeSearchIsEnabled()
        {
            // A missing or empty setting leaves the result false. Any other value goes to
            // bool.Parse, which accepts only true or false, ignoring case and surrounding
            // whitespace, and throws FormatException otherwise.
            bool result = false;

            string settingValue = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_ADD_WORKORDER_WITH_SPECIFIED_ASSIGNEE_AVAILABLE);
            if (!string.IsNullOrEmpty(settingValue))
            {
                result = bool.Parse(settingValue);
            }

            return result;
        }

        public static bool CustomAssigneesAreAvailable()
        {
            var galrotiaMobileVersionNumber = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY);
            // For example, 2021.0 passes and 2019.2 fails. The comparison is a plain float check
            // with no tolerance.
            var customAssigneesAreAvailable = galrotiaMobileVersionNumber >= CustomAssigneeMinimumGalrotiaMobileVersion;

            return customAssigneesAreAvailable;
        }
    }
}
