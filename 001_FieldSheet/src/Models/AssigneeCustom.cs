/*
 * Stored assignee copied from its service transfer object and shown as a name plus a description.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Interfaces;
using SQLite;

namespace FieldSheet.Models
{
    public class AssigneeCustom : IAssignee
    {
        public AssigneeCustom()
        {
        }

        public AssigneeCustom(AssigneeCustomDTO source)
        {
            this.Id = source.Id;
            this.Name = source.Name;
            this.Description = source.Description;
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Name A with Description B gives "A - B"; a null part adds nothing, so a null Description
        /// gives "A - ".
        /// </summary>
        public string ToAssigneeDescription()
        {
            return Name + " - " + Description;
        }
    }
}
