/*
 * Chooses whether a request carries no token, the session-less token, or a session.
 */
namespace SupervisionApp.Services.Api
{
    internal enum ApiRequestType
    {
        NoToken,
        SessionLessToken,
        Session
    }
}
