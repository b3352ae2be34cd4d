using System.Collections.Generic;
using System.Linq;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace FieldSheet.Utilities
{
    /// <summary>
    /// Assets seen in asset searches during this run of the app, so a scanned asset code can be
    /// resolved without asking the server again.
    /// </summary>
    public static class AssetSearchUtilities
    {
        private static readonly List<Asset> _assets = new List<Asset>();

        /// <summary>
        /// A copy of the cache, never null; empty until a search has returned assets.
        /// </summary>
        public static IEnumerable<Asset> Assets
        {
            get
            {
                lock (_assets)
                {
                    return _assets.ToList();
                }
            }
        }

        /// <summary>
        /// Adds each asset, replacing a cached one with the same Id so the newest data wins.
        /// </summary>
        public static void AddAssets(IEnumerable<Asset> assets)
        {
            lock (_assets)
            {
                foreach (Asset asset in assets.Where(a => a != null))
                {
                    _assets.RemoveAll(cached => cached.Id == asset.Id);
                    _assets.Add(asset);
                }
            }
        }
    }
}
