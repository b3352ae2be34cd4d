/*
 * A meter stored in SQLite under a string key Id. The DTO constructor builds Id as GalrotiaId,
 * then "_", then MeterDetailGalrotiaId; for example "A" and "7" give "A_7".
 */
using Ixrolia.Xamarin.Models;
using SQLite;

namespace FieldSheet.Models
{
    public class UBAvailableMeter : UBMeter
    {
        public UBAvailableMeter() : base()
        {
        }

        public UBAvailableMeter(Droid.GalrotiaMobileWorkOrderService.UBMeterDTO source) : base(source)
        {
            Id = source.GalrotiaId + "_" + source.MeterDetailGalrotiaId;
        }

        [PrimaryKey]
        public string Id { get; set; }
    }
}
