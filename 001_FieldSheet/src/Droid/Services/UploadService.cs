/*
 * Runs as a started Android service that uploads pending work-order activity at a fixed interval.
 * Each OnStartCommand creates a timer whose interval comes from DataCache, and each tick awaits
 * DataCache.UploadPendingActivity. OnDestroy stops that timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;

namespace FieldSheet.Droid.Services
{
    [Service]
    public class UploadService : Service
    {
        private CancellationTokenSource _cts;
        private System.Timers.Timer _processDirtyWorkOrdersTimer; 

        public override IBinder OnBind(Intent intent)
        {
            return null; // not implement binding!
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            _cts = new CancellationTokenSource();
            Task.Run(() =>
            {
                // A timer with a 5-minute span, for example, fires every 300000 ms. It keeps
                // repeating because System.Timers.Timer resets automatically by default.
                _processDirtyWorkOrdersTimer = new System.Timers.Timer(FieldSheet.Services.DataCache.ProcessWorkOrdersNeedingUploadTimeSpan.TotalMilliseconds);
                _processDirtyWorkOrdersTimer.Elapsed += ProcessDirtyWorkOrders;
                _processDirtyWorkOrdersTimer.Start();
            }, _cts.Token);
            // Sticky asks Android to restart the service after the system kills it. OnStartCommand
            // then runs again and starts a new timer.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// Timer callbacks cannot be awaited, so this handler is async void. Ticks may overlap if
        /// an upload takes longer than the interval.
        /// </summary>
        private async void ProcessDirtyWorkOrders(Object sender, System.Timers.ElapsedEventArgs e)
        {
            await FieldSheet.Services.DataCache.UploadPendingActivity();
        }

        // clean up resources if your service will be unbinded
        public override void OnDestroy()
        {
            if (_cts != null)
            {
                _cts.Token.ThrowIfCancellationRequested();
                _cts.Cancel();
            }
            // The null-conditional covers a destroy that comes before the background task has
            // created the timer.
            _processDirtyWorkOrdersTimer?.Stop();
            base.OnDestroy();
        }
    }
}
