/*
 * A custom field definition scoped to a servicing department. Its key combines the department id
 * and the field name, in the same way the activity version does.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace FieldSheet.Models
{
    public class WorkOrderCustomFieldServicingDepartment : WorkOrderCustomFieldBase
    {
        public WorkOrderCustomFieldServicingDepartment() : base()
        {
        }

        public WorkOrderCustomFieldServicingDepartment(WorkOrderCustomFieldServicingDepartmentDTO source) : base((Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomFieldBaseDTO)source)
        {
            ServicingDepartmentId = source.ServicingDepartmentId;
        }

        /// <summary>
        /// Overrides the base key with the department-scoped form.
        /// </summary>
        public override string GeneratePrimaryKey()
        {
            return DeterminePrimaryKey(ServicingDepartmentId, Name);
        }

        /// <summary>
        /// Produces, for example, "4|Depth" from 4 and "Depth". A null name yields "4|". The
        /// activity version can produce the same string for a different record, so the two kinds
        /// must be kept in separate tables.
        /// </summary>
        public static string DeterminePrimaryKey(int servicingDepartmentId, string customFieldName)
        {
            return servicingDepartmentId.ToString() + "|" + customFieldName;
        }

        public int ServicingDepartmentId { get; set; }
    }
}
