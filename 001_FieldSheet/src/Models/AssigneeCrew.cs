using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using FieldSheet.Interfaces;
using SQLite;

namespace FieldSheet.Models
{
    public class AssigneeCrew : IAssignee
    {
        public AssigneeCrew()
        {
        }

        /// <summary>
        /// Id is the SQLite primary key, so inserting two crews with the same DTO Id clashes.
        /// </summary>
        public AssigneeCrew(AssigneeCrewDTO source)
        {
            this.Id = source.Id;
            this.Name = source.Name;
            this.DepartmentCode = source.DepartmentCode;
            
            // Werid workaround. The value type do have a boolean property, but the deserialization is setting a null value into the int field - crash. 
            // So use the nullable field and populate the desired int field manually.
            if(source.CrewLeaderIdSpecified)
            {
                this.CrewLeaderId = source.CrewLeaderId;
            }
        }

        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
        public int CrewLeaderId { get; set; }

        public string ToAssigneeDescription()
        {
            return Name;
        }
    }
}
