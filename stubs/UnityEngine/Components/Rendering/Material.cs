// Stand-in for Unity's UnityEngine.Material (engine not available here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum MaterialPropertyType { Float, Int, Vector, Matrix, Texture }

    /// Keeps its shader and property values by property id; nothing is drawn.
    public class Material : Object
    {
        static readonly int colorId = Shader.PropertyToID("_Color");
        static readonly int mainTexId = Shader.PropertyToID("_MainTex");

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        readonly Dictionary<int, Vector4> vectors = new Dictionary<int, Vector4>();
        readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        readonly Dictionary<int, Vector2> textureOffsets = new Dictionary<int, Vector2>();
        readonly Dictionary<int, Vector2> textureScales = new Dictionary<int, Vector2>();
        readonly Dictionary<int, Vector4[]> vectorArrays = new Dictionary<int, Vector4[]>();
        readonly HashSet<string> keywords = new HashSet<string>();
        int queue = -1;

        /// The renderer whose own copy this is (see Renderer.material).
        [System.NonSerialized] internal Renderer instanceOwner;

        public Material()
        {
            colors[colorId] = Color.white;
        }

        public Material(Shader shader) : this()
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
            colors = new Dictionary<int, Color>(source.colors);
            vectors = new Dictionary<int, Vector4>(source.vectors);
            textures = new Dictionary<int, Texture>(source.textures);
            textureOffsets = new Dictionary<int, Vector2>(source.textureOffsets);
            textureScales = new Dictionary<int, Vector2>(source.textureScales);
            vectorArrays = new Dictionary<int, Vector4[]>();
            foreach (var pair in source.vectorArrays)
            {
                vectorArrays[pair.Key] = (Vector4[])pair.Value.Clone();
            }
            keywords = new HashSet<string>(source.keywords);
            queue = source.queue;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor(colorId); }
            set { SetColor(colorId, value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(mainTexId); }
            set { SetTexture(mainTexId, value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(mainTexId); }
            set { SetTextureOffset(mainTexId, value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale(mainTexId); }
            set { SetTextureScale(mainTexId, value); }
        }

        /// -1 means "from the shader", as in Unity; the placeholder shader's queue is 2000 (geometry).
        public int renderQueue
        {
            get { return queue < 0 ? 2000 : queue; }
            set { queue = value; }
        }

        public bool HasProperty(string name)
        {
            return HasProperty(Shader.PropertyToID(name));
        }

        /// A placeholder shader declares no properties, so only those given a value are known.
        public bool HasProperty(int id)
        {
            return floats.ContainsKey(id) || colors.ContainsKey(id) || vectors.ContainsKey(id)
                || textures.ContainsKey(id) || vectorArrays.ContainsKey(id);
        }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }

        public void SetInt(string name, int value) { SetInt(Shader.PropertyToID(name), value); }
        public void SetInt(int id, int value) { floats[id] = value; }
        public int GetInt(string name) { return GetInt(Shader.PropertyToID(name)); }
        public int GetInt(int id) { float v; return floats.TryGetValue(id, out v) ? (int)v : 0; }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int id, Color value) { colors[id] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int id) { Color v; return colors.TryGetValue(id, out v) ? v : (Color)GetVector(id); }

        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int id, Vector4 value) { vectors[id] = value; }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
        /// <summary>
        /// Colours and vectors are kept in separate tables here. GetColor falls back to a vector,
        /// but GetVector never sees a value set through SetColor. In Unity both calls write the
        /// same property, so GetVector returns the colour.
        /// </summary>
        public Vector4 GetVector(int id) { Vector4 v; return vectors.TryGetValue(id, out v) ? v : Vector4.zero; }

        public void SetVectorArray(string name, Vector4[] values) { SetVectorArray(Shader.PropertyToID(name), values); }
        public void SetVectorArray(int id, Vector4[] values) { vectorArrays[id] = (Vector4[])values.Clone(); }
        public void SetVectorArray(string name, List<Vector4> values) { SetVectorArray(Shader.PropertyToID(name), values.ToArray()); }
        public Vector4[] GetVectorArray(string name)
        {
            Vector4[] v;
            return vectorArrays.TryGetValue(Shader.PropertyToID(name), out v) ? (Vector4[])v.Clone() : null;
        }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int id, Texture value) { textures[id] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int id) { Texture v; return textures.TryGetValue(id, out v) ? v : null; }

        public void SetTextureOffset(string name, Vector2 value) { SetTextureOffset(Shader.PropertyToID(name), value); }
        public void SetTextureOffset(int id, Vector2 value) { textureOffsets[id] = value; }
        public Vector2 GetTextureOffset(string name) { return GetTextureOffset(Shader.PropertyToID(name)); }
        public Vector2 GetTextureOffset(int id) { Vector2 v; return textureOffsets.TryGetValue(id, out v) ? v : Vector2.zero; }

        public void SetTextureScale(string name, Vector2 value) { SetTextureScale(Shader.PropertyToID(name), value); }
        public void SetTextureScale(int id, Vector2 value) { textureScales[id] = value; }
        public Vector2 GetTextureScale(string name) { return GetTextureScale(Shader.PropertyToID(name)); }
        public Vector2 GetTextureScale(int id) { Vector2 v; return textureScales.TryGetValue(id, out v) ? v : Vector2.one; }

        /// A placeholder shader declares no properties, so these are the ones given a value; colours
        /// are vectors, as in Unity.
        public string[] GetPropertyNames(MaterialPropertyType type)
        {
            IEnumerable<int> ids = type == MaterialPropertyType.Texture ? textures.Keys
                : type == MaterialPropertyType.Vector ? colors.Keys.Concat(vectors.Keys)
                : type == MaterialPropertyType.Matrix ? Enumerable.Empty<int>() : floats.Keys;
            return ids.Select(Shader.IDToName).ToArray();
        }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }
}
