/*
 * A custom field definition scoped to an activity, keyed by activity id and field name.
 */
namespace FieldSheet.Models
{
    public class WorkOrderCustomFieldActivity : WorkOrderCustomFieldBase
    {
        public WorkOrderCustomFieldActivity() : base()
        {
        }

        public WorkOrderCustomFieldActivity(Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomFieldActivityDTO source) : base((Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomFieldBaseDTO)source)
        {
            ActivityId = source.ActivityId;
        }

        public override string GeneratePrimaryKey()
        {
            return DeterminePrimaryKey(ActivityId, Name);
        }

        /// <summary>
        /// Joins the two parts with "|"; for example 12 and "Depth" give "12|Depth". A null name
        /// leaves only the id, as in "12|". Because it is static, callers can build a lookup key
        /// without an instance.
        /// </summary>
        public static string DeterminePrimaryKey(int activityId, string customFieldName)
        {
            return activityId.ToString() + "|" + customFieldName;
        }

        public int ActivityId { get; set; }
    }
}
