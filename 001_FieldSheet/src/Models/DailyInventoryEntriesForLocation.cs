/*
 * Groups inventory entries for one date and one location, sums their quantities, and builds the
 * date-plus-location key that entries are grouped under.
 */
using System;
using System.Collections.Generic;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class DailyInventoryEntriesForLocation
    {
        public DateTime Date { get; set; }

        public string LocationCode { get; set; }

        public string LocationDescription { get; set; }

        public List<FieldSheet.Models.WorkOrderDeep.InventoryEntry> InventoryEntries { get; set; } = new List<FieldSheet.Models.WorkOrderDeep.InventoryEntry>();

        /// <summary>
        /// Recomputed on every read by adding each entry's Quantity. An empty list gives 0, and
        /// quantities of 2.5 and 1.5 give 4.
        /// </summary>
        public double TotalQuantity
        {
            get
            {
                double quantity = 0;

                foreach (var inventoryEntry in this.InventoryEntries)
                {
                    quantity += inventoryEntry.Quantity;
                }

                return quantity;
            }
        }

        /// <summary>
        /// Formats the entry's date with the current culture's short date pattern, which drops the
        /// time of day, then adds a space and the location code. Entries from the same day and
        /// location therefore share one key. A null location code formats as empty text and leaves
        /// a trailing space.
        /// </summary>
        public static string MakeKey(FieldSheet.Models.WorkOrderDeep.InventoryEntry inventoryEntry)
        {
            var key = string.Format("{0:d} {1}", inventoryEntry.Date, inventoryEntry.LocationCode);

            return key;
        }
    }
}
