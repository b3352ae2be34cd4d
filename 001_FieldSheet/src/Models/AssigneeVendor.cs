/*
 * A vendor that can be chosen as an assignee, copied from the service DTO into a SQLite row keyed
 * by Id.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Interfaces;
using SQLite;

namespace FieldSheet.Models
{
    public class AssigneeVendor : IAssignee
    {
        public AssigneeVendor() { }

        public AssigneeVendor(AssigneeVendorDTO source)
        {
            Id = source.Id;
            Number = source.Number;
            Name = source.Name;
        }

        [PrimaryKey]
        public int Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Number comes first: vendor 305 gives "305 - " followed by the name, unlike the "(305)
        /// name" form in AssigneeSearchDefinition.
        /// </summary>
        public string ToAssigneeDescription()
        {
            return Number.ToString() + " - " + Name;
        }
    }
}
