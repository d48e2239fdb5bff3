/*
 * Checks InstallUtil's helpers: HRESULT-to-Win32 conversion, the .NET Framework release check
 * against a test registry, feature state for an absent product, and the failure summary drawn from
 * a package log.
 */
using System.IO;
using System.Linq;
using EvteTo.Agent.Utilities;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class InstallUtilTests : BundleTest
   {
      [Fact]
      public void Win32FromHResultTakesTheCodeOfAWin32HResultOnly()
      {
         // 0x80070005 has facility 7 (Win32), so its low word 5 is returned. 0x80004005 has
         // another facility, so the generic 1603 is expected.
         Assert.Equal(5, InstallUtil.Win32FromHResult(0x80070005));
         Assert.Equal(1603, InstallUtil.Win32FromHResult(0x80004005));
      }

      [Fact]
      public void DotnetFrameworkReleaseMustReachTheVersion()
      {
         // With no release value the check fails. A release of 528040 meets 461808 but falls short
         // of 533320, so the rule is that the installed release must be at least the requested
         // number.
         Assert.False(InstallUtil.IsDotnetFrameworkVersionInstalled(528040));
         using (var registry = new TestRegistry()) {
            registry.Write(@"Software\Microsoft\NET Framework Setup\NDP\v4\Full", "release", 528040);
            Assert.True(InstallUtil.IsDotnetFrameworkVersionInstalled(461808));
            Assert.False(InstallUtil.IsDotnetFrameworkVersionInstalled(533320));
         }
      }

      [Fact]
      public void AFeatureOfAProductNotInstalledIsUnknown()
      {
         Start("/quiet");
         Assert.Equal(FeatureState.Unknown, InstallUtil.GetInstalledFeatureState("VDM", "Core"));
      }

      [Fact]
      public void FailureSummaryHoldsThe15LinesBeforeTheFailure()
      {
         Start("/quiet");
         string packageLog = Path.ChangeExtension(LogFile, ".VDM.log");
         string summary = Path.ChangeExtension(LogFile, null) + "_ErrorSummary.log";
         string[] lines = Enumerable.Range(0, 20).Select(i => "line " + i).ToArray();
         // The failure marker sits at index 18, so the summary should hold the 15 lines before it
         // (indexes 3 to 17), after a reference header and a blank line.
         lines[18] = "Action ended: Return value 3.";
         File.WriteAllLines(packageLog, lines);
         // The summary finds the package log by reading FailedPackageId and then the WixBundleLog_
         // variable for that package Id.
         AgentBA.Model.SetBurnVariable("FailedPackageId", "VDM");
         AgentBA.Model.SetBurnVariable("WixBundleLog_VDM", packageLog);
         try {
            InstallUtil.WriteFailureDetailsToSummaryLog();

            string[] expected = new[] { "Log for reference - " + packageLog, "" }.Concat(lines.Skip(3).Take(15)).ToArray();
            Assert.Equal(expected, File.ReadAllLines(summary));
         } finally {
            File.Delete(packageLog);
            File.Delete(summary);
         }
      }
   }
}
