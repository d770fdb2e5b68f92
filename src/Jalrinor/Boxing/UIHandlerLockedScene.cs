/*
 * Opens the shop when a LockedSceneEvent arrives: ShopRings runs first, then the shop screen is
 * shown. The handler is registered only between Start and OnDestroy.
 */
using Jalrinor.Events;
using Jalrinor.UI;

namespace Jalrinor.Boxing
{
    /// <summary>
    /// A locked ring opens the shop on its rings tab.
    /// </summary>
    public class UIHandlerLockedScene : UIHandler
    {
        public class LockedSceneEvent : IEvent
        {
            public Scene scene;
        }

        void Start()
        {
            EventManager.GetInstance().Register<LockedSceneEvent>(OnLockedScene);
        }

        void OnDestroy()
        {
            EventManager.GetInstance().Unregister<LockedSceneEvent>(OnLockedScene);
        }

        private void OnLockedScene(LockedSceneEvent lockedSceneEvent)
        {
            Commander.GetInstance().Execute(new ShopRings());
            BoxingUIEpic.GetInstance().Usurp(BoxingUIEpic.CharacterName.Shop);
        }

        protected override bool OnHandleAction(UIAction uiAction, string actionValue, UIEvent uiEvent)
        {
            // Every UI action gets false here; this handler works only through the event.
            return false;
        }
    }
}
