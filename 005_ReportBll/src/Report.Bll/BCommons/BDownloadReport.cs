using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.SQL.Model;
using Pro.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Report.Bll.BCommons
{
    public class BDownloadReport
    {
        static BDownloadReport()
        {
            // Sets the default window to the seven days from a week ago through yesterday, both at
            // midnight, fixed when the type is first used.
            nEndTime = DateTime.Now.Date.AddDays(-1);
            nStartTime = DateTime.Now.Date.AddDays(-7);

            // Binds the handler to the queue, so each AddTask call below is served by
            // DownloadTaskFun.
            DownloadTask = new FIFOTaskQueueManager(DownloadTaskFun);
            manageDic = new ConcurrentDictionary<string, DownloadTaskItem>();
        }
        public static DateTime nEndTime;
        public static DateTime nStartTime;

        static FIFOTaskQueueManager DownloadTask;
        /// <summary>
        /// Holds pending items keyed by mTaskUuid, which lets the handler find the item a caller is
        /// waiting on. Each entry is removed once its result is written.
        /// </summary>
        static ConcurrentDictionary<string, DownloadTaskItem> manageDic;
        public static ActionResult ToDownload(TaskMate aTaskMate, ReportType aReportType, DeviceType aDevice, DateTime aStartData, DateTime aEndData)
        {
            try
            {
                DownloadTaskItem taskItem = new DownloadTaskItem();
                taskItem.mTaskMate = aTaskMate;
                taskItem.mStartData = aStartData;
                taskItem.mEndData = aEndData;
                taskItem.mTaskUuid = MyTools.NewGuid();
                taskItem.mIsComplate = false;
                taskItem.mResult = new ActionResult();
                taskItem.aReportType = aReportType;
                taskItem.mDevice = aDevice;
                // The item is registered before it is queued, because a handler that ran first
                // would find no entry and never set the completion flag.
                manageDic[taskItem.mTaskUuid] = taskItem;

                FIFOTaskState fifoState = new FIFOTaskState(new object[] { taskItem });
                DownloadTask.AddTask(fifoState);
                // Blocks the calling thread until DownloadTaskFun sets mIsComplate, and only then
                // reads the result.
                while (taskItem.mIsComplate == false)
                {
                    Thread.Sleep(10);
                }
                return taskItem.mResult;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return new ActionResult()
                {
                    Status = ResultStatus.Exception,
                    ErrorMessage = ex.Message
                };
            }
        }

        /// <summary>
        /// 获取下载时间区间
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="criticalCount"></param>
        public static Dictionary<DateTime, DateTime> GetDownloadDate(DBKey aKey, DateTime startDate, DateTime endDate, int criticalCount = 0)
        {
            try
            {
                Dictionary<DateTime, DateTime> dic = new Dictionary<DateTime, DateTime>();

                List<DateTime> matocDateList = new List<DateTime>();


                // Both bounds are reduced to midnight so the day loop below steps over whole
                // calendar days.
                DateTime templeStartDate = new DateTime(startDate.Date.Year, startDate.Date.Month, startDate.Date.Day);
                DateTime templeEndDate = new DateTime(endDate.Date.Year, endDate.Date.Month, endDate.Date.Day);
                DateTime tempCriticalDateTime = templeStartDate;
                // When criticalCount is set, days after today minus criticalCount count as missing
                // even if they are stored, so recent days are fetched again. With criticalCount 3,
                // every day from two days ago onward counts as missing.
                if (criticalCount != 0)
                {
                    var criticalTime = DateTime.Now.Date.AddDays(0 - criticalCount);
                    tempCriticalDateTime = new DateTime(criticalTime.Date.Year, criticalTime.Date.Month, criticalTime.Date.Day);
                }

                //存储已经成功的
                Dictionary<DateTime, DateTime> isSuccessDateDic = new Dictionary<DateTime, DateTime>();
                Dictionary<DateTime, DateTime> dicDBDate = new Dictionary<DateTime, DateTime>();
                // Sends the range as two text parameters, from midnight of the first day to
                // 23:59:59 of the last.
                var bStart = BCommon.getStartDatetimeToString(startDate);
                var bEnd = BCommon.getEndDatetimeToString(endDate);

                var aSql = "select * from [ReportDay] where [ReportDay].RDateTime BETWEEN @bStart and @bEnd;";
                var cmd = BLLFactory.DBManager.DbCon.GetConn(aKey).CreateCommand();
                cmd.CommandText = aSql;
                var startParam = cmd.CreateParameter();
                startParam.ParameterName = "@bStart";
                startParam.Value = bStart;
                cmd.Parameters.Add(startParam);
                var endParam = cmd.CreateParameter();
                endParam.ParameterName = "@bEnd";
                endParam.Value = bEnd;
                cmd.Parameters.Add(endParam);

                // Collects the distinct days that already have a ReportDay row. A row whose
                // RDateTime cannot be cast to DateTime is logged and skipped.
                BReportDay.GetDataReader(cmd, (reader) =>
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                var tempDay = (DateTime)reader["RDateTime"];
                                dicDBDate[tempDay.Date] = tempDay.Date;
                            }
                            catch (Exception ex)
                            {
                                BllLog.Bll.Print.Error(ex);
                            }
                        }
                    }
                });

                //计算缺失的日期
                for (DateTime i = templeStartDate; i <= templeEndDate; i = i.AddDays(1))
                {
                    DateTime temp = default(DateTime);
                    if (isSuccessDateDic.TryGetValue(i.Date, out temp) == false)
                    {
                        // A day counts as missing if it falls after the critical day or has no
                        // stored row.
                        if (criticalCount != 0 && i > tempCriticalDateTime)
                        {
                            matocDateList.Add(i);
                            continue;
                        }
                        else if (dicDBDate.TryGetValue(i.Date, out temp) == false)
                        {
                            matocDateList.Add(i);
                        }
                    }
                }
                dic.Clear();
                if (matocDateList.Count > 0)
                {
                    // Merges the ascending missing days into runs, keyed by the first day with the
                    // last day as value. For example, days 1 to 10 with rows for days 3 to 5 leave
                    // 1, 2 and 6 to 10 missing, giving {1→2, 6→10}. No missing days give an empty
                    // dictionary, and an exception gives null.
                    DateTime dtStart = matocDateList[0];
                    DateTime dtEnd = matocDateList[0];
                    for (int i = 1; i < matocDateList.Count; i++)
                    {
                        var curDate = matocDateList[i];
                        var spanValue = curDate - dtEnd;
                        // Days are whole and ascending, so a one-day gap continues the run, while
                        // a larger gap closes it and starts a new one.
                        if (spanValue.Days <= 1)
                        {
                            dtEnd = matocDateList[i];
                            continue;
                        }
                        else
                        {
                            dic[dtStart] = dtEnd;
                            dtStart = curDate;
                            dtEnd = curDate;
                        }
                    }
                    if (dtEnd >= dtStart)
                    {
                        dic[dtStart] = dtEnd;
                    }
                }
                return dic;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        private static void DownloadTaskFun(FIFOTaskState obj)
        {
            try
            {
                if (obj != null && obj.TaskParam != null)
                {
                    var taskItem = obj.TaskParam[0] as DownloadTaskItem;
                    var outMsg = DownloadWorkFun(taskItem.mTaskMate, taskItem.aReportType, taskItem.mDevice, taskItem.mStartData, taskItem.mEndData);
                    DownloadTaskItem outItem = null;
                    if (manageDic.TryGetValue(taskItem.mTaskUuid, out outItem))
                    {
                        outItem.mResult = outMsg;
                        outItem.mIsComplate = true;
                        DownloadTaskItem removeItem = null;
                        manageDic.TryRemove(taskItem.mTaskUuid, out removeItem);
                    }

                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 执行任务
        /// </summary>
        /// <param name="aTaskMate"></param>
        /// <param name="aReportType"></param>
        /// <param name="aDevice"></param>
        /// <param name="aStartData"></param>
        /// <param name="aEndData"></param>
        /// <returns></returns>
        private static ActionResult DownloadWorkFun(TaskMate aTaskMate, ReportType aReportType, DeviceType aDevice, DateTime aStartData, DateTime aEndData)
        {
            // A task that is cancelled before it starts fails at once with a cancellation message.
            if (aTaskMate.TaskCancel == true)
            {
                return new ActionResult()
                {
                    Status = ResultStatus.Exception,
                    ErrorMessage = "取消操作"
                };
            }
            try
            {
                ActionResult result = new ActionResult();

                // Polls every 100 ms until the TaskMate reaches Local or is cancelled. Local gives
                // OK, and cancellation gives an Exception status with no message.
                while (aTaskMate.TaskState != ReportTaskState.Local && aTaskMate.TaskCancel == false)
                {
                    System.Threading.Thread.Sleep(100);
                }
                if (aTaskMate.TaskState == ReportTaskState.Local)
                {
                    result.Status = ResultStatus.OK;
                }
                else
                {
                    result.Status = ResultStatus.Exception;
                }
                return result;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return new ActionResult()
                {
                    Status = ResultStatus.Exception,
                    ErrorMessage = ex.Message
                };
            }
        }
    }

    /// <summary>
    /// Holds the state of one queued download, shared by the waiting caller and the queue handler.
    /// </summary>
    public class DownloadTaskItem
    {
        public bool mIsComplate;
        public TaskMate mTaskMate;
        public DateTime mStartData;
        public DateTime mEndData;
        /// <summary>
        /// Starts as None and is replaced by DownloadTaskFun with the outcome of DownloadWorkFun.
        /// </summary>
        public ActionResult mResult = new ActionResult()
        {
            Status = ResultStatus.None
        };
        public ReportType aReportType;
        public string mTaskUuid;
        public DeviceType mDevice;
    }
}
