/*
 * Wraps a work order service Employee in a subclass that copies its values and adds numeric and
 * date views of its Quantity and Date text.
 */
using System;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class LaborItem : Droid.GalrotiaMobileWorkOrderService.Employee
    {
        /// <summary>
        /// Copies the fifteen listed properties from the source employee, Hours among them, so
        /// later changes to this object do not touch the source object's properties.
        /// </summary>
        public LaborItem(Droid.GalrotiaMobileWorkOrderService.Employee sourceEmployee)
        {
            Amount = sourceEmployee.Amount;
            Comment = sourceEmployee.Comment;
            Date = sourceEmployee.Date;
            DetailID = sourceEmployee.DetailID;
            EmployeeLocation = sourceEmployee.EmployeeLocation;
            Employeename = sourceEmployee.Employeename;
            Employeenumber = sourceEmployee.Employeenumber;
            End = sourceEmployee.End;
            Hours = sourceEmployee.Hours;
            LaborOrItemClass = sourceEmployee.LaborOrItemClass;
            PayType = sourceEmployee.PayType;
            Quantity = sourceEmployee.Quantity;
            Rate = sourceEmployee.Rate;
            Start = sourceEmployee.Start;
            Task = sourceEmployee.Task;
        }

        /// <summary>
        /// Reads Quantity, not Hours. Null or blank text gives 0; other text goes through
        /// double.Parse in the current culture and throws when it is not a number, so "8" yields 8.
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
        /// Null or blank date text gives DateTime.MinValue. Otherwise DateTime.Parse reads it in
        /// the current culture and throws when it cannot.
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
