/*
 * Checks that FileUtil.DeleteDirectory removes a nested folder tree under the temp folder and
 * returns true, and that a second call on the now-missing folder also returns true.
 */
using System.IO;
using EvteTo.Agent.Utilities;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class FileUtilTests
   {
      [Fact]
      public void DeleteDirectoryRemovesAFolderAndAcceptsAMissingOne()
      {
         string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
         Directory.CreateDirectory(Path.Combine(folder, "sub"));
         File.WriteAllText(Path.Combine(folder, "sub", "file.txt"), "text");

         Assert.True(FileUtil.DeleteDirectory(folder));
         Assert.False(Directory.Exists(folder));
         Assert.True(FileUtil.DeleteDirectory(folder));
      }
   }
}
