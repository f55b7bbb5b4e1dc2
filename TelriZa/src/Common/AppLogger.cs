using NLog;
using NLog.Config;
using NLog.Targets;

namespace TelriZa.Common
{
    /// <summary>
    /// Sets up NLog in code: every logger writes to the log file that LogFileManager names.
    /// </summary>
    public static class AppLogger
    {
        public static void InitializeLogger()
        {
            var config = new LoggingConfiguration();
            var fileTarget = new FileTarget("logfile")
            {
                FileName = new LogFileManager().LogFileName,
                Layout = "${longdate} ${level:uppercase=true} ${logger} ${message} ${exception:format=tostring}"
            };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, fileTarget);
            LogManager.Configuration = config;
        }
    }
}
