/*
 * Holds the iTunes process name and the Apple Mobile Device Service name as strings.
 */
using iMobileDevice.iDevice;

namespace SupervisionApp.Services.iDevice.iTunes
{
    static class ITunesConstants
    {
        public static string iTUNES_APP_PROCESS_NAME = "iTunes";
        public static string APPLE_MOBILE_DEVICE_SERVICE_NAME = "Apple Mobile Device Service";
    }
}
