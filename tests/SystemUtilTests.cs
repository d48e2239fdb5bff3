using EvteTo.Agent.Utilities;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class SystemUtilTests : BundleTest
   {
      private readonly TestRegistry registry = new TestRegistry();

      public SystemUtilTests()
      {
         Start("/quiet");
      }

      public override void Dispose()
      {
         registry.Dispose();
         base.Dispose();
      }

      [Fact]
      public void APendingWindowsUpdateServiceRequiresAReboot()
      {
         registry.Write(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Services\Pending\{0A1B2C3D}", "Name", "1");
         Assert.True(SystemUtil.IsSystemRebootRequired());
      }
   }
}
