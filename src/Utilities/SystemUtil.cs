using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Management;

namespace EvteTo.Agent.Utilities
{
    class SystemUtil
    {
        /// <summary>
        /// UNKNOWN doubles as "not yet detected" for the cache in GetVMTypeValue, so a detection
        /// that ends in UNKNOWN is retried on every call.
        /// </summary>
        private enum VM_TYPE { PHYSICAL, EVTETO, HYPER_V, UNKNOWN }
        [DllImport("bcrypt.dll")]
        public static extern Int32 BCryptGetFipsAlgorithmMode(out bool Enabled);
        /// <summary>
        /// Cached for the process; SetVMTypeToPhysicalMachine overrides it, and a cached UNKNOWN is
        /// never kept.
        /// </summary>
        private static VM_TYPE _vmType = VM_TYPE.UNKNOWN;

        // Returns the VM type of this machine
        // the check doesn't work in some cases where the guest OS is in a crash state
        // instead we repeatedly try for 5 seconds
        private static VM_TYPE GetVMType()
        {
            // Up to 5 attempts with a 1 second sleep after each failure, so a machine that keeps
            // failing costs about 5 seconds before UNKNOWN is returned.
            for (int ii = 0; ii < 5; ii++)
            {
                try
                {
                    using (ManagementObjectSearcher s = new ManagementObjectSearcher("Select * from Win32_ComputerSystem"))
                    {
                        using (ManagementObjectCollection items = s.Get())
                        {
                            foreach (ManagementObject item in items)
                            {
                                string manufacturerValue = item["Manufacturer"].ToString().ToLower();
                                // Hyper-V is recognised by manufacturer "microsoft corporation"
                                // plus a model containing "VIRTUAL"; IsAzure reports this same
                                // result.
                                if ((manufacturerValue == "microsoft corporation") && (item["Model"].ToString().ToUpperInvariant().Contains("VIRTUAL")))
                                {
                                    return VM_TYPE.HYPER_V;
                                }
                                if (manufacturerValue.Contains("evteto"))
                                {
                                    return VM_TYPE.EVTETO;
                                }
                                // A VirtualBox model is reported as UNKNOWN rather than PHYSICAL,
                                // which also means the cache will query WMI again next time.
                                if (item["Model"].ToString() == "VirtualBox")
                                {
                                    return VM_TYPE.UNKNOWN;
                                }
                            }
                        }
                    }
                    // Reached when no row matched, including when the query returns no rows at
                    // all.
                    return VM_TYPE.PHYSICAL;
                }
                catch (Exception e)
                {
                    // Some Windows boxes, in the middle of a sysprep, will fail to get this info
                    LogUtil.Log(string.Format("WARNING: Unable to determine VM type: {0}", e));
                    Thread.Sleep(1000); // wait for 1s
                }
            }
            LogUtil.Log("ERROR: Failed to determine VM type");
            return VM_TYPE.UNKNOWN;
        }

        /// <summary>
        /// Runs detection lazily and stores the result only through the UNKNOWN check, so any
        /// result other than UNKNOWN is computed once.
        /// </summary>
        private static VM_TYPE GetVMTypeValue()
        {
            if (_vmType == VM_TYPE.UNKNOWN)
            {
                _vmType = GetVMType();
            }

            return _vmType;
        }
        public static bool IsAzure()
        {
            // True for any Hyper-V guest detected above, not only one running on Azure.
            return (GetVMTypeValue() == VM_TYPE.HYPER_V);
        }

        public static bool IsEvteTo()
        {
            return (GetVMTypeValue() == VM_TYPE.EVTETO);
        }
        public static bool IsPhysicalMachine()
        {
            return GetVMTypeValue() == VM_TYPE.PHYSICAL;
        }
        /// <summary>
        /// The UUID check runs first; the manufacturer check runs only if it fails, and each may
        /// take up to 5 seconds of retries.
        /// </summary>
        public static bool IsAws()
        {
            if (IsAwsUuid())
            {
                LogUtil.Log("AWS UUID detected");
                return true;
            }
            
            if (IsAwsModel())
            {
                LogUtil.Log("AWS model detected");
                return true;
            }
            
            return false;
        }
        private static bool IsAwsModel()
        {
            // Actually search for the Manufacturer property, not just a HW model, it could be "Xen", "AWS Amazon EC2"
            // For either of these two, it should be WIndow on EC2 instance
            for (int ii = 0; ii < 5; ii++)
            {
                try
                {
                    using (ManagementObjectSearcher s = new ManagementObjectSearcher("Select * from Win32_ComputerSystem"))
                    {   
                        using (ManagementObjectCollection items = s.Get())
                        {
                            foreach (ManagementObject item in items)
                            {
                                string manufacturerValue = item["Manufacturer"].ToString().ToLower();
                                // "xen" and "amazon ec2" are both taken as EC2 hosts, so any Xen
                                // guest is reported as AWS.
                                if (manufacturerValue.Contains("xen") || manufacturerValue.Contains("amazon ec2"))
                                {
                                    LogUtil.Log("VM is AWS. Manufacturer: " + item["Manufacturer"].ToString());
                                    return true;
                                }
                                LogUtil.Log("VM manufacturer: " + item["Manufacturer"].ToString());
                            }
                        }
                    }
                    // A successful query with no match returns at once; retries happen only when
                    // the query throws.
                    return false;
                }
                catch (Exception e)
                {
                    // Some Windows boxes, in the middle of a sysprep, will fail to get this info
                    // return false instead of dying
                    LogUtil.Log(string.Format("WARNING: Unable to determine if VM is AWS: {0}", e));
                    Thread.Sleep(1000); // wait for 1s
                }
            }
            LogUtil.Log("ERROR: Failed to determine if VM is AWS");
            return false;
        }
        private static bool IsAwsUuid()
        {
            // Search for a system product uuid that starts with "ec2"
            for (int ii = 0; ii < 5; ii++)
            {
                try
                {
                    using (ManagementObjectSearcher s = new ManagementObjectSearcher("select uuid from Win32_ComputerSystemProduct"))
                    {
                        using (ManagementObjectCollection items = s.Get())
                        {
                            foreach (ManagementObject item in items)
                            {
                                // Case-insensitive prefix match, for example "EC2A1B2..." matches.
                                if (item["uuid"].ToString().ToLower().StartsWith("ec2"))
                                {
                                    LogUtil.Log("VM is AWS. uuid: " + item["uuid"].ToString());
                                    return true;
                                }
                                LogUtil.Log("VM uuid: " + item["uuid"].ToString());
                            }
                        }
                    }
                    return false;
                }
                catch (Exception e)
                {
                    // Some Windows boxes, in the middle of a sysprep, will fail to get this info
                    // return false instead of dying
                    LogUtil.Log(string.Format("WARNING: Unable to determine if VM has AWS UUID: {0}", e));
                    Thread.Sleep(1000); // wait for 1s
                }
            }
            LogUtil.Log("ERROR: Failed to determine if VM has AWS UUID");
            return false;
        }

        /// <summary>
        /// Forces later IsAzure, IsEvteTo and IsPhysicalMachine calls to skip WMI and report a
        /// physical machine.
        /// </summary>
        public static void SetVMTypeToPhysicalMachine()
        {
            _vmType = VM_TYPE.PHYSICAL;
        }

        public static bool IsServerOS() 
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                {
                    foreach (ManagementObject managementObject in searcher.Get())
                    {
                        // ProductType 1 is a workstation; 2 (domain controller) and 3 (server)
                        // both count as server. Only the first row is read.
                        return ((uint) managementObject.GetPropertyValue("ProductType")) != 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(string.Format("ERROR: failure attempting to query Win32_OperatingSystem object: {0}", ex));
            }
            // Query failures and an empty result both fall back to not a server.
            return false;
        }
        // returns true if this OS is a Terminal Server host
        public static bool IsTerminalServerHost()
        {
            try
            {
                // Queries the TerminalServices namespace on the local machine by name; on systems
                // without that class the exception is logged and false is returned.
                ManagementClass termServ = new ManagementClass(new ManagementPath(@"\\" + Environment.MachineName + @"\root\cimv2\TerminalServices:Win32_TerminalServiceSetting"));
                foreach (ManagementObject mo in termServ.GetInstances())
                {
                    // Value1 - TerminalServerMode flag for RDS enabled =1 disabled = 0
                    uint  val = ((uint)mo["TerminalServerMode"]);
                    LogUtil.Log(String.Format("TerminalServerMode = {0}",val));
                    // TerminalServerMode 1 means remote desktop host mode; any instance with 1 is
                    // enough.
                    if (1 == val)
                    {
                        return true;
                    }
                }
             }
             catch (Exception ex)
             {
                 LogUtil.Log(string.Format("ERROR: failure attempting to query Win32_TerminalServiceSetting object: {0}", ex));
             }
            return false;
        }

        public static bool IsFIPSModeEnabled()
        {
            // BCrypt returns an NTSTATUS, and 0 is success.
            int STATUS_SUCCESS = 0;
            try
            {
                int ret;
                bool isEnabled;
                // If bcrypt.dll or its entry point cannot be loaded, the exception is caught and
                // FIPS is reported as off.
                ret = BCryptGetFipsAlgorithmMode(out isEnabled);
                if (ret == STATUS_SUCCESS)
                {
                    return isEnabled;
                }
                
                LogUtil.Log(string.Format("WARNING: error detecting FIPS setting: {0}", ret));
            }
            catch (Exception e)
            {
                LogUtil.Log(string.Format("WARNING: error detecting FIPS setting: {0}", e));
            }
            return false;
        }
        
        // gets a value indicating whether a user HKCU registry key is present for the current client session
        public static bool IsClientSessionActive()
        {
            // first check for the reg key in HCKU
            if (IsClientSessionReferencedUnderRegKey(Microsoft.Win32.Registry.CurrentUser, "Volatile Environment"))
                return true;


            // next check for the reg key under HKEY_USERS\<sid>\Volatile Environment\<session_id>
            IntPtr sessionInfoPtr = IntPtr.Zero;
            // Session enumeration covers every session on the local server (IntPtr.Zero) with
            // version 1, as the API requires.
            int sessionCount = 0;
        
            //  get a list of all the sessions on the machine
            bool success = WTSUtil.WTSEnumerateSessionsW(IntPtr.Zero, 0, 1, out sessionInfoPtr,out sessionCount);
            if (!success)
            {
                LogUtil.Log("WARNING: Unable to enumerate active sessions.");
                return false;
            }

            try
            {            
                // The native array is walked by struct size, so WTS_SESSION_INFO must keep the
                // same layout as the native struct.
                int dataSize = Marshal.SizeOf(typeof(WTSUtil.WTS_SESSION_INFO));
                IntPtr currentSession = sessionInfoPtr;
                for (int ii = 0; ii < sessionCount; ii++)
                {
                    WTSUtil.WTS_SESSION_INFO si = (WTSUtil.WTS_SESSION_INFO)Marshal.PtrToStructure(currentSession, typeof(WTSUtil.WTS_SESSION_INFO));
                    // Move to the next array element before the per-session queries, so a skipped
                    // session does not stall the walk.
                    currentSession += dataSize;

                    IntPtr userPointer;
                    IntPtr domainPointer;
                    int outBytesReturned;
                     
                    // get the user name and domain name for the session
                    WTSUtil.WTSQuerySessionInformationW(
                        IntPtr.Zero,
                        si.SessionID,
                        WTSUtil.WTS_INFO_CLASS.WTSUserName, 
                        out userPointer,
                        out outBytesReturned
                        );
                    // The return values of both queries are ignored; a failed query is handled by
                    // the null/empty check on the marshalled strings below.
                    WTSUtil.WTSQuerySessionInformationW(
                       IntPtr.Zero,
                       si.SessionID,
                       WTSUtil.WTS_INFO_CLASS.WTSDomainName,
                       out domainPointer,
                       out outBytesReturned
                       );

                    // PtrToStringUni returns null for a null pointer, which the empty check then
                    // filters out.
                    string userName = Marshal.PtrToStringUni(userPointer);
                    string domainName = Marshal.PtrToStringUni(domainPointer);
                    WTSUtil.WTSFreeMemory(userPointer);
                    WTSUtil.WTSFreeMemory(domainPointer);

                    // if the session has user and domain information
                    if(!String.IsNullOrEmpty(domainName) && !String.IsNullOrEmpty(userName))
                    {
                        // use the user's domain and username to get their SID from the registry
                        string SID = new NTAccount(domainName, userName).Translate(typeof(System.Security.Principal.SecurityIdentifier)).ToString();

                        // check to see if the reg key is set in the session specific location 
                        if (IsClientSessionReferencedUnderRegKey(Microsoft.Win32.Registry.Users, string.Format("{0}\\Volatile Environment\\{1}", SID, si.SessionID)))
                        {
                            // The session-specific Volatile Environment subkey is checked before
                            // the user-wide one.
                            return true;
                        }
                        
                        // check to see if the reg key in the user's root hive (not session specific)
                        if (IsClientSessionReferencedUnderRegKey(Microsoft.Win32.Registry.Users, string.Concat(SID, "\\Volatile Environment")))
                        {
                            return true;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                LogUtil.Log(string.Format("WARNING: failed to query for active client session: {0}", e));
            }
            finally
            {
                WTSUtil.WTSFreeMemory(sessionInfoPtr);
            }

            return false;
        }

        // gets the value indicating whether the specified registry key has a value name that starts with the viewClient prefix
        private static bool IsClientSessionReferencedUnderRegKey(RegistryKey root, string key)
        {
            try
            {
                // A missing key yields null and means no client session; access errors are logged
                // and also give false.
                RegistryKey volatileEnvKey = root.OpenSubKey(key);
                if (volatileEnvKey == null)
                    return false;

                string[] valueNames = volatileEnvKey.GetValueNames();
                volatileEnvKey.Close();
                foreach (string valueName in valueNames)
                {
                    // Case-sensitive ordinal prefix match on "ViewClient_".
                    if (valueName.StartsWith("ViewClient_"))
                        return true;
                }
            }
            catch (Exception e)
            {
                LogUtil.Log(
                    string.Concat(
                        "WARNING: failure searching for client session in the registry: ",
                        string.Format("[{0}\\{1}]: {2}", root, key, e)
                    )
                ); 
            }
            return false;
        }

        // Gets a value indicating if a reboot is pending due to the runOnce key defined in the constants
        private static bool IsRebootRequiredForRunOnceKeys()
        {
            // An MSI variable set to "1" disables the RunOnce check; any other value, including
            // unset, keeps it active.
            if (string.Equals(AgentBA.Model.MsiVariable_SuppressRunonceCheck, "1"))
            {
                return false;
            }

            bool result = false;

            // Scan all runOnce keys defined
            foreach (string runOnceKey in RunOnceKeys)
            {
                // If the runOnce key is found?
                if (RegistryUtil.RegistryKeyExists(runOnceKey, Microsoft.Win32.RegistryHive.LocalMachine))
                {
                    try
                    {
                        // Scan all values defined inside 'RunOnce' key.  If any value is non-null, it means a reboot is required
                        RegistryKey runOnceRegistryKey = RegistryUtil.GetRegistryKey(runOnceKey, false, Microsoft.Win32.RegistryHive.LocalMachine);
                        string[] runOnceKeyNames = runOnceRegistryKey.GetValueNames();
                        runOnceRegistryKey.Close();
                        foreach (string valueName in runOnceKeyNames)
                        {
                            // Every value is checked even after a match, and the results are OR-ed
                            // together.
                            result |= RegistryUtil.IsRegistryValueNotNull(runOnceKey, valueName);
                        }
                    }
                    catch (Exception)
                    {
                        LogUtil.Log("WARNING: unexpected problem trying to read RunOnce registry");
                    }
                }
            }

            return result;
        }

        // Gets a value indicating if a reboot is pending due to Windows Update
        private static bool IsRebootRequiredForWindowsUpdate()
        {
            bool result = false;

            // Is reboot required/pending?
            foreach (string regKeyPath in WindowsUpdateRebootRegKeys)
            {
                // Any one of these keys existing signals a pending reboot.
                result |= RegistryUtil.IsRegistryKeyPresent(regKeyPath);
            }
            
            // Also check for Services/Pending, if Windows Update was configured to run to completion
            // but only the second 'Pending' subkey will get a value assigned
            RegistryKey regKeyServices = RegistryUtil.GetRegistryKey(REGKEY_WINDOWS_UPDATE_SERVICES_PENDING, false, Microsoft.Win32.RegistryHive.LocalMachine);
            if (regKeyServices != null)
            {
                try
                {
                    string[] subKeys = regKeyServices.GetSubKeyNames();

                    foreach (string subKey in subKeys)
                    {
                        // Builds the subkey's path under HKLM, without the hive, as
                        // IsRegistryKeyPresent expects.
                        string regKeyPath = REGKEY_WINDOWS_UPDATE_SERVICES_PENDING + "\\" + subKey;
                        result |= RegistryUtil.IsRegistryKeyPresent(regKeyPath);
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log(string.Format("Exception attempting to read subKeys for {0}: {1}", regKeyServices.Name, ex));
                }
                regKeyServices.Close();
            }
            
            return result;
        }

        // Empirically, this works better than WMI, which has reliability issues in Windows Server 2003 r2 x64, etc.
        // http://support.microsoft.com/default.aspx?scid=kb%3ben-us%3b832475&x=15&y=21
        public static bool IsSystemRebootRequired()
        {
            bool result = false;


            // Add runOnceKey check
            result |= IsRebootRequiredForRunOnceKeys();

            // Add Windows Update check
            result |= IsRebootRequiredForWindowsUpdate();
            
            // add needs reboot key check
            result |= RegistryUtil.IsRegistryValueNotNull(REGKEY_NEEDREBOOT,"Components");

            // Server Manager keeps this key only while a reboot is outstanding, so its presence
            // alone counts.
            result |= RegistryUtil.RegistryKeyExists(REGKEY_CURRENTREBOOTATTEMPTS, Microsoft.Win32.RegistryHive.LocalMachine);

            string activeComputerName = RegistryUtil.ReadRegistryValue(REGKEY_ACTIVECOMPUTERNAME, "ComputerName", Microsoft.Win32.RegistryHive.LocalMachine);
            string computerName = RegistryUtil.ReadRegistryValue(REGKEY_COMPUTERNAME, "ComputerName", Microsoft.Win32.RegistryHive.LocalMachine);
            // A difference between the active and the configured computer name means a rename is
            // waiting for a reboot; two nulls compare equal.
            if (!string.Equals(activeComputerName, computerName))
            {
                LogUtil.Log("Pending computer name change: " + activeComputerName + " " + computerName);
                result = true;
            }

            string updateExeVolatile = RegistryUtil.ReadRegistryValue(REGKEY_WINDOWS_UPDATES,"UpdateExeVolatile",Microsoft.Win32.RegistryHive.LocalMachine);
            if(!string.IsNullOrEmpty(updateExeVolatile))
            {
                // Any non-empty value other than "0" means an update executable is waiting for a
                // reboot.
                if(!string.Equals(updateExeVolatile,@"0"))
                {
                    LogUtil.Log(@"HKLM\SOFTWARE\Microsoft\Updates 'UpdateExeVolatile'=" + updateExeVolatile);
                    result = true;
                }
            }
           return result;
        }

        // Scan RunOnce registry keys
        public static readonly string[] RunOnceKeys =
        {
            REGKEY_RUNONCE,
            REGKEY_RUNONCEEX,
        };

        // PostRebootReporting - Reflects the reboot status of the current session.
        private static readonly string[] WindowsUpdateRebootRegKeys = 
        {
            REGKEY_WINDOWS_UPDATE_REBOOTREQUIRED,
            REGKEY_WINDOWS_UPDATE_POSTREBOOTREPORTING,
            REGKEY_COMPONENT_REBOOTPENDING,                 
            REGKEY_COMPONENT_REBOOTINPROGRESS,             
            REGKEY_COMPONENT_PACKAGESPENDING,
        };

        // reg keys related to reboot

        private const string REGKEY_RUNONCE = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";
        /// <summary>
        /// RunOnceKeys is initialised from these constants; const fields are inlined at compile
        /// time, so their declaration order does not matter.
        /// </summary>
        private const string REGKEY_RUNONCEEX = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnceEx";

        private const string REGKEY_WINDOWS_UPDATE_REBOOTREQUIRED = @"Software\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";
        private const string REGKEY_WINDOWS_UPDATE_POSTREBOOTREPORTING = @"Software\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\PostRebootReporting";
        private const string REGKEY_COMPONENT_REBOOTPENDING = @"Software\Microsoft\Windows\CurrentVersion\Component Based Servicing\RebootPending";
        private const string REGKEY_COMPONENT_REBOOTINPROGRESS = @"Software\Microsoft\Windows\CurrentVersion\Component Based Servicing\RebootInProgress";
        private const string REGKEY_COMPONENT_PACKAGESPENDING = @"Software\Microsoft\Windows\CurrentVersion\Component Based Servicing\PackagesPending";
        private const string REGKEY_WINDOWS_UPDATES = @"SOFTWARE\Microsoft\Updates";
        private const string REGKEY_WINDOWS_UPDATE_SERVICES_PENDING = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Services\Pending";
        private const string REGKEY_ACTIVECOMPUTERNAME = @"SYSTEM\CurrentControlSet\Control\ComputerName\ActiveComputerName";
        private const string REGKEY_COMPUTERNAME = @"SYSTEM\CurrentControlSet\Control\ComputerName\ComputerName";
        private const string REGKEY_CURRENTREBOOTATTEMPTS = @"SOFTWARE\Microsoft\ServerManager\CurrentRebootAttempts";
        /// <summary>
        /// Checked through its "Components" value in IsSystemRebootRequired.
        /// </summary>
        private const string REGKEY_NEEDREBOOT = @"SOFTWARE\Renvivan\NeedReboot";
    }
}
