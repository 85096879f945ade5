// Stand-in for Unity's CanvasGroup; alpha stays within 0..1, as Unity keeps it.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable = true;
    }
}
