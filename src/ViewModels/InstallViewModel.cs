/*
 * Holds the install screen's state. On construction it records whether the machine is a
 * terminal-server host and marks each UHA feature selected when the bundle's VDM_ADDLOCAL variable
 * lists it or ALL. Properties are set through ObservableObject's SetProperty so bound views are
 * told of changes. The cancel command is created lazily on first read and ends AgentBA's
 * dispatcher loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using EvteTo.Agent.Utilities;
using EvteTo.Models;

namespace EvteTo.Agent.ViewModels
{
   /// <summary>
   /// The install choices, built from the Model's bundle variables.
   /// </summary>
   public class InstallViewModel : ObservableObject
   {
      public enum UHAFeatureEnum { NGVC }

      private readonly Model model;
      private bool rdshHost;
      private ICommand cancelCommand;

      public InstallViewModel(Model model)
      {
         this.model = model;
         this.rdshHost = SystemUtil.IsTerminalServerHost();

         // VDM_ADDLOCAL is comma-separated, as MSI's ADDLOCAL, and ALL selects every feature.
         string[] addLocal = (model.GetBurnVariable(Model.VDM_VDM_ADDLOCAL) ?? "").Split(',');
         UHAFeatures = new Dictionary<UHAFeatureEnum, UHAFeature>();
         foreach (UHAFeatureEnum feature in Enum.GetValues(typeof(UHAFeatureEnum))) {
            // Matching is exact and case-sensitive on whole tokens. For example, "Core,NGVC"
            // splits into Core and NGVC, so NGVC is selected, but " NGVC" with a leading space
            // would not match. An unset variable becomes one empty token, so nothing is selected.
            UHAFeatures[feature] = new UHAFeature {
               Selected = addLocal.Contains(feature.ToString()) || addLocal.Contains("ALL")
            };
         }
      }

      public bool IsHorizonCloudDeployment
      {
         // Only the exact string "1" counts. Null compares below "1", so an unset variable gives
         // false.
         get { return String.Compare(model.MsiVariable_HorizonCloudDeployment, "1") == 0; }
      }

      public bool RDSHHost
      {
         get { return rdshHost; }
         set { SetProperty(ref rdshHost, value, () => RDSHHost); }
      }

      public Dictionary<UHAFeatureEnum, UHAFeature> UHAFeatures { get; private set; }

      public ICommand CancelCommand
      {
         get { return GetPropertyWithInit(ref cancelCommand, () => new CancelInstallCommand()); }
      }

      public class UHAFeature : ObservableObject
      {
         private bool selected;

         public bool Selected
         {
            get { return selected; }
            set { SetProperty(ref selected, value, () => Selected); }
         }
      }

      /// <summary>
      /// Ends the dispatcher's loop, so the BA goes on to quit the engine.
      /// </summary>
      private class CancelInstallCommand : ICommand
      {
         /// <summary>
         /// The command is always executable and never raises this event, so handlers are dropped.
         /// </summary>
         public event EventHandler CanExecuteChanged { add { } remove { } }

         public bool CanExecute(object parameter)
         {
            return true;
         }

         public void Execute(object parameter)
         {
            AgentBA.Dispatcher.InvokeShutdown();
         }
      }
   }
}
