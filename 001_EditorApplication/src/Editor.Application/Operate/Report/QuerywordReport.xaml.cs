/*
 * Shows spend per search queryword as a single-series LiveCharts column chart. The constructor
 * builds the column series once, and SetDataSource and ClearDataSource later refill or empty that
 * same series instead of replacing it. LoadDataSource queries the report connection for the
 * top-spending querywords in a date range, optionally restricted to one device type. It turns each
 * row into a model with cost rounded to two decimals and passes the list to SetDataSource. The
 * display and load methods catch and log exceptions rather than rethrow them, and the display
 * methods route their chart changes through InvokeHelper.InvokeOnCheck.
 */
using Editor.BLL;
using Editor.Domain.Common;
using Editor.Domain.Common.Report;
using Editor.Domain.Config;
using Editor.Domain.EditorReport;
using Editor.Domain.SQL.Model;
using LiveCharts;
using LiveCharts.Definitions.Series;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pro.Common;
using Editor.Domain.CommEnum;
using System.Data.Common;
using System.Windows.Threading;
using Editor.BLL.Factory;

namespace Editor.Application.Operate.Report
{
    /// <summary>
    /// QuerywordReport.xaml 的交互逻辑
    /// </summary> 
    public partial class QuerywordReport : UserControl
    {
        #region 成员
        /// <summary>
        /// The single column series shared by Init, SetDataSource and ClearDataSource; the instance
        /// created here is replaced by the one Init adds to the chart.
        /// </summary>
        ColumnSeries cs = new ColumnSeries();
        SolidColorBrush scb;
        #endregion 成员

        #region 构造方法
        public QuerywordReport()
        {
            InitializeComponent();

            // Created before Init runs because Init assigns this brush as the series fill.
            scb = new SolidColorBrush(Color.FromRgb(255, 182, 6));

            Init();
        }

        /// <summary>初始化图表
        /// </summary>
        private void Init()
        {
            try
            {
                cs = new ColumnSeries();
                cs.Title = "关键词花费";
                cs.Values = new ChartValues<double>();    //默认情况下是double值  未赋值时空
                cs.Fill = scb;
                MyCartesianChart.LegendLocation = LegendLocation.Bottom;
                MyCartesianChart.Series.Add(cs);

                //调整图表秒值为配置值
                MyCartesianChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, EditorConfig.ReportAnimationsSpeed);
                MyCartesianChart.ZoomingSpeed = EditorConfig.ReportZoomingSpeed;

                // Leaves the chart empty, with its no-data tooltip, until data is loaded.
                ClearDataSource();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #region 事件 方法
        #endregion 事件 方法
        #endregion 构造方法

        #region 属性
        #endregion 属性

        #region 方法
        /// <summary>设置数据源
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource(List<QuerywordReportModel> aData)
        {
            try
            {
                // A null or empty list takes the same path as an explicit clear, so the chart
                // shows the no-data tooltip instead of the previous columns.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource();
                }
                else
                {
                    InvokeHelper.InvokeOnCheck(this, () =>
                    {
                        if (true)
                        {
                            // Values and labels are filled in the same loop, so label i names
                            // column i; e.g. rows (a, 12.5) and (b, 3) give columns 12.5 and 3
                            // labelled a and b.
                            List<string> tPointNameList = new List<string>();
                            // Reuses the existing series, dropping the previous load's columns
                            // first.
                            cs.Values.Clear();
                            foreach (QuerywordReportModel tValue in aData)
                            {
                                cs.Values.Add(tValue.Cost);
                                tPointNameList.Add(tValue.Queryword);
                            }
                            // Removes the no-data text that ClearDataSource puts on the chart.
                            MyCartesianChart.ToolTip = null;
                            AxisX.Labels = tPointNameList;
                            AxisX.LabelsRotation = 45;
                        }
                    }, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        public void ClearDataSource()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    cs.Values.Clear();
                    // Labels stay null until SetDataSource first assigns a list, so a clear on a
                    // fresh chart has to skip them.
                    if (AxisX.Labels != null)
                        AxisX.Labels.Clear();
                    MyCartesianChart.ToolTip = "没有数据";
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>加载数据源
        /// </summary>
        public void LoadDataSource(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, EDeviceType aReportDeviceType)
        {
            try
            {
                #region 重新查询有效数据
                List<QuerywordReportModel> tList = new List<QuerywordReportModel>();
                DbConnection tReportConn = DalFactory.DBManager.DBConn.GetConn(aReportKey);

                string tSql = "";
                List<DbParameter> tParams = new List<DbParameter>();
                DbCommand tParamCmd = tReportConn.CreateCommand();
                // Builds each parameter from a command on the report connection, so the parameter
                // object comes from that connection's provider.
                Func<string, object, DbParameter> tNewParam = (aName, aValue) =>
                {
                    DbParameter tParam = tParamCmd.CreateParameter();
                    tParam.ParameterName = aName;
                    tParam.Value = aValue;
                    return tParam;
                };

                if (aReportDeviceType == EDeviceType.Mobile || aReportDeviceType == EDeviceType.PC)
                {
                    // The inner query ranks querywords by total cost within the range and device
                    // type and keeps the top @Count; the join then sums cost again for just those
                    // querywords, ordered from highest to lowest.
                    tSql = "SELECT A.Queryword,SUM(A.Cost)AS Cost FROM jw_queryword_report AS A JOIN (SELECT Queryword FROM jw_queryword_report WHERE [Date]>=@BeginDate AND [Date]<=@EndDate AND LastDeviceType=@DeviceType GROUP BY Queryword ORDER BY SUM([Cost]) DESC LIMIT @Count) AS B ON A.Queryword=B.Queryword WHERE A.[Date]>=@BeginDate AND A.[Date]<=@EndDate AND A.LastDeviceType=@DeviceType GROUP BY A.Queryword ORDER BY SUM(A.[Cost]) DESC";
                    // The enum is sent as its integer value; parameters that appear twice in the
                    // SQL text are still added only once by name.
                    tParams.Add(tNewParam("@DeviceType", (int)aReportDeviceType));
                }
                else if (aReportDeviceType == EDeviceType.All)
                {
                    // Same ranking as above without the device filter, so costs from every device
                    // type are summed together.
                    tSql = "SELECT A.Queryword,SUM(A.Cost)AS Cost FROM jw_queryword_report AS A JOIN (SELECT Queryword FROM jw_queryword_report WHERE [Date]>=@BeginDate AND [Date]<=@EndDate GROUP BY Queryword ORDER BY SUM([Cost]) DESC LIMIT @Count) AS B ON A.Queryword=B.Queryword WHERE A.[Date]>=@BeginDate AND A.[Date]<=@EndDate GROUP BY A.Queryword ORDER BY SUM(A.[Cost]) DESC";
                }
                // Begin and end are day-boundary strings, so the whole of both end days falls
                // inside the range.
                tParams.Add(tNewParam("@BeginDate", GetDateTimeBeginStr(aStartDate)));
                tParams.Add(tNewParam("@EndDate", GetDateTimeEndStr(aEndDate)));
                tParams.Add(tNewParam("@Count", EditorConfig.AccountReport_QuerywordCount));

                using (DbDataReader tDbDataReader = DalFactory.EditorReport.QuerywordRpt.GetCustomCommand(tReportConn, tSql, tParams).ExecuteReader())
                {
                    if (tDbDataReader != null)
                    {
                        while (tDbDataReader.Read())
                        {
                            QuerywordReportModel tInfo = new QuerywordReportModel();
                            if (tDbDataReader["Cost"] != null)
                            {
                                // Formatting with F2 and parsing back rounds cost to two decimals,
                                // e.g. 3.14159 becomes 3.14.
                                tInfo.Cost = MyConvert.ToDouble(MyConvert.ToDouble(tDbDataReader["Cost"]).ToString("F2"));
                            }
                            tInfo.Queryword = tDbDataReader["Queryword"].ToString();
                            tList.Add(tInfo);
                        }
                    }
                }
                #endregion 重新查询有效数据

                // An empty result reaches SetDataSource as an empty list, which clears the chart;
                // an exception above skips this call and leaves the previous columns shown.
                SetDataSource(tList);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>获取开始时间字符串,格式：2018-02-14 00:00:00
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public static string GetDateTimeBeginStr(DateTime aValue)
        {
            // Only the day is taken from the value and the time is fixed text, so any time of day
            // on the same date yields the same string.
            return aValue.ToString("yyyy-MM-dd 00:00:00");
        }

        /// <summary>获取结束时间字符串,格式：2018-02-14 23:59:59
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public static string GetDateTimeEndStr(DateTime aValue)
        {
            // Pairs with GetDateTimeBeginStr to give a range that includes the last second of the
            // end day.
            return aValue.ToString("yyyy-MM-dd 23:59:59");
        }
        #endregion 方法
    }
}
