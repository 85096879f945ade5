using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    /// <summary>
    /// Base of the corner modifiers: each one gives the four corner radii for an image rect.
    /// </summary>
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        public abstract Vector4 CalculateRadius(Rect imageRect);
    }
}
