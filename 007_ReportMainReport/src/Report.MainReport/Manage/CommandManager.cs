/*
 * Keeps a process-wide registry of running TaskCommand objects, keyed by the string form of a
 * DBKey, so that only one command per key is registered at a time. CreateCommand registers a new
 * command and subscribes comm_CommandCompleteEvent, which drops the entry when the command
 * completes. GetCommand looks a command up and RemoveCommand cancels it. Every check-then-act on
 * mDicCmd runs under mDicLock, so these operations do not interleave with each other.
 */
using Report.Model.CommEnum;
using Report.Model.Common;
using System;
using System.Collections.Concurrent;

namespace Report.MainReport.Manage
{
    /// <summary>
    /// 后台任务管理单类
    /// </summary>
    public class CommandManager
    {
        /// <summary>
        /// Keyed by aKey.ToString(). In this class, entries are removed only by
        /// comm_CommandCompleteEvent, so a key becomes free again once its command raises
        /// CompleteEvent.
        /// </summary>
        public static ConcurrentDictionary<string, TaskCommand> mDicCmd = new ConcurrentDictionary<string, TaskCommand>();
        /// <summary>
        /// Lock object for mDicCmd. The ContainsKey test and the insert or read that follows must
        /// happen as one step, which the ConcurrentDictionary alone does not provide.
        /// </summary>
        private static object mDicLock = Pro.Common.MyTools.NewGuid();

        /// <summary>
        /// 创建后台任务
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aTaskName"></param>
        /// <param name="aWorkFun"></param>
        /// <param name="aTaskType"></param>
        /// <param name="aIsAutoClose"></param>
        /// <returns></returns>
        public static TaskCommand CreateCommand(DBKey aKey, string aTaskName, TaskCommand.WorkEventHandler aWorkFun,
            ETaskType aTaskType = ETaskType.Work, bool? aIsAutoClose = true)
        {
            try
            {
                TaskCommand command = null;
                // A null key, or one whose string form is empty, only logs an error with the
                // current stack trace; command stays null and null is returned.
                if (aKey != null && !string.IsNullOrEmpty(aKey.ToString()))
                {
                    lock (mDicLock)
                    {
                        // A key already present means a command for it is still registered, so the
                        // caller gets null instead of a second command.
                        if (!mDicCmd.ContainsKey(aKey.ToString()))
                        {
                            command = new TaskCommand(aKey, aTaskName, aWorkFun, aTaskType, aIsAutoClose);
                            // The handler is attached before the command is published in mDicCmd,
                            // so completion of this command clears its entry.
                            command.CompleteEvent += comm_CommandCompleteEvent;
                            mDicCmd[aKey.ToString()] = command;
                        }
                        else
                        {
                            Report.Model.Log.MyLog.Log.Print.Error("相同任务正在执行:" + aTaskName);
                            return null;
                        }
                    }
                }
                else
                {
                    Report.Model.Log.MyLog.Log.Print.Error("key为空" + new System.Diagnostics.StackTrace().ToString());
                }

                return command;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as null, the same result as a duplicate or
                // empty key.
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 获取后台任务
        /// </summary>
        /// <param name="aKey"></param>
        /// <returns></returns>
        public static TaskCommand GetCommand(DBKey aKey)
        {
            try
            {
                TaskCommand command = null;
                if (aKey != null && !string.IsNullOrEmpty(aKey.ToString()))
                {
                    lock (mDicLock)
                    {
                        // Null is returned both for an unknown key and for a null or empty key.
                        if (mDicCmd.ContainsKey(aKey.ToString()))
                        {
                            command = mDicCmd[aKey.ToString()];
                        }
                    }
                }
                return command;
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 移除后台任务
        /// </summary>
        /// <param name="aKey"></param>
        public static void RemoveCommand(DBKey aKey)
        {
            try
            {
                TaskCommand command = null;
                if (aKey != null && !string.IsNullOrEmpty(aKey.ToString()))
                {
                    lock (mDicLock)
                    {
                        // The entry is not removed here: a completed command is left untouched and
                        // an unfinished one is cancelled.
                        if (mDicCmd.ContainsKey(aKey.ToString()))
                        {
                            command = mDicCmd[aKey.ToString()];
                            if (!command.IsComplate)
                            {
                                command.Cancel();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 指令删除时候清理队列
        /// </summary>
        /// <param name="comm"></param>
        private static void comm_CommandCompleteEvent(TaskCommand comm, bool? result, string message, object data)
        {
            try
            {
                if (comm != null && comm.Key != null && !string.IsNullOrEmpty(comm.Key.ToString()))
                {
                    lock (mDicLock)
                    {
                        if (mDicCmd.ContainsKey(comm.Key.ToString()))
                        {
                            TaskCommand tmp = null;
                            // The removed command is discarded; only freeing the key matters.
                            mDicCmd.TryRemove(comm.Key.ToString(), out tmp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
    }
}
