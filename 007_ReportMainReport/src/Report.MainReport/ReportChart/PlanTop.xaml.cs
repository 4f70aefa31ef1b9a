/*
 * Column chart control that ranks plans by their summed RCost within a date range, optionally
 * limited to one DeviceType. The constructor builds the single series, mapper and label list once.
 * LoadChartData then stores its query arguments in fields, runs a grouped TOP query and a
 * total-sum query to give each plan a percentage share, and hands the rows to SetControlData.
 * After a load has finished, edits in the Query box rerun the ranking with a LIKE filter on plan
 * name, reusing the stored key, type, dates and count.
 */
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.MPlan;
using Report.Model.Report;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// PlanTop.xaml 的交互逻辑
    /// </summary>
    public partial class PlanTop : UserControl
    {
        SolidColorBrush TopBrush;
        /// <summary>
        /// The one series shown by the chart; later loads clear and refill its Values rather than
        /// replacing it.
        /// </summary>
        ColumnSeries aColumnSeries = new ColumnSeries();
        /// <summary>
        /// Query arguments saved by LoadChartData so keyword searches repeat the same connection,
        /// device filter, dates and row limit.
        /// </summary>
        DBKey aDbKey;
        DeviceType aType;
        DateTime aStartDate;
        DateTime aEndDate;
        int aTopNum;
        /// <summary>
        /// Set at the end of a LoadChartData run that threw nothing; until then keyword edits are
        /// ignored because the fields above are unset.
        /// </summary>
        bool isLoaded;

        /// <summary>
        /// Upper-cased keyword of the last search that completed; it starts empty, so clearing the
        /// box before any search triggers no query.
        /// </summary>
        string _LastSearchText = "";

        #region Constructor

        /// <summary>
        /// PlanTop
        /// </summary>
        public PlanTop()
        {
            InitializeComponent();
            TopBrush = new SolidColorBrush(Color.FromRgb(100, 196, 162));
            // TopBrush is read inside InitControl, so the brush line must stay above this call.
            InitControl();
        }
        #endregion

        #region 设置控件
        /// <summary>
        /// 设置控件数据
        /// </summary>
        /// <param name="planModel">数据源</param>
        void SetControlData(List<ChartPlanModel> planModel)
        {
            try
            {
                // A null list shows the no-data tooltip; an empty list instead clears columns and
                // labels and removes the tooltip.
                if (planModel == null)
                {
                    ClearChartData();
                    return;
                }
                InvokeHelper.InvokeOnCheck(CartesianChart, (System.Action)(() =>
                {
                    // Values and labels are emptied together and refilled in the same loop, so
                    // label i stays under the column the mapper places at x = i.
                    aColumnSeries.Values.Clear();
                    Axis_X.Labels.Clear();
                    var myValue = new ChartValues<ChartPlanModel>();
                    foreach (var plan in planModel)
                    {
                        myValue.Add(plan);
                        Axis_X.Labels.Add(plan.PlanName);
                    }
                    aColumnSeries.Values.AddRange(myValue);

                    CartesianChart.ToolTip = null;
                    Axis_X.LabelsRotation = 20;
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清楚控件数据
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                // Only the column values are cleared here; Axis_X labels stay until the next
                // SetControlData replaces them.
                InvokeHelper.InvokeOnCheck(CartesianChart, (System.Action)(() =>
                {
                    aColumnSeries.Values.Clear();
                    CartesianChart.ToolTip = "暂无数据";


                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #endregion
        #region 加载控件数据
        /// <summary>
        /// 加载控件数据
        /// </summary>
        /// <param name="akey">DBKey</param>
        /// <param name="type">DeviceType</param>
        /// <param name="startDate">起始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="topNum">TOP字段</param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate, int topNum = 10)
        {
            try
            {
                aDbKey = akey;
                aType = type;
                aStartDate = startDate;
                aEndDate = endDate;
                aTopNum = topNum;
                List<ChartPlanModel> planMode = new List<ChartPlanModel>();
                //以字段RCost降序取TOP10
                string sqldata = "";
                // DeviceType.All drops the rtype condition; any other value is compared as its
                // short number written inside quotes.
                if (type == DeviceType.All)
                {
                    // Sums rcost per planid over whole days from start to end, sorts highest first
                    // and keeps topNum rows, e.g. topNum 10 returns at most ten plans.
                    sqldata = "select planname,sum(rcost) RCost ,rtype from [plan] where rdate between '" + GetStartDateString(aStartDate) + "' and '" + GetEndDateString(aEndDate) + "' group by planid order by RCost desc limit " + topNum;
                }
                else
                {
                    sqldata = "select planname,sum(rcost) RCost ,rtype from [plan] where rtype='" + (short)type + "' and rdate between '" + GetStartDateString(aStartDate) + "' and '" + GetEndDateString(aEndDate) + "' group by planid order by RCost desc limit " + topNum;
                }

                var conn = BLLFactory.DBManager.DbCon.GetConn(akey);
                var cmd = BLLFactory.Plan.GetCustomCommand(conn, sqldata, null);
                List<Report.Model.MPlan.MPlan> plan = null;
                // A null reader leaves plan null, so no columns are produced; a read error is
                // swallowed and the rows read before it are kept.
                using (var reader = BLLFactory.Plan.ExecuteReader(cmd))
                {
                    try
                    {
                        if (reader != null)
                        {
                            plan = new List<Report.Model.MPlan.MPlan>();
                            while (reader.Read())
                            {
                                var myplan = new Report.Model.MPlan.MPlan();
                                myplan.SetPlanName(reader["planname"]);
                                myplan.SetRType(reader["rtype"]);
                                myplan.SetRCost(reader["RCost"]);

                                plan.Add(myplan);
                            }

                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Same filters as the ranking query but with no grouping or limit, so the total
                // covers every matching row and serves as the percentage base.
                string sqlr = "select sum(rcost) from [plan] where " + (type == DeviceType.All ? "" : "rtype='" + (short)type + "' and ") + "rdate between '" + GetStartDateString(aStartDate) + "' and '" + GetEndDateString(aEndDate) + "'";
                var cmdr = BLLFactory.Plan.GetCustomCommand(conn, sqlr, null);
                //求取满足条件的数据总RCost
                double rcosts = Convert.ToDouble(BLLFactory.Plan.ExecuteScalar(cmdr));

                if (plan != null && plan.Count > 0)
                {
                    foreach (var myplan in plan)
                    {
                        var charPlan = new ChartPlanModel();
                        charPlan.PlanName = myplan.PlanName;
                        charPlan.RCost = myplan.RCost;
                        //求取每条展现计划数据占总的百分比
                        if (rcosts != 0)
                        {
                            // Share in percent rounded to two places: RCost 250 of a 1000 total
                            // gives 25, and 1 of 3 gives 33.33; a zero total leaves RCostCtr at
                            // its default.
                            charPlan.RCostCtr = Math.Round(myplan.RCost * 100 / rcosts, 2);
                        }
                        planMode.Add(charPlan);
                    }
                }
                // An empty result skips the update, so the chart keeps whatever it showed before.
                if (planMode.Count > 0)
                {
                    SetControlData(planMode);
                }
                isLoaded = true;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 查询开始时间
        /// </summary>
        /// <param name="aStartDate">开始时间</param>
        /// <returns></returns>
        private string GetStartDateString(DateTime aStartDate)
        {
            // Any time of day is replaced by midnight, so the lower bound starts the day; the
            // colons are the culture's time-separator specifier, not fixed characters.
            string sdate = aStartDate.ToString("yyyy-MM-dd 00:00:00");
            return sdate;
        }

        /// <summary>
        /// 查询结束时间
        /// </summary>
        /// <param name="aEndDate">结束时间</param>
        /// <returns></returns>
        private string GetEndDateString(DateTime aEndDate)
        {
            // Puts the upper bound at 23:59:59 of the end day so that whole day is included; the
            // colons follow the culture's time separator here too.
            string edate = aEndDate.ToString("yyyy-MM-dd 23:59:59");
            return edate;
        }
        #endregion
        #region 初始化控件
        /// <summary>
        /// 初始化控件
        /// </summary>
        void InitControl()
        {
            try
            {
                // The list is empty, so this sets up axes, formatter, brush and series with no
                // columns; real data arrives later through SetControlData.
                var data = new List<ChartPlanModel>();
                //循环获取对应的字段
                var mapper = Mappers.Xy<ChartPlanModel>()
                    .X((model, index) => index)
                    .Y(model => model.RCost);
                aColumnSeries.Configuration = mapper;
                // 降序排序取TOP20
                var myData = data.OrderByDescending(x => x.RCost).Take(20).ToArray();
                AxisY_Y.LabelFormatter = Formatter;
                // SetControlData clears and appends to this list, so it has to exist before the
                // first load.
                Axis_X.Labels = new List<string>();
                foreach (var model in myData)
                {
                    Axis_X.Labels.Add(model.PlanName);
                }
                aColumnSeries.Fill = TopBrush;
                aColumnSeries.Title = "计划消耗TOP10";
                //轉成chartvalue格式
                aColumnSeries.Values = myData.AsChartValues();
                CartesianChart.Series.Add(aColumnSeries);

                #region 加载动画配置
                //动画速度
                CartesianChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);
                //缩放速度
                CartesianChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;
                //是否启用动画
                CartesianChart.DisableAnimations = ReportConfig.DisableAnimations;
                #endregion
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("InitControl", ex);
            }
        }
        /// <summary>
        /// 排序方法
        /// </summary>
        /// <param name="model">model</param>
        /// <param name="index">索引</param>
        /// <returns>返回索引</returns>
        private double XMethod(ChartPlanModel model, int index)
        {
            return index;
        }

        /// <summary>
        /// 获取RCost方法
        /// </summary>
        /// <param name="model">model</param>
        /// <returns>RCOST</returns>
        private double YMethod(ChartPlanModel model)
        {
            return model.RCost;
        }

        /// <summary>
        /// 返回本地化数字
        /// </summary>
        /// <param name="value">数值</param>
        /// <returns>返回本地化数字</returns>
        private string Formatter(double value)
        {
            // "N" uses group separators and the culture's default decimal count, e.g. 1234.5
            // becomes 1,234.50 under en-US.
            return value.ToString("N");
        }
        #endregion
        #region 根据查询条件动态监控TOP10-（增加的功能）
        /// <summary>
        /// 文本框内容改变事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件</param>
        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The keyword is upper-cased both for the search and for the comparison with the
                // last search.
                var keyword = (Query.Text ?? string.Empty).ToUpper();
                if (!isLoaded) return;
                // Trimming only affects this comparison: after "AB", typing "AB " triggers no
                // query, while a real change passes the untrimmed keyword on.
                if (_LastSearchText.Trim() == keyword.Trim()) return;
                LoadTop10PlanByWord(keyword);

            }
            catch (Exception ex)
            {
                Log.ReportLog.Report.Print.Error("PlanTop_TextBoxBase_OnTextChanged_Error:" + ex);
            }

        }
        /// <summary>
        /// 根据查询条件获得TOP10数据
        /// </summary>
        /// <param name="word"></param>
        private void LoadTop10PlanByWord(string word)
        {
            try
            {

                string sqldata = "";
                // Same shape as the LoadChartData ranking plus a name filter; here rtype is
                // compared unquoted and the dates use >= and <= instead of BETWEEN.
                if (aType == Report.Model.DeviceType.All)
                {
                    sqldata = "select  planname,sum(rcost) RCost ,rtype from [plan] where planname like @word and rdate>= '" + GetStartDateString(aStartDate) + "' and rdate <='" + GetEndDateString(aEndDate) + "' group by planid order by RCost desc limit " + aTopNum;
                }
                else
                {
                    sqldata = "select  planname,sum(rcost) RCost ,rtype from [plan] where planname like @word and rtype=" + (short)aType + " and rdate>= '" + GetStartDateString(aStartDate) + "' and rdate <='" + GetEndDateString(aEndDate) + "' group by planid order by RCost desc limit " + aTopNum;
                }

                var conn = BLLFactory.DBManager.DbCon.GetConn(aDbKey);
                var cmd = BLLFactory.Plan.GetCustomCommand(conn, sqldata);
                // The keyword goes in as the @word parameter, added only when a command was
                // created.
                if (cmd != null)
                {
                    var wordParam = cmd.CreateParameter();
                    wordParam.ParameterName = "@word";
                    // Wrapping in % turns LIKE into a substring match, e.g. "AB" becomes "%AB%"
                    // and matches any plan name containing AB.
                    wordParam.Value = "%" + word + "%";
                    cmd.Parameters.Add(wordParam);
                }
                // No total query runs here, so RCostCtr keeps its default for these rows.
                List<ChartPlanModel> planCharts = new List<ChartPlanModel>();
                using (var reader = BLLFactory.Plan.ExecuteReader(cmd))
                {
                    if (reader != null)
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                var planChart = new ChartPlanModel();
                                planChart.PlanName = reader["PlanName"].ToString();
                                planChart.RCost = MyConvert.ToDouble(reader["RCost"]);
                                planCharts.Add(planChart);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.ReportLog.Report.Print.Error("PlanTop_LoadTop10PlanByWord.ExecuteReader_Error:" + ex);
                        }

                    }
                }

                // Unlike LoadChartData, an empty result still reaches SetControlData, clearing
                // columns and labels.
                SetControlData(planCharts);
                // Recorded only after success, so after a failure the same keyword is not treated
                // as already searched.
                _LastSearchText = word;
            }
            catch (Exception ex)
            {
                Log.ReportLog.Report.Print.Error("PlanTop_LoadTop10PlanByWord_Error:" + ex);
            }
        }
        #endregion
    }
}
