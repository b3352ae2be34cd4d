/*
 * Opens images embedded in this assembly by building their manifest resource names, optionally
 * choosing a density folder from the display's DPI. The assembly is captured once in the static
 * constructor and reused for every lookup.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using FieldSheet.Services;

namespace FieldSheet.Utilities
{
    // https://developer.xamarin.com/guides/xamarin-forms/embedded-resources/
    // http://stackoverflow.com/a/34270082
    public static class ResourceUtilities
    {
        static Assembly _currentAssembly = null;

        static ResourceUtilities()
        {
            _currentAssembly = Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// For example, ('centerOfMapCrosshairsOverlay', 'png', true) at 420 dpi builds
        /// 'FieldSheet.Droid.Resources.drawable_xhdpi.centerOfMapCrosshairsOverlay.png'.
        /// GetManifestResourceStream returns null when no resource has that name. Otherwise the
        /// caller owns the stream and should dispose it.
        /// </summary>
        public static System.IO.Stream GetDisplayResolutionAdjustedImageStream(string imageFileNameNoPathNoExtension, string imageExtension,
            bool adjustForDisplayResolution)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("FieldSheet.Droid.Resources.drawable");
            if (adjustForDisplayResolution)
            {
                sb.Append("_");
                sb.Append(GetResourceResolutionIdentifier());
            }
            sb.Append(".");
            sb.Append(imageFileNameNoPathNoExtension);
            sb.Append(".");
            sb.Append(imageExtension);
            string imagePath = sb.ToString();

            // No caching at this time.
            return _currentAssembly.GetManifestResourceStream(imagePath);
        } // public static System.IO.Stream GetDisplayResolutionAdjustedImageStream(string imageFileNameNoPathNoExtension, string imageExtension, bool adjustForDisplayResolution)

        /// <summary>
        /// Each threshold is inclusive, so exactly 480 dpi gives 'xxhdpi' and 239 dpi falls through
        /// to 'mdpi'. The returned names must match the drawable folder suffixes embedded in the
        /// assembly.
        /// </summary>
        public static string GetResourceResolutionIdentifier()
        {
            if (DisplayInformation.Dpi >= 640)
            {
                return "xxxhdpi";
            } // if (DisplayInformation.Dpi >= 640)
            else if (DisplayInformation.Dpi >= 480)
            {
                return "xxhdpi";
            } // else if (DisplayInformation.Dpi >= 480)
            else if (DisplayInformation.Dpi >= 320)
            {
                return "xhdpi";
            } // else if (DisplayInformation.Dpi >= 320)
            else if (DisplayInformation.Dpi >= 240)
            {
                return "hdpi";
            } // else if (DisplayInformation.Dpi >= 240)
            else // (DisplayInformation.Dpi < 240)
            {
                return "mdpi";
            } // else (DisplayInformation.Dpi < 240)
        }
    } // public static class ResourceUtilities
} // namespace FieldSheet.Utilities
