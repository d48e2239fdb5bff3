/*
 * Checks which registry markers make SystemUtil.IsSystemRebootRequired true. The bundle is started
 * first so the Model exists for the RunOnce suppression flag, and each marker is written inside a
 * TestRegistry scope.
 */
using EvteTo.Agent.Utilities;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class SystemUtilTests : BundleTest
   {
      public SystemUtilTests()
      {
         Start("/quiet");
      }

      [Fact]
      public void UpdateExeVolatileRequiresARebootUnlessZero()
      {
         // With no markers the answer is false. UpdateExeVolatile counts only when it is not "0".
         Assert.False(SystemUtil.IsSystemRebootRequired());
         using (var registry = new TestRegistry()) {
            registry.Write(@"SOFTWARE\Microsoft\Updates", "UpdateExeVolatile", "0");
            Assert.False(SystemUtil.IsSystemRebootRequired());
            registry.Write(@"SOFTWARE\Microsoft\Updates", "UpdateExeVolatile", "1");
            Assert.True(SystemUtil.IsSystemRebootRequired());
         }
      }

      [Fact]
      public void ARunOnceValueRequiresARebootUnlessTheCheckIsSuppressed()
      {
         using (var registry = new TestRegistry()) {
            registry.Write(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", "Setup", "setup.exe");
            Assert.True(SystemUtil.IsSystemRebootRequired());
            // With SuppressRunonceCheck set to "1", the same RunOnce entry must no longer require
            // a reboot.
            AgentBA.Model.MsiVariable_SuppressRunonceCheck = "1";
            Assert.False(SystemUtil.IsSystemRebootRequired());
         }
      }

      [Fact]
      public void APendingComputerNameChangeRequiresAReboot()
      {
         using (var registry = new TestRegistry()) {
            // Differing active and pending computer names mean a rename is waiting for a restart.
            registry.Write(@"SYSTEM\CurrentControlSet\Control\ComputerName\ActiveComputerName", "ComputerName", "OLD");
            registry.Write(@"SYSTEM\CurrentControlSet\Control\ComputerName\ComputerName", "ComputerName", "NEW");
            Assert.True(SystemUtil.IsSystemRebootRequired());
         }
      }

      [Fact]
      public void APendingWindowsUpdateServiceRequiresAReboot()
      {
         using (var registry = new TestRegistry()) {
            // A subkey under Services\Pending is enough, with any value inside it.
            registry.Write(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Services\Pending\{0A1B2C3D}", "Name", "1");
            Assert.True(SystemUtil.IsSystemRebootRequired());
         }
      }
   }
}
