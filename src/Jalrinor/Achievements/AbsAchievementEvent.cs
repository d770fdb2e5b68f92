/*
 * Marker base for achievement events sent through the event manager.
 */
using Jalrinor.Events;

namespace Jalrinor.Achievements
{
    public abstract class AbsAchievementEvent : IEvent
    {
    }
}
