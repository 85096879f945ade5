// Stand-in for Unity's AudioListener.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
