/*
 * Work order meter row with an auto-increment Id, built from a meter DTO or filled through Clone.
 * Both Clone overloads copy only base fields, so the target keeps its own Id and row.
 */
using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;


namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBWorkOrderMeter : Models.UBMeter
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// One static list shared by every instance, so any code that adds or removes entries
        /// changes the choices for all meters.
        /// </summary>
        public static List<UBMeterReadingValidationOverride> UBMeterReadingValidationOverrides = new List<UBMeterReadingValidationOverride>
        {
            new UBMeterReadingValidationOverride {Code="M", Description="Meter run over" },
            new UBMeterReadingValidationOverride {Code="A", Description="Adjustment as credit" },
            new UBMeterReadingValidationOverride {Code="C", Description="Change meter reading" }
        };

        public UBWorkOrderMeter ()
		{

		}

		public UBWorkOrderMeter (UBMeterDTO source) : base (source)
		{
            
		}
        public void Clone (UBAvailableMeter sourceUBAvailableMeter)
        {
            base.Clone(sourceUBAvailableMeter);
        }

        public void Clone(UBWorkOrderMeter source)
        {
            base.Clone(source);
        }
    }
}
