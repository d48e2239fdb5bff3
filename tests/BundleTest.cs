using System;
using System.IO;
using System.Linq;
using EvteTo.Agent.Utilities;

namespace EvteTo.Agent.Tests
{
   /// <summary>
   /// Starts the BA through the Burn stand-in, as its Main does, with the bundle log in a file that
   /// the test removes, and stops LogUtil writing to it.
   /// </summary>
   public abstract class BundleTest : IDisposable
   {
      protected readonly string LogFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");

      protected int Start(params string[] args)
      {
         return Burn.Program.Main(args.Concat(new[] { "/log", LogFile }).ToArray());
      }

      protected string LogText
      {
         get { return File.ReadAllText(LogFile); }
      }

      public virtual void Dispose()
      {
         LogUtil.SetEngine(null);
         File.Delete(LogFile);
      }
   }
}
