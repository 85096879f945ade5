// Stand-in for Unity's UnityEngine.UI.Toggle.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        // Not serialised: a clone gets its own event, as runtime listeners are not copied by Instantiate in Unity.
        ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        [SerializeField] bool m_IsOn = true;
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (TakesPress()) isOn = !isOn;
        }
    }
}
