/*
 * Holds work order settings as an SQLite row with an auto-incremented Id. The DTO constructor
 * reads the attachment type id from a nested object, so a null DefaultFieldSheetTCMAttachmentType
 * makes construction throw.
 */
using Ixrolia.Xamarin.Models;
using SQLite;

namespace FieldSheet.Models
{
    public class WorkOrderSettings
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public bool RestrictActivitiesByRequestingDepartment { get; set; }

        /// <summary>
        /// A value of -1 means no attachment type was supplied.
        /// </summary>
        public int DefaultFieldSheetTCMAttachmentTypeId { get; set; } = -1;

        public WorkOrderSettings()
        {
        }

        public WorkOrderSettings(Droid.GalrotiaMobileWorkOrderService.WorkOrderSettingsDTO source)
        {
            DefaultFieldSheetTCMAttachmentTypeId = source.DefaultFieldSheetTCMAttachmentType.Id;
            RestrictActivitiesByRequestingDepartment = source.RestrictActivities;
        }
    }
}
