// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute: the name a field was saved under before.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        readonly string formerName;

        public FormerlySerializedAsAttribute(string oldName)
        {
            formerName = oldName;
        }

        public string oldName { get { return formerName; } }
    }
}
