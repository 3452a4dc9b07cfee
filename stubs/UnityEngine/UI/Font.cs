// Stand-in for Unity's UnityEngine.Font (engine not available here); a placeholder art object.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
