/*
 * Checks how UpdatetoolUtil finds the update tool's path, preferring the newer key over the legacy
 * one. It also checks that refresh copies the newer path into an existing legacy value, and that
 * the installed tool's file version is compared with HorizonUpdatetoolVersion.
 */
using System;
using System.IO;
using EvteTo.Agent.Utilities;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class UpdatetoolUtilTests : BundleTest
   {
      const string Key = @"Software\Renvivan\Horizon\Agent\Update";
      const string LegacyKey = @"Software\EvteTo, Inc.\EvteTo VDM\Agent\Update";

      [Fact]
      public void UpdateToolPathPrefersTheNewerKey()
      {
         // With neither key set the path is an empty string, not null. Once both keys hold a
         // value, the newer key wins.
         Assert.Equal("", UpdatetoolUtil.GetUpdateToolpath());
         using (var registry = new TestRegistry()) {
            registry.Write(LegacyKey, "UpdateToolPath", @"C:\legacy\updatetool.exe");
            Assert.Equal(@"C:\legacy\updatetool.exe", UpdatetoolUtil.GetUpdateToolpath());
            registry.Write(Key, "UpdateToolPath", @"C:\new\updatetool.exe");
            Assert.Equal(@"C:\new\updatetool.exe", UpdatetoolUtil.GetUpdateToolpath());
         }
      }

      [Fact]
      public void RefreshRewritesOnlyAnExistingLegacyPath()
      {
         using (var registry = new TestRegistry()) {
            // Refresh must not create the legacy value when none exists. It only overwrites one
            // that is already there.
            registry.Write(Key, "UpdateToolPath", @"C:\new\updatetool.exe");
            UpdatetoolUtil.RefreshToNewerUpdateToolpath();
            Assert.Null(RegistryUtil.ReadRegistryValue(LegacyKey, "UpdateToolPath"));

            registry.Write(LegacyKey, "UpdateToolPath", @"C:\legacy\updatetool.exe");
            UpdatetoolUtil.RefreshToNewerUpdateToolpath();
            Assert.Equal(@"C:\new\updatetool.exe", RegistryUtil.ReadRegistryValue(LegacyKey, "UpdateToolPath"));
         }
      }

      [Fact]
      public void ANewerPackagedUpdatetoolIsNeededOnlyWhenNewer()
      {
         Start("/quiet");
         using (var registry = new TestRegistry()) {
            // An assembly whose file version (3.14.x) can be read here stands in for the installed tool.
            registry.Write(Key, "UpdateToolPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Microsoft.Deployment.WindowsInstaller.dll"));
            Assert.False(UpdatetoolUtil.IsNewerUpdatetoolNeeded());
            AgentBA.Model.SetBurnVariable("HorizonUpdatetoolVersion", "3.0.0.0");
            Assert.False(UpdatetoolUtil.IsNewerUpdatetoolNeeded());
            AgentBA.Model.SetBurnVariable("HorizonUpdatetoolVersion", "4.0.0.0");
            Assert.True(UpdatetoolUtil.IsNewerUpdatetoolNeeded());
         }
      }
   }
}
