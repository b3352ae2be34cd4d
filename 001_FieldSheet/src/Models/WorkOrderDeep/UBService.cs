/*
 * Storage form of Models.UBService with an auto-increment Id. The DTO constructor fills only base
 * fields, so SQLite assigns Id on insert.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBService : Models.UBService
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
      
        public UBService ()
		{

		}

		public UBService (UBServiceDTO source) : base (source)
		{
		}

    }
}
