// Stand-in for the Xbox One Storage plugin's DataMap: plain, named buffers kept as given.
using System.Collections.Generic;

namespace Storage
{
    public class DataMap
    {
        internal readonly Dictionary<string, byte[]> Buffers = new Dictionary<string, byte[]>();

        DataMap()
        {
        }

        public static DataMap Create()
        {
            return new DataMap();
        }

        public void AddOrReplaceBuffer(string name, byte[] buffer)
        {
            Buffers[name] = buffer;
        }

        public byte[] GetBuffer(string name)
        {
            byte[] buffer;
            return Buffers.TryGetValue(name, out buffer) ? buffer : null;
        }
    }
}
