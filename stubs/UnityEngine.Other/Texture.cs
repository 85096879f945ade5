// Stand-in for Unity's Texture and Texture2D: a plain array of pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        /// <summary>
        /// Apply is empty here; Unity's Apply uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }
}
