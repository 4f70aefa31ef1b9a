/*
 * Column chart control that ranks search words by summed click count between two dates, optionally
 * limited to one DeviceType. InitData, run from the constructor, sets up the one series, mapper
 * and label list. LoadChartData stores its arguments in fields, queries the grouped totals and
 * passes them to SetChartData, which replaces columns and labels together. Once a load has
 * finished, edits in the Query box rerun the ranking with a LIKE filter on the word, reusing the
 * stored arguments.
 */
using Report.Bll.BLLManager;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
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
    /// QuerywordTop.xaml 的交互逻辑
    /// </summary>
    public partial class QuerywordTop : UserControl
    {
        /// <summary>
        /// Query arguments saved by LoadChartData and reused by LoadTop20QuerywordByWord, whose
        /// only own input is the keyword.
        /// </summary>
        DBKey aDbKey;
        DeviceType aType;
        DateTime aStartDate;
        DateTime aEndDate;
        int aTopNum;
        /// <summary>
        /// True once LoadChartData has run without throwing; keyword edits are ignored before that.
        /// </summary>
        bool isLoaded;
        SolidColorBrush TopBrush;
        ColumnSeries aColumnSeries = new ColumnSeries();
        /// <summary>
        /// Upper-cased keyword of the last completed search; its empty start value means an empty
        /// box never queries before a search has run.
        /// </summary>
        string _LastSearchText = "";


        public QuerywordTop()
        {
            InitializeComponent();
            TopBrush = new SolidColorBrush(Color.FromRgb(255, 182, 6));
            // InitData reads TopBrush, so the brush must be created first.
            InitData();


        }

        #region 初始化数据
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            try
            {
                // The list is empty, so the chart starts with no columns; the sort and Take(20)
                // below act on nothing.
                var data = new List<ChartQuerywordModel>();

                //根据字段循环点击数，遍历找到字段
                var mapper = Mappers.Xy<ChartQuerywordModel>()
                    .X((model, index) => index)
                    .Y(model => model.Click);
                aColumnSeries.Configuration = mapper;
                //按照点击数降序排序
                var myData = data.OrderByDescending(x => x.Click).Take(20).ToArray();
                AxisY_Y.LabelFormatter = Formatter;
                // SetChartData and ClearData both clear this list, so it must exist before either
                // runs.
                Axis_X.Labels = new List<string>();
                foreach (var model in myData)
                {
                    Axis_X.Labels.Add(model.Word);
                }
                aColumnSeries.Fill = TopBrush;
                aColumnSeries.Title = "搜索词点击数";
                aColumnSeries.Values = myData.AsChartValues();
                QuerywordTopChart.Series.Add(aColumnSeries);

                #region 加载动画配置
                //动画速度
                QuerywordTopChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, ReportConfig.ReportAnimationsSpeed);
                //缩放速度
                QuerywordTopChart.ZoomingSpeed = ReportConfig.ReportZoomingSpeed;
                //是否启用动画
                QuerywordTopChart.DisableAnimations = ReportConfig.DisableAnimations;
                #endregion
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("InitChartData", ex);
            }
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="models"></param>
        public void SetChartData(List<ChartQuerywordModel> models)
        {
            try
            {
                // Null clears the chart and shows the no-data tooltip; an empty list removes all
                // columns and labels and drops the tooltip.
                if (models == null)
                {
                    ClearData();
                    return;
                }

                InvokeHelper.InvokeOnCheck(QuerywordTopChart, (System.Action)(() =>
                  {
                      aColumnSeries.Values.Clear();
                      // Labels are rebuilt in the same loop as values so label i sits under column
                      // x = i.
                      Axis_X.Labels.Clear();
                      var myValue = new ChartValues<ChartQuerywordModel>();
                      foreach (var query in models)
                      {
                          myValue.Add(query);
                          Axis_X.Labels.Add(query.Word);
                      }
                      aColumnSeries.Values.AddRange(myValue);
                      QuerywordTopChart.ToolTip = null;
                      Axis_X.LabelsRotation = 20;
                  }), DispatcherPriority.Normal);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 加载图表数据
        /// </summary>
        /// <param name="akey">DBKey</param>
        /// <param name="type">DeviceType</param>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        /// <param name="topNum">TOP字段</param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate, int topNum = 20)
        {
            try
            {
                aDbKey = akey;
                aType = type;
                aStartDate = startDate;
                aEndDate = endDate;
                aTopNum = topNum;

                List<ChartQuerywordModel> models = new List<ChartQuerywordModel>();
                string sqldata = "";
                if (type == DeviceType.All)
                {

                    // A row counts only when its own rstartdate is on or after the start day's
                    // midnight and its renddate on or before the end day's 23:59:59; clicks are
                    // summed per word, sorted highest first and cut to topNum.
                    sqldata = "select queryword, sum(rclick) rclick from queryword where rstartdate>= '" + GetStartDateString(startDate) + "' and renddate <='" + GetEndDateString(endDate) + "' group by queryword order by rclick desc limit " + topNum;
                }
                else
                {
                    // For a single device type, rtype is compared with the enum's short value,
                    // unquoted.
                    sqldata = "select queryword, sum(rclick) rclick from queryword where rtype=" + (short)type + " and rstartdate>= '" + GetStartDateString(startDate) + "' and renddate <='" + GetEndDateString(endDate) + "' group by queryword order by rclick desc limit " + topNum;
                }

                var conn = BLLFactory.DBManager.DbCon.GetConn(akey);
                var cmd = BLLFactory.Plan.GetCustomCommand(conn, sqldata, null);
                using (var reader = BLLFactory.Plan.ExecuteReader(cmd))
                {
                    if (reader != null)
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                var model = new ChartQuerywordModel();
                                // The cast unboxes, so it works only when the provider returns the
                                // sum as a 64-bit integer; otherwise it throws, the catch below
                                // swallows it, and the rows read so far are kept.
                                model.Click = (long)reader["RClick"];
                                model.Word = reader["Queryword"].ToString();
                                models.Add(model);
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
                // Called even with an empty list, so a query with no matches clears the previous
                // chart.
                SetChartData(models);
                // Reached only if nothing above escaped to the outer catch.
                isLoaded = true;
            }
            catch (Exception ex)
            {
                Log.ReportLog.Report.Print.Error("QuerywordTop_LoadChartData_Error:" + ex);
            }
        }
        /// <summary>
        /// 排序方法
        /// </summary>
        /// <param name="model">model</param>
        /// <param name="index">索引</param>
        /// <returns>返回索引</returns>
        private double XMethod(ChartQuerywordModel model, int index)
        {
            return index;
        }
        /// <summary>
        /// 获取点击数方法
        /// </summary>
        /// <param name="model">model</param>
        /// <returns>返回点击数</returns>
        private double YMethod(ChartQuerywordModel model)
        {
            return model.Click;
        }
        /// <summary>
        /// 清空ChartValues数据
        /// </summary>
        public void ClearData()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(QuerywordTopChart, (System.Action)(() =>
                {
                    // Values and labels are both emptied here, so no stale words remain under an
                    // empty chart.
                    aColumnSeries.Values.Clear();
                    Axis_X.Labels.Clear();
                    QuerywordTopChart.ToolTip = "暂无数据";
                }), DispatcherPriority.Normal);


            }
            catch (Exception ex)
            {
                Log.ReportLog.Report.Print.Error("QuerywordTop_ClearData_Error:" + ex);
            }

        }
        #endregion
        #region 根据查询条件动态监控TOP20-（增加的功能）
        /// <summary>
        /// 文本框内容改变事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件</param>
        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var keyword = (Query.Text ?? string.Empty).ToUpper();
                if (!isLoaded) return;
                // Trimming only affects this check; "AB " after a search for "AB" runs nothing,
                // while the keyword passed on keeps any spaces.
                if (_LastSearchText.Trim() == keyword.Trim()) return;
                LoadTop20QuerywordByWord(keyword);

            }
            catch (Exception ex)
            {
                Log.ReportLog.Report.Print.Error("QuerywordTop_TextBoxBase_OnTextChanged_Error:" + ex);
            }



        }
        /// <summary>
        /// 根据查询条件获得TOP20数据
        /// </summary>
        /// <param name="word">条件</param>
        private void LoadTop20QuerywordByWord(string word)
        {

            try
            {

                string sqldata = "";
                if (aType == DeviceType.All)
                {
                    // The LoadChartData ranking query with an added LIKE filter on queryword,
                    // bound through the @word parameter.
                    sqldata = "select queryword, sum(rclick) rclick from queryword where queryword like @word and rstartdate>= '" + GetStartDateString(aStartDate) + "' and renddate <='" + GetEndDateString(aEndDate) + "' group by queryword order by rclick desc limit " + aTopNum;
                }
                else
                {
                    sqldata = "select queryword, sum(rclick) rclick from queryword where queryword like @word and rtype=" + (short)aType + " and rstartdate>= '" + GetStartDateString(aStartDate) + "' and renddate <='" + GetEndDateString(aEndDate) + "' group by queryword order by rclick desc limit " + aTopNum;
                }


                var conn = BLLFactory.DBManager.DbCon.GetConn(aDbKey);
                // Built through BLLFactory.Queryword; the parameter is attached only when a
                // command came back.
                var cmd = BLLFactory.Queryword.GetCustomCommand(conn, sqldata);
                if (cmd != null)
                {
                    var wordParam = cmd.CreateParameter();
                    wordParam.ParameterName = "@word";
                    // Percent signs on both sides make a substring match: "AB" becomes "%AB%".
                    wordParam.Value = "%" + word + "%";
                    cmd.Parameters.Add(wordParam);
                }
                List<ChartQuerywordModel> models = new List<ChartQuerywordModel>();
                using (var reader = BLLFactory.Queryword.ExecuteReader(cmd))
                {
                    if (reader != null)
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                var model = new ChartQuerywordModel();
                                // Same unboxing rule as in LoadChartData: only a 64-bit integer
                                // sum reads without error; a failure is logged and rows read
                                // before it stay.
                                model.Click = (long)reader["RClick"];
                                model.Word = reader["Queryword"].ToString();
                                models.Add(model);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.ReportLog.Report.Print.Error("QuerywordTop_Queryword.ExecuteReader_Error:" + ex);
                        }

                    }
                }
                // Empty results still replace the chart, clearing columns and labels.
                SetChartData(models);
                // Saved only after success, so a failed keyword isn't treated as already searched.
                _LastSearchText = word;
            }
            catch (Exception ex)
            {
                Log.ReportLog.Report.Print.Error("QuerywordTop_LoadTop20QuerywordByWord_Error:" + ex);
            }

        }
        /// <summary>
        /// 返回本地化字符串
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>返回本地化字符串</returns>
        private string Formatter(double value)
        {
            // "N" gives group separators and the culture's default decimals, e.g. 20000 becomes
            // 20,000.00 under en-US.
            return value.ToString("N");
        }
        /// <summary>
        /// 查询开始时间
        /// </summary>
        /// <param name="aStartDate">开始时间</param>
        /// <returns></returns>
        private string GetStartDateString(DateTime aStartDate)
        {
            // Collapses any time to midnight so the bound starts the day; the colons are the
            // culture-dependent time-separator specifier.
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
            // Sets the bound to 23:59:59 of the end day so the whole day is included.
            string edate = aEndDate.ToString("yyyy-MM-dd 23:59:59");
            return edate;
        }
        #endregion

    }
}
