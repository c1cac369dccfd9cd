// Stand-in for UnityEngine.ExecuteInEditMode: a script that also runs in the editor; the stand-in has no editor.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
