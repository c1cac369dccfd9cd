// Stand-in for UnityEngine.TextAsset: a text file under the Resources folder.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] content;

        internal TextAsset(byte[] content)
        {
            this.content = content;
        }

        public string text { get { return Encoding.UTF8.GetString(content).TrimStart('\uFEFF'); } }

        public override string ToString() { return text; }
    }
}
