using Pro.Common;
using Pro.ServicesAPI.Model.Data;
using System;
using System.Collections.Generic;

namespace Report.Bll.BLLManager
{
    /// <summary>
    /// These static delegates must be assigned by another layer before use. Invoking one that is
    /// still null throws NullReferenceException. One assignment serves the whole process.
    /// </summary>
    public class AccountManager
    {
        /// <summary>
        /// 获取用户列表
        /// </summary>
        public static Func<List<AccountViewModel>> D_GetAccountList;
        /// <summary>
        /// 获取用户
        /// </summary>
        public static Func<long, AccountViewModel> D_GetAccountByOID;
        /// <summary>
        /// 重新登陆
        /// </summary>
        public static Func<long, AccountViewModel> D_Relogin;
        /// <summary>
        /// 登陆
        /// </summary>
        public static Func<string, AccountViewModel> D_Login;
        /// <summary>
        /// 账户初始化回调
        /// </summary>
        public static Action D_LoadAccountComplateCallBack;

        /// <summary>
        /// 检查客户端登陆状态
        /// </summary>
        public static Func<long, bool, Pro.PlatformQH360.CheckLoginResult> CheckClientLoginStatus;
        /// <summary>
        /// 检查客户端登陆状态
        /// </summary>
        public static Func<long, bool?> GetClientLoginStatus;
        /// <summary>
        /// 获取产品合同服务
        /// </summary>
        public static Func<ReportContractViewModel> D_GetReportPermission;
    }
}
