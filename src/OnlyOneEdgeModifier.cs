/*
 * Image modifier that rounds just the two corners along one chosen edge with the serialized radius
 * and leaves the other two square.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Only One Edge")]
public class OnlyOneEdgeModifier : ProceduralImageModifier
{
    public enum ProceduralImageEdge { Top, Bottom, Left, Right }

    [SerializeField]
    private float radius;
    public float Radius { get { return radius; } set { radius = value; } }
    [SerializeField]
    private ProceduralImageEdge side = new ProceduralImageEdge();
    public ProceduralImageEdge Side { get { return side; } set { side = value; } }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
        // Components run x, y, z, w around the rect: Top sets x and y, Right sets y and z, Bottom
        // sets z and w, and Left sets x and w. Any other value gives no rounding.
        switch (side)
        {
            case ProceduralImageEdge.Top:
                return new Vector4(radius, radius, 0, 0);
            case ProceduralImageEdge.Right:
                return new Vector4(0, radius, radius, 0);
            case ProceduralImageEdge.Bottom:
                return new Vector4(0, 0, radius, radius);
            case ProceduralImageEdge.Left:
                return new Vector4(radius, 0, 0, radius);
            default:
                return new Vector4(0, 0, 0, 0);
        }
    }
}
