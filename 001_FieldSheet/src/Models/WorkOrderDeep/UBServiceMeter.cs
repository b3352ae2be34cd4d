/*
 * Holds a meter's previous reading, demand and KVARH together with its UBMeter, built from a
 * server DTO. It is stored with a cascading one-to-one link to the meter row.
 */
using FieldSheet.Droid;
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms;

namespace FieldSheet.Models.WorkOrderDeep
{
    public class UBServiceMeter
    {
        public UBServiceMeter()
        {
        }

        public UBServiceMeter(UBServiceMeterDTO source)
        {
            // A null DTO is allowed and leaves an empty record: UBMeter stays null and the
            // previous values stay 0.
            if (source != null)
            {
                this.UBMeter = new UBMeter(source.UBMeter);
                this.PreviousReading = source.PreviousReading;
                this.PreviousDemand = source.PreviousDemand;
                this.PreviousKVARH = source.PreviousKVARH;
            }
        }

        #region Vars and Props
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(UBMeter))]
        public string UBMeterId { get; set; }
        /// <summary>
        /// Cascade All means the meter row is written, read and deleted together with this record,
        /// and is found through UBMeterId.
        /// </summary>
        [OneToOne("UBMeterId", null, CascadeOperations = CascadeOperation.All)]
        public UBMeter UBMeter { get; set; }

        public int PreviousReading { get; set; }

        public double PreviousDemand { get; set; }

        public double PreviousKVARH { get; set; }

        #endregion
    }
}
