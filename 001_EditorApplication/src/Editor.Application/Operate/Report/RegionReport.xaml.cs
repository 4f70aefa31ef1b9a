/*
 * Shows cost per region as a LiveCharts donut chart with one pie series per region. LoadDataSource
 * reads every region report row in a date range, filters them by device type in memory, and sums
 * cost per region ID. It names each region through RegionFactory and sorts the totals from highest
 * to lowest before calling SetDataSource. SetDataSource gives each of the first
 * AccountReport_RegionCount regions its own slice and merges the rest into one extra slice, so it
 * depends on that descending order. Clicking a slice pushes it out from the ring.
 */
using Editor.BLL;
using Editor.BLL.EditorReport;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.Common.Report;
using Editor.Domain.Config;
using Editor.Domain.EditorReport;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Pro.Common;
using Editor.Domain.CommEnum;
using System.Data.Common;
using System.Windows.Threading;

namespace Editor.Application.Operate.Report
{
    /// <summary>
    /// RegionReport.xaml 的交互逻辑
    /// </summary>
    public partial class RegionReport : UserControl
    {
        #region 成员
        /// <summary>标签显示
        /// </summary>
        private Func<ChartPoint, string> PointLabel { get; set; }

        /// <summary>
        /// Six slice colours built by InitColor; slices cycle through them by position, and the
        /// merged remainder slice takes the last one.
        /// </summary>
        List<SolidColorBrush> mScbList;
        #endregion 成员

        #region 构造方法
        public RegionReport()
        {
            InitializeComponent();

            // The colours must exist before any data is set, since SetDataSource indexes this
            // list.
            InitColor();
            LoadView();
        }

        #region 事件 方法
        /// <summary>
        /// Every series in the chart has its push-out reset to zero first, and only then is the
        /// clicked slice moved out by 8, so one slice at a time is offset.
        /// </summary>
        private void PieChart_OnDataClick(object sender, ChartPoint chartPoint)
        {
            try
            {
                var chart = (PieChart)chartPoint.ChartView;

                //clear selected slice.
                foreach (PieSeries series in chart.Series)
                    series.PushOut = 0;

                var selectedSeries = (PieSeries)chartPoint.SeriesView;
                selectedSeries.PushOut = 8;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion 事件 方法
        #endregion 构造方法

        #region 属性
        #endregion 属性

        #region 方法
        /// <summary>加载视图
        /// </summary>
        private void LoadView()
        {
            try
            {
                //Chart->Series(PieSeries)->ChartValues->LineSeries有图表值项
                PointLabel = chartPoint => string.Format("{0}", chartPoint.Y); ;
                // PointLabel, set just above, prints each slice's raw Y value and is shared by
                // every slice that SetDataSource creates, so it must be assigned before any data
                // is loaded.
                MyCartesianChart.LegendLocation = LegendLocation.Right;
                MyCartesianChart.InnerRadius = 60;   //利用InnerRadius属性创建甜甜圈图 

                //调整图表秒值为配置值
                MyCartesianChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, EditorConfig.ReportAnimationsSpeed);
                MyCartesianChart.ZoomingSpeed = EditorConfig.ReportZoomingSpeed;

                // Starts with no slices and the no-data tooltip.
                ClearDataSource();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>初始化颜色列表
        /// </summary>
        private void InitColor()
        {
            if (true)
            {
                mScbList = new List<SolidColorBrush>();
                mScbList.Add(new SolidColorBrush(Color.FromRgb(255, 124, 104)));
                mScbList.Add(new SolidColorBrush(Color.FromRgb(252, 211, 87)));
                mScbList.Add(new SolidColorBrush(Color.FromRgb(88, 211, 255)));
                mScbList.Add(new SolidColorBrush(Color.FromRgb(129, 207, 132)));
                mScbList.Add(new SolidColorBrush(Color.FromRgb(138, 152, 161)));
                mScbList.Add(new SolidColorBrush(Color.FromRgb(233, 238, 244)));
            }
        }

        /// <summary>设置数据源
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource(List<RegionReportModel> aData)
        {
            try
            {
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
                            // Each load rebuilds the slices from scratch rather than updating the
                            // old ones.
                            MyCartesianChart.Series.Clear();
                            double tVal = 0;
                            int tIndex = 0;
                            foreach (RegionReportModel tItem in aData)
                            {
                                // Example with a region count of 3 and costs 50, 30, 20, 10, 5:
                                // slices 50, 30 and 20 are drawn, and 10 and 5 sum into a
                                // remainder of 15.
                                if (tIndex < EditorConfig.AccountReport_RegionCount)
                                {
                                    PieSeries tPs = new PieSeries
                                    {
                                        Values = new ChartValues<double> { MyConvert.ToDouble(tItem.Cost.ToString("F2")) },
                                        Title = tItem.Region,
                                        DataLabels = true,
                                        LabelPoint = PointLabel
                                    };
                                    tPs.LabelPosition = PieLabelPosition.OutsideSlice;
                                    // The modulo keeps the index inside the six colours when the
                                    // region count is larger, so colours then repeat.
                                    tPs.Fill = mScbList[tIndex % mScbList.Count];
                                    MyCartesianChart.Series.Add(tPs);
                                    tIndex++;
                                }
                                else
                                {
                                    tVal += tItem.Cost;
                                }
                            }

                            // No remainder slice is added when every region fits, or when the
                            // remaining costs sum to zero or less.
                            if (tVal > 0)
                            {
                                PieSeries tPs = new PieSeries
                                {
                                    Values = new ChartValues<double> { MyConvert.ToDouble(tVal.ToString("F2")) },
                                    Title = "其他",
                                    DataLabels = true,
                                    LabelPoint = PointLabel
                                };
                                // The remainder slice always takes the sixth colour, so it can
                                // share a colour with the sixth region slice.
                                tPs.Fill = mScbList[5];
                                MyCartesianChart.Series.Add(tPs);
                            }

                            MyCartesianChart.ToolTip = null;

                        }
                    }, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Removes all slices, including a remainder slice, and restores the no-data tooltip that
        /// SetDataSource clears.
        /// </summary>
        public void ClearDataSource()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    MyCartesianChart.Series.Clear();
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
                List<RegionReportModel> tList = new List<RegionReportModel>();
                // Accumulates cost per region ID, so several rows for one region become a single
                // total.
                Dictionary<long, RegionReportModel> tDic = new Dictionary<long, RegionReportModel>();
                DbConnection tReportConn = DalFactory.DBManager.DBConn.GetConn(aReportKey);

                List<SqlWhere> tSqlWheres = new List<SqlWhere>();

                // The dates go into the between-condition as DateTime values, not converted to
                // day-boundary strings as in QuerywordReport.
                SqlWhere tAbsWhere = DalFactory.EditorReport.RegionRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, "Date", aStartDate, aEndDate);
                tSqlWheres.Add(tAbsWhere);

                // Device type is not part of the query; rows are filtered in the loop below.
                List<MRegionRpt> tInfoList = BRegionRpt.GetList(tReportConn, tSqlWheres, null, null);
                if (tInfoList != null && tInfoList.Count > 0)
                {
                    foreach (MRegionRpt tInfo in tInfoList)
                    {
                        // All keeps rows of every device type; otherwise only rows whose
                        // DeviceType equals the requested one are counted.
                        if (aReportDeviceType == tInfo.DeviceType || aReportDeviceType == EDeviceType.All)
                        {
                            if (!tDic.ContainsKey(tInfo.RegionID))
                            {
                                tDic[tInfo.RegionID] = new RegionReportModel();
                                RegionItem tRegion = RegionFactory.GetRegionByAreaCode(tInfo.RegionID);
                                // When no region matches the ID, the entry is still kept and its
                                // cost summed; only its Region name stays unset.
                                if (tRegion != null)
                                {
                                    tDic[tInfo.RegionID].Region = tRegion.areaname;
                                }
                            }
                            tDic[tInfo.RegionID].Cost += tInfo.Cost;
                        }
                    }
                }
                if (tDic != null && tDic.Count > 0)
                {
                    tList = tDic.Values.ToList();
                    tList.Sort(delegate (RegionReportModel x, RegionReportModel y)
                    {
                        // Negating the comparison sorts by cost descending, e.g. totals 8 and 10
                        // end up as 10, 8, so the largest regions get their own slices.
                        return -x.Cost.CompareTo(y.Cost);
                    });
                }
                #endregion 重新查询有效数据

                // With no matching rows the list stays empty, and SetDataSource turns that into a
                // clear.
                SetDataSource(tList);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion 方法
    }
}
