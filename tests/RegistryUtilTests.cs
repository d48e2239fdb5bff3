/*
 * Checks RegistryUtil's write, read, key deletion and value deletion. The first test works on the
 * real registry, while the second works inside a TestRegistry scope.
 */
using EvteTo.Agent.Utilities;
using Microsoft.Win32;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class RegistryUtilTests
   {
      const string Key = @"SOFTWARE\EvteTo.Agent.Tests\Registry";

      [Fact]
      public void WritesReadsAndDeletesAKey()
      {
         try {
            Assert.True(RegistryUtil.WriteRegistryValue(Key, "Name", "value"));
            Assert.Equal("value", RegistryUtil.ReadRegistryValue(Key, "Name"));
            Assert.True(RegistryUtil.DeleteRegistryKey(Key));
            Assert.False(RegistryUtil.RegistryKeyExists(Key));
            Assert.Null(RegistryUtil.ReadRegistryValue(Key, "Name"));
         } finally {
            // With false, DeleteSubKeyTree does not throw when the key is already gone, as it is
            // after a passing run.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\EvteTo.Agent.Tests", false);
         }
      }

      [Fact]
      public void DeleteRegistryValueRemovesAnExistingValue()
      {
         using (var registry = new TestRegistry()) {
            registry.Write(Key, "Name", "value");
            Assert.True(RegistryUtil.DeleteRegistryValue(Key, "Name"));
            Assert.Null(RegistryUtil.ReadRegistryValue(Key, "Name"));
         }
      }
   }
}
