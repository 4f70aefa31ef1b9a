/*
 * Shows one account's cost as a two-slice pie chart, one slice for computer and one for mobile.
 * The constructor creates the slice brushes and then calls InitChartData, which attaches both
 * series with placeholder values. LoadChartData queries report rows in a date range and sums RCost
 * by each row's RType. SetDataSource then swaps in the two totals, and SetVisible hides the slice
 * that was not selected. The brushes must exist before InitChartData runs, because it copies them
 * into each series' Fill.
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
using System.Windows.Media;
using System.Windows.Threading;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// 客户消耗饼状图
    /// </summary>
    public partial class AccountCostPie
    {
        private double fontsize = 14;//字体大小
        public AccountCostPie()
        {
            InitializeComponent();
            // Created before InitChartData. If that order is swapped, both slices get a null Fill.
            this.PCBrush = new SolidColorBrush(Color.FromRgb((byte)(61), (byte)(171), (byte)(255)));
            this.MobileBrush = new SolidColorBrush(Color.FromRgb((byte)(143), (byte)(224), (byte)(255)));
            this.InitChartData();
        }

        #region 变量
        private SolidColorBrush PCBrush;
        private SolidColorBrush MobileBrush;

        private LiveCharts.Wpf.PieSeries pieSeriesPC = new LiveCharts.Wpf.PieSeries();
        private LiveCharts.Wpf.PieSeries pieSeriesMo = new LiveCharts.Wpf.PieSeries();
        #endregion

        #region 初始化图表数据

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitChartData()
        {
            try
            {
                // Placeholder values 3 and 4 make both slices visible until the first load
                // replaces them.
                pieSeriesPC.Values = new LiveCharts.ChartValues<double> { 3 };
                pieSeriesPC.FontSize = fontsize;
                pieSeriesPC.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                pieSeriesPC.Title = "计算机消耗";
                pieSeriesPC.Fill = PCBrush;
                // Both series share one label formatter, so a change there affects both slices.
                pieSeriesPC.LabelPoint = GetPointLabelString;

                pieSeriesMo.Values = new LiveCharts.ChartValues<double> { 4 };
                pieSeriesMo.FontSize = fontsize;
                pieSeriesMo.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
                pieSeriesMo.Title = "移动消耗";
                pieSeriesMo.Fill = MobileBrush;
                pieSeriesMo.LabelPoint = GetPointLabelString;

                // Clearing first ensures the two series are added only once, whatever series the
                // chart already held.
                pieChart.Series.Clear();
                pieChart.Series.Add(pieSeriesPC);
                pieChart.Series.Add(pieSeriesMo);
                pieChart.LegendLocation = LiveCharts.LegendLocation.Bottom;

                // The five-argument TimeSpan constructor reads ReportAnimationsSpeed as
                // milliseconds.
                pieChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);
                pieChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;
                pieChart.DisableAnimations = ReportConfig.DisableAnimations;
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
                // Empties both series and replaces the tooltip with a no-data text. SetDataSource
                // later resets that tooltip to null.
                InvokeHelper.InvokeOnCheck(pieChart, new Action(() =>
                {
                    pieSeriesPC.Values.Clear();
                    pieSeriesMo.Values.Clear();
                    pieChart.ToolTip = "暂无数据";
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 加载客户消耗饼状图数据
        /// <summary>
        /// 加载客户消耗饼状图数据
        /// </summary>
        /// <param name="akey">查询数据库</param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                ChartCostModel aChartModel = new ChartCostModel();
                List<SqlWhere> listWhere = new List<SqlWhere>();
                // The query filters only on RDate. Every device type is summed regardless of type,
                // which only decides visibility later.
                SqlWhere sqlWhereTime = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", startDate, endDate);
                listWhere.Add(sqlWhereTime);
                List<MAccountRpt> listData = BAccountRpt.GetList(akey, listWhere, null, null);
                if (listData != null && listData.Count > 0)
                {
                    // Rows are summed per device. For example, PC 10, Mobile 5 and PC 2 give
                    // PC_Cost 12 and Mobile_Cost 5. Rows whose RType is neither Mobile nor PC are
                    // skipped.
                    foreach (MAccountRpt item in listData)
                    {
                        switch (item.RType)
                        {
                            case DeviceType.Mobile:
                                aChartModel.Mobile_Cost += item.RCost;
                                break;
                            case DeviceType.PC:
                                aChartModel.PC_Cost += item.RCost;
                                break;
                        }
                    }
                }
                // Runs even when the query returns null or no rows, passing the model exactly as
                // it was constructed.
                SetDataSource(aChartModel, type);
            }
            catch (Exception)
            {
                // Errors are rethrown to the caller here, whereas the chart-update methods log
                // them instead.
                throw;
            }
        }
        #endregion

        #region 设置数据到饼状图
        private void SetDataSource(ChartCostModel aData, DeviceType type)
        {
            try
            {
                // LoadChartData always passes a new model, so this branch is reached only by other
                // callers passing null.
                if (aData == null)
                {
                    this.ClearChartData();
                }
                else
                {
                    InvokeHelper.Invoke(pieChart, new Action(() =>
                    {
                        // Clearing before adding keeps each series at exactly one value. Without
                        // it, repeated loads would add extra slices.
                        pieSeriesPC.Values.Clear();
                        pieSeriesMo.Values.Clear();

                        pieSeriesPC.Values.Add(aData.PC_Cost);
                        pieSeriesMo.Values.Add(aData.Mobile_Cost);

                        pieChart.ToolTip = null;
                        // Visibility is applied after the values change, within the same chart
                        // update.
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
            // DeviceType.All shows both slices, while Mobile or PC collapses the other slice. Any
            // other value leaves visibility as it was.
            switch (type)
            {
                case DeviceType.All:
                    pieSeriesPC.Visibility = System.Windows.Visibility.Visible;
                    pieSeriesMo.Visibility = System.Windows.Visibility.Visible;
                    break;
                case DeviceType.Mobile:
                    pieSeriesPC.Visibility = System.Windows.Visibility.Collapsed;
                    pieSeriesMo.Visibility = System.Windows.Visibility.Visible;
                    break;
                case DeviceType.PC:
                    pieSeriesPC.Visibility = System.Windows.Visibility.Visible;
                    pieSeriesMo.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }
        }
        /// <summary>
        /// 数据标签点
        /// </summary>
        /// <param name="chartPoint"></param>
        /// <returns></returns>
        private string GetPointLabelString(LiveCharts.ChartPoint chartPoint)
        {
            // Prints the raw Y value with no unit or rounding, for example 12.5 as "12.5".
            return string.Format("{0}", chartPoint.Y);
        }
    }
}
