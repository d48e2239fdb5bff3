using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using EvteTo.Agent.ViewModels;
using EvteTo.Models;
using Model = EvteTo.Models.Model;

namespace EvteTo.Agent.Utilities
{
   class CustomUtil
   {
      // Clear any RunOnce keys that may contain references to MSIEXEC or to this installer.
      // A left over RunOnce key will trigger the installer to automatically launch again after the reboot.
      // NOTE: The installer modifies RunOnce values, so if multiple installers are being run, one may clear keys another needs
      public static void ClearHAIRunOnceKey()
      {
         try {
            string myProcessName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            foreach (string key in SystemUtil.RunOnceKeys) {
               if (RegistryUtil.RegistryKeyExists32(key, RegistryHive.LocalMachine)) {
                  using (RegistryKey regKey = RegistryUtil.GetRegistryKey32(key, RegistryUtil.WRITE_ACCESS, RegistryHive.LocalMachine)) {
                     if (regKey != null) {
                        // GetValueNames returns an array, so deleting values while looping over it is
                        // allowed.
                        foreach (string valueName in regKey.GetValueNames()) {
                           // Any exception, including a value that is not a string, goes to the outer
                           // catch. The remaining values and keys are then skipped and only a warning
                           // is logged.
                           string value = (string)regKey.GetValue(valueName);
                           if (value.Contains(myProcessName)) {
                              LogUtil.Log("Clearing HAI RunOnce key: [" + key + "] \"" + value + "\"");
                              regKey.DeleteValue(valueName);
                           }
                        }
                     }
                  }
               }
            }
         } catch (Exception e) {
            LogUtil.Log("WARNING: failure attempting to clear installer " +
                        $"references from RunOnce keys: {e}");
         }
      }

      // Should we attempt broker registration now?
      //
      // For physical machines, assume always register with
      // the broker if possible.
      //
      // For RDS hosts, do not register with the broker if installing
      // a new product, such as NVIDIA GRID vGPU, on a VM, install
      // product, and then register the whole VM later as a desktop,
      // instead of the normal process of registering the desktop
      // with the broker first, and then allowing the product install
      // to register the desktop with the broker again, which is ok.
      //
      // Early versions of this NVIDIA product would do broker
      // registration on its own, resulting in the end-user
      // accidentally having two entitlements and receiving
      // two sessions.
      //
      // Additionally, some versions of the product which are
      // capable of doing broker registration on their own,
      // erreonously assume that HZN command line options are
      // present.  We have not fixed this issue in the
      // field beyond 8 hours working with NVIDIA, so we will
      // make NVIDIA's issue of broker registration
      // complete optional, only.  This Horizon Agent
      // install however, would simply register a bit early in
      // the case of it detecting NVIDIA installed except for
      // when on a VM using RDS and not NGVC.
      //
      public static bool IsBrokerRegistrationRequired(InstallViewModel ViewModel, Model Model)
      {
         // Allow disabling broker registration from MSI.
         if (String.Compare(Model.MsiVariable_SkipBrokerRegistration, "1") == 0) {
            // Only the exact text "1" opts out; null or any other value falls through to the
            // checks below.
            return false;
         }

         // If APN/CPA is enabled, we don't need broker registration in this way.
         if (ViewModel.IsHorizonCloudDeployment)  {
            return false;
         }

         // Azure takes the "cloud" platform path for everything,
         // so no broker registration is nessesary and will
         // actually conflict with Azure's broker registtation
         // mechanism, so just say no
         if (SystemUtil.IsAzure()) {
           return false;
         }
         
         // If this is a physical machine, we assume we want to contact
         // the broker to register right away.
         if (SystemUtil.IsPhysicalMachine()) {
            // The opt-outs above are checked first, so the MSI switch, a cloud deployment or Azure
            // overrides a physical machine.
            return true;
         }

         // If this is anything other than physical machines and Azure,
         // We must be in a VM
         if (SystemUtil.IsEvteTo() &&             // Assume Horizon is the only possible cloud platform here that is EvteTo.
             ViewModel.RDSHHost &&                // RDS Host is selected
             !ViewModel.UHAFeatures[InstallViewModel.UHAFeatureEnum.NGVC].Selected) // NGVC is not selected.
         {
            // For a VM, all three conditions must hold. Every other VM combination ends in the
            // final return false.
            return true;
         }

         // Not a cloud, not really - so do not register.
         return false;
      }

   }
}
