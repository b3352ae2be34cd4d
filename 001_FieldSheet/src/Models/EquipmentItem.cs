/*
 * Wraps a work order service Item in a subclass that copies its values and adds numeric and date
 * views of its Quantity and Date text.
 */
using System;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class EquipmentItem : Droid.GalrotiaMobileWorkOrderService.Item
    {
        public EquipmentItem(Droid.GalrotiaMobileWorkOrderService.Item sourceItem)
        {
            Amount = sourceItem.Amount;
            Code = sourceItem.Code;
            Comment = sourceItem.Comment;
            Date = sourceItem.Date;
            Description = sourceItem.Description;
            End = sourceItem.End;
            LaborOrItemClass = sourceItem.LaborOrItemClass;
            Quantity = sourceItem.Quantity;
            Rate = sourceItem.Rate;
            Start = sourceItem.Start;
            Task = sourceItem.Task;
        }

        /// <summary>
        /// Null or blank text gives 0. Otherwise double.Parse reads it in the current culture and
        /// throws on text that is not a number, so "2.5" yields 2.5 where the decimal separator is
        /// a period.
        /// </summary>
        public double QuantityAsDouble
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.Quantity))
                {
                    return 0;
                }

                return double.Parse(this.Quantity);
            }
        }

        /// <summary>
        /// Null or blank text yields DateTime.MinValue. Other text goes through DateTime.Parse in
        /// the current culture, which throws when the text is not a readable date.
        /// </summary>
        public DateTime DateAsDateTime
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Date))
                {
                    return DateTime.Parse(Date);
                }

                return DateTime.MinValue;
            }
        }
    }
}
