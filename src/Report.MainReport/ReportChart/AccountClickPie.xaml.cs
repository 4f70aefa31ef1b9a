using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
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
    /// 计算机与移动设备的点击占比(饼图)
    /// </summary>
    public partial class AccountClickPie : UserControl
    {
        private PieSeries pieSeriesPC;
        private PieSeries pieSeriesMo;

        public AccountClickPie()
        {
            InitializeComponent();
            pieSeriesPC = NewSeries("计算机点击", Color.FromRgb(61, 171, 255));
            pieSeriesMo = NewSeries("移动点击", Color.FromRgb(143, 224, 255));
            pieChart.Series.Add(pieSeriesPC);
            pieChart.Series.Add(pieSeriesMo);
            pieChart.LegendLocation = LegendLocation.Bottom;
            pieChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);
            pieChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;
            pieChart.DisableAnimations = ReportConfig.DisableAnimations;
        }

        private static PieSeries NewSeries(string aTitle, Color aColor)
        {
            return new PieSeries
            {
                Values = new ChartValues<long>(),
                FontSize = 14,
                Foreground = Brushes.Black,
                Title = aTitle,
                Fill = new SolidColorBrush(aColor),
                LabelPoint = p => string.Format("{0}", p.Y)
            };
        }

        public void ClearChartData()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(pieChart, () =>
                {
                    pieSeriesPC.Values.Clear();
                    pieSeriesMo.Values.Clear();
                    pieChart.ToolTip = "暂无数据";
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载一段日期的点击: 账户报告按设备合计
        /// </summary>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                ChartClickModel aModel = new ChartClickModel();
                List<SqlWhere> aWheres = new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", startDate, endDate) };
                List<MAccountRpt> aList = BAccountRpt.GetList(akey, aWheres) ?? new List<MAccountRpt>();
                foreach (MAccountRpt aItem in aList)
                {
                    if (aItem.RType == DeviceType.PC) aModel.PC_Click += aItem.RClick;
                    else if (aItem.RType == DeviceType.Mobile) aModel.Mobile_Click += aItem.RClick;
                }
                InvokeHelper.Invoke(pieChart, () =>
                {
                    pieSeriesPC.Values.Clear();
                    pieSeriesMo.Values.Clear();
                    pieSeriesPC.Values.Add(aModel.PC_Click);
                    pieSeriesMo.Values.Add(aModel.Mobile_Click);
                    pieChart.ToolTip = null;
                    pieSeriesPC.Visibility = type == DeviceType.Mobile ? Visibility.Collapsed : Visibility.Visible;
                    pieSeriesMo.Visibility = type == DeviceType.PC ? Visibility.Collapsed : Visibility.Visible;
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
    }
}
