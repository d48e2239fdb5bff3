using EvteTo.Agent.Utilities;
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
            RegistryUtil.DeleteRegistryKey(@"SOFTWARE\EvteTo.Agent.Tests");
         }
      }
   }
}
