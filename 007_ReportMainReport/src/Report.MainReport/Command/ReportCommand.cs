/*
 * Runs report searches and online report downloads for an account. SearchReport queries the report
 * files under an optional filter and hands them to a callback. DownLoadOnlineReport rejects date
 * ranges longer than 90 days, wraps TaskStart in a TaskCommand and shows it in a modal progress
 * dialog. TaskStart first runs the account, plan, keyword and query-word report downloads in
 * parallel, then stores the banner summary in taskCommand.Data. It always reports completion
 * through Complate.
 */
using Report.Bll.ReportDownload.Report;
using Report.ExControls.Windows;
using Report.MainReport.CustomProgressBar;
using Report.MainReport.Log;
using Report.MainReport.Manage;
using Report.Model;
using CommEnum = Report.Model.CommEnum;
using Report.Model.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using Report.Bll.ReportDB;
using Report.Bll;
using Report.Model.MReportClient;
using Report.Bll.BReportClient;

namespace Report.MainReport.Command
{
    public class ReportCommand
    {
        /// <summary>
        /// 查询报告文件列表
        /// </summary>
        public static void SearchReport(DBKey aKey, Action<List<MReportFile>, ReportFileFilter> SearchCallBack, params object[] sParams)
        {
            try
            {
                // A null key returns without calling the callback.
                if (aKey == null)
                {
                    return;
                }

                ReportFileFilter filter = new ReportFileFilter();
                // Only the first extra argument is used. If it is missing, or is not a
                // ReportFileFilter, the filter becomes null, so the initial new instance is always
                // replaced.
                if (sParams != null && sParams.Length > 0)
                {
                    filter = sParams[0] as ReportFileFilter;
                }
                else
                {
                    filter = null;
                }
                List<MReportFile> fileList = BReportFile.GetReportFile(aKey, filter);

                // The callback receives the filter actually used, which may be null. Any exception
                // ends the search without a callback and without logging.
                if (SearchCallBack != null)
                    SearchCallBack(fileList, filter);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 下载在线报告
        /// </summary>
        public static bool DownLoadOnlineReport(ReportFileFilter reportFileFilter, TaskCommand.CompleteEventHandler completeEvent, bool getBanner = true, bool getBody = true)
        {
            try
            {
                // Comparing .Date ignores the time of day, and the range counts both ends. Dates
                // 89 days apart give 90 days and pass; 90 apart give 91 and are rejected. An end
                // before the start gives a negative count and passes.
                TimeSpan ts = reportFileFilter.EndDate.Date - reportFileFilter.StartDate.Date;
                //日期范围不能超过90天
                if (ts.Days + 1 > 90)
                {
                    MessageDialog.Show("所选日期范围超过90天，请重新选择！", "提示");
                    return false;
                }

                DBKey key = new DBKey() { DBType = CommEnum.EDBType.Account, Key = reportFileFilter.AccountId.ToString() };
                // 报表执行
                TaskCommand mReport = new TaskCommand(key, "更新报告", TaskStart, CommEnum.ETaskType.Downloading, true);
                // Attached before the dialog opens, so the handler sees the Complate call made at
                // the end of TaskStart.
                mReport.CompleteEvent += completeEvent;
                TaskProgressBar mProgress = new TaskProgressBar(mReport, false, false, true);
                // TaskStart reads its params as filter, getBanner, getBody, in the same order as
                // these arguments.
                mProgress.ShowDialog(reportFileFilter,getBanner,getBody);
                // True only means the dialog was shown, not that the download succeeded.
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("DownLoadOnlineReport Error:" + ex);
                return false;
            }
        }

        private static void TaskStart(TaskCommand taskCommand, params object[] param)
        {
            bool success = false;
            try
            {
                ReportFileFilter reportFileFilter = param[0] as ReportFileFilter;
                // Returning here still runs the finally block, so the task completes with success
                // false.
                if (reportFileFilter == null)
                {
                    
                    return;
                }

                // Unboxing throws if these are not bools. The exception is caught, logged, and the
                // task completes with success false.
                bool getBanner = (bool)param[1];
                bool getBody = (bool)param[2];

                // 先下载报告, 概况再读下载后的数据
                if (getBody)
                {
                    GetBodyReport(taskCommand, reportFileFilter);
                }
                if (getBanner)
                {
                    GetBannerReport(taskCommand, reportFileFilter);
                }
                // Reached even when the banner step failed, because GetBannerReport catches its
                // own errors.
                success = true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_TaskStart Error:" + ex);
            }
            finally
            {
                //修改标记，通知完成
                taskCommand.Complate(success, taskCommand.Data);
            }
        }


        //获取Banner报告
        private static void GetBannerReport(TaskCommand taskCommand, ReportFileFilter reportFileFilter)
        {
            try
            {
                // R_Report holds the selected range and L_Report the seven-day figures. Either can
                // be null when its query fails.
                GaiLanReport lrpt = new GaiLanReport();

                lrpt.R_Report = ReportCommand.GetReportCost(reportFileFilter.AccountId, reportFileFilter.StartDate, reportFileFilter.EndDate);
                lrpt.L_Report = ReportCommand.SevenCost(reportFileFilter.AccountId);

                taskCommand.Data = lrpt;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("GetBannerReport Error:" + ex);
            }
        }

        /// <summary>
        /// 七天统计
        /// </summary>
        private static AccountSevenCost SevenCost(long accountId)
        {
            try
            {
                return BAccountRpt.GetSevenDaysReport(new DBKey()
                {
                    DBType = CommEnum.EDBType.Account,
                    Key = accountId.ToString()
                });
            }
            catch (Exception ex)
            {
                // A failure returns null without logging, and the banner still gets set.
                return null;
            }
        }

        private static AccountSevenCost GetReportCost(long accountId, DateTime start, DateTime end)
        {
            try
            {
                return BAccountRpt.GetAccountReportFromDateRange(new DBKey()
                {
                    DBType = CommEnum.EDBType.Account,
                    Key = accountId.ToString()
                }, start, end);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        //获取RPT报告
        private static void GetBodyReport(TaskCommand mCommand, ReportFileFilter reportFileFilter)
        {
            //账户报告
            //计划报告
            //关键词报告
            //搜索词报告
            System.Threading.Tasks.Parallel.Invoke(
                () =>
                {
                    // Parallel.Invoke blocks until all four managers finish and share the same
                    // command. Exceptions from any of them are gathered into an AggregateException
                    // that reaches TaskStart's catch, so the banner step is skipped.
                    new AccountReportManager(mCommand).StartMission(reportFileFilter.StartDate, reportFileFilter.EndDate);
                }, () =>
                {
                    new PlanReportManager(mCommand).StartMission(reportFileFilter.StartDate, reportFileFilter.EndDate);
                }, () =>
                {
                    new KeywordReportManager(mCommand).StartMission(reportFileFilter.StartDate, reportFileFilter.EndDate);
                }, () =>
                {
                    new QuerywordReportManager(mCommand).StartMission(reportFileFilter.StartDate, reportFileFilter.EndDate);

                });

        }

    }
}
