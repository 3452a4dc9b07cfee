// Stand-in for Unity's UnityEngine.AnimatorStateInfo (engine not available here).
namespace UnityEngine
{
    /// What an Animator reports of the state it is in.
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash, float normalizedTime, float length, float speed, bool loop)
        {
            fullPathHash = hash;
            shortNameHash = hash;
            this.normalizedTime = normalizedTime;
            this.length = length;
            this.speed = speed;
            this.loop = loop;
        }

        public int fullPathHash { get; }
        public int shortNameHash { get; }
        public float normalizedTime { get; }
        public float length { get; }
        public float speed { get; }
        public bool loop { get; }

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == fullPathHash;
        }
    }
}
