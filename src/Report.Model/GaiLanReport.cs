namespace Report.Model
{
    /// <summary>
    /// 报告预览的概况: 所选日期的合计(R_Report)与账户信息及最近7天(L_Report)
    /// </summary>
    public class GaiLanReport
    {
        public AccountSevenCost R_Report { get; set; }

        public AccountSevenCost L_Report { get; set; }
    }
}
