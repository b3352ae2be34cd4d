/*
 * Maps one activity to one resolution code for the local SQLite store, with the default message
 * and whether a resolution is required for that pair.
 */
using SQLite;

namespace FieldSheet.Models
{
    public class ActivityResolutionCodeAssociation
    {
        public ActivityResolutionCodeAssociation()
        {
        }

        public ActivityResolutionCodeAssociation(int activityId, int resolutionCodeId, string defaultMessage, bool requireResolution)
        {
            this.ActivityId = activityId;
            this.ResolutionCodeId = resolutionCodeId;
            this.DefaultMessage = defaultMessage;
            this.RequireResolution = requireResolution;
        }

        /// <summary>
        /// Composite key built on every read: activity 12 and code 7 give "12|7". The setter
        /// discards any value, so the key always follows the two IDs.
        /// </summary>
        [PrimaryKey]
        public string PrimaryKey
        {
            get { return this.ActivityId.ToString() + "|" + this.ResolutionCodeId.ToString(); }
            set { }
        }

        public int ActivityId { get; set; }
        public int ResolutionCodeId { get; set; }
        public string DefaultMessage { get; set; }
        public bool RequireResolution { get; set; }
    }
}
