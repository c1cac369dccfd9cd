// Stand-in for Steamworks.NET CallResult<T>: the handler of one asynchronous call's result; SteamAPI.RunCallbacks hands it
// the result once the stand-in client has answered the call.
using System;

namespace Steamworks
{
    public sealed class CallResult<T>
    {
        Action<T, bool> func;
        SteamAPICall_t call;

        CallResult(Action<T, bool> func) { this.func = func; }

        public static CallResult<T> Create(Action<T, bool> func) { return new CallResult<T>(func); }

        public void Set(SteamAPICall_t hAPICall, Action<T, bool> func)
        {
            call = hAPICall;
            if (func != null) this.func = func;
            SteamAPI.AwaitResult(call, this);
        }

        internal void Invoke(T result) { func(result, false); }
    }
}
