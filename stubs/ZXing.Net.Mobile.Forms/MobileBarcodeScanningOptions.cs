// Stand-in for ZXing.Net.Mobile's MobileBarcodeScanningOptions (namespace ZXing.Mobile): the scan
// settings the app passes to the scanner page. There is no camera here, so they are only kept.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public int DelayBetweenAnalyzingFrames { get; set; }
        public int InitialDelayBeforeAnalyzingFrames { get; set; }
        public int DelayBetweenContinuousScans { get; set; }
        public bool UseNativeScanning { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}
