using System;
using System.IO;
using System.Linq;

namespace EvteTo.Agent.Tests
{
   /// <summary>
   /// Starts the BA through the Burn stand-in, as its Main does, with the bundle log in a file that
   /// the test removes.
   /// </summary>
   public abstract class BundleTest : IDisposable
   {
      protected readonly string LogFile = Path.GetTempFileName();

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
         File.Delete(LogFile);
      }
   }
}
