// Stand-in for the WiX Burn engine (burn.exe with mbahost), which no registry serves and which
// can't run here: it reads the command line as Burn 3 does, loads the BA through BootstrapperCore
// and drives it with BurnEngine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
   public static class Program
   {
      public static int Main(string[] args)
      {
         object command = new Command();
         SetField(command, "action", LaunchAction.Install);
         SetField(command, "display", Display.Full);
         SetField(command, "restart", Restart.Prompt);
         string log = null;
         var baArgs = new List<string>();

         for (int i = 0; i < args.Length; i++)
         {
            switch (args[i].ToLowerInvariant())
            {
               case "/install": SetField(command, "action", LaunchAction.Install); break;
               case "/uninstall": SetField(command, "action", LaunchAction.Uninstall); break;
               case "/repair": SetField(command, "action", LaunchAction.Repair); break;
               case "/modify": SetField(command, "action", LaunchAction.Modify); break;
               case "/layout": SetField(command, "action", LaunchAction.Layout); break;
               case "/?":
               case "/h":
               case "/help": SetField(command, "action", LaunchAction.Help); break;
               case "/quiet":
               case "/q":
               case "/silent": SetField(command, "display", Display.None); break;
               case "/passive": SetField(command, "display", Display.Passive); break;
               case "/norestart": SetField(command, "restart", Restart.Never); break;
               case "/log":
               case "/l": log = args[++i]; break;
               default: baArgs.Add(args[i].Contains(" ") ? "\"" + args[i] + "\"" : args[i]); break;
            }
         }
         SetField(command, "wzCommandLine", string.Join(" ", baArgs));

         var engine = new BurnEngine();
         // Only these few built-in variables are defined. Burn sets many more, such as
         // operating-system and folder variables, so a BA asking for any other built-in gets
         // not-found here.
         engine.Variables["WixBundleOriginalSource"] = Assembly.GetExecutingAssembly().Location;
         engine.Variables["WixBundleLog"] = log ?? Path.Combine(Path.GetTempPath(), "Burn_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log");
         engine.Variables["WixBundleVersion"] = Assembly.GetExecutingAssembly().GetName().Version.ToString();
         engine.Variables["UserLanguageID"] = CultureInfo.CurrentUICulture.LCID.ToString();
         string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
         if (programFiles != "")
         {
            engine.Variables["ProgramFiles6432Folder"] = programFiles.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
         }

         Command baCommand = (Command)command;
         return engine.Run(new BootstrapperApplicationFactory().Create(engine, ref baCommand));
      }

      /// <summary>
      /// Command's fields are private: the native host fills them, so this sets them on the boxed
      /// struct.
      /// </summary>
      private static void SetField(object command, string name, object value)
      {
         typeof(Command).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(command, value);
      }
   }
}
