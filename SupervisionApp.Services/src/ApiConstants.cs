/*
 * Central constants for the versioned HTTP API: the base address, client identity, key and
 * version, a token for requests that have no session, a checked-in status value, and two numeric
 * error codes.
 */
namespace SupervisionApp.Services.Api
{
    internal static class ApiConstants
    {
        internal const string MDM_STATUS_CHECKED_IN = "checked-in";

        internal const string DEMO_CHILD_UUID = "kopi";
        internal const string API_BASE_URL = "https://api.service.example/api/v2/";
        internal const string API_CLIENT_IDENTITY = "YOUR_CLIENT_IDENTITY";
        internal const string API_CLIENT_KEY = "YOUR_CLIENT_KEY";
        internal const string API_CLIENT_VERSION = "1.0";
        internal const string API_SESSION_LESS_TOKEN = "YOUR_SESSION_LESS_TOKEN";

        public const int API_ERROR_CODE_SESSION_EXPIRED = 100;
        public const int API_ERROR_CODE_INVALID_CHECKSUM = 4;
    }
}
