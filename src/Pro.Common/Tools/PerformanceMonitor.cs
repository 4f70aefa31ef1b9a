using System;
using System.Diagnostics;
using Pro.Common.Log;

namespace Pro.Tool.PerformanceMonitor
{
    /// <summary>
    /// 方法耗时: using (METHOD_DURATION.TOTAL()) { ... } 结束时把耗时写入调试日志
    /// </summary>
    public sealed class METHOD_DURATION : IDisposable
    {
        private static MyLogParent mLog;
        private readonly Stopwatch mWatch = Stopwatch.StartNew();
        private readonly string mName;

        private METHOD_DURATION(string aName)
        {
            mName = aName;
        }

        public static IDisposable TOTAL()
        {
            StackFrame aFrame = new StackFrame(1);
            return new METHOD_DURATION(aFrame.GetMethod() == null ? "" : aFrame.GetMethod().DeclaringType + "." + aFrame.GetMethod().Name);
        }

        public void Dispose()
        {
            mWatch.Stop();
            (mLog ?? (mLog = new MyLogParent(MyLogParent.DefaultLogLevel, "Performance"))).Print.Debug(mName + " " + mWatch.ElapsedMilliseconds + "ms");
        }
    }
}
