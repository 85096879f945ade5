// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the host says whether the press is over UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        // Host-facing (not Unity API): true while the current press is on UI.
        public bool PointerOverUI;

        public bool IsPointerOverGameObject() { return PointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return PointerOverUI; }
    }
}
