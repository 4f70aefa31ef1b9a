using System;
using System.Windows.Threading;

namespace Report.Model.Common
{
    /// <summary>
    /// 在控件所属的UI线程上执行(报告模块的界面从后台线程更新)
    /// </summary>
    public static class InvokeHelper
    {
        /// <summary>
        /// 同步执行(已在UI线程时直接执行)
        /// </summary>
        public static void InvokeOnCheck(this DispatcherObject aObject, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            if (aObject.CheckAccess())
            {
                aAction();
            }
            else
            {
                aObject.Dispatcher.Invoke(aAction, aPriority);
            }
        }

        /// <summary>
        /// 同步执行(经由调度队列)
        /// </summary>
        public static void Invoke(DispatcherObject aObject, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            aObject.Dispatcher.Invoke(aAction, aPriority);
        }
    }
}
