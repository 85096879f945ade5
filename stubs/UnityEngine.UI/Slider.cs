// Stand-in for Unity's UnityEngine.UI.Slider: value kept within minValue..maxValue.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value = 0f;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public float value
        {
            get { return m_Value; }
            // Only clamps; Unity's Slider also rounds for wholeNumbers and fires onValueChanged.
            set { m_Value = value < m_MinValue ? m_MinValue : value > m_MaxValue ? m_MaxValue : value; }
        }
    }
}
