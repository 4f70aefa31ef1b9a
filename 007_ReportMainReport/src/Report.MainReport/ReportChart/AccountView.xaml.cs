/*
 * Plots an account's daily impressions as computer and mobile columns plus a total line over a
 * date range. The constructor creates the brushes and then InitChartData, which builds the three
 * series with seven zero placeholders. It labels the X axis with the seven days before today.
 * LoadChartData creates one entry per day from startDate to endDate and adds each row's
 * RImpression by device into the entry for its RDate. It then sorts the entries by date, sets the
 * X-axis label step through SetChartStep, and hands the list to SetDataSource. SetDataSource
 * refills all three series and the axis labels, and SetVisible then hides series according to the
 * selected device type.
 */
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.MAccount;
using Report.Model.Report;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountView.xaml 的交互逻辑
    /// </summary>
    public partial class AccountView
    {
        #region 变量
        private SolidColorBrush CountBrush;
        private SolidColorBrush PCBrush;
        private SolidColorBrush MobileBrush;

        private LiveCharts.Wpf.ColumnSeries lineSeriesPC = new LiveCharts.Wpf.ColumnSeries();
        private LiveCharts.Wpf.ColumnSeries lineSeriesMobile = new LiveCharts.Wpf.ColumnSeries();
        private LiveCharts.Wpf.LineSeries lineSeriesAll = new LiveCharts.Wpf.LineSeries();
        #endregion
        public AccountView()
        {
            InitializeComponent();
            // CountBrush and PCBrush use the same color, so the total line and the computer
            // columns look alike.
            this.CountBrush = new SolidColorBrush(Color.FromRgb((byte)(132), (byte)(226), (byte)(181)));
            this.PCBrush = new SolidColorBrush(Color.FromRgb((byte)(132), (byte)(226), (byte)(181)));
            this.MobileBrush = new SolidColorBrush(Color.FromRgb((byte)(142), (byte)(207), (byte)(245)));
            this.InitChartData();
        }

        /// <summary>
        /// Covers today minus seven through today minus one, inclusive. That gives seven "MM-dd"
        /// labels, one for each of the seven placeholder zeros in InitChartData.
        /// </summary>
        private List<string> SevenDayString()
        {
            List<string> list = new List<string>();
            // The bounds are truncated with .Date, so the time of day never changes the count.
            for (DateTime date = DateTime.Now.AddDays(-7).Date; date <= DateTime.Now.AddDays(-1).Date; date = date.AddDays(1))
            {
                list.Add(date.ToString("MM-dd"));
            }
            return list;
        }

        #region 初始化展示折线图图表数据

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitChartData()
        {
            try
            {
                // This replaces the series instances created by the field initializers. Those
                // earlier instances are never added to the chart.
                lineSeriesPC = new LiveCharts.Wpf.ColumnSeries()
                {
                    Fill = PCBrush,
                    Title = "计算机展示",
                    Values = new LiveCharts.ChartValues<long>{
                    0, 0, 0, 0, 0, 0,0
                }
                };
                lineSeriesMobile = new LiveCharts.Wpf.ColumnSeries()
                {
                    Fill = MobileBrush,
                    Title = "移动展示",
                    Values = new LiveCharts.ChartValues<long>{
                    0, 0, 0, 0, 0, 0,0
                }
                };
                lineSeriesAll = new LiveCharts.Wpf.LineSeries()
                {
                    Stroke = CountBrush,
                    Title = "总展示",
                    Values = new LiveCharts.ChartValues<long>{
                    0, 0, 0, 0, 0, 0,0
                }
                };
                // These placeholder labels hold only until SetDataSource assigns labels built from
                // the loaded dates.
                axisXTitle.Labels = SevenDayString();

                // Y values are shown in fixed-point format using the current culture's decimal
                // digits.
                axisYTitle.LabelFormatter = value => value.ToString("F"); ;

                axisXTitle.Title = "";
                axisYTitle.Title = "";

                AccountViewChart.Series.Add(lineSeriesPC);
                AccountViewChart.Series.Add(lineSeriesMobile);
                AccountViewChart.Series.Add(lineSeriesAll);
                AccountViewChart.LegendLocation = LiveCharts.LegendLocation.Top;

                AccountViewChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);
                AccountViewChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;
                AccountViewChart.DisableAnimations = ReportConfig.DisableAnimations;
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error("InitChartData", ex);
            }
        }
        #endregion

        #region 清除图表数据

        public void ClearChartData()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(AccountViewChart, new Action(() =>
                {
                    lineSeriesPC.Values.Clear();
                    lineSeriesMobile.Values.Clear();
                    lineSeriesAll.Values.Clear();
                    AccountViewChart.ToolTip = "暂无数据";
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 设置图表X轴时间分割值
        /// <summary>
        /// 设置X轴时间段不等长时，确保图表X轴显示时分割值
        /// </summary>
        /// <param name="startDate">图表开始时间</param>
        /// <param name="endDate">图表结束时间</param>
        private void SetChartStep(DateTime startDate, DateTime endDate)
        {
            try
            {
                // Counts days inclusively and takes the ceiling of days / Chart_X_PrettyNum. For
                // example, 31 days with a value of 7 gives 31/7 = 4, remainder 3, so the step is
                // 5, showing every fifth label.
                int days = (endDate.Date - startDate.Date).Days + 1;
                int step = days / ReportConfig.Chart_X_PrettyNum;
                if ((days % ReportConfig.Chart_X_PrettyNum) != 0)
                {
                    step += 1;
                }
                InvokeHelper.Invoke(axisXTitle, new Action(() =>
                {
                    axisXTitle.Separator.Step = step;
                }), DispatcherPriority.Normal);
            }
            catch (Exception)
            {
                InvokeHelper.Invoke(axisXTitle, new Action(() =>
                {
                    axisXTitle.Separator.Step = ReportConfig.Chart_X_DefaultNum;
                }), DispatcherPriority.Normal);
            }
        }
        #endregion

        #region 加载客户展示折线图数据
        /// <summary>
        /// 加载客户展示折线图数据
        /// </summary>
        /// <param name="akey">查询数据库</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Each day in the range is added before querying, so days without rows still
                // appear as a point on the chart.
                Dictionary<DateTime, ChartImpressionModel> dicData = new Dictionary<DateTime, ChartImpressionModel>();
                // Both ends are inclusive. If endDate is earlier than startDate, no entries are
                // made and the chart ends up empty.
                for (DateTime date = startDate.Date; date <= endDate.Date; date = date.AddDays(1))
                {
                    ChartImpressionModel aChartModel = new ChartImpressionModel();
                    aChartModel.RDate = date;
                    dicData[date] = aChartModel;
                }
                List<SqlWhere> listWhere = new List<SqlWhere>();
                // Same RDate filter as the cost pie. All device types are fetched.
                SqlWhere sqlWhereTime = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", startDate, endDate);
                listWhere.Add(sqlWhereTime);
                List<MAccountRpt> listData = BAccountRpt.GetList(akey, listWhere, null, null);
                if (listData != null && listData.Count > 0)
                {
                    foreach (MAccountRpt item in listData)
                    {
                        // Dictionary keys are midnight dates, so a row whose RDate carries a time
                        // part, or falls outside the range, is skipped.
                        if (dicData.ContainsKey(item.RDate))
                        {
                            // Rows whose RType is neither Mobile nor PC add nothing.
                            switch (item.RType)
                            {
                                case DeviceType.Mobile:
                                    dicData[item.RDate].Mobile_RImpression += item.RImpression;
                                    break;
                                case DeviceType.PC:
                                    dicData[item.RDate].PC_RImpression += item.RImpression;
                                    break;
                            }
                        }
                    }
                }
                List<ChartImpressionModel> list = new List<ChartImpressionModel>();
                if (dicData.Count > 0)
                {
                    list = dicData.Values.ToList();
                    // Dictionary enumeration order is not guaranteed, so sorting by RDate keeps
                    // points and labels in date order.
                    list.Sort((ChartImpressionModel x, ChartImpressionModel y) => { return DateTime.Compare(x.RDate, y.RDate); });
                }
                // The label step is set before the data is applied, both through InvokeHelper.
                this.SetChartStep(startDate, endDate);
                SetDataSource(list, type);
            }
            catch (Exception)
            {
                // Rethrows to the caller, while SetDataSource and ClearChartData only log their
                // errors.
                throw;
            }
        }
        #endregion

        #region 设置数据到折线图
        private void SetDataSource(List<ChartImpressionModel> aData, DeviceType type)
        {
            try
            {
                // LoadChartData always passes a list, possibly empty, so ClearChartData runs only
                // for callers that pass null.
                if (aData == null)
                {
                    this.ClearChartData();
                }
                else
                {
                    InvokeHelper.Invoke(AccountViewChart, new Action(() =>
                    {
                        // Labels come from the same loop as the values, so the label and value
                        // counts always match.
                        List<string> listX = new List<string>();
                        lineSeriesPC.Values.Clear();
                        lineSeriesMobile.Values.Clear();
                        lineSeriesAll.Values.Clear();

                        List<object> listPC = new List<object>();
                        List<object> listMobile = new List<object>();
                        List<object> listAll = new List<object>();
                        List<string> list = new List<string>();
                        // The three series and the label list are filled index by index from one
                        // sorted list, so position i refers to the same day in each.
                        foreach (ChartImpressionModel item in aData)
                        {
                            listPC.Add(item.PC_RImpression);
                            listMobile.Add(item.Mobile_RImpression);
                            listAll.Add(item.Total_RImpression);

                            list.Add(item.RDate.ToString("MM-dd"));
                        }

                        lineSeriesPC.Values.AddRange(listPC);
                        lineSeriesMobile.Values.AddRange(listMobile);
                        lineSeriesAll.Values.AddRange(listAll);
                        listX.AddRange(list);

                        // Clears the no-data tooltip that ClearChartData may have set.
                        AccountViewChart.ToolTip = null;
                        axisXTitle.Labels = listX;

                        SetVisible(type);
                    }), DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        private void SetVisible(DeviceType type)
        {
            // Only DeviceType.All shows the total line. Mobile or PC shows a single column series,
            // and any other value leaves visibility unchanged.
            switch (type)
            {
                case DeviceType.All:
                    lineSeriesPC.Visibility = System.Windows.Visibility.Visible;
                    lineSeriesMobile.Visibility = System.Windows.Visibility.Visible;
                    lineSeriesAll.Visibility = System.Windows.Visibility.Visible;
                    break;
                case DeviceType.Mobile:
                    lineSeriesPC.Visibility = System.Windows.Visibility.Collapsed;
                    lineSeriesMobile.Visibility = System.Windows.Visibility.Visible;
                    lineSeriesAll.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case DeviceType.PC:
                    lineSeriesPC.Visibility = System.Windows.Visibility.Visible;
                    lineSeriesMobile.Visibility = System.Windows.Visibility.Collapsed;
                    lineSeriesAll.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }
        }
    }
}
