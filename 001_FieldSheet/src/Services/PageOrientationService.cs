using FieldSheet.Droid;
using Android.Content.PM;

#if __ANDROID__
using Android.App;
#endif

namespace FieldSheet.Services
{
    public static class PageOrientationService
    {
        public enum LockModeEnum { None, Portrait, Landscape };
        public static LockModeEnum LockMode { get; private set; }
        private static MainActivity _androidMainActivity;

        public static void SetPageOrientationLockMode(LockModeEnum lockMode)
        {
            LockMode = lockMode;
            SetAndroidPageOrientationLockMode();
        }

        public static void Init(MainActivity androidMainActivity)
        {
            _androidMainActivity = androidMainActivity;
        }

        private static void SetAndroidPageOrientationLockMode()
        {
            switch (LockMode)
            {
                case LockModeEnum.None:
                    _androidMainActivity.RequestedOrientation = ScreenOrientation.FullUser; 
                    break;
                case LockModeEnum.Portrait:  
                    _androidMainActivity.RequestedOrientation = ScreenOrientation.Portrait;
                    break;
                case LockModeEnum.Landscape:  
                    _androidMainActivity.RequestedOrientation = ScreenOrientation.Landscape;  
                    break;
            }
        }
    }
}
