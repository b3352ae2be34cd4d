/*
 * Groups labor entries under one date and derives their total hours from the list on each read.
 */
using System;
using System.Collections.Generic;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class DailyLaborEntries
    {
        public DateTime Date { get; set; }

        public List<FieldSheet.Models.WorkOrderDeep.LaborEntry> LaborEntries { get; set; } = new List<FieldSheet.Models.WorkOrderDeep.LaborEntry>();

        /// <summary>
        /// Adds each entry's Quantity, not a separate hours field, so entries of 4 and 3.5 give
        /// 7.5. An empty list gives 0.
        /// </summary>
        public double TotalHours
        {
            get
            {
                double hours = 0;

                foreach (var laborEntry in this.LaborEntries)
                {
                    hours += laborEntry.Quantity;
                }

                return hours;
            }
        }
    }
}
