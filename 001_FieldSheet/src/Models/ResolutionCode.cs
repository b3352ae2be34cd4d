/*
 * A resolution code copied from the service DTO. Id and DefaultMessage are assigned here but
 * declared on ResolutionBase.
 */
using FieldSheet.Droid.GalrotiaMobileWorkOrderService;
using SQLite;

namespace FieldSheet.Models
{
    public class ResolutionCode : ResolutionBase
    {
        public ResolutionCode() { }
        public ResolutionCode(ResolutionCodeDTO source)
        {
            Id = source.Id;
            Code = source.Code;
            Description = source.Description;
            DefaultMessage = source.DefaultMessage;
            Active = source.Active;
        }
        public string Code { get; set; }

        public string Description { get; set; }
        
        public bool Active { get; set; }
    }
}
