/*
 * Checks Model against a quietly started bundle: variables round-trip through the engine,
 * UILanguage falls back, install paths build on ProgramFiles6432Folder, package versions parse or
 * give null, and extraction fails without a real bundle.
 */
using EvteTo.Models;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class ModelTests : BundleTest
   {
      private readonly Model model;

      public ModelTests()
      {
         Start("/quiet");
         model = AgentBA.Model;
      }

      [Fact]
      public void VariablesGoThroughTheEngine()
      {
         model.MsiVariable_RdpChoice = "Enabled";
         // Setting the property must write the engine's variable under VDM_VDM_RDPCHOICE, and
         // reading an unset variable must give null rather than throw.
         Assert.Equal("Enabled", AgentBA.engine.StringVariables[Model.VDM_VDM_RDPCHOICE]);
         Assert.Equal("Enabled", model.MsiVariable_RdpChoice);
         Assert.Null(model.GetBurnVariable("Unset"));
         Assert.Equal(typeof(Burn.Program).Assembly.GetName().Version, model.Version);
      }

      [Fact]
      public void UILanguageFallsBackToUserLanguageID()
      {
         model.UILanguage = "1031";
         Assert.Equal("1031", model.UILanguage);
         // An empty UILanguage is expected to read back as UserLanguageID, which the engine stub
         // sets from the current UI culture's LCID.
         model.UILanguage = "";
         Assert.Equal(model.GetBurnVariable("UserLanguageID"), model.UILanguage);
      }

      [Fact]
      public void DefaultInstallPathsFollowProgramFiles6432Folder()
      {
         model.SetBurnVariable("ProgramFiles6432Folder", @"C:\Program Files\");
         Assert.Equal(@"C:\Program Files\Renvivan\Horizon Agents", model.GetDefaultInstallPath());
         Assert.Equal(@"C:\Program Files\EvteTo\Horizon Agents", model.GetDefaultInstallPath_EvteTo());
      }

      [Fact]
      public void PackageVersionsParseOrGiveNull()
      {
         // The version "7" has only one part, which System.Version can't parse. GetPackageVersion
         // must therefore give null for it, just as for an unknown Id.
         model.BAData.Data.Packages.Add(new BootstrapperApplicationData.Package { Id = "Bad", Version = "7" });
         Assert.Null(model.GetPackage("Unknown"));
         Assert.Equal(new System.Version(8, 12, 0, 23148), model.GetPackageVersion("VDM"));
         Assert.Null(model.GetPackageVersion("Bad"));
         Assert.Null(model.GetPackageVersion("Unknown"));
      }

      [Fact]
      public void ExtractAllFilesGivesNullWhenTheBundleCantBeUnbound()
      {
         Assert.Null(model.ExtractAllFiles());
      }
   }
}
