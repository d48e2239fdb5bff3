/*
 * Checks that a pending Windows Update restart is reported only when the Orchestrator key's
 * ShutdownFlyoutOptions value is 2. An absent value or 1 must give false.
 */
using EvteTo.Agent.Utilities;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class WindowsUpdateUtilTests
   {
      [Fact]
      public void ARestartIsPendingOnlyWithFlag2()
      {
         Assert.False(WindowsUpdateUtil.IsWindowsUpdateAndRestartPending());
         using (var registry = new TestRegistry()) {
            registry.Write(@"SOFTWARE\Microsoft\WindowsUpdate\Orchestrator", "ShutdownFlyoutOptions", 1);
            Assert.False(WindowsUpdateUtil.IsWindowsUpdateAndRestartPending());
            registry.Write(@"SOFTWARE\Microsoft\WindowsUpdate\Orchestrator", "ShutdownFlyoutOptions", 2);
            Assert.True(WindowsUpdateUtil.IsWindowsUpdateAndRestartPending());
         }
      }
   }
}
