/*
 * Deletes a directory tree and logs the outcome. A null, empty or absent path counts as already
 * deleted, so false comes back only when the delete throws.
 */
using System;
using System.IO;

namespace EvteTo.Agent.Utilities
{
   class FileUtil
   {
      //-------------------------------------------------------------------------
      public static bool DeleteDirectory(string directory)
      {
         if (String.IsNullOrEmpty(directory) || !Directory.Exists(directory)) {
            return true;
         }
         try {
            // The recursive flag removes all files and subdirectories along with the directory.
            Directory.Delete(directory, true);
            LogUtil.Log("Deleted " + directory);
            return true;
         } catch (Exception e) {
            LogUtil.Log($"WARNING: failed to delete {directory}: {e}");
         }

         return false;
      }

   }
}
