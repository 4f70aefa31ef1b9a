using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Pro.Common.Log
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        Off
    }

    /// <summary>
    /// 命名日志(log4net), 写入数据目录下 Logs\log.txt
    /// </summary>
    public class MyLogParent
    {
        public static LogLevel DefaultLogLevel = LogLevel.Error;

        private static readonly object _ConfigLock = new object();
        private static bool _Configured;

        public MyLogParent(LogLevel aLevel, string aName)
        {
            Configure();
            Print = LogManager.GetLogger(Assembly.GetExecutingAssembly(), aName);
            Logger aLogger = (Logger)Print.Logger;
            aLogger.Level = aLogger.Hierarchy.LevelMap[aLevel.ToString().ToUpperInvariant()];
        }

        /// <summary>
        /// 输出
        /// </summary>
        public ILog Print { get; private set; }

        private static void Configure()
        {
            lock (_ConfigLock)
            {
                if (_Configured) return;
                PatternLayout aLayout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
                aLayout.ActivateOptions();
                RollingFileAppender aAppender = new RollingFileAppender
                {
                    File = Path.Combine(MyTools.DataFolder, "Logs", "log.txt"),
                    AppendToFile = true,
                    MaxSizeRollBackups = 5,
                    MaximumFileSize = "5MB",
                    Layout = aLayout
                };
                aAppender.ActivateOptions();
                log4net.Config.BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()), aAppender);
                _Configured = true;
            }
        }
    }
}
