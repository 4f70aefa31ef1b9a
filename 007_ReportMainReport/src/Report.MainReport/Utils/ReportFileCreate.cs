/*
 * Produces one optimized report file for a TaskMate while feeding estimated progress to a
 * TaskCommand. Create starts a background polling thread, then runs CreateReport on the calling
 * thread. CreateReport downloads data for the current and relative periods, renders a PPTX or PDF,
 * writes the task status to the local database and invokes the task's status callback. The two
 * threads share mStep: CreateReport advances it stage by stage, and ReportThreadFun turns each
 * stage into progress values on a 0 to 70 total scale. Create finally sets mStep to Complate,
 * which stops the polling loop.
 */
using Pro.Common;
using Report.Bll.BCommons;
using BLLManager = Report.Bll.BLLManager;
using OptimizeReport = Report.Bll.BReportFactory.OptimizeReport;
using BReportClient = Report.Bll.BReportClient;
using Report.Bll.ReportDownload.Report;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.Common.CreateReport;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Report.MainReport.Utils
{
    /// <summary>
    /// 报告文件创建工具
    /// </summary>
    public class ReportFileCreate
    {
        /// <summary>
        /// 任务指令
        /// </summary>
        private TaskCommand mCommand;
        /// <summary>
        /// 报告状态轮询线程
        /// </summary>
        private Thread mReportThread;
        /// <summary>
        /// 总步骤
        /// </summary>
        /// 
        private int taskCount;
        /// <summary>
        /// 当前步骤数
        /// </summary>
        private DownloadReportValueStep mStep;
        /// <summary>
        /// 当前步骤时间
        /// </summary>
        private double mStepMax;
        /// <summary>
        /// 当前步骤值
        /// </summary>
        private double mStepValue;
        /// <summary>
        /// 总时间
        /// </summary>
        private double mTotalMax;
        /// <summary>
        /// 总数据值
        /// </summary>
        private double mTotalValue;
        /// <summary>
        /// 当前保存值
        /// </summary>
        private double mSaveDataValue;
        /// <summary>
        /// 保存总值
        /// </summary>
        private double mSaveDataMax;

        /// <summary>
        /// The command supplies the cancellation and completion flags, the key read in Create and
        /// the sink for progress reports; every method here reads it.
        /// </summary>
        public ReportFileCreate(TaskCommand aCommand)
        {
            mCommand = aCommand;
        }

        /// <summary>
        /// 创建Report文件
        /// </summary>
        /// <param name="aTaskMate"></param>
        /// <returns></returns>
        public bool Create(TaskMate aTaskMate)
        {
            try
            {
                //开启线程,查询当前任务情况
                //判断当前句柄是否完成 设计一个轮询机制
                mStep = DownloadReportValueStep.None;
                // The polling thread is created only while mReportThread is null. As a background
                // thread, it does not keep the process alive.
                if (mReportThread == null)
                {
                    mReportThread = new Thread(new ThreadStart(ReportThreadFun));
                    mReportThread.IsBackground = true;
                    mReportThread.Start();
                }
                MyConvert.ToLong(mCommand.Key.Key);
                ActionResult result = CreateReport(aTaskMate);
                // Complate ends the polling loop at its next check. The final report below shows
                // the total and the last stage as full: 70 of 70 overall and 20 of 20 for
                // GeneratorReport.
                mStep = DownloadReportValueStep.Complate;
                //发送进度条
                CreateReportViewModel vmodel = new CreateReportViewModel();
                vmodel.Step = DownloadReportValueStep.GeneratorReport;
                vmodel.StepCurrentValue = 20;
                vmodel.StepMaxValue = 20;
                SendReportValue(70, 70, vmodel);
                // The return value reflects only CreateReport's status; progress has already been
                // reported as complete either way.
                if (result.Status == ResultStatus.OK)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
            finally
            {
                // Also set on the exception path, so the polling thread leaves its loop.
                mStep = DownloadReportValueStep.Complate;
            }
        }


        //线程轮询进度条
        public void ReportThreadFun()
        {
            try
            {
                // A command that is already cancelled or complete receives no progress reports
                // from this thread.
                if (mCommand.IsCancel || mCommand.IsComplate) return;
                var lastStep = DownloadReportValueStep.None;
                mStepValue = 0; 
                mStepMax = 10;
                mTotalValue = 0;
                // The total scale is 70: three stages worth 10 and two worth 20, matching the 70
                // used by Create's final report.
                mTotalMax = 10 * 3 + 20*2;
                var preTotalValue = 0;
                while (mStep != DownloadReportValueStep.Complate)
                {
                    //如果已经完成则退出
                    if (mCommand.IsCancel || mCommand.IsComplate) return;
                    //发送进度条
                    //发现步骤不一致则发送最终任务数值
                    if (mStep != lastStep)
                    {
                        // On a stage change, the stage just left is first reported as full
                        // (mStepMax of mStepMax) together with the running total, so it shows as
                        // finished before the next stage starts.
                        CreateReportViewModel vm = new CreateReportViewModel();
                        vm.Step = lastStep;
                        vm.StepCurrentValue = mStepMax;
                        vm.StepMaxValue = mStepMax;
                        SendReportValue(mTotalValue, mTotalMax, vm);
                        //步骤前进,执行初始化
                        mStepValue = 0;
                        // The new stage's maximum is chosen from the integer value of the stage
                        // being left: below 3 gives 10, otherwise 20.
                        if ((int)lastStep < 3)
                            mStepMax = 10;
                        else
                            mStepMax = 20;
                        lastStep = mStep;
                        //叠加前面所有步骤的数值
                        preTotalValue = (int)lastStep * 10;
                        // preTotalValue is the stage's integer value times 10, plus 10 more for
                        // GeneratorReport. For example, a stage with integer value 2 starts at 20
                        // on the 70 scale.
                        if (lastStep == DownloadReportValueStep.GeneratorReport)
                            preTotalValue += 10;
                        mTotalValue = preTotalValue;
                    }

                    //发送当前进度
                    CreateReportViewModel current = new CreateReportViewModel();
                    current.Step = lastStep;
                    current.StepCurrentValue = mStepValue;
                    current.StepMaxValue = mStepMax;
                    SendReportValue(mTotalValue, mTotalMax, current);

                    //未完成的任务,1-2步骤的进度条
                    if ((int)lastStep < 2)
                    {
                        //递减预测
                        double step = (mStepMax - mStepValue) / 2;
                        // Stages below 2 move half the remaining distance on each tick. With
                        // mStepMax 10, the value goes 0, 5, 7.5, 8.75 and approaches 10, and the
                        // clamp below keeps it from passing mStepMax.
                        mStepValue += step;
                        if (mStepValue > mStepMax)
                            mStepValue = mStepMax;
                        mTotalValue = preTotalValue + mStepValue;
                    }
                    //未完成的任务,3-4步骤的进度条
                    else if ((int)lastStep < 4)
                    {
                        // Stages 2 and 3 creep by 1% of the remaining distance per tick and stop
                        // growing once past 70% of mStepMax. For example, with mStepMax 20 the
                        // value goes 0, 0.2, 0.398 and so on until it exceeds 14.
                        if (mStepValue <= mStepMax * 0.7)
                        {
                            double step = (mStepMax - mStepValue) / 100;
                            mStepValue += step;
                        }
                        mTotalValue = preTotalValue + mStepValue;
                    }
                    else if (lastStep == DownloadReportValueStep.GeneratorReport)
                    {
                        // For GeneratorReport, progress is the saved-data ratio scaled to 20. A
                        // zero value or a zero maximum yields 0, which also avoids dividing by
                        // zero.
                        if (mSaveDataValue == 0 || mSaveDataMax == 0)
                        {
                            mStepValue = 0;
                        }
                        else
                        {
                            mStepValue = 20 * (mSaveDataValue / mSaveDataMax);
                        }
                        mTotalValue = preTotalValue + mStepValue;
                    }

                    // Polls every 100 ms; each tick sends the current values first and then
                    // advances the estimate for the next tick.
                    Thread.Sleep(100);
                }

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 直接下载报告数据
        /// </summary>
        /// <param name="aTaskMate"></param>
        /// <param name="aDevice"></param>
        /// <param name="aStartData"></param>
        /// <param name="aEndData"></param>
        /// <returns></returns>
        public ActionResult DownLoadReport(TaskMate aTaskMate, DeviceType aDevice, DateTime aStartData, DateTime aEndData)
        {
            ActionResult result = new ActionResult();
            try
            {
                #region 报告数据检查
                // Cancellation is checked before any download work starts.
                if (mCommand.IsCancel) return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                #endregion 报告数据检查

                #region 授权管理
                var auth = BLLManager.AuthHeaderFactory.GetAuthHeaderByID(aTaskMate.TaskAccountID);
                // The auth header and the config cast only gate the download; neither is passed to
                // the managers, which receive just mCommand and the date range.
                if (auth == null) return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                #endregion 授权管理

                #region 报告数据
                var value = aTaskMate.TaskReportConfig as OptimizeReport.OptimizeReportConfig;
                if (value == null) return new ActionResult { Status = ResultStatus.Exception, ErrorMessage = "用户创建报告信息失败" };
                #endregion 报告数据

                #region 下载报告数据
                // Parallel.Invoke runs the account, plan, keyword and query-word downloads
                // concurrently and returns only after all four finish. If any of them throws, the
                // AggregateException lands in the catch below and the whole download counts as
                // failed.
                Parallel.Invoke(
                    () =>
                    {
                        AccountReportManager arm = new AccountReportManager(mCommand);
                        arm.StartMission(aStartData,aEndData);
                    },
                   () =>
                   {
                       PlanReportManager prm = new PlanReportManager(mCommand);
                       prm.StartMission(aStartData,aEndData);
                   },
                   () =>
                   {
                       KeywordReportManager krm = new KeywordReportManager(mCommand);
                       krm.StartMission(aStartData,aEndData);
                   },
                   () =>
                   {
                       QuerywordReportManager qrm = new QuerywordReportManager(mCommand);
                       qrm.StartMission(aStartData,aEndData);
                   });

                #endregion 下载报告数据

                return new ActionResult { Status = ResultStatus.OK, ErrorMessage = "下载数据成功" };
            }
            catch (Exception ex)
            {
                return new ActionResult { Status = ResultStatus.Exception, ErrorMessage = "下载报告数据异常" + ex };
            }
        }

        /// <summary>
        /// 创建报告文件
        /// </summary>
        /// <param name="aTaskMate"></param>
        /// <returns></returns>
        public ActionResult CreateReport(TaskMate aTaskMate)
        {
            ActionResult result = new ActionResult();
            try
            {
                #region 报告数据检查
                if (mCommand.IsCancel)
                {
                    result = new ActionResult { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                    return result;
                }

                #endregion 报告数据检查

                #region 公共数据
                // Addresses the ReportClient database by account ID; the key is used for the task
                // status update at the end.
                var key = new DBKey();
                key.Key = aTaskMate.TaskAccountID.ToString();
                key.DBType = Report.Model.CommEnum.EDBType.ReportClient;
                // A config that is not an OptimizeReportConfig leaves reportConfig null, so its
                // first use below throws and the catch returns an exception result.
                OptimizeReport.OptimizeReportConfig reportConfig = aTaskMate.TaskReportConfig as OptimizeReport.OptimizeReportConfig;
                #endregion 公共数据

                #region 下载报告数据
                if (mCommand.IsCancel)
                {
                    result = new ActionResult { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                    return result;
                }

                // The current-period download must succeed for the method to continue.
                result = DownLoadReport(aTaskMate, reportConfig.DeviceType, reportConfig.CurrentStartDate, reportConfig.CurrentEndDate);
                if (result.Status != ResultStatus.OK)
                {
                    return result;
                }

                // Each mStep assignment tells the polling thread that a new stage has begun.
                mStep = DownloadReportValueStep.DownloadRelativeData;

                if (mCommand.IsCancel)
                {
                    result = new ActionResult { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                    return result;
                }

                result = DownLoadReport(aTaskMate, reportConfig.DeviceType, reportConfig.RelativeStartDate, reportConfig.RelativeEndDate);

                mStep = DownloadReportValueStep.CreateReportFile;

                if (mCommand.IsCancel)
                {
                    result = new ActionResult { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                    return result;
                }
                string fileName = "";
                // If Extension is neither PPTX nor PDF, no file is created and result keeps the
                // relative-period download's outcome.
                switch (reportConfig.Extension)
                {
                    case FileExtension.PPTX:
                        result = OptimizeReport.OptimizeReportPPT.CreateReportWork(aTaskMate, reportConfig, out fileName);
                        break;
                    case FileExtension.PDF:
                        result = OptimizeReport.OptimizeReportPDF.CreateReportWork(aTaskMate, reportConfig, out fileName);
                        break;
                }

                mStep = DownloadReportValueStep.UpdatingData;
                // Both branches update only the TaskStatus and Remark columns of the row whose
                // TaskUuid matches the task.
                if (result.Status == ResultStatus.OK)
                {
                    // A cancel that arrives after a successful render returns before the database
                    // update, and the finally block then marks the task as Exception.
                    if (mCommand.IsCancel)
                    {
                        result = new ActionResult { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                        return result;
                    }
                    aTaskMate.TaskState = ReportTaskState.Complete;
                    //更新数据库状态
                    //1更新本地数据库
                    MReportTask task = new Report.Model.MReportClient.MReportTask();
                    task.TaskUuid = aTaskMate.TaskUuid;
                    task.TaskStatus = (byte)ReportTaskState.Complete;
                    task.Remark = "";

                    BReportClient.BReportTask.Update(key,
                        new List<SqlWhere> { new SqlWhere { ColumnName = "TaskUuid", Search = ESqlSearchSign.Equal, Connection = ESqlConnectionSign.AND, Value = aTaskMate.TaskUuid } }, new List<MReportTask> { task }, new string[] { "TaskStatus", "Remark" });
                }
                else
                {
                    // On failure, the in-memory task drops its file info and takes the error
                    // message as its remark; the same message is written to the database row.
                    aTaskMate.TaskState = ReportTaskState.Exception;
                    aTaskMate.ReportFileInfo = null;
                    aTaskMate.TaskRemark = result.ErrorMessage;
                    //更新数据库状态

                    MReportTask task = new Report.Model.MReportClient.MReportTask();
                    task.TaskUuid = aTaskMate.TaskUuid;
                    task.TaskStatus = (byte)ReportTaskState.Exception;
                    task.Remark = result.ErrorMessage;

                    SqlWhere where = new SqlWhere();
                    where.ColumnName = "TaskUuid";
                    where.Search = ESqlSearchSign.Equal;
                    where.Connection = ESqlConnectionSign.AND;
                    where.Value = aTaskMate.TaskUuid;

                    BReportClient.BReportTask.Update(key,
                        new List<SqlWhere> { where }, new List<MReportTask> { task }, new string[] { "TaskStatus", "Remark" });

                }
                return result;
                #endregion 下载报告数据
            }
            catch (Exception ex)
            {
                result = new ActionResult { Status = ResultStatus.Exception, ErrorMessage = "异常错误," + ex };
                return result;
            }
            finally
            {
                // Applies to every exception result, including cancellations and the catch block,
                // so aTaskMate's state matches what the status callback sees; the callback then
                // runs on every exit path.
                if (result.Status == ResultStatus.Exception)
                {
                    aTaskMate.TaskState = ReportTaskState.Exception;
                    aTaskMate.ReportFileInfo = null;
                    aTaskMate.TaskRemark = result.ErrorMessage;
                }
                //发送状态
                if (aTaskMate.TaskStatusCallback != null)
                    aTaskMate.TaskStatusCallback(aTaskMate);
                // Moves the polling thread into its GeneratorReport stage until Create sets
                // Complate.
                mStep = DownloadReportValueStep.GeneratorReport;
            }
        }

        /// <summary>
        /// 发送报告进度条
        /// </summary>
        /// <param name="aTotalValue"></param>
        /// <param name="aTotalMaxvalue"></param>
        /// <param name="aStepValue"></param>
        private void SendReportValue(double aTotalValue, double aTotalMaxvalue, CreateReportViewModel aStepValue)
        {
            try
            {
                // Exceptions from the progress sink are logged and swallowed, so a failed report
                // stops neither the polling loop nor Create.
                mCommand.ReportValue(aTotalValue, aTotalMaxvalue, aStepValue);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }


    }


}
