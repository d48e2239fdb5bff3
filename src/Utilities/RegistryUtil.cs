/*
 * Wraps Microsoft.Win32 registry access for existence checks, reads, writes and deletions. Each
 * operation has an unsuffixed form that uses the OS-native view and "64" and "32" forms that force
 * a view, and all three lead to one private overload taking hive, view and key path, with HKLM as
 * the default hive. Failures are logged through LogUtil and come back as null or false rather than
 * as exceptions, and deleting a key or value whose key is absent counts as success.
 */
using System;
using Microsoft.Win32;

namespace EvteTo.Agent.Utilities
{
   class RegistryUtil
   {
      /// <summary>
      /// Named values for the writable flag, so that call sites read as access modes.
      /// </summary>
      public static readonly bool WRITE_ACCESS = true;
      public static readonly bool READ_ACCESS = false;

      /// <summary>
      /// The view follows the OS and not the process, so a 32-bit process on 64-bit Windows still
      /// reaches the 64-bit keys through the unsuffixed methods.
      /// </summary>
      private static RegistryView GetNativeRegistryView()
      {
         if (Environment.Is64BitOperatingSystem) {
            return RegistryView.Registry64;
         }

         return RegistryView.Registry32;
      }

      public static bool RegistryKeyExists(string key, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return RegistryKeyExists(hive, GetNativeRegistryView(), key);
      }

      public static bool RegistryKeyExists64(string key, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return RegistryKeyExists(hive, RegistryView.Registry64, key);
      }

      public static bool RegistryKeyExists32(string key, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return RegistryKeyExists(hive, RegistryView.Registry32, key);
      }

      private static bool RegistryKeyExists(RegistryHive hive, RegistryView view, string key)
      {
         // The key is opened only to test it and is disposed right away. A key that exists but
         // cannot be opened (the error is logged) also reports false.
         using (var registryKey = GetRegistryKey(hive, view, key)) {
            return registryKey != null;
         }
      }

      public static RegistryKey GetRegistryKey(string key, bool writable = false, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return GetRegistryKey(hive, GetNativeRegistryView(), key, writable);
      }

      public static RegistryKey GetRegistryKey64(string key, bool writable = false, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return GetRegistryKey(hive, RegistryView.Registry64, key, writable);
      }

      public static RegistryKey GetRegistryKey32(string key, bool writable = false, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return GetRegistryKey(hive, RegistryView.Registry32, key, writable);
      }

      /// <summary>
      /// Returns null both for a missing subkey and for a thrown error, so callers cannot tell the
      /// two apart. A returned key belongs to the caller, who must close it.
      /// </summary>
      private static RegistryKey GetRegistryKey(RegistryHive hive, RegistryView view, string key, bool writable = false)
      {
         try {
            return RegistryKey.OpenBaseKey(hive, view).OpenSubKey(key, writable);
         } catch(Exception e) {
            LogUtil.Log($"WARNING: failed to read registry key {key}: {e}");
         }
         return null;
      }

      public static string ReadRegistryValue(string key, string name, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return ReadRegistryValue(hive, GetNativeRegistryView(), key, name);
      }

      public static string ReadRegistryValue64(string key, string name, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return ReadRegistryValue(hive, RegistryView.Registry64, key, name);
      }

      public static string ReadRegistryValue32(string key, string name, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return ReadRegistryValue(hive, RegistryView.Registry32, key, name);
      }

      private static string ReadRegistryValue(RegistryHive hive, RegistryView view, string key, string name)
      {
         var registryKey = GetRegistryKey(hive, view, key);
         if (registryKey == null) {
            return null;
         }

         try {
            // GetValue gives null for a missing value. Other values go through ToString, so a
            // DWORD 528 comes back as "528".
            var value = registryKey.GetValue(name);
            if (value == null) {
               return null;
            }
            return value.ToString();
         }
         catch (Exception e) {
            LogUtil.Log($"WARNING: failed to read registry value [{hive}\\{key}] \"{name}\": {e}");
         }
         finally {
            // The finally block closes the key on every path after it was opened, including the
            // early return for a missing value.
            registryKey.Close();
         }
         return null;
      }

      public static bool WriteRegistryValue(string key, string name, object value, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return WriteRegistryValue(hive, GetNativeRegistryView(), key, name, value);
      }

      public static bool WriteRegistryValue64(string key, string name, object value, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return WriteRegistryValue(hive, RegistryView.Registry64, key, name, value);
      }

      public static bool WriteRegistryValue32(string key, string name, object value, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return WriteRegistryValue(hive, RegistryView.Registry32, key, name, value);
      }

      private static bool WriteRegistryValue(RegistryHive hive, RegistryView view, string key, string name, object value)
      {
         try {
            // CreateSubKey opens the key writable and creates it and any missing parents. SetValue
            // picks the registry type from the value's runtime type, for example int becomes a
            // DWORD and string a plain string.
            var newkey = RegistryKey.OpenBaseKey(hive, view).CreateSubKey(key);
            if (newkey != null) {
               newkey.SetValue(name, value);
               newkey.Close();
               return true;
            }
         } catch (Exception e) {
            LogUtil.Log($"WARNING: failed to write registry value [{hive}\\{key}] \"{name}\"=\"{value}\": {e}");
            return false;
         }
         // Reached only when CreateSubKey returned null without throwing.
         LogUtil.Log($"WARNING: failed to create key [{hive}\\{key}].");
         return false;
      }

      public static bool DeleteRegistryValue(string key, string name, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return DeleteRegistryValue(hive, GetNativeRegistryView(), key, name);
      }

      public static bool DeleteRegistryValue64(string key, string name, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return DeleteRegistryValue(hive, RegistryView.Registry64, key, name);
      }

      public static bool DeleteRegistryValue32(string key, string name, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return DeleteRegistryValue(hive, RegistryView.Registry32, key, name);
      }

      private static bool DeleteRegistryValue(RegistryHive hive, RegistryView view, string key, string name)
      {
         var registryKey = GetRegistryKey(hive, view, key, WRITE_ACCESS);
         if (registryKey == null) {
            // With no key there is nothing to delete, so this counts as success.
            return true;
         }

         try {
            // This overload of DeleteValue throws when the value is absent, so a missing value
            // under an existing key is logged and gives false.
            registryKey.DeleteValue(name);
         } catch (Exception e) {
            LogUtil.Log($"WARNING: failed to delete registry value [{hive}\\{key}] \"{name}\": {e} ");
            return false;
         } finally {
            registryKey.Close();
         }
         return true;
      }

      public static bool DeleteRegistryKey(string key, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return DeleteRegistryKey(hive, GetNativeRegistryView(), key);
      }

      public static bool DeleteRegistryKey64(string key, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return DeleteRegistryKey(hive, RegistryView.Registry64, key);
      }

      public static bool DeleteRegistryKey32(string key, RegistryHive hive = RegistryHive.LocalMachine)
      {
         return DeleteRegistryKey(hive, RegistryView.Registry32, key);
      }

      private static bool DeleteRegistryKey(RegistryHive hive, RegistryView view, string key)
      {
         if (!RegistryKeyExists(hive, view, key)) {
            // A key that is already absent counts as deleted.
            return true;
         }

         try {
            // The path is split at the last backslash, e.g. "Software\\A\\B" gives parent
            // "Software\\A" and child "B"; a key with no backslash has the hive as its parent. The
            // child and all its subkeys are then deleted through the parent.
            var last = key.LastIndexOf("\\");
            var parentkeystring = key.Substring(0, Math.Max(last, 0));
            var finalkeystring = key.Substring(last + 1, key.Length - (last + 1));
            using (var parentkey = RegistryKey.OpenBaseKey(hive, view).OpenSubKey(parentkeystring, WRITE_ACCESS)) {
               // DeleteSubKeyTree removes the child key together with every subkey beneath it.
               parentkey.DeleteSubKeyTree(finalkeystring);
            }
         } catch (Exception e) {
            LogUtil.Log($"WARNING: failed to delete registry key [{hive}\\{key}]: {e}");
            return false;
         }
         return true;
      }

      /// <summary>
      /// Check for registry entry existence under "HKEY_LOCAL_MACHINE" uninstall/costom key and value, base on register key name and value name.
      /// Eg. key name eg. ("Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon")
      ///     value name eg. "Shell"
      /// </summary>
      /// <param name="key"> The Register Key Name </param>
      /// <param name="name"> The Registered Value Name </param>
      /// <returns>true or false</returns>
      public static bool IsRegistryValueNotNull(string key, string name)
      {
         // Verify string is not null or empty.
         if (!String.IsNullOrEmpty(ReadRegistryValue(key, name))) {
            // Reads through the native view in HKLM; an empty string value is treated the same as
            // a missing one and gives false.
            LogUtil.Log("Registry value exists: " + @"HKLM\" + key + @"\" + name);
            return true;
         }
         return false;
      }

      /// <summary>
      /// Detect target key is present or not
      /// </summary>
      /// <param name="key"> The Register Key Name </param>
      /// <returns> true if detect key is valid. Otherwise, return false </returns>
      public static bool IsRegistryKeyPresent(String key)
      {
         // Verify key exist
         if (RegistryKeyExists(key)) {
            // Checks HKLM through the native view, the same view as the unsuffixed methods.
            LogUtil.Log("Found registry key: " + @"HKLM\" + key);
            return true;
         }
         return false;
      }
   }
}
