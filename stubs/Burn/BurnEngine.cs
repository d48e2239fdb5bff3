// Part of the stand-in for the WiX Burn engine: the engine interface that BootstrapperCore wraps for
// the BA. Variables are text; Detect, Plan and Apply queue their callbacks for the engine thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
   public class BurnEngine : IBootstrapperEngine
   {
      private const int E_NOTFOUND = unchecked((int)0x80070490);
      private const int E_MOREDATA = unchecked((int)0x800700EA);

      public readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
      private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
      private IBootstrapperApplication ba;
      private int exitCode;

      /// <summary>
      /// Starts the BA, runs the queued callbacks on this thread until Quit, then shuts the BA down.
      /// </summary>
      public int Run(IBootstrapperApplication ba)
      {
         this.ba = ba;
         ba.OnStartup();
         foreach (Action callback in queue.GetConsumingEnumerable())
         {
            callback();
         }
         ba.OnShutdown();
         return exitCode;
      }

      public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
      {
         string value;
         if (!Variables.TryGetValue(wzVariable, out value))
         {
            return E_NOTFOUND;
         }
         if (wzValue == IntPtr.Zero || pcchValue < value.Length + 1)
         {
            pcchValue = value.Length + 1;
            return E_MOREDATA;
         }
         Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
         pcchValue = value.Length;
         return 0;
      }

      public void SetVariableString(string wzVariable, IntPtr wzValue)
      {
         SetVariable("string", wzVariable, Marshal.PtrToStringUni(wzValue));
      }

      public int GetVariableNumeric(string wzVariable, out long pllValue)
      {
         string value;
         pllValue = 0;
         if (!Variables.TryGetValue(wzVariable, out value))
         {
            return E_NOTFOUND;
         }
         pllValue = long.Parse(value);
         return 0;
      }

      public void SetVariableNumeric(string wzVariable, long llValue)
      {
         SetVariable("numeric", wzVariable, llValue.ToString());
      }

      public int GetVariableVersion(string wzVariable, out long pqwValue)
      {
         string value;
         pqwValue = 0;
         if (!Variables.TryGetValue(wzVariable, out value))
         {
            return E_NOTFOUND;
         }
         Version version = new Version(value);
         pqwValue = (long)version.Major << 48 | (long)version.Minor << 32 | (long)Math.Max(version.Build, 0) << 16 | (long)Math.Max(version.Revision, 0);
         return 0;
      }

      public void SetVariableVersion(string wzVariable, long qwValue)
      {
         SetVariable("version", wzVariable, new Version((int)(qwValue >> 48 & 0xFFFF), (int)(qwValue >> 32 & 0xFFFF), (int)(qwValue >> 16 & 0xFFFF), (int)(qwValue & 0xFFFF)).ToString());
      }

      private void SetVariable(string kind, string name, string value)
      {
         Variables[name] = value;
         Log(LogLevel.Standard, string.Format("Setting {0} variable '{1}' to value '{2}'", kind, name, value));
      }

      public void Log(LogLevel level, string wzMessage)
      {
         File.AppendAllText(Variables["WixBundleLog"], wzMessage + Environment.NewLine);
         Console.WriteLine(wzMessage);
      }

      public void Detect(IntPtr hwndParent)
      {
         // Only begin and complete are raised here. The real Burn engine also reports each
         // package's detected state between them, so no package callbacks reach the BA.
         queue.Add(() => ba.OnDetectBegin(false, 0));
         queue.Add(() => ba.OnDetectComplete(0));
      }

      public void Plan(LaunchAction action)
      {
         // No package is planned and only a log line is written between begin and complete. Burn
         // raises a planning callback for each package.
         queue.Add(() => ba.OnPlanBegin(0));
         queue.Add(() => Log(LogLevel.Standard, "Plan begin, action: " + action));
         queue.Add(() => ba.OnPlanComplete(0));
      }

      public void Apply(IntPtr hwndParent)
      {
         // Nothing is cached or executed, unlike Burn's Apply, which installs the planned packages
         // between these two callbacks.
         queue.Add(() => ba.OnApplyBegin());
         queue.Add(() => ba.OnApplyComplete(0, ApplyRestart.None));
      }

      public void Quit(int dwExitCode)
      {
         exitCode = dwExitCode;
         queue.CompleteAdding();
      }

      // The BA never calls these.
      public void GetPackageCount(out int pcPackages) { pcPackages = 0; }
      /// <summary>
      /// Returns success without writing to wzOut. Burn's FormatString replaces bracketed variable
      /// references in the text.
      /// </summary>
      public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return 0; }
      public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return 0; }
      /// <summary>
      /// Always false, whereas Burn evaluates the condition against its variables.
      /// </summary>
      public void EvaluateCondition(string wzCondition, out bool pf) { pf = false; }
      public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { pnResult = 0; }
      public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { pnResult = 0; }
      public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
      public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
      public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
      public void CloseSplashScreen() { }
      public int Elevate(IntPtr hwndParent) { return 0; }
      public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }
   }
}
