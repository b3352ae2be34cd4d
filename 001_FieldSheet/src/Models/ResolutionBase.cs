/*
 * Stores a resolution's id and default message as a SQLite row keyed by Id. It is built either
 * empty or from the service's ResolutionBaseDTO.
 */
using SQLite;

// Disable XML comment warnings
#pragma warning disable 1591

namespace FieldSheet.Models
{
    public class ResolutionBase
    {
        public ResolutionBase() { }

        public ResolutionBase(Droid.GalrotiaMobileWorkOrderService.ResolutionBaseDTO source)
        {
            Id = source.Id;
            DefaultMessage = source.DefaultMessage;
        }

        [PrimaryKey]
        public int Id { get; set; }

        public string DefaultMessage { get; set; }
    }
}
