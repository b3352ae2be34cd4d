/*
 * Storage form of Models.UBMeter keyed by the meter's string Id. Each constructor and Clone
 * overload first fills the base fields and then copies Id, so a clone shares its source's primary
 * key.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBMeter : Models.UBMeter
    {
        [PrimaryKey]
        public string Id { get; set; }
      
        public UBMeter ()
		{

		}

		public UBMeter (UBMeterDTO source) : base (source)
		{
            Id = source.Id;
        }
        public void Clone (UBAvailableMeter sourceUBAvailableMeter)
        {
            base.Clone(sourceUBAvailableMeter);
            Id = sourceUBAvailableMeter.Id;
        }

        public void Clone(UBMeter source)
        {
            base.Clone(source);
            Id = source.Id;
        }
    }
}
