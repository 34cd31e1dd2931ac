/*
 * Provides one stopwatch for the whole process through static members and creates it on first use.
 * Each logged message reports the whole seconds since the previous log and since the start. Stop
 * logs before it halts the timer, so its message still covers the last interval.
 */
using System.Diagnostics;
using log4net;
using System.Reflection;

namespace MelleRel.Common
{
    class StopwatchSingleton
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static Stopwatch _instance = null;

        private static long _elapsedAtLastRequest = 0;

        private static Stopwatch Instance
         {
             get
             {
                 if (_instance == null)
                 {
                     _instance = new Stopwatch();
                 }

                 return _instance;
             }
         }
 
         public static void Start()
         {
            Instance.Start();
            LogMessage("Start timer.");
        }

        public static void Stop()
        {
            LogMessage("Stop timer.");
            Instance.Stop();
        }

        public static void LogMessage(string message)
        {
           
            var nowMilliseconds = Instance.ElapsedMilliseconds;

            var lastRequestMilliseconds = nowMilliseconds - _elapsedAtLastRequest;
            // After this line _elapsedAtLastRequest equals nowMilliseconds, so the next call
            // measures from this point.
            _elapsedAtLastRequest += lastRequestMilliseconds;

            // Integer division truncates to whole seconds, so 2500 ms since the last message and
            // 7900 ms in total are logged as 2 / 7.
            var lastRequestSeconds = lastRequestMilliseconds / 1000;
            var nowSeconds = nowMilliseconds / 1000;

            Log.Info($@"TIME: {lastRequestSeconds} / {nowSeconds} ==> {message}");
        }
    }
}
