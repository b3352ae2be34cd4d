/*
 * Exposes one asynchronous Launch call that yields a boolean result.
 */
using System.Threading.Tasks;

namespace FieldSheet.Utilities
{
    public interface ILaunchStoreAppForFieldSurveyor
    {
        Task<bool> Launch();
    }
}
