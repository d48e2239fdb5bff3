using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace EvteTo.Agent.Utilities
{
    /// <summary>
    /// This class contains utility methods to control Window Services.
    /// Due to shortcomings in the framework, mainly the clr ServiceController class we have to rely on
    /// using platform invoke to call the native Windows Api methods to manage services.
    /// </summary>
    public class ServiceControlUtil
    {
        /// <summary>
        /// Milliseconds, so each wait on a service state change lasts at most 60 seconds.
        /// </summary>
        private static readonly double SERVICE_STATUS_CHANGE_WAIT_TIME = 60000;

        /// <summary>
        /// This utility function gets the StartType of a service - Auto/Manual/Disabled
        /// </summary>
        /// <param name="serviceName">Name of the service</param>
        /// <returns>Enum type that contains the Start type of the service</returns>
        public static ServiceStartMode GetStartType(string serviceName)
        {
            // Open a handle to the service manager database
            IntPtr serviceManager = NativeServiceControlHelper.OpenSCManager(null, null, NativeServiceControlHelper.SERVICE_MANAGER_CONNECT);
            if (serviceManager == IntPtr.Zero)
            {
                LogUtil.Log("OpenSCManager failed - " + GetLastError());
                throw new System.Exception("Failed to obtain a handle to the service control manager database.");
            }

            // Open a handle to the service
            IntPtr serviceHandle = NativeServiceControlHelper.OpenService(serviceManager, serviceName, NativeServiceControlHelper.SERVICE_QUERY_CONFIG);

            if (serviceHandle == IntPtr.Zero)
            {
                LogUtil.Log("OpenService failed - " + GetLastError());
                NativeServiceControlHelper.CloseServiceHandle(serviceManager);
                throw new System.Exception("Failed to obtain a handle to service \"" + serviceName + "\".");
            }

            int bytesNeeded;

            // Get the size of the structure to be passed back by QueryServiceConfig
            if (!NativeServiceControlHelper.QueryServiceConfig(serviceHandle, IntPtr.Zero, 0, out bytesNeeded))
            {
                // A first call with a zero-size buffer is expected to fail with
                // ERROR_INSUFFICIENT_BUFFER and report the size it needs; any other error aborts.
                int lastWin32Error = Marshal.GetLastWin32Error();
                if (NativeServiceControlHelper.ERROR_INSUFFICIENT_BUFFER != lastWin32Error)
                {
                    LogUtil.Log("QueryServiceConfig failed - " + GetLastError());
                    NativeServiceControlHelper.CloseServiceHandle(serviceHandle);
                    NativeServiceControlHelper.CloseServiceHandle(serviceManager);
                    throw new System.Exception("Unable to query buffer size for QUERY_SERVICE_CONFIG.");
                }

                // Allocating memory of the size of the structure we need to get back. We'll free this memory space after reading the structure
                IntPtr allocatedMemorySpace = Marshal.AllocHGlobal(bytesNeeded);
                if (allocatedMemorySpace == IntPtr.Zero)
                {
                    NativeServiceControlHelper.CloseServiceHandle(serviceHandle);
                    NativeServiceControlHelper.CloseServiceHandle(serviceManager);
                    throw new System.Exception("Could not allocate buffer size for QUERY_SERVICE_CONFIG.");
                }

                //call QueryServiceConfig with allocated memory size necessary for the output structure. If successful, we will get
                //current start type for the service.
                if (!NativeServiceControlHelper.QueryServiceConfig(
                        serviceHandle,
                        allocatedMemorySpace,
                        bytesNeeded,
                        out bytesNeeded))
                {
                    LogUtil.Log("QueryServiceConfig failed - " + GetLastError());
                    Marshal.FreeHGlobal(allocatedMemorySpace);
                    NativeServiceControlHelper.CloseServiceHandle(serviceHandle);
                    NativeServiceControlHelper.CloseServiceHandle(serviceManager);
                    throw new System.Exception("Unable to query startmode.");
                }

                //We got a structure back with config info for the service. Now we extract/marshal our values of interest into our object
                NativeServiceControlHelper.QUERY_SERVICE_CONFIG queryServiceConfig =
                    new NativeServiceControlHelper.QUERY_SERVICE_CONFIG();

                // QUERY_SERVICE_CONFIG is a class, so PtrToStructure fills the existing instance
                // in place. Its strings point into the buffer and are copied out before it is
                // freed.
                Marshal.PtrToStructure(allocatedMemorySpace, queryServiceConfig);

                uint startType = queryServiceConfig.dwStartType;

                Marshal.FreeHGlobal(allocatedMemorySpace);
                NativeServiceControlHelper.CloseServiceHandle(serviceHandle);
                NativeServiceControlHelper.CloseServiceHandle(serviceManager);

                // The native start type values 2, 3 and 4 (auto, demand, disabled) match
                // ServiceStartMode's numbering, so a plain cast is used.
                return (ServiceStartMode)startType;
            }

            // Reached only if the size query succeeds with an empty buffer, which is treated as a
            // failure.
            NativeServiceControlHelper.CloseServiceHandle(serviceHandle);
            NativeServiceControlHelper.CloseServiceHandle(serviceManager);
            throw new System.Exception("Unable to query buffer size for QUERY_SERVICE_CONFIG.");
        }

        /// <summary>
        /// This utility function sets the StartType of a service - Auto/Manual/Disabled
        /// </summary>
        /// <param name="serviceName">Name of the service</param>
        /// <param name="startType">Startup type that we want to set for service</param>
        /// <returns>Nothing</returns>
        public static void SetStartType(string serviceName, ServiceStartMode startType)
        {

            // Open a handle to the service manager database
            IntPtr serviceManager = NativeServiceControlHelper.OpenSCManager(null, null, NativeServiceControlHelper.SERVICE_MANAGER_CONNECT);
            if (serviceManager == IntPtr.Zero)
            {
                LogUtil.Log("OpenSCManager failed - " + GetLastError());
                throw new System.Exception("Failed to obtain a handle to the service control manager database.");
            }

            // Open a handle to the service
            IntPtr serviceHandle = NativeServiceControlHelper.OpenService(serviceManager, serviceName, NativeServiceControlHelper.SERVICE_QUERY_CONFIG | NativeServiceControlHelper.SERVICE_CHANGE_CONFIG);

            if (serviceHandle == IntPtr.Zero)
            {
                LogUtil.Log("OpenService failed - " + GetLastError());
                NativeServiceControlHelper.CloseServiceHandle(serviceManager);
                throw new System.Exception("Failed to obtain a handle to service \"" + serviceName + "\".");
            }

            //ChangeServiceConfig assumes SERVICE_NO_CHANGE if we do not pass any parameter. so we will change start type and pass NativeServiceControlHelper.SERVICE_NO_CHANGE
            // (all 0xFF .. 11111111) for all other parameters
            bool serviceChangeSucceeded = NativeServiceControlHelper.ChangeServiceConfig(
                serviceHandle,
                NativeServiceControlHelper.SERVICE_NO_CHANGE,
                (uint)startType,
                NativeServiceControlHelper.SERVICE_NO_CHANGE,
                //passing all of these to null. They won't have any effect on this API os of what they are or what we pass in them.
                null,
                null,
                IntPtr.Zero,
                null,
                null,
                null,
                null);

            // The error is logged before the handles are closed, so GetLastError still reports
            // ChangeServiceConfig's error.
            if (!serviceChangeSucceeded)
            {
                LogUtil.Log("ChangeServiceConfig failed - " + GetLastError());
            }
            NativeServiceControlHelper.CloseServiceHandle(serviceHandle);
            NativeServiceControlHelper.CloseServiceHandle(serviceManager);
            
            if (!serviceChangeSucceeded)
            {
                //start type change failed. So throwing up an exception.
                throw new System.Exception("Failed to update service StartType.");
            }
        }

        /// <summary>
        /// This utility function gets the running status of a service.
        /// </summary>
        /// <param name="serviceName">Name of the service</param>
        /// <returns>ServiceControllerStatus of a service</returns>
        public static ServiceControllerStatus GetStatus(String serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                // Reading ServiceHandle opens the service; for a service that does not exist it throws
                // before the IsInvalid check.
                if (service.ServiceHandle.IsInvalid)
                {
                    throw new System.Exception("Failed to get valid service controller.");
                }

                return service.Status;
            }
        }

        /// <summary>
        /// This utility function sets the running status of a service.
        /// </summary>
        /// <param name="serviceName">Name of the service</param>
        /// <param name="serviceRunningStatus">This could be either started or stopped</param>
        /// <returns></returns>
        public static void SetStatus(String serviceName, ServiceControllerStatus serviceRunningStatus)
        {
            ServiceController service = new ServiceController(serviceName);
            if (service.ServiceHandle.IsInvalid)
            {
                throw new System.Exception("Failed to get valid service controller.");
            }

            switch (serviceRunningStatus)
            {
                // Each pending state is treated like its final state, and no action is taken if
                // the service is already in or moving toward it.
                case ServiceControllerStatus.Stopped:
                case ServiceControllerStatus.StopPending:
                    if (service.Status != ServiceControllerStatus.Stopped && service.Status != ServiceControllerStatus.StopPending)
                    {
                        service.Stop();
                        try
                        {
                            // A timeout is logged, not thrown, so the caller cannot tell from this
                            // method whether the service actually stopped.
                            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(SERVICE_STATUS_CHANGE_WAIT_TIME));
                        }
                        catch (System.ServiceProcess.TimeoutException)
                        {
                            LogUtil.Log("WARNING: Could not stop the service - " + serviceName + ".");
                        }
                    }
                    break;
                case ServiceControllerStatus.StartPending:
                case ServiceControllerStatus.Running:
                    if (service.Status != ServiceControllerStatus.Running && service.Status != ServiceControllerStatus.StartPending)
                    {
                        service.Start();
                        try
                        {
                            service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(SERVICE_STATUS_CHANGE_WAIT_TIME));
                        }
                        catch (System.ServiceProcess.TimeoutException)
                        {
                            LogUtil.Log("WARNING: Could not start the service - " + serviceName + ".");
                        }
                    }
                    break;
                case ServiceControllerStatus.PausePending:
                case ServiceControllerStatus.Paused:
                    if (service.Status != ServiceControllerStatus.Paused && service.Status != ServiceControllerStatus.PausePending)
                    {
                        service.Pause();
                        try
                        {
                            service.WaitForStatus(ServiceControllerStatus.Paused, TimeSpan.FromMilliseconds(SERVICE_STATUS_CHANGE_WAIT_TIME));
                        }
                        catch (System.ServiceProcess.TimeoutException)
                        {
                            LogUtil.Log("WARNING: Could not pause the service - " + serviceName + ".");
                        }
                    }
                    break;
                // Other values, such as ContinuePending, are only logged and leave the service
                // unchanged.
                default:
                    LogUtil.Log(string.Format("WARNING: Invalid Service status - {0}.", serviceRunningStatus));
                    break;
            }
            service.Close();
        }

        private static string GetLastError()
        {
            // Only meaningful right after a P/Invoke declared with SetLastError = true;
            // CloseServiceHandle is not declared that way.
            int lastError = Marshal.GetLastWin32Error();
            Win32Exception exception = new Win32Exception(lastError);
            return exception.Message;
        }
    }

    public class NativeServiceControlHelper
    {
        // Constants to control access to SCManager
        public const uint SERVICE_MANAGER_CONNECT = 0x00000001;

        // Constants to control access to service handles
        public const uint SERVICE_QUERY_CONFIG = 0x00000001;
        public const uint SERVICE_CHANGE_CONFIG = 0x00000002;


        // Constants used in ChangeServiceConfig API
        public const uint SERVICE_NO_CHANGE = 0xffffffff;

        // Constant used in QueryServiceConfig API - to tell if there are any insufficient buffer errors while trying to read ServiceConfig info
        public const uint ERROR_INSUFFICIENT_BUFFER = 122;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenSCManager(String lpMachineName,
         String lpDatabaseName, uint dwDesiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenService(IntPtr hSCManager,
         string lpServiceName, uint dwDesiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern Boolean QueryServiceConfig(
          IntPtr hService, IntPtr lpServiceConfig,
         int cbBufSize, out int pcbBytesNeeded);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern Boolean ChangeServiceConfig(
            IntPtr hService, uint dwServiceType,
            uint dwStartType, uint dwErrorControl,
            String lpBinaryPathName, String lpLoadOrderGroup,
            IntPtr lpdwTagId, String lpDependencies,
            String lpServiceStartName, String lpPassword,
            String lpDisplayName);

        [DllImport("advapi32.dll")]
        public static extern int CloseServiceHandle(IntPtr hSCObject);

        [StructLayout(LayoutKind.Sequential)]
        public class QUERY_SERVICE_CONFIG
        {
            public uint dwServiceType;
            public uint dwStartType;
            public uint dwErrorControl;
            public string lpBinaryPathName;
            public string lpLoadOrderGroup;
            public uint dwTagId;
            public string lpDependencies;
            public string lpServiceStartName;
            public string lpDisplayName;
        };
    }
}
