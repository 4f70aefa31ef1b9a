/*
 * Builds a keyword report view with three list views, each showing the same per-keyword totals
 * from the ReportCacheInfo table but filtered and ranked by a different measure: clicks,
 * impressions or cost. LoadDataSource runs three near-identical loaders. Each builds SQL for a
 * date range and optional device filter, reads rows through GetModelData into KeywordReportModel
 * objects, and hands the list to its SetDataSource method. An empty or null list falls back to the
 * matching ClearDataSource method, which resets the view and shows a no-data tooltip. Every method
 * catches and logs its own exceptions instead of passing them to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Editor.Domain.Common.Report;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Pro.Common;
using Editor.Domain.Config;
using Editor.BLL.Factory;

namespace Editor.Application.Operate.Report
{
    /// <summary>
    /// KeywordReport.xaml 的交互逻辑
    /// </summary>
    public partial class KeywordReport : UserControl
    {
        public KeywordReport()
        {
            InitializeComponent();
            try
            {
                // Clearing here means all three lists start with no items and the no-data tooltip
                // before any report has been loaded.
                this.ClearDataSource();
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        #region 清除数据
        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearDataSource()
        {
            try
            {
                // Each clear method has its own try/catch, so a failure in one still lets the
                // other two lists reset.
                this.ClearDataSource_Click();
                this.ClearDataSource_Cost();
                this.ClearDataSource_Impression();
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion

        #region 加载数据
        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadDataSource(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, EDeviceType aReportDeviceType)
        {
            try
            {
                // The three loaders are independent and each logs its own errors, so a failed
                // query for one measure leaves the other two lists to load normally; the order
                // only decides which list fills first.
                this.LoadDataSource_Cost_ByDateTime(aReportKey, aStartDate, aEndDate, aReportDeviceType);
                this.LoadDataSource_Impression_ByDateTime(aReportKey, aStartDate, aEndDate, aReportDeviceType);
                this.LoadDataSource_Click(aReportKey, aStartDate, aEndDate, aReportDeviceType);
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion


        #region 点击
        #region 显示数据
        /// <summary>
        /// 设置数据集
        /// </summary>
        public void SetDataSource_Click(List<KeywordReportModel> aData)
        {
            try
            {
                // A null or empty result goes through the clear path, so the list shows the
                // no-data tooltip instead of an empty grid with no explanation.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Click();
                    return;
                }
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    // The list instance itself becomes the ItemsSource, and clearing the ToolTip
                    // removes the no-data hint left by an earlier clear.
                    this.ListViewClick.ItemsSource = aData;
                    this.ListViewClick.ToolTip = null;
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion

        #region 清空数据
        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearDataSource_Click()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    this.ListViewClick.ItemsSource = null;
                    // This tooltip marks the empty state; SetDataSource_Click sets it back to null
                    // once rows arrive.
                    this.ListViewClick.ToolTip = "没有任何数据";
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion


        #region 获取数据
        /// <summary>
        /// 加载报表库
        /// </summary>
        public void LoadDataSource_Click(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, EDeviceType aReportDeviceType)
        {
            try
            {
                // Rows are collected fully before display, so the view is replaced in one step
                // rather than filled row by row.
                List<KeywordReportModel> result = new List<KeywordReportModel>();
                System.Data.Common.DbConnection oDbConn = DalFactory.DBManager.DBConn.GetConn(aReportKey);
                string strSql = "";
                // PC and Mobile add a DeviceType filter using the enum's integer value; All leaves
                // it out, so clicks are summed across every device type.
                switch (aReportDeviceType)
                {
                    case EDeviceType.PC:
                    case EDeviceType.Mobile:
                        // Rows are grouped by plan, group and word, so the same word in two groups
                        // stays as two rows. HAVING drops keywords with no clicks, and ties on
                        // clicks are broken by impressions, then cost. The
                        // EditorConfig.AccountReport_KeywordCount text is appended after the ORDER
                        // BY clause.
                        strSql = @"
SELECT PlanName, GroupName, Word, SUM(Impression) AS Impression, SUM(Click) AS Click, SUM(Cost) AS Cost
FROM ReportCacheInfo 
WHERE PromotionPlatform = 1 
AND (DataDate BETWEEN '" + GetDateTimeBeginStr(aStartDate) + @"' AND '" + GetDateTimeEndStr(aEndDate) + @"')
AND DeviceType = " + (int)aReportDeviceType + @"
GROUP BY PlanName, GroupName, Word HAVING SUM(Click) > 0 ORDER BY SUM(Click) DESC, SUM(Impression) DESC, SUM(Cost) DESC " + EditorConfig.AccountReport_KeywordCount + @" 
";
                        break;
                    case EDeviceType.All:
                        // Same query as the device-specific case, only without the DeviceType
                        // condition.
                        strSql = @"
SELECT PlanName, GroupName, Word, SUM(Impression) AS Impression, SUM(Click) AS Click, SUM(Cost) AS Cost
FROM ReportCacheInfo 
WHERE PromotionPlatform = 1 
AND (DataDate BETWEEN '" + GetDateTimeBeginStr(aStartDate) + @"' AND '" + GetDateTimeEndStr(aEndDate) + @"')
GROUP BY PlanName, GroupName, Word HAVING SUM(Click) > 0 ORDER BY SUM(Click) DESC, SUM(Impression) DESC, SUM(Cost) DESC " + EditorConfig.AccountReport_KeywordCount + @" 
";
                        break;
                }
                // Disposing the reader at the end of the using block also ends the read loop's
                // hold on the result set before the list is shown.
                using (System.Data.Common.DbDataReader dr = DalFactory.EditorReport.KeywordRpt.GetCustomCommand(oDbConn, strSql, null).ExecuteReader())
                {
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            KeywordReportModel model = GetModelData(dr);
                            // GetModelData returns null for a row it could not convert, so a bad
                            // row is skipped instead of ending the whole load.
                            if (model != null)
                            {
                                result.Add(model);
                            }
                        }
                    }
                }
                //显示数据
                this.SetDataSource_Click(result);
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// DataModel
        /// </summary>
        private static KeywordReportModel GetModelData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                KeywordReportModel model = new KeywordReportModel();
                // Columns are read by the aliases given in the SELECT, so every query passed here
                // must keep the names Click, Impression, PlanName, GroupName, Word and Cost.
                model.Click = MyConvert.ToLong(dr["Click"]);
                model.Impression = MyConvert.ToLong(dr["Impression"]);
                model.PlanName = dr["PlanName"].ToString();
                model.GroupName = dr["GroupName"].ToString();
                model.Word = dr["Word"].ToString();
                model.Cost = MyConvert.ToDouble(dr["Cost"]);
                // Cost is cut to two decimals by formatting and parsing back, for example 12.3456
                // becomes 12.35, and the later Cpc is worked out from this rounded value.
                model.Cost = MyConvert.ToDouble(model.Cost.ToString("0.00"));


                // A zero click or impression count gives a Ctr of 0, which keeps NaN or infinity
                // from a division by zero out of the view.
                if (model.Click == 0 || model.Impression == 0)
                {
                    model.Ctr = 0;
                }
                else
                {
                    // Ctr is a percentage rounded to two places: 3 clicks over 400 impressions
                    // gives 3 / 400 * 100 = 0.75.
                    double ctr = (double)model.Click / (double)model.Impression * 100;
                    model.Ctr = MyConvert.ToDouble(ctr.ToString("0.00"));
                }
                // Zero clicks or zero cost gives a Cpc of 0, so keywords with clicks but no spend
                // show no cost per click.
                if (model.Click == 0 || model.Cost == 0)
                {
                    model.Cpc = 0;
                }
                else
                {
                    // Cost per click is rounded to two places: a cost of 10.00 over 3 clicks gives
                    // 3.333… and is stored as 3.33.
                    double cpc = (double)model.Cost / (double)model.Click;
                    model.Cpc = MyConvert.ToDouble(cpc.ToString("0.00"));
                }
                return model;
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
                // The null return tells the loaders to skip this row; the error is already logged
                // here.
                return null;
            }
        }
        #endregion
        #endregion


        #region 展示
        #region 显示数据
        /// <summary>
        /// 设置数据集
        /// </summary>
        public void SetDataSource_Impression(List<KeywordReportModel> aData)
        {
            try
            {
                // Same empty-input rule as the click list: no rows means the impression list is
                // cleared and shows its no-data tooltip.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Impression();
                    return;
                }
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    // The loaded list replaces any earlier ItemsSource, and the no-data tooltip is
                    // removed.
                    this.ListViewImpression.ItemsSource = aData;
                    this.ListViewImpression.ToolTip = null;
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion

        #region 清空数据
        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearDataSource_Impression()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    this.ListViewImpression.ItemsSource = null;
                    // Resets the impression list and shows the same no-data tooltip used by the
                    // other two lists.
                    this.ListViewImpression.ToolTip = "没有任何数据";
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 加载报表库
        /// </summary>
        internal void LoadDataSource_Impression_ByDateTime(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, EDeviceType aReportDeviceType)
        {
            try
            {
                List<KeywordReportModel> result = new List<KeywordReportModel>();
                System.Data.Common.DbConnection oDbConn = DalFactory.DBManager.DBConn.GetConn(aReportKey);
                string strSql = "";
                // Device handling matches the click loader: PC and Mobile filter on DeviceType,
                // while All sums every device.
                switch (aReportDeviceType)
                {
                    case EDeviceType.PC:
                    case EDeviceType.Mobile:
                        // Only keywords with impressions are kept, ranked by impressions, then
                        // clicks, then cost, so keywords with impressions but no clicks appear
                        // here but not in the click list.
                        strSql = @"
SELECT PlanName, GroupName, Word, SUM(Impression) AS Impression, SUM(Click) AS Click, SUM(Cost) AS Cost
FROM ReportCacheInfo 
WHERE PromotionPlatform = 1 
AND (DataDate BETWEEN '" + GetDateTimeBeginStr(aStartDate) + @"' AND '" + GetDateTimeEndStr(aEndDate) + @"')
AND DeviceType = " + (int)aReportDeviceType + @"
GROUP BY PlanName, GroupName, Word HAVING SUM(Impression) > 0 ORDER BY SUM(Impression) DESC, SUM(Click) DESC, SUM(Cost) DESC " + EditorConfig.AccountReport_KeywordCount + @" 
";
                        break;
                    case EDeviceType.All:
                        // Same as the device-specific query without the DeviceType condition.
                        strSql = @"
SELECT PlanName, GroupName, Word, SUM(Impression) AS Impression, SUM(Click) AS Click, SUM(Cost) AS Cost
FROM ReportCacheInfo 
WHERE PromotionPlatform = 1 
AND (DataDate BETWEEN '" + GetDateTimeBeginStr(aStartDate) + @"' AND '" + GetDateTimeEndStr(aEndDate) + @"')
GROUP BY PlanName, GroupName, Word HAVING SUM(Impression) > 0 ORDER BY SUM(Impression) DESC, SUM(Click) DESC, SUM(Cost) DESC " + EditorConfig.AccountReport_KeywordCount + @" 
";
                        break;
                }
                using (System.Data.Common.DbDataReader dr = DalFactory.EditorReport.KeywordRpt.GetCustomCommand(oDbConn, strSql, null).ExecuteReader())
                {
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            // Rows use the same GetModelData conversion as the click list, so Ctr
                            // and Cpc are worked out the same way in both lists.
                            KeywordReportModel model = GetModelData(dr);
                            if (model != null)
                            {
                                result.Add(model);
                            }
                        }
                    }
                }
                //显示数据
                this.SetDataSource_Impression(result);
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion
        #endregion

        #region 花费
        #region 显示数据
        /// <summary>
        /// 设置数据集
        /// </summary>
        public void SetDataSource_Cost(List<KeywordReportModel> aData)
        {
            try
            {
                // An empty or null cost result clears the cost list instead of binding an empty
                // collection.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Cost();
                    return;
                }
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    // Binding the new list and clearing the tooltip always happen together in the
                    // same delegate.
                    this.ListViewCost.ItemsSource = aData;
                    this.ListViewCost.ToolTip = null;
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion

        #region 清空数据
        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearDataSource_Cost()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    this.ListViewCost.ItemsSource = null;
                    // Resets the cost list and shows the shared no-data tooltip.
                    this.ListViewCost.ToolTip = "没有任何数据";
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion


        #region 获取数据
        /// <summary>
        /// 加载报表库
        /// </summary>
        internal void LoadDataSource_Cost_ByDateTime(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, EDeviceType aReportDeviceType)
        {
            try
            {
                List<KeywordReportModel> result = new List<KeywordReportModel>();
                System.Data.Common.DbConnection oDbConn = DalFactory.DBManager.DBConn.GetConn(aReportKey);
                string strSql = "";
                // Same device split as the other loaders; only the HAVING and ORDER BY parts of
                // the query change.
                switch (aReportDeviceType)
                {
                    case EDeviceType.PC:
                    case EDeviceType.Mobile:
                        // Only keywords with spend above zero are kept, ranked by cost, then
                        // clicks, then impressions.
                        strSql = @"
SELECT PlanName, GroupName, Word, SUM(Impression) AS Impression, SUM(Click) AS Click, SUM(Cost) AS Cost
FROM ReportCacheInfo 
WHERE PromotionPlatform = 1 
AND (DataDate BETWEEN '" + GetDateTimeBeginStr(aStartDate) + @"' AND '" + GetDateTimeEndStr(aEndDate) + @"')
AND DeviceType = " + (int)aReportDeviceType + @"
GROUP BY PlanName, GroupName, Word HAVING SUM(Cost) > 0 ORDER BY SUM(Cost) DESC, SUM(Click) DESC, SUM(Impression) DESC " + EditorConfig.AccountReport_KeywordCount + @" 
";
                        break;
                    case EDeviceType.All:
                        // The All case totals cost across device types by leaving out the
                        // DeviceType condition.
                        strSql = @"
SELECT PlanName, GroupName, Word, SUM(Impression) AS Impression, SUM(Click) AS Click, SUM(Cost) AS Cost
FROM ReportCacheInfo 
WHERE PromotionPlatform = 1 
AND (DataDate BETWEEN '" + GetDateTimeBeginStr(aStartDate) + @"' AND '" + GetDateTimeEndStr(aEndDate) + @"')
GROUP BY PlanName, GroupName, Word HAVING SUM(Cost) > 0 ORDER BY SUM(Cost) DESC, SUM(Click) DESC, SUM(Impression) DESC " + EditorConfig.AccountReport_KeywordCount + @" 
";
                        break;
                }
                using (System.Data.Common.DbDataReader dr = DalFactory.EditorReport.KeywordRpt.GetCustomCommand(oDbConn, strSql, null).ExecuteReader())
                {
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            // A row GetModelData could not convert comes back null and is left out
                            // of the cost list.
                            KeywordReportModel model = GetModelData(dr);
                            if (model != null)
                            {
                                result.Add(model);
                            }
                        }
                    }
                }
                //显示数据
                this.SetDataSource_Cost(result);
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion
        #endregion

        #region 辅助类
        /// <summary>
        /// 2011-11-06 00:00:00
        /// </summary>
        public static string GetDateTimeBeginStr(DateTime aValue)
        {
            // The time part is fixed text, so any time on the start date widens to midnight:
            // 2011-11-06 14:30 gives "2011-11-06 00:00:00", and the BETWEEN range starts at the
            // beginning of that day.
            return aValue.ToString("yyyy-MM-dd 00:00:00");
        }

        /// <summary>
        /// 2011-11-06 23:59:59
        /// </summary>
        public static string GetDateTimeEndStr(DateTime aValue)
        {
            // The end date is pushed to the last whole second of its day, so rows stamped anywhere
            // up to 23:59:59 on the end date fall inside the BETWEEN range.
            return aValue.ToString("yyyy-MM-dd 23:59:59");
        }
        #endregion
    }
}
