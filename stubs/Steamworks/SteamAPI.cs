// Stand-in for Steamworks.NET SteamAPI: Init finds a Steam client only while the host runs one (StandIn.SteamClient);
// RunCallbacks runs the callbacks queued since the last run, handing each to the Callback<T>s registered for its type.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static bool clientRunning;
        static bool initialized;
        static readonly List<Action> queued = new List<Action>();
        static readonly List<object> callbacks = new List<object>();
        static readonly Dictionary<ulong, object> callResults = new Dictionary<ulong, object>();
        static ulong lastHandle;

        public static bool Init()
        {
            initialized = clientRunning;
            return initialized;
        }

        public static void Shutdown()
        {
            initialized = false;
            queued.Clear();
        }

        public static void RunCallbacks()
        {
            if (!initialized) return;
            Action[] running = queued.ToArray();
            queued.Clear();
            foreach (Action callback in running) callback();
        }

        /// <summary>Every interface call needs an initialized API; without one Steamworks.NET throws this.</summary>
        internal static void RequireClient()
        {
            if (!initialized) throw new InvalidOperationException("Steamworks is not initialized.");
        }

        internal static void Register(object callback) { callbacks.Add(callback); }

        internal static void Unregister(object callback) { callbacks.Remove(callback); }

        internal static void Queue(Action callback) { queued.Add(callback); }

        internal static void Post<T>(T value) { queued.Add(() => Dispatch(value)); }

        internal static void Dispatch<T>(T value)
        {
            foreach (object callback in callbacks.ToArray())
                if (callback is Callback<T> && callbacks.Contains(callback)) ((Callback<T>)callback).Invoke(value);
        }

        internal static void AwaitResult<T>(SteamAPICall_t call, CallResult<T> callResult) { callResults[call.m_SteamAPICall] = callResult; }

        /// <summary>Answers an asynchronous call: the next RunCallbacks hands the result to the CallResult set on the call.</summary>
        internal static void Complete<T>(SteamAPICall_t call, T result)
        {
            queued.Add(() =>
            {
                object waiting;
                if (!callResults.TryGetValue(call.m_SteamAPICall, out waiting)) return;
                callResults.Remove(call.m_SteamAPICall);
                ((CallResult<T>)waiting).Invoke(result);
            });
        }

        internal static ulong NextHandle() { return ++lastHandle; }

        /// <summary>The client quits: calls throw again and the user's data is gone.</summary>
        internal static void StopClient()
        {
            clientRunning = false;
            Shutdown();
            SteamUserStats.Forget();
            SteamRemoteStorage.Forget();
            SteamUGC.Forget();
            callResults.Clear();
            SteamApps.language = null;
            SteamUtils.appId = new AppId_t();
        }

        internal static void Reset()
        {
            StopClient();
            callbacks.Clear();
            lastHandle = 0;
        }
    }
}
