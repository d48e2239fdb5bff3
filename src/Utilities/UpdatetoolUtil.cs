/*
 * Locates the update tool executable through the registry and uses that path to decide three
 * things: whether the running installer was started by the tool, whether the installed tool should
 * be updated before anything else, and which path to copy into the second registry key.
 * GetUpdateToolpath is shared by the parent-process check, the version check and the refresh, and
 * it returns an empty string instead of null. Failures in the parent walk, the version comparison
 * and the registry write are logged and turned into a false or no-op result. The MSI install
 * result is passed straight through from InstallUtil.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace EvteTo.Agent.Utilities
{
    class UpdatetoolUtil
    {
        /// <summary>
        /// The first key wins when it holds a non-empty value, and the second key is read only when
        /// the first gives null or empty.
        /// </summary>
        public static string GetUpdateToolpath()
        {
            String updatetoolpath = RegistryUtil.ReadRegistryValue(@"Software\Renvivan\Horizon\Agent\Update",
                "UpdateToolPath", RegistryHive.LocalMachine);

            if (string.IsNullOrEmpty(updatetoolpath))
            {
                updatetoolpath = RegistryUtil.ReadRegistryValue(@"Software\EvteTo, Inc.\EvteTo VDM\Agent\Update",
                "UpdateToolPath", RegistryHive.LocalMachine);
            }
            if (!string.IsNullOrEmpty(updatetoolpath))
            {
                return updatetoolpath;
            }
            // When both keys are missing or empty the result is string.Empty, so callers can use
            // Equals or IsNullOrEmpty on it without a null check.
            return string.Empty;
        }

        /// <summary>
        /// Returns true if this install process is launched by updatetool
        /// </summary>
        /// <returns></returns>
        public static bool IsInstallLaunchedByUpdatetool()
        {
            Process process = Process.GetCurrentProcess();
            int numberOfLevelsUp = 3; // number of parent process levels up to check (duplicate install running from working dir, ba-helper and horizon-updatetool-online-installer.exe)
            // Each pass replaces process with its parent, so the first pass inspects the parent,
            // the second the grandparent and the third the great-grandparent.
            for (int i = 0; i < numberOfLevelsUp; i++)
            {
                try
                {
                    process = ProcessUtil.GetParentProcess(process.Handle); // ba-helper is a child to 32-bit set up, and a second child to 64-bit install.
                }
                catch (Exception exc)
                {
                    LogUtil.Log(String.Format("ERROR: failed to get parent process: {0}", exc));
                    // Any failure while walking up the tree counts as not launched by the tool
                    // rather than being passed to the caller.
                    return false;
                }
                // A null parent skips the comparison, but the loop continues; the next pass then
                // reads Handle on null, and that exception ends in the catch above with a false
                // result.
                if (process != null)
                {
                    String parentExe = ProcessUtil.GetProcessFilePath(process);
                    // The registry path is read again on every pass, and string.Equals is an
                    // ordinal match, so the registry value and the process file path must agree
                    // exactly, including case.
                    if (GetUpdateToolpath().Equals(parentExe))
                    {

                        LogUtil.Log("Install running as a part of an Agent-AutoUpdate");
                        return true;
                    }
                }
            }
            
            LogUtil.Log("Install not running as a part of an Agent-AutoUpdate");
            return false;
        }

        /// <summary>
        /// Installs updatetool msi. 
        /// </summary>
        /// <returns></returns>
        public static bool InstallUpdatetoolMSI()
        {
            // The MSI is expected beside the running assembly, and the name is appended directly
            // to BaseDirectory.
            string msiToInstall = AppDomain.CurrentDomain.BaseDirectory + "renvivan-horizon-updatetool.msi";

            return InstallUtil.InstallMsi(msiToInstall,
                "Updatetool", "ADDLOCAL=ALL", "Updatetool");
        }

        /// <summary>
        /// Check if the installed updatetool version is older than the packaged updatetool version.
        /// </summary>
        /// <returns></returns>
        public static bool IsNewerUpdatetoolNeeded()
        {
            try
            {
                // The packaged version comes from the bootstrapper engine variable; a missing or
                // malformed value throws, goes to the catch and gives false.
                Version packagedUpdatetoolVersion = new Version(AgentBA.engine.StringVariables["HorizonUpdatetoolVersion"]);
                LogUtil.Log(string.Format("Packaged  horizon-updatetool.exe version: {0}", packagedUpdatetoolVersion));
                // If the tool path is empty or the file is absent, GetVersionInfo throws, and the
                // method returns false, so no update-first happens.
                FileVersionInfo installedUpdatetool = FileVersionInfo.GetVersionInfo(GetUpdateToolpath());
                Version installedUpdatetoolversion = new Version(installedUpdatetool.FileMajorPart, installedUpdatetool.FileMinorPart, installedUpdatetool.FileBuildPart, installedUpdatetool.FilePrivatePart);
                LogUtil.Log(String.Format("Installed horizon-updatetool.exe version: {0}", installedUpdatetoolversion));
                Version last_good_version = new Version("2.0.0.706");
                if ( installedUpdatetoolversion < last_good_version)
                {
                    LogUtil.Log(string.Format("The updatetool is older than {0}," +
                        " we won't update it first.", last_good_version));
                    return false;
                }
                else if( installedUpdatetoolversion  < packagedUpdatetoolVersion)
                {
                    LogUtil.Log("The updatetool needs to be updated first.");
                    return true;
                }
                LogUtil.Log("The horizon-updatetool.exe does not need to be updated.");
            }
            catch (Exception ex)
            {
                LogUtil.Log(string.Format("WARNING: failure reading or comparing updatetool versions: {0}", ex));
            }
            // Reached when the installed tool is at least as new as the packaged one, or when
            // anything above threw.
            return false;
        }

        public static void RefreshToNewerUpdateToolpath()
        {
            try
            {
                // The second key is rewritten only when it already holds a value;
                // GetUpdateToolpath then prefers the first key, so the second key receives the
                // first key's path, or its own value again when the first key is empty.
                if (RegistryUtil.IsRegistryValueNotNull
                    (@"Software\EvteTo, Inc.\EvteTo VDM\Agent\Update",
                    "UpdateToolPath"))
                {
                    String newUpdateToolPath = GetUpdateToolpath();
                    if (!string.IsNullOrEmpty(newUpdateToolPath))
                    {
                        RegistryUtil.WriteRegistryValue(@"Software\EvteTo, Inc.\EvteTo VDM\Agent\Update",
                            "UpdateToolPath", newUpdateToolPath,
                            RegistryHive.LocalMachine);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log(String.Format("WARNING: Failure in writing Renvivan updatetool path to EvteTo path: {0}", ex));
            }
        }
    }
}
