// STAND-IN for the vendor platform service's data models (see README: stubs/Pro.ServicesAPI).
namespace Pro.ServicesAPI.Model.Data
{
    /// <summary>
    /// 登录的平台用户(启动器传入)
    /// </summary>
    public class UserViewModel
    {
        public int UserID { get; set; }

        public string UserName { get; set; }
    }

    /// <summary>
    /// 用户购买的产品, 及其合同
    /// </summary>
    public class ProductViewModel
    {
        public int ProductKeyID { get; set; }

        public int ProductType { get; set; }

        public string ProductName { get; set; }

        public int ContractID { get; set; }
    }

    /// <summary>
    /// 合同绑定的360账户
    /// </summary>
    public class AccountViewModel
    {
        /// <summary>
        /// 平台内的账户ID(与360账户ID OutId 是同一个数)
        /// </summary>
        public long PlatformAccountID { get; set; }

        /// <summary>
        /// 360账户ID
        /// </summary>
        public string OutId { get; set; }

        public string LoginName { get; set; }

        public string AccountName { get; set; }

        /// <summary>
        /// 360 API 访问令牌
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// 在线状态
        /// </summary>
        public bool OnlineStatus { get; set; }
    }

    /// <summary>
    /// 报告产品的合同设置
    /// </summary>
    public class ReportContractViewModel
    {
        public bool IsShowManage { get; set; }

        public bool IsShowPreview { get; set; }

        /// <summary>
        /// 报告周期 "1,2,3" = 周/月/自定义
        /// </summary>
        public string ReportTerm { get; set; }

        /// <summary>
        /// 报告文件类型 "1,2,3" = PPT/PDF/Excel
        /// </summary>
        public string ReportFileType { get; set; }
    }
}
