// Stand-in for Steamworks.NET Callback<T>: a handler for one kind of Steam callback, called by SteamAPI.RunCallbacks with
// each one posted until it is unregistered.
using System;

namespace Steamworks
{
    public sealed class Callback<T>
    {
        readonly Action<T> func;

        Callback(Action<T> func)
        {
            this.func = func;
            SteamAPI.Register(this);
        }

        public static Callback<T> Create(Action<T> func) { return new Callback<T>(func); }

        public void Unregister() { SteamAPI.Unregister(this); }

        internal void Invoke(T value) { func(value); }
    }
}
