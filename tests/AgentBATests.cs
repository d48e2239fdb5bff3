/*
 * Runs the bundle through the engine stub with given command lines and checks what the BA records.
 * NAME=value pairs should become Model properties, the launch action should follow the switch, and
 * the plan and LogUtil lines should reach the bundle log.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class AgentBATests : BundleTest
   {
      [Fact]
      public void InstallSetsTheListedPropertiesAndPlansInstall()
      {
         int exitCode = Start("/quiet", "VDM_SERVER_NAME=broker.example.test", "VDM_SERVER_USERNAME=agent admin",
                              "IGNORE_DOTNET_CHECK=1");

         Assert.Equal(0, exitCode);
         Assert.Equal("broker.example.test", AgentBA.Model.MsiVariable_ServerName);
         Assert.Equal("agent admin", AgentBA.Model.MsiVariable_ServerUsername);
         // IGNORE_DOTNET_CHECK=1 is passed yet the property is expected to stay null, so this name
         // is not one of the properties the BA takes from the command line.
         Assert.Null(AgentBA.Model.MsiVariable_IgnoreDotNetCheck);
         Assert.Equal(LaunchAction.Install, AgentBA.Model.RequestedAction);
         Assert.Contains("Plan begin, action: Install", LogText);
         Assert.Contains("LogUtil: ", LogText);
      }

      [Fact]
      public void UninstallPlansUninstall()
      {
         Assert.Equal(0, Start("/uninstall", "/quiet"));
         Assert.Equal(LaunchAction.Uninstall, AgentBA.Model.RequestedAction);
      }
   }
}
