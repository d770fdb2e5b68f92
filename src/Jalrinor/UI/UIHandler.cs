using UnityEngine;

namespace Jalrinor.UI
{
    public enum UIAction
    {
        Click
    }

    public enum UICommandState
    {
        OnS,
        OnF
    }

    /// <summary>
    /// Every live handler receives every click of the level.
    /// </summary>
    public abstract class UIHandler : MonoBehaviour
    {
        public bool HandleAction(UIAction uiAction, string actionValue, UIEvent uiEvent)
        {
            return OnHandleAction(uiAction, actionValue, uiEvent);
        }

        protected abstract bool OnHandleAction(UIAction uiAction, string actionValue, UIEvent uiEvent);
    }
}
