/*
 * Shows a two-slice pie chart that compares PC and mobile impression totals for an account over a
 * date range. The constructor builds the brushes and sets up two PieSeries. Later calls only empty
 * and refill the Values of those series, so the same series objects stay in use. LoadChartData
 * queries account report rows by RDate, adds up RImpression for each device type and passes the
 * totals to SetDataSource. SetDataSource refills both slices through InvokeHelper and uses the
 * requested DeviceType only to show or hide slices. ClearChartData empties both slices and sets a
 * placeholder tooltip.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.Report;

using Report.Bll.BLLManager;
using Report.Bll.ReportDB;

using LiveCharts.Wpf;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountViewPie.xaml 的交互逻辑
    /// </summary>
    public partial class AccountViewPie : UserControl
    {
        public AccountViewPie()
        {
            InitializeComponent();

            // The brushes must exist before InitChartData runs, because it copies them into each
            // series' Fill; calling it first would leave both slices without a fill.
            PCBrush = new SolidColorBrush(Color.FromRgb(61, 171, 255));
            MobileBrush = new SolidColorBrush(Color.FromRgb(143, 224, 255));

            InitChartData();
        }

        /// <summary>
        /// Only InitChartData reads this label font size, so changing the field after construction
        /// has no effect on the series.
        /// </summary>
        private double fontsize = 14d;

        /// <summary>
        /// Field initializers run before the constructor body, so both series exist when
        /// InitChartData configures them; these same two instances are the ones later cleared and
        /// refilled.
        /// </summary>
        private PieSeries pieSeriesPC = new PieSeries();
        private PieSeries pieSeriesMo = new PieSeries();

        private SolidColorBrush PCBrush;
        private SolidColorBrush MobileBrush;

        /// <summary>
        /// 图表数据初始化
        /// </summary>
        private void InitChartData()
        {
            try
            {
                // Each series starts with one initial value so the chart has something to draw
                // before any data is loaded; SetDataSource later replaces it with a single total.
                pieSeriesPC.Values = new LiveCharts.ChartValues<long>() { 3 };
                pieSeriesPC.FontSize = fontsize;
                pieSeriesPC.Foreground = new SolidColorBrush(Colors.Black);
                pieSeriesPC.Title = "计算机展示";
                pieSeriesPC.Fill = PCBrush;
                pieSeriesPC.LabelPoint = GetPointLabelString;

                pieSeriesMo.Values = new LiveCharts.ChartValues<long>() { 4 };
                pieSeriesMo.FontSize = fontsize;
                pieSeriesMo.Foreground = new SolidColorBrush(Colors.Black);
                pieSeriesMo.Title = "移动展示";
                pieSeriesMo.Fill = MobileBrush;
                pieSeriesMo.LabelPoint = GetPointLabelString;
                // Removes any series the chart already holds, so it ends up with exactly these
                // two, PC first and mobile second.
                pieChart.Series.Clear();
                pieChart.Series.Add(pieSeriesPC);
                pieChart.Series.Add(pieSeriesMo);

                pieChart.LegendLocation = LiveCharts.LegendLocation.Bottom;
                // The TimeSpan arguments are (days, hours, minutes, seconds, milliseconds), so
                // ReportConfig.ReportAnimationsSpeed is read as milliseconds; for example, 300
                // gives a 0.3 second animation.
                pieChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);
                pieChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;
                pieChart.DisableAnimations = ReportConfig.DisableAnimations;//关闭动画
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so construction finishes even with a partly
                // configured chart.
                MyLog.Log.Print.Error("InitChartData", ex);
            }
        }

        public void ClearChartData()
        {
            try
            {
                // The values are cleared rather than the series removed, so a later SetDataSource
                // can refill the same series.
                InvokeHelper.InvokeOnCheck(pieChart, () =>
                {
                    pieSeriesPC.Values.Clear();
                    pieSeriesMo.Values.Clear();
                    pieChart.ToolTip = "暂无数据";//这里设置，坏境测试过程中，可能覆盖
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 账户数据到加载到视图【账户--查询】
        /// </summary>
        /// <param name="akey"></param>
        /// <param name="type"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                ChartImpressionModel model = new ChartImpressionModel();

                List<Report.Model.SQL.Model.SqlWhere> listWhere = new List<Report.Model.SQL.Model.SqlWhere>();
                // One condition limits RDate to the range startDate..endDate and joins it with
                // AND. The type argument is not part of the query, so both device totals are
                // always summed.
                Report.Model.SQL.Model.SqlWhere whereBetweenAnd = BLLFactory.AccountRpt.
                    GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign.AND, "RDate", startDate, endDate);
                listWhere.Add(whereBetweenAnd);

                List<Report.Model.MAccount.MAccountRpt> listAccount = BAccountRpt.GetList(akey, listWhere);
                // A null or empty list falls through with both totals at their defaults, and the
                // model still goes to SetDataSource, so this path never reaches its null branch.
                if (listAccount != null && listAccount.Count > 0)
                {
                    foreach (Report.Model.MAccount.MAccountRpt item in listAccount)
                    {
                        // Rows are sorted by RType; for example, rows PC 100, Mobile 40 and PC 25
                        // give PC_RImpression 125 and Mobile_RImpression 40. Rows with any other
                        // RType are ignored.
                        switch (item.RType)
                        {
                            case Report.Model.DeviceType.PC:
                                model.PC_RImpression += item.RImpression;
                                break;

                            case Report.Model.DeviceType.Mobile:
                                model.Mobile_RImpression += item.RImpression;
                                break;
                        }
                    }
                }

                SetDataSource(model,type);
            }
            catch (Exception)
            {
                // Unlike the other methods here, this one rethrows failures to the caller with
                // their original stack trace instead of logging them.
                throw;
            }
        }

        /// <summary>
        /// 数据到加载到视图
        /// </summary>
        private void SetDataSource(ChartImpressionModel aData,DeviceType type)
        {
            try
            {
                if (aData == null)
                {
                    this.ClearChartData(); return;
                }
                // Each series ends with exactly one value, so each slice's size is that device's
                // share of the two totals.
                InvokeHelper.Invoke(pieChart, () =>
                {
                    pieSeriesPC.Values.Clear();
                    pieSeriesMo.Values.Clear();

                    pieSeriesPC.Values.Add(aData.PC_RImpression);
                    pieSeriesMo.Values.Add(aData.Mobile_RImpression);

                    pieChart.ToolTip = null;//这里设置，坏境测试过程中，可能覆盖

                    // Visibility is set inside the same delegate, after the values are replaced.
                    SetVisible(type);
                }, 
                System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// All shows both slices, and PC or Mobile collapses the other slice; any other value
        /// leaves the current visibility unchanged.
        /// </summary>
        private void SetVisible(DeviceType type)
        {
            switch (type)
            {
                case DeviceType.All:
                    pieSeriesPC.Visibility = pieSeriesMo.Visibility = System.Windows.Visibility.Visible;
                    break;

                case DeviceType.PC:
                    pieSeriesPC.Visibility = System.Windows.Visibility.Visible;
                    pieSeriesMo.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case DeviceType.Mobile:
                    pieSeriesPC.Visibility = System.Windows.Visibility.Collapsed;
                    pieSeriesMo.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// The label is the point's raw Y value with default formatting; for example, a slice of
        /// 125 is labelled "125", not a percentage.
        /// </summary>
        private string GetPointLabelString(LiveCharts.ChartPoint chartPoint)
        {
            return string.Format("{0}", chartPoint.Y);
        }

    }
}
