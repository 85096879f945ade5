/*
 * Value bundle of an image's size, pixel-to-world scale, four corner radii and border width.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    public struct ProceduralImageMaterialInfo
    {
        public float width, height, pixelWorldScale;

        public Vector4 radius;
        public float borderWidth;

        public ProceduralImageMaterialInfo(float width, float height, float pixelWorldScale, Vector4 radius, float borderWidth)
        {
            this.width = width;
            this.height = height;
            this.pixelWorldScale = pixelWorldScale;
            this.radius = radius;
            this.borderWidth = borderWidth;
        }

        /// <summary>
        /// Formats all five fields on one line, with radius printed through Vector4's own ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("width:{0},height:{1},pws:{2},radius:{3},bw:{4}", width, height, pixelWorldScale, radius, borderWidth);
        }
    }
}
