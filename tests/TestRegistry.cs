using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace EvteTo.Agent.Tests
{
   /// <summary>
   /// Writes HKLM values and, on Dispose, removes the highest key each write created. Each write is
   /// closed, so Mono's registry saves it at once, as Windows does.
   /// </summary>
   public sealed class TestRegistry : IDisposable
   {
      private readonly List<string> created = new List<string>();

      public void Write(string key, string name, object value)
      {
         string path = null;
         foreach (string part in key.Split('\\')) {
            path = path == null ? part : path + "\\" + part;
            if (Registry.LocalMachine.OpenSubKey(path) == null) {
               created.Add(path);
               break;
            }
         }
         using (RegistryKey written = Registry.LocalMachine.CreateSubKey(key)) {
            written.SetValue(name, value);
         }
      }

      public void Dispose()
      {
         foreach (string path in created) {
            Registry.LocalMachine.DeleteSubKeyTree(path, false);
         }
      }
   }
}
