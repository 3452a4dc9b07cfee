// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (engine not available here).
namespace UnityEngine
{
    /// A state-machine placeholder: it holds no states, so an Animator only keeps parameters.
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController()
        {
        }
    }
}
