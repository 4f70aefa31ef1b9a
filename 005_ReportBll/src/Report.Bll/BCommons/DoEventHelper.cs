/*
 * Lets queued dispatcher work run on the current thread. DoEvent queues a Background-priority
 * callback that ends a nested frame, then PushFrame processes pending items until that callback
 * fires.
 */
using System.Windows.Threading;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// 模拟DoEvent方法
    /// </summary>
    public class DoEventHelper
    {
        public static void DoEvent()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }
    }
}
