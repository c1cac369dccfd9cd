// Stand-in for Steamworks.NET CallResult<T>: plain; it keeps the call and the handler it is given. The calls that hand
// out a SteamAPICall_t (Workshop) have no back end here, so no result comes back.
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
        }
    }
}
