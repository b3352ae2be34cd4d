/*
 * Reads from app settings whether work order status and resolution updates are enabled.
 */
using FieldSheet.Services;

namespace FieldSheet.Utilities
{
    public class ResolutionCodeUtilities
    {
        public static readonly float MinimumGalrotiaMobileVersion = 2019.1f;

        public static bool ResolutionCodesAreEnabled()
        {
            bool result = false;

            // A missing or empty setting gives false. Any other value must parse as true or false,
            // or bool.Parse throws.
            string settingValue = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE);
            if (!string.IsNullOrEmpty(settingValue))
            {
                result = bool.Parse(settingValue);
            }

            return result;
        }
    }
}
