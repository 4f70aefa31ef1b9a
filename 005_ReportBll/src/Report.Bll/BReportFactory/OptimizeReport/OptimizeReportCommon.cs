/*
 * Gathers the data for an optimization plan report into one OptimizeReportData object. It queries
 * account figures for a current and a relative (comparison) period, split by PC and mobile, then
 * merges the two by date. It then adds the current period's top-cost plans, top-cost keywords and
 * top query words. The DBType on dbKey is set before each query group, so the order of those
 * assignments matters. A failed query is logged and leaves its list empty, while an exception
 * makes the method return false.
 */
using Report.Bll.QuerywordReport;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.MAccount;
using Report.Model.MKeyword;
using Report.Model.MPlan;
using Report.Model.MQueryword;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// 优化方案报告
    /// </summary>
    internal class OptimizeReportCommon
    {
        public static bool GetOptimizeReportData(DBKey aDBKey, OptimizeReportConfig aReportInfo, out OptimizeReportData oData)
        {
            // Cleared first so that every false return leaves the caller with null.
            oData = null;
            try
            {
                DBKey dbKey = aDBKey;
                OptimizeReportData optimizeReportData = new OptimizeReportData();
                //基本数据有效性验证
                if (aReportInfo == null)
                {
                    // A null config fails before any query runs.
                    return false;
                }
                // This seven-day query runs with the DBType exactly as the caller passed it,
                // before any reassignment below.
                AccountSevenCost accountSevenCost= Report.Bll.ReportDB.BAccountRpt.GetSevenDaysReport(dbKey);
                optimizeReportData.AccountSevenRpt = accountSevenCost;
                //1.1 账户数据
                #region 账户数据
                dbKey.DBType = EDBType.Account;
                List<MAccountRpt> list = null;
                List<MAccountRpt> list2 = null;

                ////PC
                list = BAccountRpt.GetPcReportData(dbKey, aReportInfo.CurrentStartDate, aReportInfo.CurrentEndDate);
                // A null result is only logged; the list stays empty and the method can still
                // return true.
                if (list != null)
                {
                    optimizeReportData.List_AccountRpt_PC.AddRange(list);
                }
                else
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error("查询PC账户报告信息失败");
                }

                List<MAccountRpt> list1 = BAccountRpt.GetPcReportData(dbKey, aReportInfo.RelativeStartDate, aReportInfo.RelativeEndDate);
                if (list1 != null)
                {
                    optimizeReportData.RefList_AccountRpt_PC.AddRange(list1);
                }
                else
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error("查询PC账户报告信息失败");
                }
                
                ////Mobile
                list2 = BAccountRpt.GetMobileReportData(dbKey, aReportInfo.CurrentStartDate, aReportInfo.CurrentEndDate);
                if (list2 != null)
                {
                    optimizeReportData.List_AccountRpt_Mobile.AddRange(list2);
                }
                else
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error("查询Mobile账户报告信息失败");
                }
                List<MAccountRpt> list3 = Report.Bll.ReportDB.BAccountRpt.GetMobileReportData(dbKey, aReportInfo.RelativeStartDate, aReportInfo.RelativeEndDate);
                if (list3 != null)
                {
                    optimizeReportData.RefList_AccountRpt_Mobile.AddRange(list3);
                }
                else
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error("查询Mobile账户报告信息失败");
                }
                ////PC+Mobile
                if (list != null && list2 != null)
                {
                    // The inner join on RDate keeps only dates present in both the PC and mobile
                    // lists, and a repeated date yields one row per matching pair. Example: PC
                    // cost 30, clicks 10 and mobile cost 20, clicks 15 give cost 50, clicks 25,
                    // CPC 2. With 500 impressions, CTR is 25*100.0/500 = 5, a percentage. Zero
                    // clicks or impressions give 0 instead of dividing by zero.
                    var query = from c in list
                                join m in list2 on c.RDate equals m.RDate
                                select new MAccountRpt
                                {
                                    RCost = c.RCost + m.RCost,
                                    RImpression = c.RImpression + m.RImpression,
                                    RClick = c.RClick + m.RClick,
                                    RCpc = c.RClick + m.RClick == 0 ? 0 : (c.RCost + m.RCost) / (c.RClick + m.RClick),
                                    RCtr = c.RImpression + m.RImpression == 0 ? 0 : (c.RClick + m.RClick) * 100.0 / (c.RImpression + m.RImpression),
                                    RDate = c.RDate
                                };
                    optimizeReportData.List_AccountRpt.AddRange(query);
                }
                // Same PC plus mobile merge for the relative period. It is skipped if either list
                // is null, which leaves the combined list empty.
                if (list1 != null && list3 != null)
                {
                    var query = from c in list1
                                join m in list3 on c.RDate equals m.RDate
                                select new MAccountRpt
                                {
                                    RCost = c.RCost + m.RCost,
                                    RImpression = c.RImpression + m.RImpression,
                                    RClick = c.RClick + m.RClick,
                                    RCpc = c.RClick + m.RClick == 0 ? 0 : (c.RCost + m.RCost) / (c.RClick + m.RClick),
                                    RCtr = c.RImpression + m.RImpression == 0 ? 0 : (c.RClick + m.RClick) * 100.0 / (c.RImpression + m.RImpression),
                                    RDate = c.RDate
                                };
                    optimizeReportData.RefList_AccountRpt.AddRange(query);
                }
                #endregion
                //1.2 计划数据
                dbKey.DBType = EDBType.Plan;
                // Plans, keywords and query words use only the current period; there is no
                // relative-period counterpart for them.
                List<MPlan> list4 = Report.Bll.PlanReport.BPlan.GetTop10CostPlan(dbKey, aReportInfo.CurrentStartDate, aReportInfo.CurrentEndDate);
                if (list4 != null)
                {
                    optimizeReportData.List_PlanRpt.AddRange(list4);
                }
                else
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error("查询计划报告Top10信息失败");
                }
                //1.3 关键词数据
                dbKey.DBType = EDBType.Keyword;
                // The last argument caps the keyword result at 10 rows.
                List<KeywordTopViewModel> list5 = Report.Bll.KeywordReport.BKeyword.GetKeywordTop10Cost(dbKey, aReportInfo.CurrentStartDate, aReportInfo.CurrentEndDate, 10);
                if (list5 != null)
                {
                    optimizeReportData.List_KeywordRpt.AddRange(list5);
                }
                else
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error("查询关键词报告Top20信息失败");
                }
                //1.4 搜索词数据
                dbKey.DBType = EDBType.Queryword;
                List<MQueryword> list6 = BQueryword.GetTop20(dbKey, aReportInfo.CurrentStartDate, aReportInfo.CurrentEndDate);
                if (list6 != null)
                {
                    optimizeReportData.List_QuerywordRpt.AddRange(list6);
                }
                else
                {
                    Report.Bll.Log.BllLog.Bll.Print.Error("查询搜索词报告Top10信息失败");
                }
                // Assigned only after every query has finished, so an exception thrown earlier
                // leaves oData null.
                oData = optimizeReportData;
            }
            catch (Exception ex)
            {
                // Any exception from a query or a merge is logged, and the whole call reports
                // failure.
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                return false;
            }
            return true;
        }
    }
}
