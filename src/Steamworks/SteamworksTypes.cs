/*
 * Declares callback structs and version constants; each struct's k_iCallback repeats its
 * CallbackIdentity value, and sequential layout with Pack 8 fixes field order and alignment for
 * native interop.
 */
using System.Runtime.InteropServices;

namespace Steamworks
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [CallbackIdentity(1108)]
    public struct UserStatsUnloaded_t
    {
        public const int k_iCallback = 1108;
        public CSteamID m_steamIDUser;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [CallbackIdentity(143)]
    public struct ValidateAuthTicketResponse_t
    {
        public const int k_iCallback = 143;
        /// <summary>
        /// The two CSteamID fields sit on either side of the response enum; the order is part of
        /// the layout because the layout is sequential.
        /// </summary>
        public CSteamID m_SteamID;
        public EAuthSessionResponse m_eAuthSessionResponse;
        public CSteamID m_OwnerSteamID;
    }

    /// <summary>
    /// These are const values, so they are compiled into calling assemblies, and changing them
    /// requires those callers to be rebuilt.
    /// </summary>
    public static class Version
    {
        public const string SteamworksNETVersion = "7.0.0";
        public const string SteamworksSDKVersion = "1.34";
        public const string SteamAPIDLLVersion = "02.89.45.04";
        public const int SteamAPIDLLSize = 186560;
        public const int SteamAPI64DLLSize = 206760;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    [CallbackIdentity(4002)]
    public struct VolumeHasChanged_t
    {
        public const int k_iCallback = 4002;
        /// <summary>
        /// A single float field carries the new volume reported by this callback.
        /// </summary>
        public float m_flNewVolume;
    }
}
