using System;
using System.Runtime.InteropServices;

namespace EvteTo.Agent.Utilities
{
    /// <summary>
    /// P/Invoke declarations for the Windows Terminal Services API used to enumerate sessions and
    /// read per-session user and domain names.
    /// </summary>
    public class WTSUtil
    {
        #region DLLImports
        /// <summary>
        /// Enumerate desktop sessions on the specified server. 
        /// </summary>
        /// <param name="hServer">Server handle</param>
        /// <param name="Reserved">Should be 0</param>
        /// <param name="Version">Version of this operation. Must be 1</param>
        /// <param name="ppSessionInfo">Pointer to a memory location that represents an array of WTS_SESSION_INFO structs</param>
        /// <param name="pCount">Number of elements in the ppSessionInfo array.</param>
        /// <returns>Returns true or false depending on whether the function succeeds or not</returns>
        [DllImport("wtsapi32.dll", SetLastError = false)]
        public static extern bool WTSEnumerateSessionsW(
            IntPtr hServer,
            [MarshalAs(UnmanagedType.U4)] Int32 Reserved,
            [MarshalAs(UnmanagedType.U4)] Int32 Version,
            out IntPtr ppSessionInfo,
            [MarshalAs(UnmanagedType.U4)] out Int32 pCount
        );

        /// <summary>
        /// Free the memory allocated by subroutines to return information about a session
        /// </summary>
        /// <param name="pMemory">Pointer to memory to release</param>
        [DllImport("wtsapi32.dll", SetLastError = false)]
        public static extern void WTSFreeMemory(IntPtr pMemory);

        /// <summary>
        /// Retrieves information about the specified session on the specified RD Session Host server
        /// </summary>
        /// <param name="hServer">Handle to an RD Session Host server</param>
        /// <param name="sessionId">Provides a session identifier</param>
        /// <param name="wtsInfoClass">Specifies the type of information to retrieve</param>
        /// <param name="ppBuffer">Pointer to a variable that receives a pointer to the returned information</param>
        /// <param name="pBytesReturned">Pointer to a variable that receives the size, in bytes, of the data returned in ppBuffer</param>
        /// <returns>Returns true or false depending on whether the function succeeds or not</returns>
        [DllImport("Wtsapi32.dll", SetLastError = false, PreserveSig = true)]
        public static extern bool WTSQuerySessionInformationW(
            IntPtr hServer,
            int sessionId,
            WTS_INFO_CLASS wtsInfoClass,
            out IntPtr ppBuffer,
            out int pBytesReturned
        );
        #endregion

        #region Structures and enums

        /// <summary>
        /// Values are passed as native integers, so the order must match WTS_INFO_CLASS exactly:
        /// WTSUserName is 5 and WTSDomainName is 7.
        /// </summary>
        public enum WTS_INFO_CLASS
        {
            WTSInitialProgram,
            WTSApplicationName,
            WTSWorkingDirectory,
            WTSOEMId,
            WTSSessionId,
            WTSUserName,
            WTSWinStationName,
            WTSDomainName,
            WTSConnectState,
            WTSClientBuildNumber,
            WTSClientName,
            WTSClientDirectory,
            WTSClientProductId,
            WTSClientHardwareId,
            WTSClientAddress,
            WTSClientDisplay,
            WTSClientProtocolType
        }

        /// <summary>
        /// The order must match the native connect-state enum because State is marshalled directly
        /// from the session array.
        /// </summary>
        public enum WTS_CONNECTSTATE_CLASS
        {
            WTSActive,
            WTSConnected,
            WTSConnectQuery,
            WTSShadow,
            WTSDisconnected,
            WTSIdle,
            WTSListen,
            WTSReset,
            WTSDown,
            WTSInit
        }

        /// <summary>
        /// Sequential layout of DWORD, LPWSTR and enum; its marshalled size is the stride
        /// SystemUtil uses to walk the session array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WTS_SESSION_INFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public Int32 SessionID;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pWinStationName;
            public WTS_CONNECTSTATE_CLASS State;
        }
        #endregion
    }
}
