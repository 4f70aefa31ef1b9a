using System;
using System.Threading;

namespace Editor.Domain.Common.TaskQueue
{
    /// <summary>
    /// 后进先出任务的状态: 参数与取消标记(新任务加入时旧任务被取消)
    /// </summary>
    public class LIFOTaskState
    {
        public LIFOTaskState(params object[] aParams)
        {
            TaskParam = aParams;
        }

        public object[] TaskParam;

        public bool TaskCancel;
    }

    /// <summary>
    /// 后进先出任务队列: 只执行最后加入的任务, 正在执行的任务收到取消标记
    /// </summary>
    public class LIFOTaskQueue
    {
        private readonly Action<LIFOTaskState> mWork;
        private readonly object mLock = new object();
        private LIFOTaskState mCurrent;
        private LIFOTaskState mNext;
        private bool mRunning;

        public LIFOTaskQueue(Action<LIFOTaskState> aWork)
        {
            mWork = aWork;
        }

        /// <summary>
        /// 执行前的等待(毫秒), 其间加入的任务替换本任务
        /// </summary>
        protected int Delay { get; set; }

        /// <summary>
        /// 添加一个任务
        /// </summary>
        public void AddTask(LIFOTaskState aState)
        {
            lock (mLock)
            {
                if (mCurrent != null) mCurrent.TaskCancel = true;
                if (mNext != null) mNext.TaskCancel = true;
                mNext = aState;
                if (mRunning) return;
                mRunning = true;
            }
            ThreadPool.QueueUserWorkItem(Run);
        }

        /// <summary>
        /// 清除任务(正在执行的任务收到取消标记)
        /// </summary>
        public void ClearTask()
        {
            lock (mLock)
            {
                if (mCurrent != null) mCurrent.TaskCancel = true;
                mNext = null;
            }
        }

        private void Run(object aObj)
        {
            while (true)
            {
                if (Delay > 0) Thread.Sleep(Delay);
                LIFOTaskState _state;
                lock (mLock)
                {
                    _state = mNext;
                    mNext = null;
                    mCurrent = _state;
                    if (_state == null)
                    {
                        mRunning = false;
                        return;
                    }
                }
                try
                {
                    mWork(_state);
                }
                catch (Exception ex)
                {
                    Log.LogHelper.LogWindow.Print.Error(ex);
                }
            }
        }
    }

    /// <summary>
    /// 延时的后进先出任务队列: 连续加入的任务只执行最后一个(选择变化、输入预览)
    /// </summary>
    public class LIFOTaskTimer : LIFOTaskQueue
    {
        public LIFOTaskTimer(Action<LIFOTaskState> aWork) : base(aWork)
        {
            Delay = 100;
        }
    }
}
