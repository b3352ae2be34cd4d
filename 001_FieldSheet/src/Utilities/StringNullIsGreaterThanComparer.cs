using System.Collections.Generic;

namespace FieldSheet.Utilities
{
    /// <summary>
    /// Null and empty strings count as missing and sort after every real string, and are equal to
    /// each other.
    /// </summary>
    public class StringNullIsGreaterThanComparer : Comparer<string>
    {
        /// <summary>
        /// Example: Compare("", "A") gives 1 and Compare(null, "") gives 0. Non-empty strings use
        /// culture-sensitive CompareTo.
        /// </summary>
        public override int Compare(string string1, string string2)
        {
            bool isNull1 = false;
            if (string1 == null || string1 == string.Empty)
            {
                isNull1 = true;
            }

            bool isNull2 = false;
            if (string2 == null || string2 == string.Empty)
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
            return string1.CompareTo(string2);
        }
    }
}
