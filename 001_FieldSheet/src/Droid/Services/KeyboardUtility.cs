/*
 * Registered with Xamarin.Forms' DependencyService, it hides the soft keyboard from the window of
 * whichever activity is current when called.
 */
using Android.Content;
using Android.Views.InputMethods;
using Ixrolia.Xamarin.Utilities;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(FieldSheet.Droid.Services.KeyboardUtility))]
namespace FieldSheet.Droid.Services
{
    /// <summary>
    /// Hides the soft keyboard of the current activity.
    /// </summary>
    public class KeyboardUtility : IKeyboardUtility
    {
        public void HideKeyboard()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var inputMethodManager = activity?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // When there is no current activity or no input method manager, the null checks turn
            // the call into a no-op.
            inputMethodManager?.HideSoftInputFromWindow(activity.Window.DecorView.WindowToken, HideSoftInputFlags.None);
        }
    }
}
