/*
 * Gives fully round ends, with each corner radius half the shorter side; for example, 200×80 gives
 * 40.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

[ModifierID("Round")]
public class RoundModifier : ProceduralImageModifier
{
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        float r = Mathf.Min(imageRect.width, imageRect.height) * 0.5f;
        return new Vector4(r, r, r, r);
    }
}
