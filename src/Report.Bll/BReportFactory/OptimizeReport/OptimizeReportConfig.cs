using System;
using System.Collections.Generic;
using Report.Model;
using Report.Model.MAccount;
using Report.Model.MKeyword;
using Report.Model.MPlan;
using Report.Model.MQueryword;

namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// 账户优化报告的设置(存为报告任务/文件的 ReportDetails)
    /// </summary>
    public class OptimizeReportConfig
    {
        public string FileName { get; set; }

        public FileExtension Extension { get; set; }

        public DeviceType DeviceType { get; set; }

        public DateTime CurrentStartDate { get; set; }

        public DateTime CurrentEndDate { get; set; }

        /// <summary>
        /// 对比的前一周期
        /// </summary>
        public DateTime RelativeStartDate { get; set; }

        public DateTime RelativeEndDate { get; set; }

        #region 报告包含的页

        /// <summary>
        /// 账户整体情况
        /// </summary>
        public bool IsTotalView { get; set; }

        /// <summary>
        /// 与前一周期对比(环比)
        /// </summary>
        public bool IsCircleDate { get; set; }

        /// <summary>
        /// 预算使用情况
        /// </summary>
        public bool IsBudget { get; set; }

        /// <summary>
        /// 消耗情况
        /// </summary>
        public bool IsCost { get; set; }

        /// <summary>
        /// 消费走势
        /// </summary>
        public bool IsCostView { get; set; }

        /// <summary>
        /// 计划与关键词排名
        /// </summary>
        public bool IsTopData { get; set; }

        /// <summary>
        /// 搜索词排名
        /// </summary>
        public bool IsTopSearchword { get; set; }

        #endregion
    }

    /// <summary>
    /// 账户优化报告的数据
    /// </summary>
    public class OptimizeReportData
    {
        public AccountSevenCost AccountSevenRpt { get; set; }

        public List<MAccountRpt> List_AccountRpt = new List<MAccountRpt>();
        public List<MAccountRpt> List_AccountRpt_PC = new List<MAccountRpt>();
        public List<MAccountRpt> List_AccountRpt_Mobile = new List<MAccountRpt>();
        public List<MAccountRpt> RefList_AccountRpt = new List<MAccountRpt>();
        public List<MAccountRpt> RefList_AccountRpt_PC = new List<MAccountRpt>();
        public List<MAccountRpt> RefList_AccountRpt_Mobile = new List<MAccountRpt>();
        public List<MPlan> List_PlanRpt = new List<MPlan>();
        public List<KeywordTopViewModel> List_KeywordRpt = new List<KeywordTopViewModel>();
        public List<MQueryword> List_QuerywordRpt = new List<MQueryword>();
    }
}
