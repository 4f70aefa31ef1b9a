using System.Windows.Threading;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 模拟DoEvent方法: 处理当前线程调度队列中等待的消息
    /// </summary>
    public static class DoEventHelper
    {
        public static void DoEvent()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}
