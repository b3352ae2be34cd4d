using Ixrolia.Xamarin.Services;
using Xamarin.Forms;

namespace Ixrolia.Xamarin.Utilities
{
    /// <summary>
    /// Helpers for building and locking page controls.
    /// </summary>
    public static class UIUtilities
    {
        /// <summary>
        /// Background of the row that slides in a SwipeView. It is opaque, so the delete panel
        /// behind the row stays hidden until the row moves.
        /// </summary>
        public const string SwipeDeleteMovableBackgroundColor = "#FFFFFFFF";

        /// <summary>
        /// Disables every control under the given view. Layouts themselves stay enabled, so a
        /// caller can enable single controls again afterwards (e.g. a Cancel button).
        /// </summary>
        public static void DisableAllControls(View view)
        {
            if (view is Layout layout)
            {
                foreach (var child in ((ILayoutController)layout).Children)
                {
                    if (child is View childView)
                    {
                        DisableAllControls(childView);
                    }
                }
            }
            else if (view != null)
            {
                view.IsEnabled = false;
            }
        }

        /// <summary>
        /// The app's version as the platform reports it (IAppVersion), e.g. "1.4 (1040)"; without
        /// a platform implementation, the version of the running app's assembly.
        /// </summary>
        public static string FormattedAppVersion
        {
            get
            {
                var appVersion = DependencyService.Get<IAppVersion>();
                if (appVersion != null)
                {
                    return $"{appVersion.Version} ({appVersion.BuildVersion})";
                }
                return Application.Current?.GetType().Assembly.GetName().Version.ToString() ?? "";
            }
        }
    }
}
