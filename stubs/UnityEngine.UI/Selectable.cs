// Stand-in for Unity's UnityEngine.UI.Selectable: the interactable flag shared by Button, Toggle and Slider.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        // Unity's IsActive() && IsInteractable().
        internal bool TakesPress()
        {
            return gameObject != null && gameObject.activeInHierarchy && enabled && interactable;
        }
    }
}
