/*
 * Process-wide static slots for an authenticator and the implicit-flow in-progress flag.
 */
namespace FieldSheet.Services.Auth
{
    class AuthenticationState
    {
        public static OAuth2Authenticator IxroliaIDAuthenticator;
        public static bool IxroliaIDLoginAttemptInProgress;
    }
}
