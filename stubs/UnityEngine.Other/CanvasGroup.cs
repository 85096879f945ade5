// Stand-in for Unity's CanvasGroup.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
