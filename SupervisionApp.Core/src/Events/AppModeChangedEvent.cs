/*
 * Prism pub-sub event with an AppMode payload, delivered to subscribers through the event
 * aggregator.
 */
using Prism.Events;
using SupervisionApp.Core.Enum;

namespace SupervisionApp.Core.Events
{
    public class AppModeChangedEvent : PubSubEvent<AppMode>
    {
    }
}
