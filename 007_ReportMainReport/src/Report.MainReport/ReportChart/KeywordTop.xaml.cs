/*
 * Shows four top-keyword lists (by clicks, impressions, cost and cost per click), each in a
 * ListView inside tabControl. LoadDataSource runs four separate SQL queries against the keyword
 * table of the database picked by the DBKey. Each query groups rows by keywordid over a whole-day
 * date range, optionally filtered by rtype, and sorts by its own metric, limited to
 * ReportConfig.Report_KeywordTopNum rows. ReaderToModel maps each row to a ChartKeywordModel. Each
 * SetDataSource_ method binds the list, or falls back to its Clear method, which shows a
 * placeholder tooltip when there are no rows. Every step logs its own exceptions, so one failing
 * list does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using Report.Bll.BLLManager;
using Report.Model;
using Report.MainReport.Log;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Report;

using Pro.Common;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// KeywordTop.xaml 的交互逻辑
    /// </summary>
    public partial class KeywordTop : UserControl
    {
        /// <summary>
        /// The lists are cleared at once, so every tab shows the placeholder tooltip until a load
        /// supplies rows.
        /// </summary>
        public KeywordTop()
        {
            InitializeComponent();
            InitControl();
        }

        private void InitControl()
        {
            try
            {
                ClearDataSource();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清楚数据源
        /// </summary>
        public void ClearDataSource()
        {
            try
            {
                //清除数据源
                ClearDataSource_Click();
                // Each clear method has its own try/catch, so a failure in one still lets the
                // remaining lists be cleared.
                ClearDataSource_Cost();
                ClearDataSource_Impression();
                ClearDataSource_Cpc();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        #region 公共方法----设置数据源
        /// <summary>
        /// 加载数据到视图
        /// </summary>
        /// <param name="aReportKey"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        public void LoadDataSource(DBKey aReportKey, DeviceType aReportDeviceType, DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                // The four loads run in turn on the calling thread, each with its own query. Each
                // load catches and logs its own errors, so the outer catch only sees what escapes
                // them, and one failing tab does not block the rest.
                LoadDataSource_Cost(aReportKey, aStartDate, aEndDate, aReportDeviceType);
                LoadDataSource_Impression(aReportKey, aStartDate, aEndDate, aReportDeviceType);
                LoadDataSource_Click(aReportKey, aStartDate, aEndDate, aReportDeviceType);
                LoadDataSource_Cpc(aReportKey, aStartDate, aEndDate, aReportDeviceType);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        #region 热门点击关键词
        /// <summary>
        /// 设置数据源
        /// </summary>
        public void SetDataSource_Click(List<ChartKeywordModel> aData)
        {
            try
            {
                // A null or empty result goes through the clear path, so the list shows the
                // placeholder tooltip instead of an empty grid.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Click();
                    return;
                }
                InvokeHelper.InvokeOnCheck(tabControl, () =>
                {
                    // The list object itself becomes the ItemsSource; a plain List raises no
                    // change notifications, so a refresh needs a new call with a new list.
                    ListViewClick.ItemsSource = aData;
                    ListViewClick.ToolTip = null;//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清楚控件数据源
        /// </summary>
        public void ClearDataSource_Click()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(tabControl, () =>
                {
                    ListViewClick.ItemsSource = null;
                    ListViewClick.ToolTip = "暂无数据";//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载数据到视图
        /// </summary>
        /// <param name="aReportKey"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        public void LoadDataSource_Click(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, DeviceType aReportDeviceType)
        {
            try
            {
                List<ChartKeywordModel> list = new List<ChartKeywordModel>();
                //=====数据源数据=====
                System.Data.Common.DbConnection conn = BLLFactory.DBManager.DbCon.GetConn(aReportKey);   
                string cmdText = "";
                // Both bounds drop the time of day. For a single day D in yyyy-MM-dd form, the
                // range runs from "D 00:00:00" to "D 23:59:59", so the end day is fully included.
                string strStartDate = GetDateTimeBeginStr(aStartDate);
                string strEndDate = GetDateTimeEndStr(aEndDate);
                // PC and Mobile share one branch, where the enum is cast to int to filter rtype;
                // All leaves out the rtype filter. Any other DeviceType leaves cmdText empty.
                switch (aReportDeviceType)
                {
                    case DeviceType.PC:
                    case DeviceType.Mobile:
                        // The per-keyword sums are cross-joined with a one-row subquery that
                        // totals clicks under the same filters, so every row carries allClick. The
                        // columns this query does not compute are returned as 0, because
                        // ReaderToModel reads all ten columns from every query.
                        cmdText = @"select planname,groupname,keywordname,sum(rimpression) totalViews,sum(rclick) totalClick,sum(rcost) totalCost, sumClickTb.allClick,0 as totalCpc,0 as allViews,0 as allCost from [keyword],
                                    (select sum(rclick) allClick from [keyword] where  rtype=" + (int)aReportDeviceType + @" and rdate between '" + strStartDate + @"' and '" + strEndDate + @"') sumClickTb
                                    where rtype=" + (int)aReportDeviceType + @" and rdate between '" + strStartDate + @"' and '" + strEndDate + @"'
                                    group by keywordid order by totalClick desc limit " + ReportConfig.Report_KeywordTopNum + ";";
                        break;
                    case DeviceType.All:
                        cmdText = @"select planname,groupname,keywordname,sum(rimpression) totalViews,sum(rclick) totalClick,sum(rcost) totalCost, sumClickTb.allClick,0 as totalCpc,0 as allViews,0 as allCost from [keyword],
                                    (select sum(rclick) allClick from [keyword] where  rdate between '" + strStartDate + @"' and '" + strEndDate + @"') sumClickTb
                                    where rdate between '" + strStartDate + @"' and '" + strEndDate + @"'
                                    group by keywordid order by totalClick desc limit " + ReportConfig.Report_KeywordTopNum + ";";
                        break;
                }
                // The reader is disposed by the using block. Rows that ReaderToModel cannot map
                // come back as null and are skipped, so one bad row does not drop the whole list.
                using (System.Data.Common.DbDataReader reader = BLLFactory.Keyword.GetCustomCommand(conn, cmdText).ExecuteReader())
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            var item = ReaderToModel(reader);
                            if (item != null)
                            {
                                list.Add(item);
                            }
                        }
                    }
                }
                // An empty list is passed on as well, and SetDataSource_Click then turns it into
                // the cleared, placeholder state.
                SetDataSource_Click(list);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        #region 热门展示关键词

        /// <summary>
        /// 模型转换方法
        /// </summary>
        /// <returns></returns>
        private static ChartKeywordModel ReaderToModel(System.Data.Common.DbDataReader aReader)
        {
            // Shared by all four queries: each column is read by name and converted with
            // MyConvert. If any lookup or conversion throws, for example because a column is
            // missing from a query, the error is logged and null is returned, and the callers then
            // drop that row.
            try
            {
                return new ChartKeywordModel()
                {
                    AllCost = MyConvert.ToDouble(aReader["allCost"]),
                    AllViews=MyConvert.ToLong(aReader["allViews"]),
                    AllClick = MyConvert.ToLong(aReader["allClick"]),
                    Click = MyConvert.ToLong(aReader["totalClick"]),
                    Cost = MyConvert.ToDouble(aReader["totalCost"]),
                    Views = MyConvert.ToLong(aReader["totalViews"]),
                    Cpc = Math.Round(MyConvert.ToDouble(aReader["totalCpc"]), 2),
                    PlanName = aReader["PlanName"].ToString(),
                    GroupName = aReader["GroupName"].ToString(),
                    KeywordName = aReader["KeywordName"].ToString()

                };

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 设置数据源--展示
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource_Impression(List<ChartKeywordModel> aData)
        {
            try
            {
                // Same rule as the click list: a null or empty list clears the impression tab
                // instead of binding.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Impression();
                    return;
                }
                InvokeHelper.InvokeOnCheck(tabControl, () =>
                {
                    // The impression tab binds to the list as given, in the order the query
                    // returned it.
                    ListViewImpression.ItemsSource = aData;
                    ListViewImpression.ToolTip = null;//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清楚控件数据源--关键词展示
        /// </summary>
        public void ClearDataSource_Impression()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(tabControl, () =>
                {
                    ListViewImpression.ItemsSource = null;
                    ListViewImpression.ToolTip = "暂无数据";//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载数据到视图--展示
        /// </summary>
        /// <param name="aReportKey"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        internal void LoadDataSource_Impression(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate,DeviceType aReportDeviceType)
        {
            try
            {
                List<ChartKeywordModel> list = new List<ChartKeywordModel>();
                //=====数据源数据=====
                System.Data.Common.DbConnection conn = BLLFactory.DBManager.DbCon.GetConn(aReportKey);
                string cmdText = "";
                string strStartDate = GetDateTimeBeginStr(aStartDate);
                string strEndDate = GetDateTimeEndStr(aEndDate);
                switch (aReportDeviceType)
                {
                    case DeviceType.PC:
                    case DeviceType.Mobile:
                        // Follows the click query's layout, but the subquery totals impressions
                        // into allViews and rows are sorted by totalViews, so the tab lists the
                        // most-shown keywords first.
                        cmdText = @"select planname,groupname,keywordname,sum(rimpression) totalViews,sum(rclick) totalClick,sum(rcost) totalCost,sumViewsTb.allViews ,0 as totalCpc,0 as allClick,0 as allCost from [keyword],
                                    (select sum(rimpression) allViews from [keyword] where rtype=" + (int)aReportDeviceType + @" and rdate between '" + strStartDate + @"' and '" + strEndDate + @"') sumViewsTb 
                                    where rtype=" + (int)aReportDeviceType + @" and rdate between '" + strStartDate + @"' and '" + strEndDate + @"'
                                    group by keywordid order by totalViews desc limit " + ReportConfig.Report_KeywordTopNum + ";";
                        break;
                    case DeviceType.All:
                        cmdText = @"select planname,groupname,keywordname,sum(rimpression) totalViews,sum(rclick) totalClick,sum(rcost) totalCost, sumViewsTb.allViews,0 as totalCpc,0 as allClick,0 as allCost from [keyword],
                                    (select sum(rimpression) allViews from [keyword] where rdate between '" + strStartDate + @"' and '" + strEndDate + @"') sumViewsTb
                                    where rdate between '" + strStartDate + @"' and '" + strEndDate + @"'
                                    group by keywordid order by totalViews desc limit " + ReportConfig.Report_KeywordTopNum + ";";
                        break;
                }
                // The read loop matches the click tab: unmapped rows are skipped and the reader is
                // disposed afterwards.
                using (System.Data.Common.DbDataReader reader = BLLFactory.Keyword.GetCustomCommand(conn, cmdText).ExecuteReader())
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            var item = ReaderToModel(reader);
                            if (item != null)
                            {
                                list.Add(item);
                            }
                        }
                    }
                }
                // Handing over an empty list clears the impression tab through
                // SetDataSource_Impression.
                SetDataSource_Impression(list);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        #region 消费关键词
        /// <summary>
        /// 设置数据源--消费
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource_Cost(List<ChartKeywordModel> aData)
        {
            try
            {
                // A null or empty list clears the cost tab instead of binding.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Cost();
                    return;
                }
                InvokeHelper.InvokeOnCheck(tabControl, () =>
                {
                    ListViewCost.ItemsSource = aData;
                    ListViewCost.ToolTip = null;//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清楚控件数据源--关键词消费
        /// </summary>
        public void ClearDataSource_Cost()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(tabControl, () =>
                {
                    ListViewCost.ItemsSource = null;
                    ListViewCost.ToolTip = "暂无数据";//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载数据到视图--消费
        /// </summary>
        /// <param name="aReportKey"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        internal void LoadDataSource_Cost(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, DeviceType aReportDeviceType)
        {
            try
            {
                List<ChartKeywordModel> list = new List<ChartKeywordModel>();
                //=====数据源数据=====
                System.Data.Common.DbConnection conn = BLLFactory.DBManager.DbCon.GetConn(aReportKey);
                string cmdText = "";
                string strStartDate = GetDateTimeBeginStr(aStartDate);
                string strEndDate = GetDateTimeEndStr(aEndDate);
                switch (aReportDeviceType)
                {
                    case DeviceType.PC:
                    case DeviceType.Mobile:
                         // The subquery totals rcost into allCost, and rows are sorted by
                         // totalCost. Here rdate and keywordid are written with the [keyword]
                         // table prefix, while the other columns are left unqualified.
                         cmdText = @"select planname,groupname,keywordname,sum(rimpression) totalViews,sum(rclick) totalClick,sum(rcost) totalCost, sumCostTb.allCost,0 as allViews,0 as allClick,0 as totalCpc from [keyword], 
                                     (select sum(rcost) allCost from [keyword] where rtype=" + (int)aReportDeviceType + @" and rdate between '" + strStartDate + @"' and '" + strEndDate + @"') sumCostTb
                                     where rtype=" + (int)aReportDeviceType + @" and [keyword].rdate between '" + strStartDate + @"' and '" + strEndDate + @"'
                                     group by [keyword].keywordid order by totalCost desc limit " + ReportConfig.Report_KeywordTopNum + ";";
                        break;
                    case DeviceType.All:
                        cmdText = @"select planname,groupname,keywordname,sum(rimpression) totalViews,sum(rclick) totalClick,sum(rcost) totalCost, sumCostTb.allCost,0 as allViews,0 as allClick,0 as totalCpc from [keyword], 
                                     (select sum(rcost) allCost from [keyword] where rdate between '" + strStartDate + @"' and '" + strEndDate + @"') sumCostTb
                                     where [keyword].rdate between '" + strStartDate + @"' and '" + strEndDate + @"'
                                     group by [keyword].keywordid order by totalCost desc limit " + ReportConfig.Report_KeywordTopNum + ";";
                        break;
                }
                // The read loop matches the other tabs: unmapped rows are skipped and the reader
                // is disposed afterwards.
                using (System.Data.Common.DbDataReader reader = BLLFactory.Keyword.GetCustomCommand(conn, cmdText).ExecuteReader())
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            var item = ReaderToModel(reader);
                            if (item != null)
                            {
                                list.Add(item);
                            }
                        }
                    }
                }
                // Handing over an empty list clears the cost tab through SetDataSource_Cost.
                SetDataSource_Cost(list);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        #region cpc点击关键词 消费/点击
        /// <summary>
        /// 设置数据源
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource_Cpc(List<ChartKeywordModel> aData)
        {
            try
            {
                // A null or empty list clears the cost-per-click tab instead of binding.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Cpc();
                    return;
                }
                InvokeHelper.InvokeOnCheck(tabControl, () =>
                {
                    ListViewCpc.ItemsSource = aData;
                    ListViewCpc.ToolTip = null;//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清楚控件数据源--关键词cpc
        /// </summary>
        public void ClearDataSource_Cpc()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(tabControl, () =>
                {
                    ListViewCpc.ItemsSource = null;
                    ListViewCpc.ToolTip = "暂无数据";//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载数据到视图
        /// </summary>
        /// <param name="aReportKey"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        internal void LoadDataSource_Cpc(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, DeviceType aReportDeviceType)
        {
            try
            {
                // Unlike the other three loads, this query has no subquery for a grand total, so
                // allViews, allClick and allCost are all returned as 0.
                List<ChartKeywordModel> list = new List<ChartKeywordModel>();

                //=====数据源数据=====
                System.Data.Common.DbConnection conn = BLLFactory.DBManager.DbCon.GetConn(aReportKey);


                string cmdText = "";

                // The date bounds are formatted inline in the query text instead of being held in
                // local variables, but they use the same helpers and give the same whole-day
                // range.
                switch (aReportDeviceType)
                {
                    case DeviceType.PC:
                    case DeviceType.Mobile:
                        // totalCpc is each keyword's summed cost divided by its summed clicks; for
                        // example, cost 36 over 12 clicks gives 3. Rows are sorted by this value.
                        // The extra keywordid column is returned but ReaderToModel does not read
                        // it.
                        cmdText = @"select planname,groupname,keywordid,keywordname,sum(rimpression) totalViews,sum(rclick) totalClick,sum(rcost) totalCost, sum(rcost) / sum(rclick) totalCpc,0 as allViews,0 as allClick,0 as allCost from [keyword] where rtype=" + (int)aReportDeviceType + @" and rdate between '" + GetDateTimeBeginStr(aStartDate) + @"' and '" + GetDateTimeEndStr(aEndDate) + @"'
                                     group by keywordid order by totalCpc desc limit " + ReportConfig.Report_KeywordTopNum + ";";
                        break;
                    case DeviceType.All:
                        cmdText = @"select planname,groupname,keywordid,keywordname,sum(rimpression) totalViews,sum(rclick) totalClick,sum(rcost) totalCost, sum(rcost) / sum(rclick) totalCpc,0 as allViews,0 as allClick,0 as allCost from [keyword] where rdate between '" + GetDateTimeBeginStr(aStartDate) + @"' and '" + GetDateTimeEndStr(aEndDate) + @"'
                                    group by keywordid order by totalCpc desc limit " + ReportConfig.Report_KeywordTopNum + ";";
                        break;
                }

                // The read loop matches the other tabs: unmapped rows are skipped and the reader
                // is disposed afterwards.
                using (System.Data.Common.DbDataReader reader = BLLFactory.Keyword.GetCustomCommand(conn, cmdText).ExecuteReader())
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            var item = ReaderToModel(reader);
                            if (item != null)
                            {
                                list.Add(item);
                            }
                        }
                    }
                }

                // Handing over an empty list clears the cost-per-click tab through
                // SetDataSource_Cpc.
                SetDataSource_Cpc(list);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// Keeps only the date and writes the time as the fixed text 00:00:00, giving the start of
        /// that day for a between comparison.
        /// </summary>
        public static string GetDateTimeBeginStr(DateTime aValue)
        {
            return aValue.ToString("yyyy-MM-dd 00:00:00");
        }

        /// <summary>
        /// Keeps only the date and writes the time as the fixed text 23:59:59, so a between
        /// comparison ending here includes the whole of the last day.
        /// </summary>
        public static string GetDateTimeEndStr(DateTime aValue)
        {
            return aValue.ToString("yyyy-MM-dd 23:59:59");
        }

        #endregion

    }
}
