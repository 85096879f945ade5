// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the host says whether the press is over UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        // Host-facing (not Unity API): true while the current press is on UI.
        public bool PointerOverUI;

        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        public bool IsPointerOverGameObject() { return PointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return PointerOverUI; }
    }
}
