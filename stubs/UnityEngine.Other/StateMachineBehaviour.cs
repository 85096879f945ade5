// Stand-in for Unity's StateMachineBehaviour (no animator states are run).
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : Object
    {
    }
}
