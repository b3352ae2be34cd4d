/*
 * A utility billing technician who can be chosen as an assignee, copied from the service DTO into
 * a SQLite row keyed by Id.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Interfaces;
using SQLite;

namespace FieldSheet.Models
{
    public class AssigneeUBTech : IAssignee
    {
        public AssigneeUBTech() { }

        public AssigneeUBTech(AssigneeUBTechDTO source)
        {
            Id = source.Id;
            Code = source.Code;
            Description = source.Description;
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Gives "Code - Description"; AssigneeSearchDefinition displays the Code alone instead.
        /// </summary>
        public string ToAssigneeDescription()
        {
            return Code + " - " + Description;
        }
    }
}
