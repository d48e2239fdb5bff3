/*
 * Sends messages to the bootstrapper engine's log with a "LogUtil: " prefix; until SetEngine is
 * called, messages are silently dropped.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace EvteTo.Agent.Utilities
{
   class LogUtil
   {
      static Engine _engine;

      public static void SetEngine(Engine engine)
      {
         _engine = engine;
      }

      public static void Log(string message)
      {
         if (_engine != null) {
            _engine.Log(LogLevel.Standard, "LogUtil: " + message);
         }
      }
   }
}
