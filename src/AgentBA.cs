using System;
using System.Linq;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using EvteTo.Agent.Utilities;
using EvteTo.Agent.ViewModels;
using EvteTo.Agent.Views;
using EvteTo.Models;

[assembly: BootstrapperApplication(typeof(EvteTo.Agent.AgentBA))]

namespace EvteTo.Agent
{
   /// <summary>
   /// The bootstrapper application that the bundle's engine creates and runs on its UI thread.
   /// </summary>
   public class AgentBA : BootstrapperApplication
   {
      public static Engine engine;
      public static Model Model;
      public static InstallViewModel InstallViewModel;
      public static Dispatcher Dispatcher;

      protected override void Run()
      {
         engine = Engine;
         LogUtil.SetEngine(Engine);
         Model = new Model(this);
         Dispatcher = Dispatcher.CurrentDispatcher;

         // The engine hands NAME=value arguments to the BA; only the listed properties become
         // bundle variables.
         foreach (string arg in Command.GetCommandLineArgs())
         {
            int eq = arg.IndexOf('=');
            if (eq > 0 && Model.Properties.Contains(arg.Substring(0, eq)))
            {
               Model.SetBurnVariable(arg.Substring(0, eq), arg.Substring(eq + 1));
            }
         }
         // Built after the command line, as its choices start from those variables.
         InstallViewModel = new InstallViewModel(Model);

         if (Command.Action == LaunchAction.Help)
         {
            ShowUsage();
         }
         else
         {
            // The engine calls back on its own thread, so each step runs on the dispatcher.
            DetectComplete += (sender, e) => OnDispatcher(() => Model.PlanAction(Command.Action));
            PlanComplete += (sender, e) => OnDispatcher(() =>
            {
               if (e.Status >= 0)
               {
                  Model.ApplyAction();
               }
               else
               {
                  Finish(e.Status);
               }
            });
            ApplyComplete += (sender, e) => OnDispatcher(() => Finish(e.Status));
            Engine.Detect();
         }

         Dispatcher.Run();
         Engine.Quit(Model.FinalResult);
      }

      /// <summary>
      /// Kept apart from Run so that a run without a window loads no WPF type.
      /// </summary>
      private static void ShowUsage()
      {
         new UsageWindow().Show();
      }

      private static void OnDispatcher(Action action)
      {
         Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
      }

      private static void Finish(int status)
      {
         Model.FinalResult = status;
         Dispatcher.InvokeShutdown();
      }
   }
}
