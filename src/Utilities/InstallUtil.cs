/*
 * Looks up installed Windows Installer products by upgrade code, installs MSI packages and the
 * bundled VC runtimes, reads feature states and the .NET release value, and summarises a failed
 * package's log. Log file names come from the engine's WixBundleLog variable with its ".log"
 * ending replaced by a suffix, so InstallMsi, InstallVCRedists and WriteFailureDetailsToSummaryLog
 * write beside the bundle log and need AgentBA.engine to be set first. IsProductInstalled,
 * GetInstalledProduct and GetInstalledMsiPath turn Windows Installer errors into false or null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using EvteTo.Agent.ViewModels;
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace EvteTo.Agent.Utilities
{
    class InstallUtil
    {
      /// <summary>
      /// Any related product for the upgrade code counts as installed. The enumeration runs inside
      /// Any(), within the try, so an error raised while enumerating reads as not installed.
      /// </summary>
      public static bool IsProductInstalled(string upgradeCode)
      {
         var products = ProductInstallation.GetRelatedProducts(upgradeCode);
         try {
            return products.Any();
         } catch {
            return false;
         }
      }

      /// <summary>
      /// Checks the codes in order and stops at the first installed one; an empty array gives
      /// false.
      /// </summary>
      static bool IsProductInstalled(string[] upgradeCodes)
      {
         foreach(string upgradeCode in upgradeCodes) {
            if (IsProductInstalled(upgradeCode)) {
              return true;
            }
         }
         return false;
      }

      public static bool IsLegacyClientInstalled()
      {
          // Each entry is an upgrade code, and one installed product under any of them is enough
          // for true.
          string[] upgradeCodes = { 
                                      "{EEE31E96-60D9-11E2-B8EA-7AC56088709B}", // 3.0.1
                                      "{ABE805B8-FE70-4141-8EA4-241C5C4FA30D}", // 3.0
                                      "{AFFF25D1-A59B-4028-B226-A7B1DD0BFFFA}", // 8.0
                                      "{88D54DBB-2833-4D84-B535-44F2F61BDE20}", // 7.1
                                      "{CB7D0A32-5812-4E2F-B5D8-FD8F9127A457}", // 7.0.2
                                      "{FB96EFF0-D7A1-477E-8EEC-474193C376AF}", // 7.0
                                      "{B0377CD4-2766-49BF-ADDE-A007433C179D}"  // 6.2
                                    };

          return IsProductInstalled(upgradeCodes);

      }

      public static bool IsConnectionServerInstalled()
      {

          string[] upgradeCodes = { 
                                      "{D120E1D8-80FB-43EB-A809-0BE358B19524}", // 7.2 (ADAM connection server)
                                      "{4D75AD06-3D49-4CC9-A43F-D7FFA45CEC1A}", // 7.1 (ADAM connection server)
                                      "{53275D80-1238-4C4B-BAA6-33EE1AF405AB}", // 7.0.2 (XDB connection server)
                                      "{C8083B1D-F561-454E-BFB9-0624A8A66429}", // 7.0 (XDB connection server)
                                      "{FBEB58B1-2605-D0CA-AFD8-F5DF3B736BED}", // 6.2 (LDAP connection server)
                                      "{DE96E2FD-C636-48D9-9D54-DB4FC079097B}"  // 6.1 (LDAP connection server)
                                    };

          return IsProductInstalled(upgradeCodes);
      }

      /// <summary>
      /// Unlike IsProductInstalled, errors here reach the caller. The result is a list, so Count
      /// and First do not query again.
      /// </summary>
      static List<ProductInstallation> GetRelatedProducts(string upgradeCode)
      {
         return ProductInstallation.GetRelatedProducts(upgradeCode).ToList();
      }

      public static string GetInstalledMsiPath(string upgradeCode)
      {
         // This guarded check answers "not installed" before the unguarded GetRelatedProducts call
         // below can throw.
         if (!IsProductInstalled(upgradeCode)) {
            return null;
         }
         var products = GetRelatedProducts(upgradeCode);
         if (!products.Any()) {
            return null;
         }
         // When several products share the upgrade code, only the first is used, after a warning.
         if (products.Count > 1) {
            LogUtil.Log("WARNING: more than one msi installed with UpgradeCode " + upgradeCode);
         }
         try {
            // InstallSource is the folder the product was installed from, and the first *.msi in
            // it is returned. A folder with no .msi makes [0] throw, which lands in the catch and
            // gives null.
            var installDir = new DirectoryInfo(products.First().InstallSource);
            return installDir.GetFiles("*.msi")[0]?.FullName;
         } catch(Exception e) {
            LogUtil.Log("WARNING: failure attempting to get installed msi path " +
                        $"for {products.First().ProductName}: {e}");
         }
         return null;
      }

      public static ProductInstallation GetInstalledProduct(string upgradeCode)
      {
         try {
            var products = GetRelatedProducts(upgradeCode);
            // Returns the first related product, or null when there is none or when the lookup
            // throws.
            return products.Any() ? products.First() : null;
         } catch (Exception e) {
            LogUtil.Log($"WARNING: failed to find installed product with UpgradeCode {upgradeCode}: {e}");
         }
         return null;
      }

      public static bool InstallMsi(string msiPath, string productId, string cmdline, string logFileSuffix)
      {
         try {
            string bundleLogFilename = AgentBA.engine.StringVariables["WixBundleLog"];
            // For example, "Setup.log" with suffix "Core" gives "Setup_Core.log"; this relies on
            // the bundle log name ending in ".log".
            string logFilename = bundleLogFilename.Substring(0, (bundleLogFilename.Length - ".log".Length)) + "_" + logFileSuffix + ".log";

            // EnableLog and SetInternalUI are process-wide Installer settings. They are set before
            // InstallProduct so this install logs verbosely and shows no UI, and they stay in
            // force for later installs in the process.
            Installer.EnableLog(InstallLogModes.Verbose, logFilename);
            Installer.SetInternalUI(InstallUIOptions.Silent);

            LogUtil.Log("Launching: " + msiPath + " " + cmdline);
            LogUtil.Log("Writing to log file: " + logFilename);
            // Any exception here, including one from a failed install, is logged and gives false;
            // a normal return means true.
            Installer.InstallProduct(msiPath, cmdline);
         } catch (Exception e) {
            LogUtil.Log($"ERROR: failure attempting to install {productId}: {e}");
            return false;
         }
         return true;
      }

      public static void InstallVCRedists()
      {
         var model = AgentBA.Model;
         // ExtractAllFiles returns the folder that holds AttachedContainer; that folder is deleted
         // once both runtimes have run.
         string containerPath = model.ExtractAllFiles();
         string bundleLogFilename = AgentBA.engine.StringVariables["WixBundleLog"];
         // The same ".log" replacement gives names ending in "_VC14Redist32.log" and
         // "_VC14Redist64.log" beside the bundle log.
         string redist32LogFilename = bundleLogFilename.Substring(0, (bundleLogFilename.Length - ".log".Length)) + "_VC14Redist32.log";
         string redist64LogFilename = bundleLogFilename.Substring(0, (bundleLogFilename.Length - ".log".Length)) + "_VC14Redist64.log";
         string VC32bitRuntimeFilename = AgentBA.engine.StringVariables["VC32bitRuntimeFilename"];
         string VC64bitRuntimeFilename = AgentBA.engine.StringVariables["VC64bitRuntimeFilename"];
         try {
            Process install = new Process();
            install.StartInfo.FileName = containerPath + "\\AttachedContainer\\" + VC32bitRuntimeFilename;
            // Each redist runs hidden with its own log, and WaitForExit keeps the runs strictly
            // one after another.
            install.StartInfo.Arguments = "/install /quiet /norestart /log \"" + redist32LogFilename + "\"";
            install.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            LogUtil.Log("Launching: " + install.StartInfo.FileName + " " + install.StartInfo.Arguments);
            install.Start();
            install.WaitForExit();
            install.Close();
            
            // The 32-bit runtime always runs, the 64-bit one only on a 64-bit OS. Exit codes are
            // not read; only exceptions are logged, and one thrown by the 32-bit run also skips
            // the 64-bit run.
            if (Environment.Is64BitOperatingSystem)
            {
              Process install64 = new Process();
              install64.StartInfo.FileName = containerPath + "\\AttachedContainer\\" + VC64bitRuntimeFilename;
              install64.StartInfo.Arguments = "/install /quiet /norestart /log \"" + redist64LogFilename + "\"";
              install64.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
              LogUtil.Log("Launching: " + install64.StartInfo.FileName + " " + install64.StartInfo.Arguments);
              install64.Start();
              install64.WaitForExit();
              install64.Close();
            }
         } catch (Exception e) {
            LogUtil.Log($"WARNING: failed to install vc runtimes: {e}");
         }
         // Tries the delete at most three times: fail, wait one second, fail, wait, and the third
         // try ends the loop whatever its result.
         for (int i = 1; i <= 3; i++) {
            if (FileUtil.DeleteDirectory(containerPath) || i == 3) {
               break;
            }

            try {
               Thread.Sleep(1000);
            } catch (Exception e) {
               LogUtil.Log($"WARNING: error trying to wait before retrying: {e}");
            }
         }
      }

      /// <summary>
      /// The four states shared by name map directly; any other InstallState becomes Unknown.
      /// </summary>
      static FeatureState ConvertInstallStateToFeatureState(InstallState state)
      {
         switch (state) {
            case InstallState.Absent:         return FeatureState.Absent;
            case InstallState.Advertised:     return FeatureState.Advertised;
            case InstallState.Local:          return FeatureState.Local;
            case InstallState.Source:         return FeatureState.Source;
            default:                          return FeatureState.Unknown;
         }
      }

      /// <summary>
      /// The feature name must match exactly. If the product is not installed or has no such
      /// feature, Unknown is returned.
      /// </summary>
      public static FeatureState GetInstalledFeatureState(string packageId, string featureId)
      {
         var model = AgentBA.Model;
         // The package id is resolved through the model to an upgrade code, and the installed
         // product is found by that code.
         var package = model.GetPackage(packageId);
         var upgradeCode = package.UpgradeCode;
         var product = InstallUtil.GetInstalledProduct(upgradeCode);
         if (product == null) {
            return FeatureState.Unknown;
         }
         foreach (FeatureInstallation feature in product.Features) {
            // The match is case-sensitive and the first matching feature wins.
            if (feature.FeatureName == featureId) {
               return ConvertInstallStateToFeatureState(feature.State);
            }
         }
         return FeatureState.Unknown;
      }

      // Check if any .Net Framework version is installed
      public static bool IsDotnetFrameworkVersionInstalled(int version)
      {
         bool isInstalled = false;
         LogUtil.Log($"Required minimum .Net framework version is, release: {version}");

         // Check .Net framework version installed >= 4.5
         // ref:https://docs.microsoft.com/en-us/dotnet/framework/migration-guide/how-to-determine-which-versions-are-installed
         string netfxversion = RegistryUtil.ReadRegistryValue(@"Software\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full", "release", RegistryHive.LocalMachine);
         // A missing or empty release value means no 4.x framework was found, so the result stays
         // false.
         if ((netfxversion != null) && (!string.IsNullOrEmpty(netfxversion))) {
            // ReadRegistryValue returns a DWORD as decimal text, which is why it parses back to an
            // int here.
            int netfxReleaseValue = Convert.ToInt32(netfxversion);
            LogUtil.Log($"HKLM\\{@"Software\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full"} 'release'={netfxversion} 'int'={netfxReleaseValue}");

            // For example, release 400 against a required 450 gives false, while 450 or more gives
            // true.
            if (netfxReleaseValue >= version) {
               isInstalled = true;
            } else {
               LogUtil.Log(".NET Framework Version lower than required detected.");
            }
         } else {
            LogUtil.Log(".NET Framework Version 4.5 or later is not detected.");
         }
         return isInstalled;
      }

      /// <summary>
      /// Returns the Win32 error code held in a facility-Win32 HRESULT, or 1603 for any other
      /// HRESULT.
      /// </summary>
      public static int Win32FromHResult(long hr)
      {
         const long FACILITY_WIN32 = 0x8007;
         long HRESULT_WIN32_PREFIX = unchecked((long)0x80000000);
         // The prefix becomes 0x80070000: the 0x80000000 bit OR 0x8007 shifted left 16 bits.
         HRESULT_WIN32_PREFIX |= (FACILITY_WIN32 << 16);

         // For example, hr 0x80070005 masks to 0x80070000, which matches, so 5 is returned. hr
         // 0x80004005 does not match and falls through to 1603.
         if ((hr & 0xFFFF0000) == HRESULT_WIN32_PREFIX)
            return (int)(hr & 0xFFFF);

         return 1603;
      }

      public static void WriteFailureDetailsToSummaryLog()
      {
         int failureIndex = 0;

         string bundleLogFilename = AgentBA.engine.StringVariables["WixBundleLog"];
         // The summary log sits beside the bundle log with the suffix "_ErrorSummary.log".
         string summaryLogFilename = bundleLogFilename.Substring(0, (bundleLogFilename.Length - ".log".Length)) + "_ErrorSummary.log";

         string failedMsiPackageId = AgentBA.engine.StringVariables["FailedPackageId"];

         // The engine keeps each package's log path in a variable named "WixBundleLog_" plus the
         // package id, so the failed package's id picks its log.
         string packageLogFilename = AgentBA.engine.StringVariables["WixBundleLog_" + failedMsiPackageId];

         try {
            string[] lines = System.IO.File.ReadAllLines(packageLogFilename);

            for (int i = 0; i < lines.Length; i++) {
               // The first line that contains "Return value 3", or that contains both
               // "InstallFinalize" and "3.", marks the failure; later matches are ignored.
               if (lines[i].Contains("Return value 3") || (lines[i].Contains("InstallFinalize") && lines[i].Contains("3."))) {
                  failureIndex = i;
                  break;
               }
            }

            // Slot 0 holds the log path. Slot 1 stays null, so it is written as an empty line.
            // Slots 2 to 16 take up to 15 lines just before the matched line; with no match, none.
            string[] outputBuffer = new string[17];

            outputBuffer[0] = "Log for reference - " + packageLogFilename;

            int firstIndex = Math.Max(failureIndex - 15, 0);
            Array.Copy(lines, firstIndex, outputBuffer, 2, failureIndex - firstIndex);

            System.IO.File.WriteAllLines(summaryLogFilename, outputBuffer);

            LogUtil.Log("Error summary log file - " + summaryLogFilename);
         } catch(Exception e) {
            // Only the exception message is logged, and no summary file is written if reading the
            // package log fails.
            LogUtil.Log("Exception in writing to - " + packageLogFilename + ", Details - " + e.Message);
         }
      }
   }
}
