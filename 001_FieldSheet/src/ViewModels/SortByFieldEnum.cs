using System.ComponentModel;

namespace FieldSheet.ViewModels
{
    /// <summary>
    /// The enum for the sortByField property.
    /// </summary>
    public enum SortByFieldEnum
    {
        Number,
        Priority,

        /// <summary>
        /// Members with a Description attribute carry that text as their readable label.
        /// </summary>
        [Description("Scheduled date")]
        ScheduledStartDate,
        Status,

        [Description("Created date")]
        CreatedDate
    }
}
