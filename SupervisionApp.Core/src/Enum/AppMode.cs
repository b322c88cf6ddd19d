/*
 * Lists the three application modes that AppModeChangedEvent carries as its payload.
 */
namespace SupervisionApp.Core.Enum
{
    public enum AppMode
    {
        Normal,
        EnableAppManager,
        DisableAppManager
    }
}
