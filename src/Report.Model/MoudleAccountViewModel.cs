namespace Report.Model
{
    /// <summary>
    /// 报告模块的账户下拉项(VAccountID: 平台账户ID)
    /// </summary>
    public class MoudleAccountViewModel
    {
        public long VAccountID { get; set; }

        public string VAccountName { get; set; }

        public string LoginName { get; set; }

        public bool VOnlineStatus { get; set; }
    }
}
