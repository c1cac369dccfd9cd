// Stand-in for UnityEngine.PropertyAttribute: the base of the inspector attributes; the stand-in draws no inspector.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}
