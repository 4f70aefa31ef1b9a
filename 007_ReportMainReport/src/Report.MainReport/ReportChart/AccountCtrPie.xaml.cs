/*
 * Shows a two-slice pie comparing PC and mobile click-through rates for an account over a date
 * range. The constructor creates both slices once with placeholder values. LoadChartData sums
 * clicks and impressions per device type and turns them into percentage rates rounded to two
 * decimals. SetDataSource writes the two rates into the existing slice objects and applies device
 * visibility. Slice sizes are therefore proportional to the two rates, not to click counts.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using BLLManager = Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Report;
using Report.Model.SQL.Model;
using Report.Model.Common;
using Report.Model.MAccount;
using Report.Model.Config;
using Report.Model.SQL.Enum;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountCtrPie.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCtrPie : UserControl
    {
        #region 声明

        /// <summary>
        /// 字体
        /// </summary>
        private double fontsize = 14;

        /// <summary>
        /// The slice fills read these brushes, so they must be created before InitChartData runs.
        /// </summary>
        private System.Windows.Media.SolidColorBrush PCBrush;
        private System.Windows.Media.SolidColorBrush MobileBrush;


        /// <summary>
        /// PC数据
        /// </summary>
        private PieSeries pieSeriesPC = new PieSeries();

        /// <summary>
        /// 移动数据
        /// </summary>
        private PieSeries pieSeriesMo = new PieSeries();

        #endregion

        #region 方法

        /// <summary>
        /// 构造函数
        /// </summary>
        public AccountCtrPie()
        {
            // InitializeComponent has to come first because InitChartData uses pieChart from the
            // XAML.
            InitializeComponent();

            this.PCBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(61, 171, 255));
            this.MobileBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(143, 224, 255));

            //初始化数据
            this.InitChartData();
        }

        /// <summary>
        /// 初始化 表数据
        /// </summary>
        private void InitChartData()
        {
            try
            {
                #region 初始化数据

                // The values 3 and 4 are placeholders that are shown until the first load replaces
                // them.
                this.pieSeriesPC = new PieSeries
                {
                    Values = new ChartValues<double> { 3 }, // 数据
                    FontSize = fontsize, //字体 大小
                    Foreground = new SolidColorBrush(Colors.Black), //字体 颜色
                    Title = "计算机点击率", //标题
                    Fill = this.PCBrush,
                    LabelPoint = GetPointLabelString,
                };

                this.pieSeriesMo = new PieSeries
                {
                    Values = new ChartValues<double> { 4 }, // 数据
                    FontSize = fontsize, //字体 大小
                    Foreground = new SolidColorBrush(Colors.Black), //字体 颜色
                    Title = "移动点击率", //标题
                    Fill = this.MobileBrush,
                    LabelPoint = GetPointLabelString,
                };

                #endregion

                // The series are cleared first so that any series already defined on the chart
                // does not remain next to these two slices.
                this.pieChart.Series.Clear();
                this.pieChart.Series.Add(pieSeriesPC);
                this.pieChart.Series.Add(pieSeriesMo);

                //图例 展示的位置
                this.pieChart.LegendLocation = LegendLocation.Right;

                #region 控制  图标的动画秒数  为零 关闭动画

                //动画
                this.pieChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);

                //放大 缩放                  
                this.pieChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;

                //关闭动画
                this.pieChart.DisableAnimations = ReportConfig.DisableAnimations;

                #endregion
            }
            catch (Exception ex)
            {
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
                // Each slice is left with no values, and the chart tooltip shows a "no data"
                // placeholder until the next SetDataSource sets it back to null.
                InvokeHelper.InvokeOnCheck(this.pieChart, () =>
                {
                    this.pieSeriesPC.Values.Clear();
                    this.pieSeriesMo.Values.Clear();

                    this.pieChart.ToolTip = "暂无数据";
                });
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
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
                // Rows are summed over the whole range rather than per day, so only two totals per
                // device type are needed.
                ChartCtrModel model = new ChartCtrModel();

                ChartClickModel model_c = new ChartClickModel();
                ChartImpressionModel model_i = new ChartImpressionModel();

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
                        // Rows whose RType is neither Mobile nor PC add to neither device's
                        // totals.
                        switch (m.RType)
                        {
                            case DeviceType.Mobile:
                                model_c.Mobile_Click += m.RClick;
                                model_i.Mobile_RImpression += m.RImpression;
                                break;
                            case DeviceType.PC:
                                model_c.PC_Click += m.RClick;
                                model_i.PC_RImpression += m.RImpression;
                                break;
                        }
                    }
                }

                #region 由点击数据和展现数据 得出 点击率

                // The totals are copied into long locals so that cTotal and iTotal come from the
                // same sums as the per-device rates.
                long cPC = model_c.PC_Click;
                long cMo = model_c.Mobile_Click;
                long cTotal = cPC + cMo;

                long iPC = model_i.PC_RImpression;
                long iMo = model_i.Mobile_RImpression;
                long iTotal = iPC + iMo;

                //保留2位小数
                model.PC_Ctr = Math.Round(iPC == 0 ? 0 : cPC * 100.0 / iPC, 2);
                // Multiplying by 100.0 makes the division use doubles instead of integer division,
                // and zero impressions give a rate of 0 instead of dividing by zero. For example,
                // 7 clicks over 300 impressions gives 2.333…, which rounds to 2.33.
                model.Mobile_Ctr = Math.Round(iMo == 0 ? 0 : cMo * 100.0 / iMo, 2);
                model.Total_Ctr = Math.Round(iTotal == 0 ? 0 : cTotal * 100.0 / iTotal, 2);

                #endregion

                SetDataSource(model, type);
            }
            catch (Exception)
            {

                // Load failures are passed on to the caller rather than logged.
                throw;
            }
        }

        /// <summary>
        /// 设置 数据
        /// </summary>
        /// <param name="aData"></param>
        private void SetDataSource(ChartCtrModel aData, DeviceType type)
        {
            try
            {
                // LoadChartData always passes a new model, so this null branch is reached only if
                // another caller passes null.
                if (aData == null)
                {
                    this.ClearChartData();
                }
                else
                {
                    InvokeHelper.Invoke(this.pieChart, () =>
                    {
                        // Each slice holds exactly one value, so it is cleared before the new rate
                        // is added.
                        this.pieSeriesPC.Values.Clear();
                        this.pieSeriesMo.Values.Clear();

                        this.pieSeriesPC.Values.Add(aData.PC_Ctr);
                        this.pieSeriesMo.Values.Add(aData.Mobile_Ctr);

                        this.pieChart.ToolTip = null;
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
        /// PC or Mobile collapses the other slice, so the visible pie shows that rate alone. Any
        /// other DeviceType value leaves visibility unchanged.
        /// </summary>
        private void SetVisible(DeviceType type)
        {
            switch (type)
            {
                case DeviceType.All:
                    this.pieSeriesPC.Visibility = Visibility.Visible;
                    this.pieSeriesMo.Visibility = Visibility.Visible;
                    break;
                case DeviceType.PC:
                    this.pieSeriesPC.Visibility = Visibility.Visible;
                    this.pieSeriesMo.Visibility = Visibility.Collapsed;
                    break;
                case DeviceType.Mobile:
                    this.pieSeriesPC.Visibility = Visibility.Collapsed;
                    this.pieSeriesMo.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 设置 饼子上的数据
        /// </summary>
        /// <returns></returns>
        private string GetPointLabelString(ChartPoint chartPoint)
        {
            // The label is the rounded rate as a plain number, with no percent sign.
            var s = $"{chartPoint.Y}";

            return s;
        } 
        #endregion

    }
}
