// Stand-in for Unity's UnityEngine.Shader (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// A named placeholder: nothing is compiled or drawn.
    public class Shader : Object
    {
        /// <summary>
        /// Keeps one shader per name and numbers property names from zero as first asked; Find
        /// makes a shader for any non-null name, where Unity returns null for unknown ones.
        /// </summary>
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();
        static readonly List<string> propertyNames = new List<string>();

        public Shader()
        {
        }

        /// Returns the shader of that name, the same object on every call while it lives.
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            lock (found)
            {
                Shader shader;
                if (!found.TryGetValue(name, out shader) || shader == null)
                {
                    shader = new Shader { name = name };
                    found[name] = shader;
                }
                return shader;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (propertyIds)
            {
                int id;
                if (!propertyIds.TryGetValue(name, out id))
                {
                    id = propertyNames.Count;
                    propertyNames.Add(name);
                    propertyIds[name] = id;
                }
                return id;
            }
        }

        internal static string IDToName(int id)
        {
            lock (propertyIds)
            {
                return id >= 0 && id < propertyNames.Count ? propertyNames[id] : null;
            }
        }
    }
}
