using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using FieldSheet.Droid.Services;
using FieldSheet.Messages;
using FieldSheet.Services;
using Plugin.CurrentActivity;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace FieldSheet.Droid
{
    /// <summary>
    /// The app's start: sets up Forms and the local database, loads the app and starts the upload
    /// service. Links with the app's own scheme come here too: sign-in redirects go back to the
    /// waiting browser, any other link (?action=createWorkOrder...) is handed to the home page.
    /// </summary>
    [Activity(Label = "FieldSheet", MainLauncher = true, LaunchMode = LaunchMode.SingleTask,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = AppUrlScheme)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// The scheme of the app's links and of its sign-in redirect URIs.
        /// </summary>
        public const string AppUrlScheme = "com.renvanor.fieldsheet";

        private const string DatabaseFileName = "FieldSheet.db3";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            // Must come before the app is created: its constructor locks the orientation.
            PageOrientationService.Init(this);
            DbManager.Initialize(new SQLiteConnection(Path.Combine(FilesDir.AbsolutePath, DatabaseFileName)));
            FieldSheetApp.EmulateBackPressed = OnBackPressed;

            // A link that started the app is read by the home page when it first appears.
            Uri link = AppLink(Intent);
            if (link != null)
            {
                FieldSheetApp.StartupUri = link;
            }

            LoadApplication(new FieldSheetApp());

            MessagingCenter.Subscribe<StartUploadServiceMessage>(this, nameof(StartUploadServiceMessage), message => StartUploadService());
            StartUploadService();
        }

        /// <summary>
        /// A link that arrives while the app runs rebuilds the home page, which then acts on it.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            Uri link = AppLink(intent);
            if (link != null)
            {
                FieldSheetApp.StartupUri = link;
                MessagingCenter.Send<string>("", FieldSheetApp.AppLaunchedFromDeepLinkMessage);
            }
        }

        private void StartUploadService()
        {
            StartService(new Intent(this, typeof(UploadService)));
        }

        /// <summary>
        /// The link the intent carries, or null when there is none or it was a sign-in redirect.
        /// </summary>
        private static Uri AppLink(Intent intent)
        {
            string data = intent?.DataString;
            if (string.IsNullOrEmpty(data) || SystemBrowser.OnRedirect(data))
            {
                return null;
            }
            return new Uri(data);
        }
    }
}
