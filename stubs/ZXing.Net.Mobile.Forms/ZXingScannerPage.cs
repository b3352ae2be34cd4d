// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerPage: a page showing the caller's overlay. There
// is no camera here; the device hands over what it scans through DeviceScan, and the page that is
// open and scanning reports it through OnScanResult as a QR code.
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        static readonly object _lock = new object();
        static readonly Queue<string> _pendingScans = new Queue<string>();
        static ZXingScannerPage _openPage;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null, View customOverlay = null)
        {
            Content = customOverlay;
        }

        public bool IsScanning { get; set; }

        public event ScanResultDelegate OnScanResult;

        /// <summary>
        /// The device scanned text: the open scanner page that is scanning gets it now, otherwise
        /// the next scanner page that opens gets it.
        /// </summary>
        public static void DeviceScan(string text)
        {
            ZXingScannerPage page;
            lock (_lock)
            {
                page = _openPage != null && _openPage.IsScanning ? _openPage : null;
                if (page == null)
                {
                    _pendingScans.Enqueue(text);
                    return;
                }
            }
            page.ReportScan(text);
        }

        /// <summary>
        /// Scanning starts when the page appears; a scan waiting for it is reported once the
        /// page has finished appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            string pendingScan = null;
            lock (_lock)
            {
                _openPage = this;
                IsScanning = true;
                if (_pendingScans.Count > 0)
                {
                    pendingScan = _pendingScans.Dequeue();
                }
            }
            if (pendingScan != null)
            {
                Device.BeginInvokeOnMainThread(() => ReportScan(pendingScan));
            }
        }

        protected override void OnDisappearing()
        {
            lock (_lock)
            {
                if (_openPage == this)
                {
                    _openPage = null;
                }
                IsScanning = false;
            }
            base.OnDisappearing();
        }

        void ReportScan(string text)
        {
            OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
        }
    }
}
