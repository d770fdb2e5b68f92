using Jalrinor.Events;

namespace Jalrinor.Stores
{
    public enum StoreEventType
    {
        NotEnough,
        Buy
    }

    public class StoreEvent : IEvent
    {
        public StoreEventType storeEventType;
        public string value;
        public string pid;

        public static void Post(StoreEventType type)
        {
            StoreEvent storeEvent = new StoreEvent();
            storeEvent.storeEventType = type;
            EventManager.GetInstance().Post<StoreEvent>(storeEvent);
        }
    }
}
