/*
 * Checks that the date and string comparers place missing values after real ones in an ascending
 * sort. DateTime.MinValue counts as a missing date, and null and empty strings count as equal
 * missing text.
 */
using System;
using System.Linq;
using FieldSheet.Utilities;
using Xunit;

namespace FieldSheet.Tests.Utilities
{
    /// <summary>
    /// The work-order list sorts scheduled dates and text columns with these comparers: missing
    /// values go last when ascending.
    /// </summary>
    public class NullIsGreaterThanComparerTests
    {
        [Fact]
        public void MissingDatesSortAfterRealDates()
        {
            var dates = new[] { DateTime.MinValue, new DateTime(2021, 3, 1), DateTime.MinValue, new DateTime(2020, 1, 1) };

            var sorted = dates.OrderBy(d => d, new DateTimeNullIsGreaterThanComparer()).ToArray();

            // The two MinValue entries end up last, though no DateTime is smaller.
            Assert.Equal(new[] { new DateTime(2020, 1, 1), new DateTime(2021, 3, 1), DateTime.MinValue, DateTime.MinValue }, sorted);
        }

        [Fact]
        public void NullAndEmptyStringsSortAfterTextAndEqualEachOther()
        {
            var comparer = new StringNullIsGreaterThanComparer();

            var sorted = new[] { "", "B", null, "A" }.OrderBy(s => s, comparer).ToArray();

            Assert.Equal("A", sorted[0]);
            Assert.Equal("B", sorted[1]);
            // Null and empty may come out in either order, since the comparer ranks them equal.
            Assert.True(string.IsNullOrEmpty(sorted[2]) && string.IsNullOrEmpty(sorted[3]));
            Assert.Equal(0, comparer.Compare(null, ""));
        }
    }
}
