using System.Collections.Generic;
using Pro.PlatformQH360;
using Pro.ServicesAPI.Model.Data;
using Report.MainReport.Manage;
using ReportAccountManager = Report.Bll.BLLManager.AccountManager;

namespace Pro.EditorQH360Enterprise.Manager
{
    /// <summary>
    /// 报告模块的宿主一侧: 给报告模块的账户钩子, 绑定/解绑后同步账户
    /// </summary>
    internal static class ReportModule
    {
        /// <summary>
        /// 账户列表、按平台账户ID取账户、报告合同设置: 都来自合同(UserManager); 登录状态问平台
        /// </summary>
        internal static void SetHooks()
        {
            ReportAccountManager.D_GetAccountList = UserManager.CopyAccounts;
            ReportAccountManager.D_GetAccountByOID = UserManager.FindAccount;
            ReportAccountManager.CheckClientLoginStatus = (aId, aShowLogin) => ClientLogin.CheckClientLoginStatus(aId);
            ReportAccountManager.D_GetReportPermission = () => UserManager.ReportPermission;
        }

        /// <summary>
        /// 账户管理之后: 新绑定的账户加入报告模块, 解绑的移出
        /// </summary>
        internal static void SyncAccounts(List<AccountViewModel> aBefore, List<AccountViewModel> aAfter)
        {
            foreach (AccountViewModel aAccount in UserManager.Except(aAfter, aBefore))
            {
                MainManager.F_Editor_AddAccount(aAccount);
            }
            foreach (AccountViewModel aAccount in UserManager.Except(aBefore, aAfter))
            {
                MainManager.F_Editor_DeleteAccount(aAccount.PlatformAccountID);
            }
        }
    }
}
