/*
 * A service record built from a service DTO. It inherits upload and error tracking through
 * RemoteDataSynchronizationTracker. Its own properties are plain auto-properties, so changing them
 * raises no change notification and does not affect IsSavedToServer.
 */
using Ixrolia.Xamarin.Models;

namespace FieldSheet.Models
{
    public class UBService : RemoteDataSynchronizationTracker
    {
        public UBService() : base()
        {
        }

        /// <summary>
        /// Copies ten fields from the DTO. Parent is left null, so until Parent is assigned the
        /// service is its own top parent and receives its own sync hooks.
        /// </summary>
        public UBService(Droid.GalrotiaMobileWorkOrderService.UBServiceDTO source) : base()
        {
            Code = source.Code;
            Description = source.Description;
            IsElectric = source.IsElectric;
            IsMetered = source.IsMetered;
            RateCode = source.RateCode;
            RateDescription = source.RateDescription;
            ServiceStatusCode = source.ServiceStatusCode;
            ServiceStatusDescription = source.ServiceStatusDescription;
            Route = source.Route;
            ReadSequence = source.ReadSequence;
        }

        public string Code { get; set; }

        public string Description { get; set; }

        public bool IsElectric { get; set; }

        public bool IsMetered { get; set; }

        public string RateCode { get; set; }

        public string RateDescription { get; set; }

        public string ServiceStatusCode { get; set; }

        public string ServiceStatusDescription { get; set; }

        public string Route { get; set; }

        /// <summary>
        /// Defaults to 0 when built with the parameterless constructor.
        /// </summary>
        public int ReadSequence { get; set; }
    }
}
