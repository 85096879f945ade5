/*
 * Image modifier that ignores the rect and returns the four serialized corner radii exactly as
 * stored in Radius.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Free")]
public class FreeModifier : ProceduralImageModifier
{
    [SerializeField]
    private Vector4 radius = new Vector4();
    public Vector4 Radius { get { return radius; } set { radius = value; } }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
        return radius;
    }
}
