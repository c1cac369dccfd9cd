// Stand-in for UnityEngine.Shader: plain, a named shader; PropertyToID is real (a stable id per name for the whole run).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly List<string> propertyNames = new List<string>();

        internal Shader(string name)
        {
            this.name = name;
        }

        public static Shader Find(string name) { return new Shader(name); }

        public static int PropertyToID(string name)
        {
            int id = propertyNames.IndexOf(name);
            if (id >= 0) return id;
            propertyNames.Add(name);
            return propertyNames.Count - 1;
        }

        internal static string PropertyName(int nameID)
        {
            return nameID >= 0 && nameID < propertyNames.Count ? propertyNames[nameID] : null;
        }
    }
}
