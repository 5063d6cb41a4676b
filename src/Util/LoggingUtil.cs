using Microsoft.Extensions.Logging;
using System;
using System.IO;

namespace Quizbuzzer.Util
{
    public static class LoggingUtil
    {
        /// <summary>
        /// All loggers write to one log file a day in the folder "Logs" beside the program.
        /// </summary>
        private static readonly ILoggerFactory loggerFactory = new LoggerFactory().AddFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "Quizbuzzer-{Date}.log"));

        /// <summary>
        /// The file is written on a background thread; disposing the factory writes what is still
        /// queued, also when the program ends on an error it has just logged.
        /// </summary>
        static LoggingUtil()
        {
            AppDomain.CurrentDomain.UnhandledException += (_, _) => loggerFactory.Dispose();
            AppDomain.CurrentDomain.ProcessExit += (_, _) => loggerFactory.Dispose();
        }

        public static ILogger GetLoggerForFile<T>()
        {
            return loggerFactory.CreateLogger<T>();
        }
    }
}
