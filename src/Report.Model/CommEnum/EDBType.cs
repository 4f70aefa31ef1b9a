namespace Report.Model.CommEnum
{
    /// <summary>
    /// 报告数据库类型(每个账户每种类型一个SQLite文件)
    /// </summary>
    public enum EDBType
    {
        Account,
        Plan,
        Group,
        Keyword,
        Idea,
        Queryword,
        PlanDevice,
        GroupDevice,
        NegativeWord,
        RemindTask,
        InvalidClick,
        Region,
        /// <summary>
        /// 报告客户端(任务/文件/邮件账户)
        /// </summary>
        ReportClient
    }
}
