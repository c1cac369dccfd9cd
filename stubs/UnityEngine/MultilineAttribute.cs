// Stand-in for UnityEngine.MultilineAttribute: an inspector text field of several lines.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class MultilineAttribute : PropertyAttribute
    {
        public readonly int lines;

        public MultilineAttribute() : this(3) { }

        public MultilineAttribute(int lines)
        {
            this.lines = lines;
        }
    }
}
