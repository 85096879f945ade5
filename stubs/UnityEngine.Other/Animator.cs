// Stand-in for Unity's Animator (only its playback speed is kept).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
    }
}
