// Stand-in for UnityEngine.SerializeField: a private field that Unity serializes; Instantiate and JsonUtility copy it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
