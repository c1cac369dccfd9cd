// Stand-in for Steamworks.NET CallbackIdentityAttribute: the Steam callback number of a callback struct.
using System;

namespace Steamworks
{
    [AttributeUsage(AttributeTargets.Struct, AllowMultiple = false)]
    public class CallbackIdentityAttribute : Attribute
    {
        internal readonly int identity;

        public CallbackIdentityAttribute(int callbackNum) { identity = callbackNum; }
    }
}
