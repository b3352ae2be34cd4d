/*
 * Groups supply entries for one date and one vendor, and builds the date-plus-vendor key used to
 * group them.
 */
using System;
using System.Collections.Generic;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class DailySupplyEntriesForVendor
    {
        public DateTime Date { get; set; }

        public string VendorCode { get; set; }

        public string VendorName { get; set; }

        public List<FieldSheet.Models.WorkOrderDeep.SupplyEntry> SupplyEntries { get; set; } = new List<FieldSheet.Models.WorkOrderDeep.SupplyEntry>();

        /// <summary>
        /// Uses the same key shape as the inventory key: the short date in the current culture, a
        /// space, then the vendor code. Same-day entries from one vendor share a key.
        /// </summary>
        public static string MakeKey(FieldSheet.Models.WorkOrderDeep.SupplyEntry supplyEntry)
        {
            var key = string.Format("{0:d} {1}", supplyEntry.Date, supplyEntry.VendorCode);

            return key;
        }
    }
}
