using System.Collections.Generic;

namespace FieldSheet.Utilities
{
    /// <summary>
    /// Orders DateTime.MinValue after every real date, so an ascending sort puts missing dates
    /// last.
    /// </summary>
    public class DateTimeNullIsGreaterThanComparer : Comparer<System.DateTime>
    {
        /// <summary>
        /// Example: comparing MinValue with 2020-01-01 gives 1, and two MinValues give 0.
        /// </summary>
        public override int Compare(System.DateTime dateTime1, System.DateTime dateTime2)
        {
            bool isNull1 = false;
            if (dateTime1 == System.DateTime.MinValue)
            {
                isNull1 = true;
            }

            bool isNull2 = false;
            if (dateTime2 == System.DateTime.MinValue)
            {
                isNull2 = true;
            }

            if (isNull1)
            {
                if (isNull2)
                {
                    // both are null, they're considered equal
                    return 0;
                }
                else
                {
                    // isNull1 but !isNull2, so null should be greater
                    return 1;
                }
            }
            else if (isNull2)
            {
                //!isNull1 and isNull2 so null should be greater
                return -1;
            }

            // neither are null, so use normal compare
            return dateTime1.CompareTo(dateTime2);
        }
    }
}
