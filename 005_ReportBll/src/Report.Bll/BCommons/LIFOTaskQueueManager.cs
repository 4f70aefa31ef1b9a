/*
 * Runs only the newest of a burst of tasks, each on its own background thread, and cancels the
 * running one when a newer task arrives. AddTask enqueues into a BlockingCollection. A dispatcher
 * thread takes the items and discards any that already have a later item behind them. Before it
 * starts the surviving task, it flags the current task as cancelled and polls workIsComplate until
 * WorkThread sets it, then checks the queue again. A new work thread therefore starts only after
 * the previous one has reported completion. Cancellation takes effect only if the delegate reads
 * TaskCancel.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// 任务队列管理器
    /// </summary>
    public class LIFOTaskQueueManager
    {
        /// <summary>
        /// 任务队列
        /// </summary>
        BlockingCollection<LIFOTaskState> taskQueue = new BlockingCollection<LIFOTaskState>();

        /// <summary>
        /// 工作方法
        /// </summary>
        Action<LIFOTaskState> workFun;

        /// <summary>
        /// Holds the task most recently handed to a work thread; TaskThread uses it to cancel that
        /// work and wait for it before starting another.
        /// </summary>
        LIFOTaskState currentTaskState;

        /// <summary>
        /// 工作完成
        /// </summary>
        bool workIsComplate = false;
        
        /// <summary>
        /// 任务处理函数
        /// </summary>
        Thread threadTask;

        /// <summary>
        /// Stores the delegate and starts the dispatcher thread, which blocks on the queue. The
        /// work itself runs later, on a separate thread for each task.
        /// </summary>
        public LIFOTaskQueueManager(Action<LIFOTaskState> aWorkFun)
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
        /// workFun is private and never assigned here, so tasks taken by this instance run no work
        /// but still mark themselves complete.
        /// </summary>
        public LIFOTaskQueueManager()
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
        public void AddTask(LIFOTaskState state)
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
                // Drains pending tasks, while the flagged current task keeps running until its
                // delegate returns.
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
                    // The default BlockingCollection is backed by a queue, so this takes the
                    // oldest pending task. For example, if A, B and C are added quickly, A and B
                    // are taken and dropped here and only C goes on.
                    LIFOTaskState state = taskQueue.Take();
                    //如果任务队列中还有任务则继续取下一个任务
                    if (taskQueue.Count > 0)
                    {
                        continue;
                    }

                    //如果任务队列中没有任务则等待当前工作完成
                    if (currentTaskState != null)
                    {
                        // Asks the running work to stop, then waits for WorkThread to report
                        // completion. The first task skips this because currentTaskState is still
                        // null.
                        currentTaskState.TaskCancel = true;
                        while (!workIsComplate)
                        {
                            Thread.Sleep(1);

                            // Processes this thread's dispatcher queue between 1 ms sleeps while
                            // waiting.
                            DoEventHelper.DoEvent();
                        }
                    }

                    //如果任务队列中还有任务则继续取下一个任务
                    if (taskQueue.Count > 0)
                    {
                        // A task added during the wait makes this one stale, so this one is
                        // dropped in favour of the newer task.
                        continue;
                    }

                    //执行任务
                    currentTaskState = state;
                    // Reset before the thread starts, so the next wait cannot see the previous
                    // task's true value.
                    workIsComplate = false;
                    Thread thread = new Thread(new ParameterizedThreadStart(WorkThread));
                    thread.IsBackground = true;
                    // Running the task on its own thread lets this loop keep taking and comparing
                    // new tasks while the work runs.
                    thread.Start(state);
                }
                catch (Exception ex)
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                }
            }
        }

        private void WorkThread(object obj)
        {
            try
            {
                LIFOTaskState state = obj as LIFOTaskState;

                try
                {
                    if (workFun != null)
                    {
                        workFun(state);
                    }
                }
                catch (Exception ex)
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                }

                // Set after the delegate returns or throws, which releases the dispatcher's wait
                // loop; it stays true until the next task starts.
                workIsComplate = true;
            }
            catch (Exception ex)
            {
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
            }
        }
    }

    /// <summary>
    /// 任务状态
    /// </summary>
    public class LIFOTaskState
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="aTaskParam"></param>
        public LIFOTaskState(object[] aTaskParam)
        {
            // TaskCancel starts false. It is later set by ClearTask, or by TaskThread when a newer
            // task supersedes this one.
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
