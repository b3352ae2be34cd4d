using FieldSheet.Utilities;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(FieldSheet.Droid.Services.ApplicationCloser))]
namespace FieldSheet.Droid.Services
{
    /// <summary>
    /// Closes the app by finishing all of its activities.
    /// </summary>
    public class ApplicationCloser : IApplicationCloser
    {
        public void CloseApplication()
        {
            CrossCurrentActivity.Current.Activity?.FinishAffinity();
        }
    }
}
