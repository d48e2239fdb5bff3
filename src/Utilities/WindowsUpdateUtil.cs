/*
 * Temporarily stops and disables the Windows Update service, then later puts back the run status
 * and start mode it found, and offers two static checks: whether an update install is running and
 * whether a restart is pending. An instance holds the captured previous state, plus two flags that
 * record which changes actually succeeded. DisableWindowsUpdate has to run on the same instance
 * before RestoreWindowsUpdate for the restore to do anything. Each flag is cleared once its change
 * is undone, so a second restore only logs. Disable, Restore and the in-progress check log their
 * errors instead of throwing.
 */
using System;
using System.ServiceProcess;
using Microsoft.Win32;
using WUApiLib;

namespace EvteTo.Agent.Utilities
{
    class WindowsUpdateUtil
    {
        private const string WINDOWS_UPDATE_SERVICE = "wuauserv";
        private const string REGKEY_WINDOWSUPDATE_ORCHESTRATOR = @"SOFTWARE\Microsoft\WindowsUpdate\Orchestrator";

        // Assume initially that windows update service is stopped and disabled.
        // Can't hurt to "restore" unnecessarily in case of failure to get initial values.
        private ServiceControllerStatus previousWindowsUpdateRunStatus = ServiceControllerStatus.Stopped;
        private ServiceStartMode previousWindowsUpdateStartMode = ServiceStartMode.Disabled;

        // Keep track of modifications we need to revert so we don't trash settings that
        // we didn't have to modify in the first place.
        private bool windowsUpdateServiceStopped = false;
        private bool windowsUpdateServiceDisabled = false;

        public void DisableWindowsUpdate()
        {
            try
            {
                // The status is read before stopping so that Restore can return to it; if this
                // read or the stop throws, both flags stay false and Restore changes nothing.
                previousWindowsUpdateRunStatus = ServiceControlUtil.GetStatus(WINDOWS_UPDATE_SERVICE);
                ServiceControlUtil.SetStatus(WINDOWS_UPDATE_SERVICE, ServiceControllerStatus.Stopped);
                windowsUpdateServiceStopped = true;
                LogUtil.Log(string.Format("Stopped windows update service. Previous state was '{0}'", previousWindowsUpdateRunStatus));

                // The start mode is changed only after the stop succeeded; a failure from here on
                // leaves only windowsUpdateServiceStopped set, so Restore returns the run status
                // but leaves the start type alone.
                previousWindowsUpdateStartMode = ServiceControlUtil.GetStartType(WINDOWS_UPDATE_SERVICE);
                ServiceControlUtil.SetStartType(WINDOWS_UPDATE_SERVICE, ServiceStartMode.Disabled);
                windowsUpdateServiceDisabled = true;
                LogUtil.Log(string.Format("Disabled windows update service. Previous state was '{0}'",
                    previousWindowsUpdateStartMode));
            }
            catch (Exception ex)
            {
                // The flags show which step failed: the first branch covers reading or stopping,
                // the second covers reading or setting the start type.
                if (!windowsUpdateServiceStopped)
                {
                    LogUtil.Log(string.Format("WARNING: Could not stop windows update service and will not try to disable it. - {0}", ex));
                }
                else if (!windowsUpdateServiceDisabled)
                {
                    LogUtil.Log(string.Format("WARNING: Could not disable windows update service. - {0}", ex));
                }
            }
            
        }

        public void RestoreWindowsUpdate()
        {
            try
            {
                // The start type goes back before the status because a service still set to
                // Disabled cannot be started, so the reverse order would fail to bring back a
                // service that was Running.
                if (windowsUpdateServiceDisabled)
                {
                    ServiceControlUtil.SetStartType(WINDOWS_UPDATE_SERVICE, previousWindowsUpdateStartMode);
                    windowsUpdateServiceDisabled = false;
                    LogUtil.Log(string.Format("Successfully set windows update service start mode to previous state - {0}.",
                        previousWindowsUpdateStartMode));
                }
                else
                {
                    LogUtil.Log("Not trying to restore windows update service start mode since we didn't modify it earlier.");
                }

                // If SetStartType above threw, this step is skipped and both flags stay set, so a
                // later Restore call retries both steps.
                if (windowsUpdateServiceStopped)
                {
                    ServiceControlUtil.SetStatus(WINDOWS_UPDATE_SERVICE, previousWindowsUpdateRunStatus);
                    windowsUpdateServiceStopped = false;
                    LogUtil.Log(string.Format("Successfully set windows update service status to previous state - {0}.",
                        previousWindowsUpdateRunStatus));
                }
                else
                {
                    LogUtil.Log("Not trying to restore windows update service status since we didn't modify it ealier.");
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(string.Format("WARNING: Could not restore windows update service state. - {0}", ex));
            }
        }

        // Details on this can be found here:
        // http://msdn.microsoft.com/en-us/library/windows/desktop/aa387102(v=vs.85).aspx
        public static bool IsWindowsUpdateInProgress()
        {
            try
            {
                // Creates the Windows Update Agent installer object by its ProgID; its IsBusy
                // property reports whether an install or uninstall is currently in progress.
                IUpdateInstaller installer = (IUpdateInstaller)Activator.CreateInstance(Type.GetTypeFromProgID("Microsoft.Update.Installer"));
                LogUtil.Log(string.Format("Windows update in progress: {0}", installer.IsBusy));
                return installer.IsBusy;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // If we couldn't get our hands on this COM object, there is nothing we can do about it.
                LogUtil.Log("WARNING: Unable to get UpdateInstaller COM object. Looks like windows update service is not running.");
                // Both catch paths report not busy, so a caller carries on as if no update were
                // running.
                return false;
            }
            catch (Exception ex)
            {
                // If something failed for another reason, we should ignore it as well.
                LogUtil.Log("WARNING: Unknown exception while checking whether " +
                    string.Format("windows update is running: {0}", ex));
                return false;
            }
        }

        public static bool IsWindowsUpdateAndRestartPending()
        {
            // Starting at false means that a missing or empty ShutdownFlyoutOptions value reports
            // no restart pending.
            bool rebootPending = false;

            //https://docs.microsoft.com/en-us/windows/win32/wua_sdk/guide-to-interpreting-reboot-status
            //https://learn.microsoft.com/en-us/windows/deployment/update/windows-update-logs

            String shutdownFlyoutOptions = RegistryUtil.ReadRegistryValue(REGKEY_WINDOWSUPDATE_ORCHESTRATOR, "ShutdownFlyoutOptions", RegistryHive.LocalMachine);
            if (!string.IsNullOrEmpty(shutdownFlyoutOptions))
            {
                // The value is parsed as a decimal string; a non-numeric value makes
                // Convert.ToInt32 throw, and this method does not catch it.
                int flags = Convert.ToInt32(shutdownFlyoutOptions);
                LogUtil.Log(String.Format("HKLM\\{0} 'ShutdownFlyoutOptions'={1} 'int'={2}", REGKEY_WINDOWSUPDATE_ORCHESTRATOR, shutdownFlyoutOptions, flags));
                // Only the bit with value 2 is tested and the other bits are ignored; for example,
                // 6 gives 6 & 2 = 2 and reports pending, while 4 gives 0 and does not.
                if ((flags & 0x02) != 0)
                {
                    rebootPending = true;
                }
            }

            return rebootPending;
        }
    }
}
