using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.MainReport.Utils;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.MAccount;
using Report.Model.Report;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// 每日点击率(%): 计算机, 移动, 合计
    /// </summary>
    public partial class AccountCtr : UserControl
    {
        private LineSeries lineSeriesPC;
        private LineSeries lineSeriesMobile;
        private LineSeries lineSeriesAll;

        public AccountCtr()
        {
            InitializeComponent();
            lineSeriesPC = NewSeries("计算机点击率", Color.FromRgb(132, 226, 181));
            lineSeriesMobile = NewSeries("移动点击率", Color.FromRgb(142, 207, 245));
            lineSeriesAll = NewSeries("总点击率", Color.FromRgb(255, 162, 159));
            AccountCtrChart.Series.Add(lineSeriesPC);
            AccountCtrChart.Series.Add(lineSeriesMobile);
            AccountCtrChart.Series.Add(lineSeriesAll);
            axisYTitle.LabelFormatter = value => value.ToString("F") + "%";
            AccountCtrChart.LegendLocation = LegendLocation.Top;
            AccountCtrChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);
            AccountCtrChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;
            AccountCtrChart.DisableAnimations = ReportConfig.DisableAnimations;
        }

        private static LineSeries NewSeries(string aTitle, Color aColor)
        {
            return new LineSeries { Title = aTitle, Stroke = new SolidColorBrush(aColor), Values = new ChartValues<double>() };
        }

        public void ClearChartData()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(AccountCtrChart, () =>
                {
                    lineSeriesPC.Values.Clear();
                    lineSeriesMobile.Values.Clear();
                    lineSeriesAll.Values.Clear();
                    AccountCtrChart.ToolTip = "暂无数据";
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载一段日期的每日点击率: 账户报告的点击/展现
        /// </summary>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                Dictionary<DateTime, ChartClickModel> aClicks = new Dictionary<DateTime, ChartClickModel>();
                Dictionary<DateTime, ChartImpressionModel> aViews = new Dictionary<DateTime, ChartImpressionModel>();
                for (DateTime aDate = startDate.Date; aDate <= endDate.Date; aDate = aDate.AddDays(1))
                {
                    aClicks[aDate] = new ChartClickModel { RDate = aDate };
                    aViews[aDate] = new ChartImpressionModel { RDate = aDate };
                }
                List<SqlWhere> aWheres = new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", startDate, endDate) };
                foreach (MAccountRpt aItem in BAccountRpt.GetList(akey, aWheres) ?? new List<MAccountRpt>())
                {
                    if (!aClicks.ContainsKey(aItem.RDate)) continue;
                    if (aItem.RType == DeviceType.PC)
                    {
                        aClicks[aItem.RDate].PC_Click += aItem.RClick;
                        aViews[aItem.RDate].PC_RImpression += aItem.RImpression;
                    }
                    else if (aItem.RType == DeviceType.Mobile)
                    {
                        aClicks[aItem.RDate].Mobile_Click += aItem.RClick;
                        aViews[aItem.RDate].Mobile_RImpression += aItem.RImpression;
                    }
                }
                List<ChartCtrModel> aData = aClicks.Keys.OrderBy(d => d).Select(d => new ChartCtrModel
                {
                    RDate = d,
                    PC_Ctr = NumberHelper.GetNumPercent(aClicks[d].PC_Click, aViews[d].PC_RImpression),
                    Mobile_Ctr = NumberHelper.GetNumPercent(aClicks[d].Mobile_Click, aViews[d].Mobile_RImpression),
                    Total_Ctr = NumberHelper.GetNumPercent(aClicks[d].Total_Click, aViews[d].Total_RImpression)
                }).ToList();
                int aStep = Math.Max(1, (int)Math.Ceiling(aData.Count / (double)ReportConfig.Chart_X_PrettyNum));
                InvokeHelper.Invoke(AccountCtrChart, () =>
                {
                    lineSeriesPC.Values.Clear();
                    lineSeriesMobile.Values.Clear();
                    lineSeriesAll.Values.Clear();
                    lineSeriesPC.Values.AddRange(aData.Select(m => (object)m.PC_Ctr));
                    lineSeriesMobile.Values.AddRange(aData.Select(m => (object)m.Mobile_Ctr));
                    lineSeriesAll.Values.AddRange(aData.Select(m => (object)m.Total_Ctr));
                    axisXTitle.Labels = aData.Select(m => m.RDate.ToString("MM-dd")).ToList();
                    axisXTitle.Separator.Step = aStep;
                    AccountCtrChart.ToolTip = null;
                    lineSeriesPC.Visibility = type == DeviceType.Mobile ? Visibility.Collapsed : Visibility.Visible;
                    lineSeriesMobile.Visibility = type == DeviceType.PC ? Visibility.Collapsed : Visibility.Visible;
                    lineSeriesAll.Visibility = type == DeviceType.All ? Visibility.Visible : Visibility.Collapsed;
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
    }
}
