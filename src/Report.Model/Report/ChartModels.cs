using System;

namespace Report.Model.Report
{
    /// <summary>
    /// 消耗图表的一天
    /// </summary>
    public class ChartCostModel
    {
        public DateTime RDate { get; set; }

        public double PC_Cost { get; set; }

        public double Mobile_Cost { get; set; }

        public double Total_Cost
        {
            get { return PC_Cost + Mobile_Cost; }
        }
    }

    /// <summary>
    /// 点击图表的一天
    /// </summary>
    public class ChartClickModel
    {
        public DateTime RDate { get; set; }

        public long PC_Click { get; set; }

        public long Mobile_Click { get; set; }

        public long Total_Click
        {
            get { return PC_Click + Mobile_Click; }
        }
    }

    /// <summary>
    /// 展现图表的一天
    /// </summary>
    public class ChartImpressionModel
    {
        public DateTime RDate { get; set; }

        public long PC_RImpression { get; set; }

        public long Mobile_RImpression { get; set; }

        public long Total_RImpression
        {
            get { return PC_RImpression + Mobile_RImpression; }
        }
    }

    /// <summary>
    /// 点击率(%)
    /// </summary>
    public class ChartCtrModel
    {
        public DateTime RDate { get; set; }

        public double PC_Ctr { get; set; }

        public double Mobile_Ctr { get; set; }

        public double Total_Ctr { get; set; }
    }

    /// <summary>
    /// 关键词TOP的一行, 及其所在设备的合计
    /// </summary>
    public class ChartKeywordModel
    {
        public string PlanName { get; set; }

        public string GroupName { get; set; }

        public string KeywordName { get; set; }

        public long Click { get; set; }

        public long Views { get; set; }

        public double Cost { get; set; }

        public double Cpc { get; set; }

        public long AllClick { get; set; }

        public long AllViews { get; set; }

        public double AllCost { get; set; }
    }

    /// <summary>
    /// 计划消耗TOP的一行
    /// </summary>
    public class ChartPlanModel
    {
        public string PlanName { get; set; }

        public double RCost { get; set; }

        /// <summary>
        /// 占总消耗的百分比
        /// </summary>
        public double RCostCtr { get; set; }
    }

    /// <summary>
    /// 搜索词TOP的一行
    /// </summary>
    public class ChartQuerywordModel
    {
        public string Word { get; set; }

        public long Click { get; set; }
    }
}
