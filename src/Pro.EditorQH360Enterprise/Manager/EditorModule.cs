using System;
using System.Collections.Generic;
using System.Linq;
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
            EditorAccountManager.GetAccountList = () => UserManager.Accounts == null ? null : new List<AccountViewModel>(UserManager.Accounts);
            EditorAccountManager.GetAccountByID = aId => UserManager.Accounts == null ? null : UserManager.Accounts.Find(a => a.PlatformAccountID == aId);
            EditorAccountManager.GotoAccountManage = aGotoAccountManage;
        }

        /// <summary>
        /// 账户管理之后: 新绑定的账户交给编辑器, 解绑的账户由编辑器关闭(删除其本地库), 等到关闭完成
        /// </summary>
        internal static void SyncAccounts(List<AccountViewModel> aBefore, List<AccountViewModel> aAfter)
        {
            aBefore = aBefore ?? new List<AccountViewModel>();
            aAfter = aAfter ?? new List<AccountViewModel>();
            foreach (AccountViewModel aAccount in aAfter.Where(a => !aBefore.Exists(b => b.PlatformAccountID == a.PlatformAccountID)))
            {
                EditorManager.F_Editor_AddAccount(aAccount);
            }
            foreach (long aId in aBefore.Select(b => b.PlatformAccountID).Where(id => !aAfter.Exists(a => a.PlatformAccountID == id)))
            {
                EditorManager.F_Editor_DeleteAccount(aId);
                while (!EditorManager.F_Editor_CheckDeleteAccount(aId))
                {
                    DoEventHelper.DoEvent();
                }
            }
        }
    }
}
