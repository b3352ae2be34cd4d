/*
 * An employee who can be chosen as an assignee, copied from the service DTO into a SQLite row
 * keyed by Id. ToAssigneeDescription joins the first and last name with a single space.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Interfaces;
using SQLite;

namespace FieldSheet.Models
{
    public class AssigneeEmployee : IAssignee
    {
        public AssigneeEmployee() { }

        public AssigneeEmployee(AssigneeEmployeeDTO source)
        {
            Id = source.Id;
            Number = source.Number;
            FirstName = source.FirstName;
            LastName = source.LastName;
        }

        [PrimaryKey]
        public int Id { get; set; }
        public int Number { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string ToAssigneeDescription()
        {
            return FirstName + " " + LastName;
        }
    }
}
