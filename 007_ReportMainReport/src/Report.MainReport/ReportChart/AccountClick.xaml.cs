/*
 * Draws a daily click chart from account report rows: two column series split by device (PC and
 * mobile) and a line series for totals, over date labels on the X axis. The constructor builds
 * brushes, then InitChartData creates the three series with seven zero points labelled for the
 * seven days ending yesterday. LoadChartData later queries rows for a date range, buckets their
 * clicks per day and device, and sets the X label step through SetChartStep. It then passes the
 * sorted days to SetDataSource, which refills all three series and shows only those matching the
 * chosen DeviceType. ClearChartData empties the series and shows a no-data tooltip.
 */
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.Report;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Configurations;
using Report.Model.Config;
using System.Windows.Threading;
using Report.Model;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Report.Bll.BLLManager;
using Report.Model.MAccount;
using Report.Bll.ReportDB;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountClick.xaml 的交互逻辑
    /// </summary>
    public partial class AccountClick : UserControl
    {
        /// <summary>
        /// Colours for the total line, the PC columns and the mobile columns. They must exist
        /// before InitChartData runs, because the series initialisers read them.
        /// </summary>
        private SolidColorBrush CountBrush;
        private SolidColorBrush PCBrush;
        private SolidColorBrush MobileBrush;


        #region 设置图表数据
        /// <summary>
        /// These initial instances are replaced in InitChartData; later methods work on whatever
        /// instances the fields then hold, which are the ones added to the chart.
        /// </summary>
        private ColumnSeries lineSeriesPC = new ColumnSeries();
        private ColumnSeries lineSeriesMobile = new ColumnSeries();
        private LineSeries lineSeriesAll = new LineSeries();
        #endregion

        public AccountClick()
        {
            InitializeComponent();
            CountBrush = new SolidColorBrush(Color.FromRgb(142, 207, 245));
            PCBrush = new SolidColorBrush(Color.FromRgb(132, 226, 181));
            MobileBrush = new SolidColorBrush(Color.FromRgb(142, 207, 245));
            InitChartData();
        }

        #region 初始折线图
        private List<string> SevenDayString()
        {
            List<string> datalist = new List<string>();
            // Walks from seven days ago through yesterday inclusive, comparing only dates, so it
            // yields seven MM-dd labels and today is not among them.
            for (DateTime i = DateTime.Now.AddDays(-7).Date; i <= DateTime.Now.AddDays(-1).Date; i = i.AddDays(1))
            {
                datalist.Add(i.ToString("MM-dd"));
            }
            return datalist;
        }
        //折线图初始化方法
        private void InitChartData()
        {
            try
            {
                // Each series starts with seven zeros so its points line up one-to-one with the
                // seven labels from SevenDayString until real data is loaded.
                this.lineSeriesPC = new ColumnSeries()
                {
                    Fill = PCBrush,
                    Title = "计算机点击",
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 },
                };
                this.lineSeriesMobile = new ColumnSeries()
                {
                    Fill = this.MobileBrush,
                    Title = "移动点击",
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 },
                };
                this.lineSeriesAll = new LineSeries()
                {
                    Title = "总点击",
                    Stroke = this.CountBrush,
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 },
                };

                this.axisXTitle.Labels = SevenDayString();
                // Y values use the fixed-point format, e.g. 12 renders as 12.00 under a culture
                // with two decimal digits.
                this.axisYTitle.LabelFormatter = value => value.ToString("F");
                this.axisXTitle.Title = "";
                this.axisYTitle.Title = "";

                this.AccountClickChart.Series.Add(this.lineSeriesPC);
                this.AccountClickChart.Series.Add(this.lineSeriesMobile);
                this.AccountClickChart.Series.Add(this.lineSeriesAll);

                this.AccountClickChart.LegendLocation = LegendLocation.Bottom;
                // ReportAnimationsSpeed is taken as milliseconds: the TimeSpan is built from days,
                // hours, minutes, seconds and milliseconds, with only the last one set.
                this.AccountClickChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);
                this.AccountClickChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;
                this.AccountClickChart.DisableAnimations = ReportConfig.DisableAnimations;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("InitChartData", ex);
            }
        }
        #endregion

        #region 清空图表数据
        /// <summary>
        /// Empties all three series and sets the tooltip text that SetDataSource removes again once
        /// data is shown; SetDataSource also calls this when handed null.
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.AccountClickChart, () =>
                {
                    this.lineSeriesPC.Values.Clear();
                    this.lineSeriesMobile.Values.Clear();
                    this.lineSeriesAll.Values.Clear();
                    this.AccountClickChart.ToolTip = "暂无数据";
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        private void SetChartStep(DateTime startDate, DateTime endDate)
        {
            try
            {
                // The range is counted inclusively from the date parts, e.g. the 1st through the
                // 30th of a month gives 30 days.
                int days = (endDate.Date - startDate.Date).Days + 1;
                // The step is days divided by Chart_X_PrettyNum, rounded up, so roughly that many
                // labels are shown at most. With a divisor of 7, 30 days gives 4 remainder 2,
                // hence a step of 5.
                int step = days / ReportConfig.Chart_X_PrettyNum;
                if (days % ReportConfig.Chart_X_PrettyNum != 0)
                {
                    step = step + 1;
                }

                InvokeHelper.Invoke(this.axisXTitle, () =>
                {
                    this.axisXTitle.Separator.Step = step;
                });
            }
            catch (Exception)
            {
                // Reached, for instance, when Chart_X_PrettyNum is zero and the division throws;
                // the axis then falls back to Chart_X_DefaultNum.
                InvokeHelper.Invoke(this.axisXTitle, () =>
                {
                    this.axisXTitle.Separator.Step = ReportConfig.Chart_X_DefaultNum;
                });
            }
        }
        #region 更改图表内容
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                // One model per calendar day of the range, keyed by midnight, so days with no
                // report rows still produce a point.
                Dictionary<DateTime, ChartClickModel> cModels = new Dictionary<DateTime, ChartClickModel>();
                for (DateTime i = startDate.Date; i <= endDate.Date; i = i.AddDays(1))
                {
                    ChartClickModel model = new ChartClickModel();
                    model.RDate = i;
                    cModels[i] = model;
                }

                List<SqlWhere> whereList = new List<SqlWhere>();
                // The database filter uses the raw startDate and endDate, while the buckets above
                // use only their date parts.
                SqlWhere where = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", startDate, endDate);
                whereList.Add(where);

                List<MAccountRpt> rpts = BAccountRpt.GetList(akey, whereList);

                if (rpts != null && rpts.Count > 0)
                {
                    foreach (MAccountRpt rpt in rpts)
                    {
                        // Rows are matched by exact RDate, so a row whose RDate is not midnight of
                        // a bucket day is skipped rather than counted.
                        if (cModels.ContainsKey(rpt.RDate))
                        {
                            // Clicks are added rather than assigned, so several rows for the same
                            // day and device accumulate; any RType other than PC or Mobile is
                            // ignored here.
                            switch (rpt.RType)
                            {
                                case DeviceType.PC:
                                    cModels[rpt.RDate].PC_Click += rpt.RClick;
                                    break;
                                case DeviceType.Mobile:
                                    cModels[rpt.RDate].Mobile_Click += rpt.RClick;
                                    break;
                            }
                        }
                    }
                }

                // An end date before the start date leaves the dictionary empty. The empty list
                // still goes to SetDataSource, which then shows no points but does not set the
                // no-data tooltip.
                List<ChartClickModel> models = new List<ChartClickModel>();
                if (cModels.Count > 0)
                {
                    // Dictionary enumeration order is not guaranteed, so the values are sorted by
                    // RDate to keep points and labels in chronological order.
                    models = cModels.Values.ToList();
                    //排序
                    models.Sort((ChartClickModel x, ChartClickModel y) => { return DateTime.Compare(x.RDate, y.RDate); });
                }

                // The step depends only on the requested range, not on how many rows came back.
                SetChartStep(startDate, endDate);
                this.SetDataSource(models, type);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void SetDataSource(List<ChartClickModel> aData, DeviceType type)
        {
            try
            {
                // Only null triggers ClearChartData; an empty list takes the normal path and
                // leaves the series empty with the tooltip removed.
                if (aData == null)
                {
                    this.ClearChartData();
                }
                else
                {
                    InvokeHelper.Invoke(this.AccountClickChart, () =>
                    {

                        List<string> labs = new List<string>();

                        //清空表格显示的数据
                        this.lineSeriesPC.Values.Clear();
                        this.lineSeriesMobile.Values.Clear();
                        this.lineSeriesAll.Values.Clear();
                        // Values are collected first and added with one AddRange per series, so
                        // each series is refilled in one batch and all three keep the same length
                        // as the label list.
                        List<object> PCs = new List<object>();
                        List<object> Mobiles = new List<object>();
                        List<object> Alls = new List<object>();
                        List<string> labs2 = new List<string>();
                        foreach (var item in aData)
                        {
                            PCs.Add(item.PC_Click);
                            Mobiles.Add(item.Mobile_Click);
                            // Total_Click comes from ChartClickModel itself; this method does not
                            // add the PC and mobile values.
                            Alls.Add(item.Total_Click);
                            labs2.Add(item.RDate.ToString("MM-dd"));
                        }
                        //添加折线图数据 
                        this.lineSeriesPC.Values.AddRange(PCs);
                        this.lineSeriesMobile.Values.AddRange(Mobiles);
                        this.lineSeriesAll.Values.AddRange(Alls);

                        labs.AddRange(labs2);
                        // Clearing the tooltip drops the text set by ClearChartData now that data
                        // is shown.
                        this.AccountClickChart.ToolTip = null;
                        this.axisXTitle.Labels = labs;
                        SetVisible(type);
                    });
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// All shows every series; PC or Mobile shows only that column series and hides the total
        /// line. Any other DeviceType leaves the current visibility unchanged.
        /// </summary>
        private void SetVisible(DeviceType type)
        {
            switch (type)
            {
                case DeviceType.All:
                    this.lineSeriesPC.Visibility = Visibility.Visible;
                    this.lineSeriesMobile.Visibility = Visibility.Visible;
                    this.lineSeriesAll.Visibility = Visibility.Visible;
                    break;
                case DeviceType.PC:
                    this.lineSeriesPC.Visibility = Visibility.Visible;
                    this.lineSeriesMobile.Visibility = Visibility.Collapsed;
                    this.lineSeriesAll.Visibility = Visibility.Collapsed;
                    break;
                case DeviceType.Mobile:
                    this.lineSeriesPC.Visibility = Visibility.Collapsed;
                    this.lineSeriesMobile.Visibility = Visibility.Visible;
                    this.lineSeriesAll.Visibility = Visibility.Collapsed;
                    break;
            }
        }
        #endregion
    }
}
