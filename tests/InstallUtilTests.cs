using EvteTo.Agent.Utilities;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class InstallUtilTests
   {
      [Fact]
      public void Win32FromHResultTakesTheCodeOfAWin32HResultOnly()
      {
         Assert.Equal(5, InstallUtil.Win32FromHResult(0x80070005));
         Assert.Equal(1603, InstallUtil.Win32FromHResult(0x80004005));
      }
   }
}
