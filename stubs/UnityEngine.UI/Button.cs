// Stand-in for Unity's UnityEngine.UI.Button.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Not serialised: a clone gets its own event, as runtime listeners are not copied by Instantiate in Unity.
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (TakesPress()) m_OnClick.Invoke();
        }
    }
}
