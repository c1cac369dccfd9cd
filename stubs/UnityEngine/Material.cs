// Stand-in for UnityEngine.Material: plain (nothing is drawn); keeps its shader and the properties set on it by name or by Shader.PropertyToID id.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        List<string> names = new List<string>();
        List<object> values = new List<object>();

        public Material(string contents)
        {
            int start = contents.IndexOf('"') + 1;
            int end = start > 0 ? contents.IndexOf('"', start) : -1;
            shader = new Shader(end < 0 ? "" : contents.Substring(start, end - start));
        }

        /// <summary>
        /// This copy constructor is internal here, but Unity's Material(Material) is public.
        /// </summary>
        internal Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mainTextureScale = source.mainTextureScale;
            names = new List<string>(source.names);
            values = new List<object>(source.values);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

        /// <summary>
        /// This is true only for a name already set on this material, but Unity's HasProperty is
        /// true for every property the shader declares, whether set or not.
        /// </summary>
        public bool HasProperty(string name) { return names.Contains(name); }

        public bool SetPass(int pass) { return shader != null; }

        public float GetFloat(string name) { return Get(name, 0f); }

        public float GetFloat(int nameID) { return GetFloat(Shader.PropertyName(nameID)); }

        public void SetFloat(string name, float value) { Set(name, value); }

        public void SetFloat(int nameID, float value) { SetFloat(Shader.PropertyName(nameID), value); }

        public Color GetColor(string name) { return Get(name, new Color(0f, 0f, 0f, 0f)); }

        public void SetColor(string name, Color value) { Set(name, value); }

        public Texture GetTexture(string name) { return Get<Texture>(name, null); }

        public void SetTexture(string name, Texture value) { Set(name, value); }

        T Get<T>(string name, T missing)
        {
            int index = names.IndexOf(name);
            return index < 0 || !(values[index] is T) ? missing : (T)values[index];
        }

        void Set(string name, object value)
        {
            int index = names.IndexOf(name);
            if (index < 0)
            {
                names.Add(name);
                values.Add(value);
            }
            else values[index] = value;
        }
    }
}
