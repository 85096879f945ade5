// Stand-in for Unity's UnityEngine.UI.Selectable: the interactable flag shared by Button, Toggle and Slider.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        // Unity's IsActive() && IsInteractable(); a press selects the object first, as Selectable.OnPointerDown does.
        internal bool TakesPress()
        {
            if (gameObject == null || !gameObject.activeInHierarchy || !enabled || !interactable) return false;
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
            return true;
        }
    }
}
