/*
 * Runs queued tasks one at a time, in the order they were added, on a single background thread.
 * Callers enqueue FIFOTaskState objects with AddTask. The thread blocks on Take, records the item
 * as the current task and passes it to the work delegate. Any exception is logged and swallowed,
 * so the loop keeps running. ClearTask flags the current task as cancelled and drains the pending
 * queue; the flag has an effect only if the work delegate reads TaskCancel.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Report.Bll.BCommons;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// 任务队列管理器
    /// </summary>
    public class FIFOTaskQueueManager
    {
        /// <summary>
        /// 任务队列
        /// </summary>
        BlockingCollection<FIFOTaskState> taskQueue = new BlockingCollection<FIFOTaskState>();

        /// <summary>
        /// 工作方法
        /// </summary>
        public Action<FIFOTaskState> workFun;

        /// <summary>
        /// Holds the task the worker thread took most recently, so ClearTask can set its cancel
        /// flag. It is not reset when work finishes, so it may refer to a task that is already
        /// done.
        /// </summary>
        FIFOTaskState currentTaskState;

        /// <summary>
        /// 工作完成
        /// </summary>
        bool workIsComplate;

        /// <summary>
        /// 任务处理函数
        /// </summary>
        Thread threadTask;

        /// <summary>
        /// Stores the work delegate, then starts the single background worker thread, which does
        /// not keep the process alive on its own.
        /// </summary>
        public FIFOTaskQueueManager(Action<FIFOTaskState> aWorkFun)
        {
            try
            {
                workFun = aWorkFun;

                if (threadTask == null)
                {
                    threadTask = new Thread(new ParameterizedThreadStart(TaskThread));
                    threadTask.IsBackground = true;
                    threadTask.Start();
                }
            }
            catch (Exception ex)
            {
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Starts the worker without a delegate. Tasks taken before the public workFun is assigned
        /// are removed from the queue and skipped.
        /// </summary>
        public FIFOTaskQueueManager()
        {
            try
            {
                if (threadTask == null)
                {
                    threadTask = new Thread(new ParameterizedThreadStart(TaskThread));
                    threadTask.IsBackground = true;
                    threadTask.Start();
                }
            }
            catch (Exception ex)
            {
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 添加一个任务
        /// </summary>
        /// <param name="state"></param>
        public void AddTask(FIFOTaskState state)
        {
            try
            {
                taskQueue.Add(state);
            }
            catch (Exception ex)
            {
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除任务
        /// </summary>
        public void ClearTask()
        {
            try
            {
                if (currentTaskState != null)
                {
                    currentTaskState.TaskCancel = true;
                }
                // Uses the BlockingCollectionEx.Clear extension to drop pending tasks; a task the
                // worker has already taken is affected only through its cancel flag.
                taskQueue.Clear();
            }
            catch (Exception ex)
            {
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
            }
        }

        
        private void TaskThread(object obj)
        {
            while (true)
            {
                try
                {
                    // Blocks until a task is available; tasks come out in the order AddTask added
                    // them.
                    FIFOTaskState state = taskQueue.Take();
                    currentTaskState = state;
                    if (workFun != null)
                    {
                        // Runs synchronously on this thread, so the next task is not taken until
                        // this call returns.
                        workFun(state);
                    }
                   
                }
                catch (Exception ex)
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                }
            }
        }
    }

    /// <summary>
    /// 任务状态
    /// </summary>
    public class FIFOTaskState
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="aTaskParam"></param>
        public FIFOTaskState(object[] aTaskParam)
        {
            // New tasks start uncancelled, and the parameter array is stored as given.
            TaskCancel = false;
            TaskParam = aTaskParam;
        }

        /// <summary>
        /// 是否取消
        /// </summary>
        public bool TaskCancel;

        /// <summary>
        /// 参数组
        /// </summary>
        public object[] TaskParam;
    }
}
