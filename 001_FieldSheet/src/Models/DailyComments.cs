/*
 * Groups work order comments under one date. The list starts empty, so callers can add to it right
 * away.
 */
using System;
using System.Collections.Generic;

using FieldSheet.Models.WorkOrderDeep;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class DailyComments
    {
        public DateTime Date { get; set; }

        public List<FieldSheet.Models.WorkOrderDeep.Comment> Comments { get; set; } = new List<FieldSheet.Models.WorkOrderDeep.Comment>();
    }
}
