/*
 * Runs a database query on a thread-pool thread and reports each result row as a DataGridIndexData
 * through the TaskReadIndex callback. A generation counter, _Tag, is bumped by every AddTask and
 * ClearTask. Each queued task records the value current when it was added and stops at its next
 * check once the counter has moved on, so only the newest task keeps reporting. A run calls
 * TaskClearIndex before reading rows and ends with TaskReadIndex(null, true) if it is still
 * current; both callbacks run on the pool thread.
 */
using Editor.Domain.SQL.Model;
using Pro.Common;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using Editor.Domain.Common;

namespace Editor.Application.CustomControls.CustomDataGrid
{
    public class DataGridTask
    {
        /// <summary>
        /// Generation counter shared by AddTask, ClearTask and the pool threads running
        /// ExecCommand.
        /// </summary>
        int _Tag = 0;
        public Action TaskClearIndex;
        public Action<DataGridIndexData, bool> TaskReadIndex;
        public string TaskUUIDColumn;
        public List<string> TaskDataColumns;
        public DataGridTask()
        {
        }

        /// <summary>
        /// Snapshot of one request: the command to run, its columns, its key and the generation it
        /// was queued under.
        /// </summary>
        internal class TaskData
        {
            private int _Tag = 0;
            internal List<SqlColumn> Columns { get; set; }
            private DbCommand _DbCommand;
            internal DbCommand GetCommand()
            {
                return _DbCommand;
            }
            internal void SetCommand(DbCommand a)
            {
                _DbCommand = a;
            }

            public int Tag
            {
                get
                {
                    return _Tag;
                }
                set
                {
                    _Tag = value;
                }
            }

            private Domain.Common.DBKey _Key = null;
            internal Domain.Common.DBKey Key
            {
                get
                {
                    return _Key;
                }
                set
                {
                    _Key = value;
                }
            }
        }

        /// <summary>
        /// 添加执行的任务
        /// </summary>
        public void AddTask(Domain.Common.DBKey aKey, DbCommand comm, List<SqlColumn> columns)
        {
            // Example: two AddTask calls in a row stamp tags 1 and 2. By the time the first task
            // runs, _Tag is 2, so it returns without executing its command.
            _Tag++;
            TaskData taskData = new TaskData();
            taskData.SetCommand(comm);
            taskData.Key = aKey;
            taskData.Columns = columns;
            taskData.Tag = _Tag;
            ExecTask(taskData);
        }

        public void ClearTask()
        {
            try
            {
                // Moves the generation on so every queued or running task stops at its next tag
                // check.
                _Tag++;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex.StackTrace, ex);
            }
        }
        /// <summary>
        /// 异步线程中执行SQL命令。
        /// </summary>
        internal void ExecTask(TaskData a)
        {
            // Queues ExecCommand with the task as its state argument; a failure to queue is logged
            // and the task is dropped.
            WaitCallback start = new WaitCallback(ExecCommand);
            try
            {
                ThreadPool.QueueUserWorkItem(start, a);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex.StackTrace, ex);
            }

        }
        private void ExecCommand(object a)
        {
            try
            {
                System.Threading.Thread.Sleep(1);
                TaskData task = a as TaskData;
                // The tag is checked before executing, after the reader opens, before and after
                // building each row, and again before the final callback.
                if (task.Tag != _Tag)
                {
                    return;
                }
                using (DbDataReader da = task.GetCommand().ExecuteReader())
                {
                    if (da != null)
                    {
                        if (task.Tag != _Tag)
                        {
                            return;
                        }
                        try
                        {
                            if (da != null)
                            {
                                if (TaskClearIndex != null)
                                {
                                    TaskClearIndex();
                                }
                                bool useUUID = false;
                                // Uuids are read only when TaskUUIDColumn is set and appears in
                                // the task's columns. Otherwise uuid stays 0 for every row and no
                                // row is reported.
                                if (string.IsNullOrEmpty(TaskUUIDColumn) == false && task.Columns.Find(c => c.ColumnName == TaskUUIDColumn) != null)
                                {
                                    useUUID = true;
                                }
                                while (da.Read())
                                {

                                    if (task.Tag != _Tag)
                                    {
                                        break;
                                    }
                                    long uuid = 0;
                                    if (useUUID)
                                    {
                                        uuid = Pro.Common.MyConvert.ToLong(da[TaskUUIDColumn]);
                                    }
                                    if (uuid != 0)
                                    {
                                        List<object> objs = null;
                                        // Values are read by column name in TaskDataColumns order;
                                        // with no data columns, objs stays null.
                                        if (TaskDataColumns != null && TaskDataColumns.Count > 0)
                                        {
                                            objs = new List<object>();
                                            foreach (var item in TaskDataColumns)
                                            {
                                                objs.Add(da[item]);
                                            }
                                        }

                                        DataGridIndexData retIndexData = new DataGridIndexData(task.Key, uuid, objs);
                                        if (task.Tag != _Tag)
                                        {
                                            break;
                                        }
                                        if (TaskReadIndex != null && task.Tag == _Tag)
                                        {
                                            TaskReadIndex(retIndexData, false);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exx)
                        {
                            LogHelper.Instance().Print.Error(exx.StackTrace, exx);
                        }
                        finally
                        {
                            // The end-of-rows signal, null with true, is sent after normal reading
                            // and after a row error, but only if no newer task has been added.
                            if (task.Tag == _Tag)
                            {
                                TaskReadIndex(null, true);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex.StackTrace, ex);
            }

        }

    }
}
