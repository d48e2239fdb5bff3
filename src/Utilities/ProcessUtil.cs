using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Management;

namespace EvteTo.Agent.Utilities
{
   /// <summary>
   /// The field order and count match the native basic-information block filled in by
   /// NtQueryInformationProcess. Changing them changes Marshal.SizeOf and the offsets the call
   /// writes to.
   /// </summary>
   public struct ProcessUtil
   {
      internal IntPtr Reserved1;
      internal IntPtr PebBaseAddress;
      internal IntPtr Reserved2_0;
      internal IntPtr Reserved2_1;
      internal IntPtr UniqueProcessId;
      internal IntPtr InheritedFromUniqueProcessId;

      [DllImport("ntdll.dll")]
      private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass,
          ref ProcessUtil processInformation, int processInformationLength, out int returnLength);

      /// <summary>
      /// Gets the parent process of the current process.
      /// </summary>
      /// <returns>An instance of the Process class.</returns>
      public static Process GetParentProcess()
      {
         return GetParentProcess(Process.GetCurrentProcess().Handle);
      }

      /// <summary>
      /// Gets the parent process of specified process.
      /// </summary>
      /// <param name="id">The process id.</param>
      /// <returns>An instance of the Process class.</returns>
      public static Process GetParentProcess(int id)
      {
         using (Process process = Process.GetProcessById(id)) {
            return GetParentProcess(process.Handle);
         }
      }

      /// <summary>
      /// Gets the parent process of a specified process.
      /// </summary>
      /// <param name="handle">The process handle.</param>
      /// <returns>An instance of the Process class or null if an error occurred.</returns>
      public static Process GetParentProcess(IntPtr handle)
      {
         ProcessUtil pbi = new ProcessUtil();
         int status;
         int returnLength;

         status = NtQueryInformationProcess(handle, 0, ref pbi, Marshal.SizeOf(pbi), out returnLength); //0 = ProcessBasicInformation
         // Any non-zero NTSTATUS means the structure was not filled, so no parent id is read.
         if (status != 0)
            return null;

         try
         {
            // If the parent has already exited, GetProcessById throws ArgumentException, and null
            // is returned.
            return Process.GetProcessById(pbi.InheritedFromUniqueProcessId.ToInt32());
         }
         catch (ArgumentException)
         {
            return null;
         }
      }

      public static string GetProcessFilePath(Process process)
      {
         try {
            // MainModule can throw, for example when the caller lacks rights to read the other
            // process's modules, so WMI is used as a fallback.
            return process.MainModule.FileName;
         } catch {
            // Try again with ManagementObjectSearcher.

            // In Windbg, using this code in x86 mode can end up in exception handling loop
            // on x64 machine when querying from a x64 process without a WMI class on
            // Win32_Process (such as csrss.exe, because there is a lack of process rights).
            // The exceptions are ManagementEx with ProviderLoadFailure and NotFound.
            // This is because the x86 process is trying to use wbemproxy.dll (x64 on x64
            // machine) incorrectly (which is a top level window).
            const int maxiter = 3;
            // There are up to three full scans. The 1 second pause follows only a failed query. A
            // scan that completes without finding the id starts the next attempt at once.
            for (int i = 0; i < maxiter; i++) {
               try {
                  using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                              "SELECT ExecutablePath, ProcessID FROM Win32_Process")) {
                     foreach (ManagementObject obj in searcher.Get()) {
                        object id = obj["ProcessID"];
                        object path = obj["ExecutablePath"];

                        // Ids are compared as text because the WMI property comes back as an
                        // object. Entries with no ExecutablePath are skipped.
                        if (path != null && id.ToString() == process.Id.ToString()) {
                           return path.ToString();
                        }
                     }
                  }
               } catch(Exception e) {
                  LogUtil.Log($"WARNING: failed to get process filepath on attempt {i}: {e}");
                  System.Threading.Thread.Sleep(1000);
               }
            }
         }

         LogUtil.Log("ERROR: unable to get process filepath");
         return null;
      }
   }
}
