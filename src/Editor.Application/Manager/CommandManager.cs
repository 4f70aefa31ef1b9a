using System;
using System.Collections.Concurrent;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 任务管理: 每个账户(DBKey)同时只执行一个任务, 完成后移出
    /// </summary>
    public static class CommandManager
    {
        private static readonly ConcurrentDictionary<string, TaskCommand> mDicCmd = new ConcurrentDictionary<string, TaskCommand>();

        private static readonly object mDicLock = new object();

        /// <summary>
        /// 创建任务; 该账户已有任务在执行时返回 null
        /// </summary>
        public static TaskCommand CreateCommand(DBKey aKey, string aTaskName, TaskCommand.WorkEventHandler aWorkFun, ETaskType aTaskType, bool aIsAutoClose = true)
        {
            try
            {
                if (aKey == null || string.IsNullOrEmpty(aKey.ToString()))
                {
                    LogManager.Print.Error("任务的账户为空: " + aTaskName);
                    return null;
                }
                lock (mDicLock)
                {
                    if (mDicCmd.ContainsKey(aKey.ToString()))
                    {
                        LogManager.Print.Error("相同账户的任务正在执行: " + aTaskName);
                        return null;
                    }
                    TaskCommand command = new TaskCommand(aKey, aTaskName, aWorkFun, aTaskType, aIsAutoClose);
                    command.CompleteEvent += Command_CompleteEvent;
                    mDicCmd[aKey.ToString()] = command;
                    return command;
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 账户正在执行的任务, 没有为 null
        /// </summary>
        public static TaskCommand GetCommand(DBKey aKey)
        {
            TaskCommand command = null;
            if (aKey != null)
            {
                mDicCmd.TryGetValue(aKey.ToString(), out command);
            }
            return command;
        }

        /// <summary>
        /// 取消账户正在执行的任务(完成时移出)
        /// </summary>
        public static void RemoveCommand(DBKey aKey)
        {
            TaskCommand command = GetCommand(aKey);
            if (command != null && !command.IsComplate)
            {
                command.Cancel();
            }
        }

        private static void Command_CompleteEvent(TaskCommand aTask, bool? aResult, string aMessage, object aData)
        {
            TaskCommand _removed;
            if (aTask.Key != null)
            {
                mDicCmd.TryRemove(aTask.Key.ToString(), out _removed);
            }
        }
    }
}
