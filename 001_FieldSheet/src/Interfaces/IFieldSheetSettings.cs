using Ixrolia.Xamarin.Services;

namespace FieldSheet.Interfaces
{
    /// <summary>
    /// Settings contract that adds storage of the signed-in user's credentials to the shared app
    /// settings; each write or clear reports success as a bool.
    /// </summary>
    public interface IFieldSheetSettings : IAppSettings
    {
        /// <summary>
        /// Saves the user.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>True for success</returns>
        bool SaveUserCredentials(string username, string password);

        /// <summary>
        /// Retrieves the current user password.
        /// </summary>
        /// <returns>The CurrentUserPassword</returns>
        string RetrieveCurrentUserPassword();

        /// <summary>
        /// Clears the current user credentials.
        /// </summary>
        /// <returns>True for success</returns>
        bool ClearCurrentUserCredentials();
    }
}
