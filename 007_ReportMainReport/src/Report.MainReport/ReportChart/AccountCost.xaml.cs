/*
 * Draws a seven-point daily cost chart for an account, with PC and mobile cost as columns and
 * total cost as a line. The constructor builds three fixed series objects once. Later loads only
 * refill the values of those same objects, so the fields must keep pointing at the instances
 * inside AccountCostChart.Series. LoadChartData seeds one entry per day of the range and sums
 * report rows into it by device type. It then sets the X-axis label step and hands the date-sorted
 * list to SetDataSource, which replaces values and labels and applies device visibility.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using BLLManager = Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.MAccount;
using Report.Model.Report;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Model.Config;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountCost.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCost : UserControl
    {
        #region 声明

        /// <summary>
        /// The series fills and stroke read these brushes, so they must be created before
        /// InitChartData runs; otherwise the series would get null paints.
        /// </summary>
        private System.Windows.Media.SolidColorBrush CountBrush;
        private System.Windows.Media.SolidColorBrush PCBrush;
        private System.Windows.Media.SolidColorBrush MobileBrush;

        /// <summary>
        /// PC数据
        /// </summary>
        private ColumnSeries lineSeriesPC = new ColumnSeries();

        /// <summary>
        /// 移动数据
        /// </summary>
        private ColumnSeries lineSeriesMobile = new ColumnSeries();

        /// <summary>
        /// 总数据
        /// </summary>
        private LineSeries lineSeriesAll = new LineSeries();

        #endregion

        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public AccountCost()
        {
            // InitializeComponent has to come first because InitChartData uses axisXTitle,
            // axisYTitle and AccountCostChart from the XAML.
            InitializeComponent();

            this.CountBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 162, 159));
            this.PCBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(132, 226, 181));
            this.MobileBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(142, 207, 245));

            //初始化数据
            this.InitChartData();
        }

        /// <summary>
        /// 获取最近日期 近七天
        /// </summary>
        /// <returns></returns>
        private List<string> SevenDayString()
        {
            // Builds the default labels from seven days ago up to yesterday, with today left out,
            // so there are exactly seven "MM-dd" labels to match the seven zero placeholders.
            List<string> list = new List<string>();

            //从第七天开始 最近七天
            for (DateTime date = DateTime.Now.AddDays(-7).Date; date <= DateTime.Now.AddDays(-1).Date; date = date.AddDays(1))
            {
                list.Add(date.ToString("MM-dd"));
            }

            return list;
        }

        /// <summary>
        /// 初始化 表数据
        /// </summary>
        private void InitChartData()
        {
            try
            {
                #region 初始化数据

                // Replaces the field-initialiser series. Each starts with seven zeros, one per
                // default label, so the chart shows an empty week until the first load.
                this.lineSeriesPC = new ColumnSeries()
                { 
                    Fill = this.PCBrush,
                    Title = "计算机消耗",
                    Values = new ChartValues<double>() { 0, 0, 0, 0, 0, 0, 0 }
                };

                this.lineSeriesMobile = new ColumnSeries()
                { 
                    Fill = this.MobileBrush,
                    Title = "移动消耗",
                    Values = new ChartValues<double>() { 0, 0, 0, 0, 0, 0, 0 }
                };

                this.lineSeriesAll = new LineSeries
                {
                    Stroke = this.CountBrush,
                    Title = "总消耗",
                    Values = new ChartValues<double> { 0, 0, 0, 0, 0, 0, 0 }
                };


                //X轴上的标签
                this.axisXTitle.Labels = this.SevenDayString();

                // Y values are printed with the "F" format, which gives two decimal places under
                // the current culture's default.
                this.axisYTitle.LabelFormatter = value => value.ToString("F");

                #endregion

                this.axisXTitle.Title = "";
                this.axisYTitle.Title = "";

                // From here on, other methods change these three instances in place; they are
                // never removed or re-added.
                this.AccountCostChart.Series.Add(lineSeriesPC);
                this.AccountCostChart.Series.Add(lineSeriesMobile);
                this.AccountCostChart.Series.Add(lineSeriesAll);

                //图例 展示的位置
                this.AccountCostChart.LegendLocation = LegendLocation.Top;

                #region 控制  图标的动画秒数  为零 关闭动画

                //动画
                this.AccountCostChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);

                //放大 缩放                  
                this.AccountCostChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;

                //关闭动画
                this.AccountCostChart.DisableAnimations = ReportConfig.DisableAnimations;

                #endregion
            }
            catch (Exception ex)
            {
                // Setup failures are only logged; the control still appears, possibly without
                // series.
                Report.Model.Log.MyLog.Log.Print.Error("InitChartData", ex);
            }
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                // Only the values and tooltip are reset. The X-axis labels from the last load stay
                // in place.
                InvokeHelper.InvokeOnCheck(this.AccountCostChart, () =>
                {
                    this.lineSeriesPC.Values.Clear();
                    this.lineSeriesMobile.Values.Clear();
                    this.lineSeriesAll.Values.Clear();

                    this.AccountCostChart.ToolTip = "暂无数据";
                });
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置 X轴 标签显示的步长
        /// </summary>
        private void SetChartStep(DateTime startDate, DateTime endDate)
        {
            // A failure inside the calculation falls to the catch below, which applies
            // Chart_X_DefaultNum instead.
            try
            {
                //天数      避免 使用 Days==0
                int aTotal = (endDate.Date - startDate.Date).Days + 1;

                //将天分为 7 段          除不尽 加1
                int step = aTotal / ReportConfig.Chart_X_PrettyNum;
                // This gives a ceiling division, so the range fits into about Chart_X_PrettyNum
                // visible labels. For example, 30 days with a divisor of 7 gives 30/7 = 4 with
                // remainder 2, so the step is 5. If the divisor is 0, the integer division throws
                // and the default step is used.
                if (aTotal % ReportConfig.Chart_X_PrettyNum != 0)
                {
                    step += 1;
                }

                // The computed step is written to the axis separator inside an InvokeHelper call.
                InvokeHelper.Invoke(this.axisXTitle, () =>
                {
                    //设置 X轴显示的数据 
                    this.axisXTitle.Separator.Step = step;
                });
            }
            catch (Exception)
            {
                InvokeHelper.Invoke(this.axisXTitle, () =>
                {
                    //默认一半显示
                    this.axisXTitle.Separator.Step = ReportConfig.Chart_X_DefaultNum;
                });
            }
        }

        /// <summary>
        /// 加载 图表数据
        /// </summary>
        /// <param name="akey"></param>
        /// <param name="type"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Each day in the inclusive range gets a zeroed model first, so days without
                // report rows still show as 0 and the points line up with one label per day. If
                // startDate is after endDate, the dictionary stays empty.
                Dictionary<DateTime, ChartCostModel> dic = new Dictionary<DateTime, ChartCostModel>();

                //根据时间段日期 用来每条数据初期化
                for (DateTime date = startDate.Date; date <= endDate.Date; date = date.AddDays(1))
                {
                    ChartCostModel model = new ChartCostModel();
                    model.RDate = date;

                    dic[date] = model;
                }

                List<SqlWhere> listSqlWhere = new List<SqlWhere>();

                //时间
                SqlWhere sqlW_time = BLLManager.BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", startDate, endDate);
                listSqlWhere.Add(sqlW_time);

                //取 账户 消耗报表
                List<MAccountRpt> list = BAccountRpt.GetList(akey, listSqlWhere);

                if (list != null && list.Count > 0)
                {
                    foreach (var m in list)
                    {
                        // A row counts only if its RDate exactly equals a seeded midnight date.
                        // Rows with a time part or outside the seeded days are skipped.
                        if (!dic.ContainsKey(m.RDate))
                        {
                            continue;
                        }

                        // Several rows for the same day and device are summed. Rows whose RType is
                        // neither Mobile nor PC add nothing.
                        switch (m.RType)
                        {
                            case DeviceType.Mobile:
                                dic[m.RDate].Mobile_Cost = dic[m.RDate].Mobile_Cost + m.RCost;
                                break;
                            case DeviceType.PC:
                                dic[m.RDate].PC_Cost = dic[m.RDate].PC_Cost + m.RCost;
                                break;
                        }
                    }
                }

                List<ChartCostModel> newList = new List<ChartCostModel>();

                //集合数据 根据时间无序无碎片日期 排序 
                if (dic.Count > 0)
                {
                    newList = dic.Values.ToList();

                    // Dictionary enumeration order is not guaranteed, so the values are sorted by
                    // date to keep points and labels in time order.
                    newList.Sort((x, y) =>                        
                    {
                        return DateTime.Compare(x.RDate, y.RDate);
                    });
                }

                // The step is computed from the requested range, not from the number of rows
                // returned.
                this.SetChartStep(startDate, endDate);
                SetDataSource(newList, type);
            }
            catch (Exception)
            {

                // Unlike the other methods here, load failures are not logged but passed on to the
                // caller.
                throw;
            }
        }

        /// <summary>
        /// 设置 数据
        /// </summary>
        /// <param name="aData"></param>
        private void SetDataSource(List<ChartCostModel> aData, DeviceType type)
        {
            try
            {
                // An empty list is not null, so an empty range still takes the else branch. That
                // clears the series and sets empty labels, but does not show the "no data"
                // tooltip.
                if (aData == null)
                {
                    this.ClearChartData();
                }
                else
                {
                    InvokeHelper.Invoke(this.AccountCostChart, () =>
                    {
                        List<string> newLabels = new List<string>();

                        // The old values are cleared and the new ones added with one AddRange per
                        // series, so each series receives its points in a single batch.
                        this.lineSeriesPC.Values.Clear();
                        this.lineSeriesMobile.Values.Clear();
                        this.lineSeriesAll.Values.Clear();

                        List<object> newPC = new List<object>();
                        List<object> newMobile = new List<object>();
                        List<object> newAll = new List<object>();

                        foreach (var model in aData)
                        {
                            newPC.Add(model.PC_Cost);
                            newMobile.Add(model.Mobile_Cost);
                            newAll.Add(model.Total_Cost);

                            newLabels.Add(model.RDate.ToString("MM-dd"));
                        }

                        this.lineSeriesPC.Values.AddRange(newPC);
                        this.lineSeriesMobile.Values.AddRange(newMobile);
                        this.lineSeriesAll.Values.AddRange(newAll);

                        // Removing the tooltip undoes the placeholder that ClearChartData may have
                        // set.
                        this.AccountCostChart.ToolTip = null;
                        //新标签 插入
                        this.axisXTitle.Labels = newLabels;

                        SetVisible(type);
                    });
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Only All shows the total line. Any DeviceType other than All, PC or Mobile leaves the
        /// current visibilities unchanged.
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
