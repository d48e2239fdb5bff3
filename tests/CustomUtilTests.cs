/*
 * Checks CustomUtil's broker-registration decision and its RunOnce cleanup. Each test first starts
 * the bundle quietly so that AgentBA's Model and InstallViewModel exist.
 */
using System.Diagnostics;
using System.IO;
using EvteTo.Agent.Utilities;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class CustomUtilTests : BundleTest
   {
      const string RunOnce = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

      public CustomUtilTests()
      {
         Start("/quiet");
      }

      [Fact]
      public void BrokerRegistrationIsSkippedOnRequestOrInTheCloudElseRequiredOnAPhysicalMachine()
      {
         AgentBA.Model.MsiVariable_SkipBrokerRegistration = "1";
         // The three checks build on each other, and each changes one variable from the state the
         // previous check left. A set skip flag gives false. A cleared flag in a cloud deployment
         // gives false. Both cleared on a physical machine gives true.
         Assert.False(CustomUtil.IsBrokerRegistrationRequired(AgentBA.InstallViewModel, AgentBA.Model));

         AgentBA.Model.MsiVariable_SkipBrokerRegistration = "0";
         AgentBA.Model.MsiVariable_HorizonCloudDeployment = "1";
         Assert.False(CustomUtil.IsBrokerRegistrationRequired(AgentBA.InstallViewModel, AgentBA.Model));

         AgentBA.Model.MsiVariable_HorizonCloudDeployment = "0";
         SystemUtil.SetVMTypeToPhysicalMachine();
         Assert.True(CustomUtil.IsBrokerRegistrationRequired(AgentBA.InstallViewModel, AgentBA.Model));
      }

      [Fact]
      public void ClearHAIRunOnceKeyRemovesOnlyTheValuesNamingThisProcess()
      {
         string process = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
         using (var registry = new TestRegistry()) {
            // Only the value whose command names this process's file name should be removed. The
            // other.exe entry must survive.
            registry.Write(RunOnce, "Installer", process + " /resume");
            registry.Write(RunOnce, "Other", "other.exe /run");

            CustomUtil.ClearHAIRunOnceKey();

            Assert.Null(RegistryUtil.ReadRegistryValue(RunOnce, "Installer"));
            Assert.Equal("other.exe /run", RegistryUtil.ReadRegistryValue(RunOnce, "Other"));
         }
      }
   }
}
