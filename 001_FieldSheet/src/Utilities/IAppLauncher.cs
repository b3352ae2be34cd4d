/*
 * Asynchronous launch, installed and enabled checks for an app identified by both a URI and a
 * package name.
 */
using System;
using System.Threading.Tasks;

namespace FieldSheet.Utilities
{
    public interface IAppLauncher
    {
        Task<bool> Launch(Uri uri, string packageName);
        Task<bool> IsInstalled(Uri uri, string packageName);
        Task<bool> IsEnabled(Uri uri, string packageName);
    }
}
