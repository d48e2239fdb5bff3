/*
 * Checks that, after a quiet start, a LogUtil.Log line reaches the bundle log with its LogUtil
 * prefix.
 */
using EvteTo.Agent.Utilities;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class LogUtilTests : BundleTest
   {
      [Fact]
      public void LogReachesTheBundleLogOnceTheBAHasStarted()
      {
         Start("/quiet");
         LogUtil.Log("a line");
         Assert.Contains("LogUtil: a line", LogText);
      }
   }
}
