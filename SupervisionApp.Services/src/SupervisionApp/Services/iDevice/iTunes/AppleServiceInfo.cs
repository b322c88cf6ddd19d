/*
 * Enumerates three states, SERVICE, PROCESS and NOT_FOUND, with no attached data.
 */
namespace SupervisionApp.Services.iDevice.iTunes
{
    internal enum AppleServiceInfo
    {
        SERVICE,
        PROCESS,
        NOT_FOUND
    }
}
