// Stand-in for Unity's UnityEngine.UI.LayoutElement.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight = -1f;
    }
}
