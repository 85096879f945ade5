// Stand-in for Unity's RenderSettings.
namespace UnityEngine
{
    public sealed class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}
