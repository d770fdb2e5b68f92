/*
 * A game-wide event carrying a type, posted through the event manager; Timer posts TimeUp when the
 * bout's clock reaches zero.
 */
using Jalrinor.Events;

namespace Jalrinor.Boxing
{
    public class GameEvent : IEvent
    {
        public enum GameEventType
        {
            GamePause,
            TimeUp
        }

        public GameEventType type;

        public static void Post(GameEventType type)
        {
            GameEvent gameEvent = new GameEvent();
            gameEvent.type = type;
            EventManager.GetInstance().Post<GameEvent>(gameEvent);
        }
    }
}
