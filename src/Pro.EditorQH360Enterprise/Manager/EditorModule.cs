using System;
using System.Collections.Generic;
using Editor.Domain.Common;
using Pro.ServicesAPI.Model.Data;
using EditorAccountManager = Editor.BLL.Factory.AccountManager;
using EditorManager = Editor.Application.Manager.MainManager;

namespace Pro.EditorQH360Enterprise.Manager
{
    /// <summary>
    /// 编辑器的宿主一侧: 给编辑器的账户钩子, 绑定/解绑后同步账户
    /// </summary>
    internal static class EditorModule
    {
        /// <summary>
        /// 账户列表、按平台账户ID取账户: 都来自合同(UserManager, 含360 API令牌); 去账户管理: 壳子的账户管理窗口
        /// </summary>
        internal static void SetHooks(Action aGotoAccountManage)
        {
            EditorAccountManager.GetAccountList = UserManager.CopyAccounts;
            EditorAccountManager.GetAccountByID = UserManager.FindAccount;
            EditorAccountManager.GotoAccountManage = aGotoAccountManage;
        }

        /// <summary>
        /// 账户管理之后: 新绑定的账户交给编辑器, 解绑的账户由编辑器关闭(删除其本地库), 等到关闭完成
        /// </summary>
        internal static void SyncAccounts(List<AccountViewModel> aBefore, List<AccountViewModel> aAfter)
        {
            foreach (AccountViewModel aAccount in UserManager.Except(aAfter, aBefore))
            {
                EditorManager.F_Editor_AddAccount(aAccount);
            }
            foreach (AccountViewModel aAccount in UserManager.Except(aBefore, aAfter))
            {
                EditorManager.F_Editor_DeleteAccount(aAccount.PlatformAccountID);
                while (!EditorManager.F_Editor_CheckDeleteAccount(aAccount.PlatformAccountID))
                {
                    DoEventHelper.DoEvent();
                }
            }
        }
    }
}
