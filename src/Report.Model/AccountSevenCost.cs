namespace Report.Model
{
    /// <summary>
    /// 账户概况: 账户信息(预算, 余额, 最近7天日均消耗, 可用天数)与一段日期的报告合计
    /// </summary>
    public class AccountSevenCost
    {
        public string AccName { get; set; }

        public string CompanyName { get; set; }

        public string AccEmail { get; set; }

        public string AccStatus { get; set; }

        /// <summary>
        /// 每日预算
        /// </summary>
        public double Budget { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public double Blance { get; set; }

        /// <summary>
        /// 最近7天日均消耗
        /// </summary>
        public double SevenCostAvg { get; set; }

        /// <summary>
        /// 余额可用天数
        /// </summary>
        public string LeftDaysString { get; set; }

        public double RCost { get; set; }

        public long RImpression { get; set; }

        public long RClick { get; set; }

        /// <summary>
        /// 点击率(点击/展现)
        /// </summary>
        public double RCtr { get; set; }

        public double RCpc { get; set; }
    }
}
