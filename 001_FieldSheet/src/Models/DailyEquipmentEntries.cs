/*
 * Groups equipment entries under one date and derives their total quantity from the list on each
 * read.
 */
using System;
using System.Collections.Generic;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class DailyEquipmentEntries
    {
        public DateTime Date { get; set; }

        public List<FieldSheet.Models.WorkOrderDeep.EquipmentEntry> EquipmentEntries { get; set; } = new List<FieldSheet.Models.WorkOrderDeep.EquipmentEntry>();

        /// <summary>
        /// Sums every entry's Quantity each time it is read. An empty list gives 0, and entries of
        /// 2 and 3.5 give 5.5.
        /// </summary>
        public double TotalQuantity
        {
            get
            {
                double quantity = 0;

                foreach (var equipmentEntry in this.EquipmentEntries)
                {
                    quantity += equipmentEntry.Quantity;
                }

                return quantity;
            }
        }
    }
}
