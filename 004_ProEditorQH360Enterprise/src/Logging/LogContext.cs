/*
 * Holds process-wide logging settings in static fields and creates the shared log parent on the
 * first GetLogParent call, tagged with the executing assembly's name.
 */
using System;
using System.Reflection;

namespace Logging
{
    class LogContext
    {
        private static readonly String assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
        private static Pro.Common.Log.LogLevel logLevel = Pro.Common.Log.MyLogParent.DefaultLogLevel;
        private static Pro.Common.Log.MyLogParent logParent = null;

        #region Getter & Setter
        public static Pro.Common.Log.LogLevel GetLogLevel() { return logLevel; }
        public static void SetLogLevel(Pro.Common.Log.LogLevel level) { logLevel = level; }
        public static Pro.Common.Log.MyLogParent GetLogParent()
        {
            // The level is read only here, so a SetLogLevel call made after the first GetLogParent
            // does not change the parent already created.
            if (logParent == null)
            {
                logParent = new Pro.Common.Log.MyLogParent(GetLogLevel(), assemblyName);
            }
            return logParent;
        }
        public static void SetLogParent(Pro.Common.Log.MyLogParent parent) { logParent = parent; }

        #endregion
    };
}
