using UnityEngine;

namespace Jalrinor.UI
{
    /// <summary>
    /// A widget's click: hands its action, value and itself to the level's handlers.
    /// </summary>
    public class UIEvent : MonoBehaviour
    {
        public UIAction action = UIAction.Click;
        public string value;

        void OnClick()
        {
            foreach (UIHandler handler in FindObjectsOfType<UIHandler>())
            {
                handler.HandleAction(action, value, this);
            }
        }
    }
}
