using System.Collections.Generic;
using Pro.ServicesAPI.Model.Common;
using Pro.ServicesAPI.Model.Data;

namespace Pro.EditorQH360Enterprise.Manager
{
    /// <summary>
    /// 登录的用户, 其企业版产品、报告合同设置和合同下的360账户
    /// </summary>
    internal static class UserManager
    {
        /// <summary>
        /// 企业版产品类型
        /// </summary>
        internal const int EnterpriseProductType = 1;

        #region Property

        public static UserViewModel PlatformUser { get; set; }

        public static ProductViewModel Product { get; private set; }

        /// <summary>
        /// 报告产品的合同设置(取不到时为空: 没有报告权限)
        /// </summary>
        public static ReportContractViewModel ReportPermission { get; private set; }

        public static List<AccountViewModel> Accounts { get; private set; }

        #endregion

        #region Method

        /// <summary>
        /// 加载产品、报告合同设置和账户; 失败时返回服务的结果
        /// </summary>
        internal static ServicesResult LoadUserData()
        {
            ProductViewModel aProduct;
            ServicesResult aResult = ServiceManager.GetFirstProductByType(EnterpriseProductType, out aProduct);
            if (aResult.Status != ResultStatus.成功)
            {
                return aResult;
            }
            Product = aProduct;

            ServicesResult aSetting = ServiceManager.GetReportProductSetting(aProduct.ProductKeyID);
            ReportPermission = aSetting.Status == ResultStatus.成功 ? aSetting.GetData<ReportContractViewModel>() : null;

            return LoadAccounts();
        }

        /// <summary>
        /// 加载合同下的账户(含360 API令牌)
        /// </summary>
        internal static ServicesResult LoadAccounts()
        {
            List<AccountViewModel> aAccounts;
            ServicesResult aResult = ServiceManager.GetAccountsByContract(Product.ContractID, out aAccounts);
            if (aResult.Status == ResultStatus.成功)
            {
                Accounts = aAccounts;
            }
            return aResult;
        }

        /// <summary>
        /// 账户列表的副本(给模块的钩子), 未加载时为空
        /// </summary>
        internal static List<AccountViewModel> CopyAccounts()
        {
            return Accounts == null ? null : new List<AccountViewModel>(Accounts);
        }

        /// <summary>
        /// 合同下的账户(平台账户ID)
        /// </summary>
        internal static AccountViewModel FindAccount(long aPlatformAccountID)
        {
            return Accounts == null ? null : Accounts.Find(a => a.PlatformAccountID == aPlatformAccountID);
        }

        /// <summary>
        /// aFrom 中有而 aOther 中没有的账户(按平台账户ID; 账户管理前后: 新绑定的, 解绑的)
        /// </summary>
        internal static List<AccountViewModel> Except(List<AccountViewModel> aFrom, List<AccountViewModel> aOther)
        {
            aOther = aOther ?? new List<AccountViewModel>();
            return (aFrom ?? new List<AccountViewModel>()).FindAll(a => !aOther.Exists(b => b.PlatformAccountID == a.PlatformAccountID));
        }

        /// <summary>
        /// 失败结果的消息
        /// </summary>
        internal static string GetMessage(ServicesResult aResult)
        {
            return aResult.Failures != null && aResult.Failures.Count > 0 ? aResult.Failures[0].ErrorMessage : string.Empty;
        }

        #endregion
    }
}
