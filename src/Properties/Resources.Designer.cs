using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace EvteTo.Agent.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("EvteTo.Agent.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Applying { get { return ResourceManager.GetString("Applying", resourceCulture); } }
        public static string AppVolumesIPTag_Body { get { return ResourceManager.GetString("AppVolumesIPTag_Body", resourceCulture); } }
        public static string AppVolumesIPTag_Header { get { return ResourceManager.GetString("AppVolumesIPTag_Header", resourceCulture); } }
        public static string AppVolumesNonPersistentText { get { return ResourceManager.GetString("AppVolumesNonPersistentText", resourceCulture); } }
        public static string Authentication_Credentials { get { return ResourceManager.GetString("Authentication_Credentials", resourceCulture); } }
        public static string Authentication_CurrentUser { get { return ResourceManager.GetString("Authentication_CurrentUser", resourceCulture); } }
        public static string Authentication_Header { get { return ResourceManager.GetString("Authentication_Header", resourceCulture); } }
        public static string AutoRestart_Selection { get { return ResourceManager.GetString("AutoRestart_Selection", resourceCulture); } }
        public static string BrokerInstalled { get { return ResourceManager.GetString("BrokerInstalled", resourceCulture); } }
        public static string BrokerPassword_Default { get { return ResourceManager.GetString("BrokerPassword_Default", resourceCulture); } }
        public static string BrokerRegistration_Header { get { return ResourceManager.GetString("BrokerRegistration_Header", resourceCulture); } }
        public static string BrokerServername_Default { get { return ResourceManager.GetString("BrokerServername_Default", resourceCulture); } }
        public static string BrokerUsername_Default { get { return ResourceManager.GetString("BrokerUsername_Default", resourceCulture); } }
        public static string BrowseFolderDescription { get { return ResourceManager.GetString("BrowseFolderDescription", resourceCulture); } }
        public static string BuildLabel { get { return ResourceManager.GetString("BuildLabel", resourceCulture); } }
        public static string Caching { get { return ResourceManager.GetString("Caching", resourceCulture); } }
        public static string Cancel { get { return ResourceManager.GetString("Cancel", resourceCulture); } }
        public static string CancelInstallation { get { return ResourceManager.GetString("CancelInstallation", resourceCulture); } }
        public static string Cancelling { get { return ResourceManager.GetString("Cancelling", resourceCulture); } }
        public static string CheckRebootMessage { get { return ResourceManager.GetString("CheckRebootMessage", resourceCulture); } }
        public static string ClientProcessRunning { get { return ResourceManager.GetString("ClientProcessRunning", resourceCulture); } }
        public static string ClientRunningMessage { get { return ResourceManager.GetString("ClientRunningMessage", resourceCulture); } }
        public static string Cloning_Header { get { return ResourceManager.GetString("Cloning_Header", resourceCulture); } }
        public static string Cloning_InstantClone { get { return ResourceManager.GetString("Cloning_InstantClone", resourceCulture); } }
        public static string CommandLinePattern { get { return ResourceManager.GetString("CommandLinePattern", resourceCulture); } }
        public static string Commands { get { return ResourceManager.GetString("Commands", resourceCulture); } }
        public static string ConfigurationDone { get { return ResourceManager.GetString("ConfigurationDone", resourceCulture); } }
        public static string Configure { get { return ResourceManager.GetString("Configure", resourceCulture); } }
        public static string DeploymentHorizon7Desktop { get { return ResourceManager.GetString("DeploymentHorizon7Desktop", resourceCulture); } }
        public static string DeploymentHorizon7RDSH { get { return ResourceManager.GetString("DeploymentHorizon7RDSH", resourceCulture); } }
        public static string DeploymentHorizonCloudDesktop { get { return ResourceManager.GetString("DeploymentHorizonCloudDesktop", resourceCulture); } }
        public static string DeploymentHorizonCloudRDSH { get { return ResourceManager.GetString("DeploymentHorizonCloudRDSH", resourceCulture); } }
        public static string DowngradeMessage { get { return ResourceManager.GetString("DowngradeMessage", resourceCulture); } }
        public static string DowngradeMessage_AV { get { return ResourceManager.GetString("DowngradeMessage_AV", resourceCulture); } }
        public static string DowngradeMessage_DEM { get { return ResourceManager.GetString("DowngradeMessage_DEM", resourceCulture); } }
        public static string DowngradeMessage_HAI_Core { get { return ResourceManager.GetString("DowngradeMessage_HAI_Core", resourceCulture); } }
        public static string DowngradeMessage_View { get { return ResourceManager.GetString("DowngradeMessage_View", resourceCulture); } }
        public static string Dual4Protocol { get { return ResourceManager.GetString("Dual4Protocol", resourceCulture); } }
        public static string Dual6Protocol { get { return ResourceManager.GetString("Dual6Protocol", resourceCulture); } }
        public static string Error_32bitOSRequired { get { return ResourceManager.GetString("Error_32bitOSRequired", resourceCulture); } }
        public static string Error_64bitOSRequired { get { return ResourceManager.GetString("Error_64bitOSRequired", resourceCulture); } }
        public static string Error_ExceptionDeterminingVMType { get { return ResourceManager.GetString("Error_ExceptionDeterminingVMType", resourceCulture); } }
        public static string Error_LDAPUpdateException { get { return ResourceManager.GetString("Error_LDAPUpdateException", resourceCulture); } }
        public static string Error_PasswordEmpty { get { return ResourceManager.GetString("Error_PasswordEmpty", resourceCulture); } }
        public static string Error_ServerConnectionException { get { return ResourceManager.GetString("Error_ServerConnectionException", resourceCulture); } }
        public static string Error_ServerNameEmpty { get { return ResourceManager.GetString("Error_ServerNameEmpty", resourceCulture); } }
        public static string Error_ServerNameInvalid { get { return ResourceManager.GetString("Error_ServerNameInvalid", resourceCulture); } }
        public static string Error_ServerNoBroker { get { return ResourceManager.GetString("Error_ServerNoBroker", resourceCulture); } }
        public static string Error_ServerNoIP { get { return ResourceManager.GetString("Error_ServerNoIP", resourceCulture); } }
        public static string Error_ServerNotReachable { get { return ResourceManager.GetString("Error_ServerNotReachable", resourceCulture); } }
        public static string Error_UnsupportedOS { get { return ResourceManager.GetString("Error_UnsupportedOS", resourceCulture); } }
        public static string Error_UserNameEmpty { get { return ResourceManager.GetString("Error_UserNameEmpty", resourceCulture); } }
        public static string Error_Windows7Unsupported { get { return ResourceManager.GetString("Error_Windows7Unsupported", resourceCulture); } }
        public static string Exit { get { return ResourceManager.GetString("Exit", resourceCulture); } }
        public static string Feature_3DRDSH { get { return ResourceManager.GetString("Feature_3DRDSH", resourceCulture); } }
        public static string Feature_AV { get { return ResourceManager.GetString("Feature_AV", resourceCulture); } }
        public static string Feature_ClientDriveRedirection { get { return ResourceManager.GetString("Feature_ClientDriveRedirection", resourceCulture); } }
        public static string Feature_DEM { get { return ResourceManager.GetString("Feature_DEM", resourceCulture); } }
        public static string Feature_GEOREDIR { get { return ResourceManager.GetString("Feature_GEOREDIR", resourceCulture); } }
        public static string Feature_Header { get { return ResourceManager.GetString("Feature_Header", resourceCulture); } }
        public static string Feature_HelpDesk { get { return ResourceManager.GetString("Feature_HelpDesk", resourceCulture); } }
        public static string Feature_HznVaudio { get { return ResourceManager.GetString("Feature_HznVaudio", resourceCulture); } }
        public static string Feature_PerfTracker { get { return ResourceManager.GetString("Feature_PerfTracker", resourceCulture); } }
        public static string Feature_PrintRedir { get { return ResourceManager.GetString("Feature_PrintRedir", resourceCulture); } }
        public static string Feature_RTAV { get { return ResourceManager.GetString("Feature_RTAV", resourceCulture); } }
        public static string Feature_ScannerRedirection { get { return ResourceManager.GetString("Feature_ScannerRedirection", resourceCulture); } }
        public static string Feature_SdoSensor { get { return ResourceManager.GetString("Feature_SdoSensor", resourceCulture); } }
        public static string Feature_SerialPortRedirection { get { return ResourceManager.GetString("Feature_SerialPortRedirection", resourceCulture); } }
        public static string Feature_Smartcard { get { return ResourceManager.GetString("Feature_Smartcard", resourceCulture); } }
        public static string Feature_USB { get { return ResourceManager.GetString("Feature_USB", resourceCulture); } }
        public static string FeatureDesc_3DRDSH { get { return ResourceManager.GetString("FeatureDesc_3DRDSH", resourceCulture); } }
        public static string FeatureDesc_AV { get { return ResourceManager.GetString("FeatureDesc_AV", resourceCulture); } }
        public static string FeatureDesc_ClientDriveRedirection { get { return ResourceManager.GetString("FeatureDesc_ClientDriveRedirection", resourceCulture); } }
        public static string FeatureDesc_DEM { get { return ResourceManager.GetString("FeatureDesc_DEM", resourceCulture); } }
        public static string FeatureDesc_GEOREDIR { get { return ResourceManager.GetString("FeatureDesc_GEOREDIR", resourceCulture); } }
        public static string FeatureDesc_HelpDesk { get { return ResourceManager.GetString("FeatureDesc_HelpDesk", resourceCulture); } }
        public static string FeatureDesc_HznVaudio { get { return ResourceManager.GetString("FeatureDesc_HznVaudio", resourceCulture); } }
        public static string FeatureDesc_NGVC { get { return ResourceManager.GetString("FeatureDesc_NGVC", resourceCulture); } }
        public static string FeatureDesc_PerfTracker { get { return ResourceManager.GetString("FeatureDesc_PerfTracker", resourceCulture); } }
        public static string FeatureDesc_PrintRedir { get { return ResourceManager.GetString("FeatureDesc_PrintRedir", resourceCulture); } }
        public static string FeatureDesc_RTAV { get { return ResourceManager.GetString("FeatureDesc_RTAV", resourceCulture); } }
        public static string FeatureDesc_ScannerRedirection { get { return ResourceManager.GetString("FeatureDesc_ScannerRedirection", resourceCulture); } }
        public static string FeatureDesc_SdoSensor { get { return ResourceManager.GetString("FeatureDesc_SdoSensor", resourceCulture); } }
        public static string FeatureDesc_SerialPortRedirection { get { return ResourceManager.GetString("FeatureDesc_SerialPortRedirection", resourceCulture); } }
        public static string FeatureDesc_SmartCard { get { return ResourceManager.GetString("FeatureDesc_SmartCard", resourceCulture); } }
        public static string FeatureDesc_USB { get { return ResourceManager.GetString("FeatureDesc_USB", resourceCulture); } }
        public static string Finish { get { return ResourceManager.GetString("Finish", resourceCulture); } }
        public static string FIPS_Body { get { return ResourceManager.GetString("FIPS_Body", resourceCulture); } }
        public static string FIPS_Header { get { return ResourceManager.GetString("FIPS_Header", resourceCulture); } }
        public static string FIPSDisable { get { return ResourceManager.GetString("FIPSDisable", resourceCulture); } }
        public static string FIPSEnable { get { return ResourceManager.GetString("FIPSEnable", resourceCulture); } }
        public static string Help { get { return ResourceManager.GetString("Help", resourceCulture); } }
        public static string Ignore { get { return ResourceManager.GetString("Ignore", resourceCulture); } }
        public static string Install { get { return ResourceManager.GetString("Install", resourceCulture); } }
        public static string InstallationList { get { return ResourceManager.GetString("InstallationList", resourceCulture); } }
        public static string InstallFailed { get { return ResourceManager.GetString("InstallFailed", resourceCulture); } }
        public static string Installing { get { return ResourceManager.GetString("Installing", resourceCulture); } }
        public static string InstallPathViewAgent_Body { get { return ResourceManager.GetString("InstallPathViewAgent_Body", resourceCulture); } }
        public static string InstallPathViewAgent_Header { get { return ResourceManager.GetString("InstallPathViewAgent_Header", resourceCulture); } }
        public static string InternetProtocol_Body { get { return ResourceManager.GetString("InternetProtocol_Body", resourceCulture); } }
        public static string InternetProtocol_Header { get { return ResourceManager.GetString("InternetProtocol_Header", resourceCulture); } }
        public static string InvalidChange { get { return ResourceManager.GetString("InvalidChange", resourceCulture); } }
        public static string IPv4Protocol { get { return ResourceManager.GetString("IPv4Protocol", resourceCulture); } }
        public static string IPv6Protocol { get { return ResourceManager.GetString("IPv6Protocol", resourceCulture); } }
        public static string License { get { return ResourceManager.GetString("License", resourceCulture); } }
        public static string License1 { get { return ResourceManager.GetString("License1", resourceCulture); } }
        public static string MultipleInstancesRunning { get { return ResourceManager.GetString("MultipleInstancesRunning", resourceCulture); } }
        public static string NewerVersion_InstalledMsg { get { return ResourceManager.GetString("NewerVersion_InstalledMsg", resourceCulture); } }
        public static string NonPersistentDesktopsTextDescription { get { return ResourceManager.GetString("NonPersistentDesktopsTextDescription", resourceCulture); } }
        public static string NonPersistentDesktopsTextToolTip { get { return ResourceManager.GetString("NonPersistentDesktopsTextToolTip", resourceCulture); } }
        public static string NoRestart { get { return ResourceManager.GetString("NoRestart", resourceCulture); } }
        public static string OK { get { return ResourceManager.GetString("OK", resourceCulture); } }
        public static string OpenLogFileFolder { get { return ResourceManager.GetString("OpenLogFileFolder", resourceCulture); } }
        public static string Period { get { return ResourceManager.GetString("Period", resourceCulture); } }
        public static string ProceedWithInstall { get { return ResourceManager.GetString("ProceedWithInstall", resourceCulture); } }
        public static string RemoteDesktop_Header { get { return ResourceManager.GetString("RemoteDesktop_Header", resourceCulture); } }
        public static string Remove { get { return ResourceManager.GetString("Remove", resourceCulture); } }
        public static string RemoveText { get { return ResourceManager.GetString("RemoveText", resourceCulture); } }
        public static string Repair { get { return ResourceManager.GetString("Repair", resourceCulture); } }
        public static string Repairing { get { return ResourceManager.GetString("Repairing", resourceCulture); } }
        public static string RepairOrRemoveText { get { return ResourceManager.GetString("RepairOrRemoveText", resourceCulture); } }
        public static string RepairText { get { return ResourceManager.GetString("RepairText", resourceCulture); } }
        public static string RequiredDotNetVersionNotInstalledMessage { get { return ResourceManager.GetString("RequiredDotNetVersionNotInstalledMessage", resourceCulture); } }
        public static string RestartPrompt { get { return ResourceManager.GetString("RestartPrompt", resourceCulture); } }
        public static string Retry { get { return ResourceManager.GetString("Retry", resourceCulture); } }
        public static string Success { get { return ResourceManager.GetString("Success", resourceCulture); } }
        public static string Title { get { return ResourceManager.GetString("Title", resourceCulture); } }
        public static string ToggleNo { get { return ResourceManager.GetString("ToggleNo", resourceCulture); } }
        public static string ToggleYes { get { return ResourceManager.GetString("ToggleYes", resourceCulture); } }
        public static string TopLabel { get { return ResourceManager.GetString("TopLabel", resourceCulture); } }
        public static string Uninstall { get { return ResourceManager.GetString("Uninstall", resourceCulture); } }
        public static string Uninstalling { get { return ResourceManager.GetString("Uninstalling", resourceCulture); } }
        public static string UninstallPrompt { get { return ResourceManager.GetString("UninstallPrompt", resourceCulture); } }
        public static string UnknownError { get { return ResourceManager.GetString("UnknownError", resourceCulture); } }
        public static string UpdateAndRestartPendingMessage { get { return ResourceManager.GetString("UpdateAndRestartPendingMessage", resourceCulture); } }
        public static string Upgrade { get { return ResourceManager.GetString("Upgrade", resourceCulture); } }
        public static string Upgrading { get { return ResourceManager.GetString("Upgrading", resourceCulture); } }
        public static string Usage { get { return ResourceManager.GetString("Usage", resourceCulture); } }
        public static string Usage_ADDLOCAL { get { return ResourceManager.GetString("Usage_ADDLOCAL", resourceCulture); } }
        public static string Usage_AV_MANAGER_IP { get { return ResourceManager.GetString("Usage_AV_MANAGER_IP", resourceCulture); } }
        public static string Usage_AVProperties { get { return ResourceManager.GetString("Usage_AVProperties", resourceCulture); } }
        public static string Usage_BLAST_UDP_PORT_RANGE { get { return ResourceManager.GetString("Usage_BLAST_UDP_PORT_RANGE", resourceCulture); } }
        public static string Usage_BLAST_UDP_STARTING_PORT { get { return ResourceManager.GetString("Usage_BLAST_UDP_STARTING_PORT", resourceCulture); } }
        public static string Usage_DEM_NOADCONFIGFILEPATH { get { return ResourceManager.GetString("Usage_DEM_NOADCONFIGFILEPATH", resourceCulture); } }
        public static string Usage_DEMProperties { get { return ResourceManager.GetString("Usage_DEMProperties", resourceCulture); } }
        public static string Usage_Extract { get { return ResourceManager.GetString("Usage_Extract", resourceCulture); } }
        public static string Usage_GeneralProperties { get { return ResourceManager.GetString("Usage_GeneralProperties", resourceCulture); } }
        public static string Usage_HAI_INSTALLPATH { get { return ResourceManager.GetString("Usage_HAI_INSTALLPATH", resourceCulture); } }
        public static string Usage_Help { get { return ResourceManager.GetString("Usage_Help", resourceCulture); } }
        public static string Usage_Install { get { return ResourceManager.GetString("Usage_Install", resourceCulture); } }
        public static string Usage_LANGUAGE { get { return ResourceManager.GetString("Usage_LANGUAGE", resourceCulture); } }
        public static string Usage_Log { get { return ResourceManager.GetString("Usage_Log", resourceCulture); } }
        public static string Usage_NoRestart { get { return ResourceManager.GetString("Usage_NoRestart", resourceCulture); } }
        public static string Usage_Properties { get { return ResourceManager.GetString("Usage_Properties", resourceCulture); } }
        public static string Usage_REMOVE { get { return ResourceManager.GetString("Usage_REMOVE", resourceCulture); } }
        public static string Usage_Repair { get { return ResourceManager.GetString("Usage_Repair", resourceCulture); } }
        public static string Usage_Silent { get { return ResourceManager.GetString("Usage_Silent", resourceCulture); } }
        public static string Usage_Uninstall { get { return ResourceManager.GetString("Usage_Uninstall", resourceCulture); } }
        public static string Usage_VDM_ENABLE_UNC_REDIRECTION { get { return ResourceManager.GetString("Usage_VDM_ENABLE_UNC_REDIRECTION", resourceCulture); } }
        public static string Usage_VDM_FIPS_ENABLED { get { return ResourceManager.GetString("Usage_VDM_FIPS_ENABLED", resourceCulture); } }
        public static string Usage_VDM_IP_PROTOCOL_USAGE { get { return ResourceManager.GetString("Usage_VDM_IP_PROTOCOL_USAGE", resourceCulture); } }
        public static string Usage_VDM_RDPCHOICE { get { return ResourceManager.GetString("Usage_VDM_RDPCHOICE", resourceCulture); } }
        public static string Usage_VDM_REINSTALL { get { return ResourceManager.GetString("Usage_VDM_REINSTALL", resourceCulture); } }
        public static string Usage_VDM_REINSTALLMODE { get { return ResourceManager.GetString("Usage_VDM_REINSTALLMODE", resourceCulture); } }
        public static string Usage_VDM_SERVER { get { return ResourceManager.GetString("Usage_VDM_SERVER", resourceCulture); } }
        public static string Usage_VDM_SERVER_NAME { get { return ResourceManager.GetString("Usage_VDM_SERVER_NAME", resourceCulture); } }
        public static string Usage_VDM_SERVER_PASSWORD { get { return ResourceManager.GetString("Usage_VDM_SERVER_PASSWORD", resourceCulture); } }
        public static string Usage_VDM_SERVER_USERNAME { get { return ResourceManager.GetString("Usage_VDM_SERVER_USERNAME", resourceCulture); } }
        public static string Usage_VDM_SKIP_BROKER_REGISTRATION { get { return ResourceManager.GetString("Usage_VDM_SKIP_BROKER_REGISTRATION", resourceCulture); } }
        public static string Usage_VDM_URL_FILTERING_ENABLED { get { return ResourceManager.GetString("Usage_VDM_URL_FILTERING_ENABLED", resourceCulture); } }
        public static string Usage_ViewProperties { get { return ResourceManager.GetString("Usage_ViewProperties", resourceCulture); } }
        public static string VCRedist_v14_x64 { get { return ResourceManager.GetString("VCRedist_v14_x64", resourceCulture); } }
        public static string VCRedist_v14_x86 { get { return ResourceManager.GetString("VCRedist_v14_x86", resourceCulture); } }
        public static string EvteToAVAgentComponents { get { return ResourceManager.GetString("EvteToAVAgentComponents", resourceCulture); } }
        public static string EvteToDEMAgentComponents { get { return ResourceManager.GetString("EvteToDEMAgentComponents", resourceCulture); } }
        public static string EvteToHorizonAgentComponents { get { return ResourceManager.GetString("EvteToHorizonAgentComponents", resourceCulture); } }
        public static string WindowsUpdateUnderProgress { get { return ResourceManager.GetString("WindowsUpdateUnderProgress", resourceCulture); } }
        public static string WSWCInstalled { get { return ResourceManager.GetString("WSWCInstalled", resourceCulture); } }
        public static string YesRestart { get { return ResourceManager.GetString("YesRestart", resourceCulture); } }
    }
}
