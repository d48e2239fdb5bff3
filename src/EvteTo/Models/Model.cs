/*
 * Wraps the WiX Burn bootstrapper engine for the installer UI and gives views one place to read
 * and write its state. Most members read or write engine string variables through GetBurnVariable
 * and SetBurnVariable, so a variable the engine does not hold reads back as null. The constants
 * are the Burn variable names the UI sets, and the MsiVariable_ properties wrap one such name
 * each. To run an install, call SetWindowHandle, then PlanAction, then ApplyAction, because Apply
 * uses the window handle stored by the first call. ExtractAllFiles unpacks the running bundle into
 * a new temp directory so embedded resources can be read from disk.
 */
using Microsoft.Tools.WindowsInstallerXml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using EvteTo.Agent.Utilities;

namespace EvteTo.Models
{

    /// <summary>
    /// Holds no state of its own beyond the parent window handle and an optional UI language
    /// override; everything else lives in the Burn engine.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// Stays IntPtr.Zero until SetWindowHandle runs, and ApplyAction passes whatever value is
        /// here to the engine.
        /// </summary>
        private IntPtr _hwnd = IntPtr.Zero;

        //For Suite Install
        public const string HAI_LANGUAGE = "LANGUAGE";
        /// <summary>
        /// The string value, not the field name, is the Burn variable name, so several fields below
        /// have values without their VDM_ or VDM_VDM_ prefix, for example
        /// VDM_IGNORE_PENDING_REBOOTS names the variable "IGNORE_PENDING_REBOOTS".
        /// </summary>
        public const string HAI_ADDLOCAL = "ADDLOCAL";
        public const string HAI_REMOVE = "REMOVE";
        public const string HAI_INSTALLPATH = "HAI_INSTALLPATH";

        public const string VDM_VDM_ADDLOCAL = "VDM_ADDLOCAL";
        public const string VDM_VDM_FIPS_ENABLED = "VDM_FIPS_ENABLED";
        public const string VDM_VDM_INSTALLDIR = "VDM_INSTALLDIR";
        public const string VDM_VDM_INSTALLER_CHECKS = "VDM_INSTALLER_CHECKS";
        public const string VDM_VDM_IP_PROTOCOL_USAGE = "VDM_IP_PROTOCOL_USAGE";
        public const string VDM_VDM_RDPCHOICE = "VDM_RDPCHOICE";
        public const string VDM_VDM_REMOVE = "VDM_REMOVE";
        public const string VDM_VDM_SERVER_NAME = "VDM_SERVER_NAME";
        public const string VDM_VDM_SERVER_USERNAME = "VDM_SERVER_USERNAME";
        public const string VDM_VDM_SERVER_PASSWORD = "VDM_SERVER_PASSWORD";
        public const string VDM_VDM_SKIP_BROKER_REGISTRATION = "VDM_SKIP_BROKER_REGISTRATION";
        public const string VDM_VDM_SKIP_WINDOWS_UPDATE_CHECK = "VDM_SKIP_WINDOWS_UPDATE_CHECK";
        public const string VDM_IGNORE_PENDING_REBOOTS = "IGNORE_PENDING_REBOOTS";
        public const string VDM_IGNORE_DOTNET_CHECK = "IGNORE_DOTNET_CHECK";
        public const string VDM_VDM_SKIP_ADD_LDAP_MACHINE_ENTRY = "VDM_SKIP_ADD_LDAP_MACHINE_ENTRY";
        public const string VDM_SUPPRESS_RUNONCE_CHECK = "VDM_SUPPRESS_RUNONCE_CHECK";
        public const string VDM_VDM_FORCE_DESKTOP_AGENT = "VDM_FORCE_DESKTOP_AGENT";
        public const string VDM_VDM_VC_MANAGED_AGENT = "VDM_VC_MANAGED_AGENT";
        public const string VDM_URL_FILTERING_ENABLED = "VDM_URL_FILTERING_ENABLED";
        public const string VDM_ENABLE_UNC_REDIRECTION = "VDM_ENABLE_UNC_REDIRECTION";
        public const string VDM_HORIZON_CLOUD_DEPLOYMENT = "VDM_HORIZON_CLOUD_DEPLOYMENT";
        public const string BLAST_UDP_STARTING_PORT = "BLAST_UDP_STARTING_PORT";
        public const string BLAST_UDP_PORT_RANGE = "BLAST_UDP_PORT_RANGE";

        public const string VDM_VDM_REINSTALL = "VDM_REINSTALL";
        public const string VDM_VDM_REINSTALLMODE = "VDM_REINSTALLMODE";

        public const string DEM_NOADCONFIGFILEPATH = "NOADCONFIGFILEPATH";
        public const string DEM_INSTALLDIR = "DEM_INSTALLDIR";
        public const string UEM_INSTALLDIR = "UEM_INSTALLDIR";

        public const string AV_NON_PERSISTENT = "AV_NON_PERSISTENT";
        public const string AV_MANAGER_IP = "AV_MANAGER_IP";
        public const string AV_MANAGER_PORT = "AV_MANAGER_PORT";
        public const string AV_INSTALLDIR = "AV_INSTALLDIR";

        public const string HAI_CORE_INSTALLDIR = "HAI_CORE_INSTALLDIR";

        /// <summary>
        /// Lists 27 of the variable names above. Not every constant is included: the
        /// install-directory names, the update-check and ignore flags, the LDAP, cloud-deployment
        /// and core-directory names are absent.
        /// </summary>
        public static string[] Properties = new string[]{
            VDM_VDM_ADDLOCAL,
            VDM_VDM_FIPS_ENABLED,
            VDM_VDM_INSTALLER_CHECKS,
            VDM_VDM_IP_PROTOCOL_USAGE,
            VDM_VDM_RDPCHOICE,
            VDM_VDM_REMOVE,
            VDM_VDM_SERVER_NAME,
            VDM_VDM_SERVER_USERNAME,
            VDM_VDM_SERVER_PASSWORD,
            VDM_VDM_SKIP_BROKER_REGISTRATION,
            VDM_SUPPRESS_RUNONCE_CHECK,
            VDM_VDM_FORCE_DESKTOP_AGENT,
            VDM_VDM_VC_MANAGED_AGENT,
            VDM_URL_FILTERING_ENABLED,
            VDM_ENABLE_UNC_REDIRECTION,
            VDM_VDM_REINSTALL,
            VDM_VDM_REINSTALLMODE,
            BLAST_UDP_STARTING_PORT,
            BLAST_UDP_PORT_RANGE,
            DEM_NOADCONFIGFILEPATH,
            AV_NON_PERSISTENT,
            AV_MANAGER_IP,
            AV_MANAGER_PORT,
            HAI_LANGUAGE,
            HAI_ADDLOCAL,
            HAI_REMOVE,
            HAI_INSTALLPATH
        };

        /// <summary>
        /// Null until the UILanguage setter runs; while it is null or empty, UILanguage falls back
        /// to the engine's UserLanguageID.
        /// </summary>
        private string _UILanguage = null;
        /// <summary>
        /// Each pair is (Windows LCID as a decimal string, WiX culture name). Two LCIDs share "es",
        /// so mapping from culture name back to LCID is not one-to-one.
        /// </summary>
        public static List<System.Tuple<string, string>> SupportedLanguages = new List<System.Tuple<string, string>>
        {
            new Tuple<string, string>("1033", "en"),
            new Tuple<string, string>("1031", "de"),
            new Tuple<string, string>("1034", "es"),
            new Tuple<string, string>("3082", "es"), // LatinAmerican Spanish maps to WiX's
                                                     // "es" since we neither have nor ship
                                                     // a WiX "es-419" resource (which doesn't
                                                     // exist anyway).
            new Tuple<string, string>("1036", "fr"),
            new Tuple<string, string>("1041", "ja"),
            new Tuple<string, string>("1042", "ko"),
            new Tuple<string, string>("1046", "pt-BR"),
            new Tuple<string, string>("2052", "zh-CN"),
            new Tuple<string, string>("1028", "zh-TW"),
        };

        /// <summary>
        /// Creates a fresh BootstrapperApplicationData for BAData; the bootstrapper is kept as
        /// given, and members that use its Engine or Command read it at call time.
        /// </summary>
        public Model(BootstrapperApplication bootstrapper)
        {
            Bootstrapper = bootstrapper;
            BAData = new BootstrapperApplicationData();
        }

        public BootstrapperApplication Bootstrapper { get; set; }
        public BootstrapperApplicationData BAData { get; set; }
        /// <summary>
        /// Passes straight through to the bootstrapper, so it reflects the command line Burn handed
        /// to this run.
        /// </summary>
        public Command Command { get { return Bootstrapper.Command; } }
        /// <summary>
        /// Not set or read anywhere in this class; the value is whatever a caller assigns.
        /// </summary>
        public int FinalResult { get; set; }

        /// <summary>
        /// Set by PlanAction only after Engine.Plan returns, so if Plan throws it keeps the
        /// previous action.
        /// </summary>
        public LaunchAction RequestedAction { get; set; }
        public System.Version Version
        {
            // Read from the engine's version variables each time, not cached.
            get { return Bootstrapper.Engine.VersionVariables["WixBundleVersion"]; }
        }
        /// <summary>
        /// Linear scan over the bundle's package data that returns the first package whose Id
        /// equals packageId by case-sensitive ordinal comparison, or null when none matches.
        /// </summary>
        public BootstrapperApplicationData.Package GetPackage(string packageId)
        {
            foreach (var package in this.BAData.Data.Packages)
            {
                if (package.Id == packageId)
                {
                    return package;
                }
            }
            return null;
        }
        /// <summary>
        /// Never throws for a bad version. An unknown package gives a null version string,
        /// Version.Parse then throws ArgumentNullException, and the catch logs a warning and
        /// returns null; a malformed string such as "7.x" is handled the same way.
        /// </summary>
        public System.Version GetPackageVersion(string packageId)
        {
            System.Version pkgVersion = null;
            var packageVersionStr = (this.GetPackage(packageId))?.Version;

            try
            {
                pkgVersion = System.Version.Parse(packageVersionStr);
            } catch (Exception e)
            {
                LogUtil.Log(String.Format("WARNING: unable to parse version for package {0}: {1}", packageId, e.ToString()));
                pkgVersion = null;
            }
            return pkgVersion;
        }
        /// <summary>
        /// Returns the path of a new, randomly named folder under the user's temp directory holding
        /// the unpacked bundle, or null after logging if unpacking fails for any reason. Only the
        /// Unbinder's own temp files are deleted in the finally block; the returned folder stays on
        /// disk for the caller.
        /// </summary>
        public string ExtractAllFiles()
        {
            // _WixBundleOriginalSource_ is the path to the burn engine
            string burnEnginePath = GetBurnVariable("WixBundleOriginalSource");
            // GetRandomFileName gives a name like "k3j2x0qp.abc" that does not yet exist, so each
            // call unpacks into its own folder and two calls never share one.
            string extractDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            Unbinder unbinder = null;
            try
            {
                unbinder = new Unbinder();

                // The "cab" container is created when including file resources in the Wix installer
                // e.g. <Binary Id="VDMEULA-en_US" SourceFile="Data\en_US.txt" />
                // We need it so that the code can extract and embed those resources
                unbinder.Unbind(burnEnginePath, OutputType.Bundle, extractDir);
                // Logged only after Unbind returns, so the message marks a finished extraction.
                LogUtil.Log("Extracting packages to: " + extractDir);
                return extractDir;
            }
            catch (System.Exception ex)
            {
                LogUtil.Log(String.Format("ERROR: failed to extract bootstrapper files: {0}", ex));
                return null;
            }
            finally
            {
                // The check covers the case where the Unbinder constructor itself throws, leaving
                // unbinder null.
                if (unbinder != null)
                    unbinder.DeleteTempFiles();
            }
        }

        public void SetWindowHandle(Window view)
        {
            // WindowInteropHelper.Handle is IntPtr.Zero while the window has no native handle yet,
            // so this should run once the view has been created.
            _hwnd = new WindowInteropHelper(view).Handle;
        }

        /// <summary>
        /// Asks the engine to plan the given action, then records it in RequestedAction for later
        /// use by the UI.
        /// </summary>
        public void PlanAction(LaunchAction action)
        {
            Bootstrapper.Engine.Plan(action);
            RequestedAction = action;
        }

        /// <summary>
        /// Starts the planned action, using the stored window handle as the parent for any dialogs
        /// the engine shows; PlanAction must have run first.
        /// </summary>
        public void ApplyAction()
        {
            Bootstrapper.Engine.Apply(_hwnd);
        }

        /// <summary>
        /// The Contains check turns a variable the engine does not hold into a null result, so
        /// callers test for null instead of handling a failed lookup.
        /// </summary>
        public string GetBurnVariable(string name)
        {
            if (Bootstrapper.Engine.StringVariables.Contains(name))
            {
                return Bootstrapper.Engine.StringVariables[name];
            }
            return null;
        }

        /// <summary>
        /// Writes through the engine's string variables, so later reads from GetBurnVariable, and
        /// packages that take this variable, see the new value.
        /// </summary>
        public void SetBurnVariable(string name, string value)
        {
            Bootstrapper.Engine.StringVariables[name] = value;
        }

        /// <summary>
        /// When ProgramFiles6432Folder is missing, builds the path from the system drive root: a
        /// system folder of "C:\Windows\System32" gives root "C:\", and the fixed "Program
        /// Files\..." suffix is appended directly because GetPathRoot ends in a backslash.
        /// </summary>
        public string GetDefaultInstallPath()
        {
            if (!Bootstrapper.Engine.StringVariables.Contains("ProgramFiles6432Folder"))
            {
                return Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"Program Files\Renvivan\Horizon Agents";
            }

            // Burn folder variables end in a backslash, so no separator is added. For example,
            // "C:\Program Files\" becomes "C:\Program Files\Renvivan\Horizon Agents".
            return Bootstrapper.Engine.StringVariables["ProgramFiles6432Folder"] + @"Renvivan\Horizon Agents";
        }

        /// <summary>
        /// Same choice between the Burn variable and the system drive root as
        /// GetDefaultInstallPath; only the vendor folder in the suffix differs.
        /// </summary>
        public string GetDefaultInstallPath_EvteTo()
        {
            if (!Bootstrapper.Engine.StringVariables.Contains("ProgramFiles6432Folder"))
            {
                return Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) + @"Program Files\EvteTo\Horizon Agents";
            }

            return Bootstrapper.Engine.StringVariables["ProgramFiles6432Folder"] + @"EvteTo\Horizon Agents";
        }

        /// <summary>
        /// Reads and writes the engine's WixBundleProviderKey variable through the shared helpers.
        /// </summary>
        public string WixBundleProviderKey
        {
            get
            {
                return GetBurnVariable("WixBundleProviderKey");
            }
            set
            {
                SetBurnVariable("WixBundleProviderKey", value);
            }
        }

        /// <summary>
        /// Read-only; null when the bundle defines no BuildNumber variable.
        /// </summary>
        public string BuildNumber
        {
            get
            {
                return GetBurnVariable("BuildNumber");
            }
        }

        /// <summary>
        /// Read-only view of the bundle's HAIArchitecture variable; null when it is not defined.
        /// </summary>
        public string HAIArchitecture
        {
            get
            {
                return GetBurnVariable("HAIArchitecture");
            }
        }

        /// <summary>
        /// Setting null or an empty string clears the override, because the getter treats both as
        /// unset and falls back to the engine.
        /// </summary>
        public string UILanguage
        {
            get
            {
                if (!string.IsNullOrEmpty (_UILanguage))
                    return _UILanguage;
                return GetBurnVariable("UserLanguageID");
            }
            set
            {
                _UILanguage = value;
            }
        }

        /// <summary>
        /// The property name differs from the variable: it reads and writes VDM_INSTALLDIR.
        /// </summary>
        public string MsiVariable_ViewInstalldir
        {
            get
            {
                return GetBurnVariable(VDM_VDM_INSTALLDIR);
            }
            set
            {
                SetBurnVariable(VDM_VDM_INSTALLDIR, value);
            }
        }


        /// <summary>
        /// Values are strings as stored by the engine; no parsing or validation of the flag happens
        /// here.
        /// </summary>
        public string MsiVariable_FipsEnabled
        {
            get
            {
                return GetBurnVariable(VDM_VDM_FIPS_ENABLED);
            }
            set
            {
                SetBurnVariable(VDM_VDM_FIPS_ENABLED, value);
            }
        }


        public string MsiVariable_IpProtocol
        {
            get
            {
                return GetBurnVariable(VDM_VDM_IP_PROTOCOL_USAGE);
            }
            set
            {
                SetBurnVariable(VDM_VDM_IP_PROTOCOL_USAGE, value);
            }
        }

        public string MsiVariable_RdpChoice
        {
            get
            {
                return GetBurnVariable(VDM_VDM_RDPCHOICE);
            }
            set
            {
                SetBurnVariable(VDM_VDM_RDPCHOICE, value);
            }
        }

        public string MsiVariable_ServerName
        {
            get
            {
                return GetBurnVariable(VDM_VDM_SERVER_NAME);
            }
            set
            {
                SetBurnVariable(VDM_VDM_SERVER_NAME, value);
            }
        }

        public string MsiVariable_ServerUsername
        {
            get
            {
                return GetBurnVariable(VDM_VDM_SERVER_USERNAME);
            }
            set
            {
                SetBurnVariable(VDM_VDM_SERVER_USERNAME, value);
            }
        }

        /// <summary>
        /// Stored in the engine's string variables like every other property here, with no separate
        /// handling.
        /// </summary>
        public string MsiVariable_ServerPassword
        {
            get
            {
                return GetBurnVariable(VDM_VDM_SERVER_PASSWORD);
            }
            set
            {
                SetBurnVariable(VDM_VDM_SERVER_PASSWORD, value);
            }
        }

        public string MsiVariable_SkipBrokerRegistration
        {
            get
            {
                return GetBurnVariable(VDM_VDM_SKIP_BROKER_REGISTRATION);
            }
            set
            {
                SetBurnVariable(VDM_VDM_SKIP_BROKER_REGISTRATION, value);
            }
        }

        /// <summary>
        /// Wraps VDM_SKIP_WINDOWS_UPDATE_CHECK, which is not in the Properties array.
        /// </summary>
        public string MsiVariable_SkipWindowsUpdateCheck
        {
            get
            {
                return GetBurnVariable(VDM_VDM_SKIP_WINDOWS_UPDATE_CHECK);
            }
            set
            {
                SetBurnVariable(VDM_VDM_SKIP_WINDOWS_UPDATE_CHECK, value);
            }
        }

        /// <summary>
        /// Backed by the variable "IGNORE_PENDING_REBOOTS", without the VDM_ prefix the field name
        /// suggests.
        /// </summary>
        public string MsiVariable_IgnorePendingReboots
        {
            get
            {
                return GetBurnVariable(VDM_IGNORE_PENDING_REBOOTS);
            }
            set
            {
                SetBurnVariable(VDM_IGNORE_PENDING_REBOOTS, value);
            }
        }

        /// <summary>
        /// Backed by the variable "IGNORE_DOTNET_CHECK", again without a VDM_ prefix.
        /// </summary>
        public string MsiVariable_IgnoreDotNetCheck
        {
            get
            {
                return GetBurnVariable(VDM_IGNORE_DOTNET_CHECK);
            }
            set
            {
                SetBurnVariable(VDM_IGNORE_DOTNET_CHECK, value);
            }
        }

        public string MsiVariable_SkipAddLDAPMachineEntry
        {
            get
            {
                return GetBurnVariable(VDM_VDM_SKIP_ADD_LDAP_MACHINE_ENTRY);
            }
            set
            {
                SetBurnVariable(VDM_VDM_SKIP_ADD_LDAP_MACHINE_ENTRY, value);
            }
        }

        public string MsiVariable_ForceDesktopAgent
        {
            get
            {
                return GetBurnVariable(VDM_VDM_FORCE_DESKTOP_AGENT);
            }
            set
            {
                SetBurnVariable(VDM_VDM_FORCE_DESKTOP_AGENT, value);
            }
        }

        public string MsiVariable_SuppressRunonceCheck
        {
            get
            {
                return GetBurnVariable(VDM_SUPPRESS_RUNONCE_CHECK);
            }
            set
            {
                SetBurnVariable(VDM_SUPPRESS_RUNONCE_CHECK, value);
            }
        }

        /// <summary>
        /// The property says URL redirection but the variable it wraps is
        /// VDM_URL_FILTERING_ENABLED.
        /// </summary>
        public string MsiVariable_UrlRedirectionEnabled
        {
            get
            {
                return GetBurnVariable(VDM_URL_FILTERING_ENABLED);
            }
            set
            {
                SetBurnVariable(VDM_URL_FILTERING_ENABLED, value);
            }
        }

        public string MsiVariable_UncRedirectionEnabled
        {
            get
            {
                return GetBurnVariable(VDM_ENABLE_UNC_REDIRECTION);
            }
            set
            {
                SetBurnVariable(VDM_ENABLE_UNC_REDIRECTION, value);
            }
        }

        /// <summary>
        /// Wraps VDM_HORIZON_CLOUD_DEPLOYMENT, which is not in the Properties array.
        /// </summary>
        public string MsiVariable_HorizonCloudDeployment
        {
            get
            {
                return GetBurnVariable(VDM_HORIZON_CLOUD_DEPLOYMENT);
            }
            set
            {
                SetBurnVariable(VDM_HORIZON_CLOUD_DEPLOYMENT, value);
            }
        }

        public string MsiVariable_VcManagedAgent
        {
            get
            {
                return GetBurnVariable(VDM_VDM_VC_MANAGED_AGENT);
            }
            set
            {
                SetBurnVariable(VDM_VDM_VC_MANAGED_AGENT, value);
            }
        }

        public string MsiVariable_VdmInstallerChecks
        {
            get
            {
                return GetBurnVariable(VDM_VDM_INSTALLER_CHECKS);
            }
            set
            {
                SetBurnVariable(VDM_VDM_INSTALLER_CHECKS, value);
            }
        }

        /// <summary>
        /// Port values pass through as strings; nothing here checks they are numeric or within 0 to
        /// 65535.
        /// </summary>
        public string MsiVariable_BlastUdpStartingPort
        {
            get
            {
                return GetBurnVariable(BLAST_UDP_STARTING_PORT);
            }
            set
            {
                SetBurnVariable(BLAST_UDP_STARTING_PORT, value);
            }
        }

        /// <summary>
        /// Like the starting port, the range is stored exactly as given, with no check that the
        /// start plus the range stays within valid port numbers.
        /// </summary>
        public string MsiVariable_BlastUdpPortRange
        {
            get
            {
                return GetBurnVariable(BLAST_UDP_PORT_RANGE);
            }
            set
            {
                SetBurnVariable(BLAST_UDP_PORT_RANGE, value);
            }
        }

        /// <summary>
        /// VDM_REINSTALL and the next property's VDM_REINSTALLMODE are both in the Properties
        /// array.
        /// </summary>
        public string MsiVariable_Reinstall
        {
            get
            {
                return GetBurnVariable(VDM_VDM_REINSTALL);
            }
            set
            {
                SetBurnVariable(VDM_VDM_REINSTALL, value);
            }
        }

        public string MsiVariable_ReinstallMode
        {
            get
            {
                return GetBurnVariable(VDM_VDM_REINSTALLMODE);
            }
            set
            {
                SetBurnVariable(VDM_VDM_REINSTALLMODE, value);
            }
        }

        public string MsiVariable_DEMNoADConfigFilePath
        {
            get
            {
                return GetBurnVariable(DEM_NOADCONFIGFILEPATH);
            }
            set
            {
                SetBurnVariable(DEM_NOADCONFIGFILEPATH, value);
            }
        }

        /// <summary>
        /// Wraps DEM_INSTALLDIR; the UEM_INSTALLDIR constant above has no property of its own.
        /// </summary>
        public string MsiVariable_DEMInstalldir
        {
            get
            {
                return GetBurnVariable(DEM_INSTALLDIR);
            }
            set
            {
                SetBurnVariable(DEM_INSTALLDIR, value);
            }
        }

        public string MsiVariable_AV_MANAGER_IP
        {
            get
            {
                return GetBurnVariable(AV_MANAGER_IP);
            }
            set
            {
                SetBurnVariable(AV_MANAGER_IP, value);
            }
        }
        
        /// <summary>
        /// Wraps AV_NON_PERSISTENT; the value is passed through as a string with no conversion.
        /// </summary>
        public string MsiVariable_AV_NON_PERSISTENT
        {
            get
            {
                return GetBurnVariable(AV_NON_PERSISTENT);
            }
            set
            {
                SetBurnVariable(AV_NON_PERSISTENT, value);
            }
        }

        public string MsiVariable_AV_MANAGER_PORT
        {
            get
            {
                return GetBurnVariable(AV_MANAGER_PORT);
            }
            set
            {
                SetBurnVariable(AV_MANAGER_PORT, value);
            }
        }

        /// <summary>
        /// Wraps AV_INSTALLDIR, which, unlike the other AV_ names, is not in the Properties array.
        /// </summary>
        public string MsiVariable_AvInstalldir
        {
            get
            {
                return GetBurnVariable(AV_INSTALLDIR);
            }
            set
            {
                SetBurnVariable(AV_INSTALLDIR, value);
            }
        }

        /// <summary>
        /// Wraps HAI_CORE_INSTALLDIR, which is not in the Properties array either.
        /// </summary>
        public string MsiVariable_HAICoreInstalldir
        {
            get
            {
                return GetBurnVariable(HAI_CORE_INSTALLDIR);
            }
            set
            {
                SetBurnVariable(HAI_CORE_INSTALLDIR, value);
            }
        }
    }
}
