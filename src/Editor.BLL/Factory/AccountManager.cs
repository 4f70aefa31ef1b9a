using System;
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Online;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.PlatformQH360;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Response.AccountResponse;
using Pro.QH360API.Services;
using Pro.ServicesAPI.Model.Data;
using Report.Model;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// 编辑器的账户: 合同绑定的账户(含360 API令牌)由外壳挂上, 客户端登录状态问平台
    /// </summary>
    public static class AccountManager
    {
        /// <summary>
        /// 全部账户(外壳挂上)
        /// </summary>
        public static Func<List<AccountViewModel>> GetAccountList;

        /// <summary>
        /// 按平台账户ID取账户, 没有为 null(外壳挂上)
        /// </summary>
        public static Func<long, AccountViewModel> GetAccountByID;

        /// <summary>
        /// 打开账户管理(外壳挂上, 可为空)
        /// </summary>
        public static Action GotoAccountManage;

        /// <summary>
        /// 客户端登录状态检查(权限检查); aStop 为 true 时, 平台在登录不正常时停止程序
        /// </summary>
        public static CheckLoginResult CheckClientLoginStatus(long aID, bool aStop)
        {
            return ClientLogin.CheckClientLoginStatus(aID);
        }

        /// <summary>
        /// 账户的360 API凭证, 没有账户为 null
        /// </summary>
        internal static APIAuthHeader GetAuthHeader(DBKey aKey)
        {
            AccountViewModel _account = GetAccountByID == null ? null : GetAccountByID(MyConvert.ToLong(aKey.Key));
            return _account == null ? null : new APIAuthHeader() { accessToken = _account.AccessToken, accountID = _account.OutId };
        }
    }

    /// <summary>
    /// 账户信息(余额, 预算, 状态, 排除IP, 受限网址): 从360读入本地账户行
    /// </summary>
    public static class AccountInfoManager
    {
        /// <summary>
        /// 读取账户信息; aForce 为 false 时只在本地还没有信息(余额未知)时读取
        /// </summary>
        public static bool ToGetInfo(long aID, bool aForce)
        {
            return ToGetInfo(new DBKey() { DBType = EDBType.Account, Key = aID.ToString() }, aForce);
        }

        public static bool ToGetInfo(DBKey aKey, bool aForce)
        {
            try
            {
                MAccount _account = BAccount.GetByAccountID(aKey, MyConvert.ToLong(aKey.Key));
                if (!aForce && _account != null && _account.Balance >= 0) return true;
                APIAuthHeader _auth = AccountManager.GetAuthHeader(aKey);
                if (_auth == null) return false;
                InfoType _info;
                APIResult _result = new AccountService(_auth).getInfo(out _info);
                return SaveInfo(aKey, _result, _info);
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 账户信息写入本地账户行(预算与排除IP在本地修改过时只写入备份); 授权过期(80101 / 80102)时账户状态为账户失效
        /// </summary>
        internal static bool SaveInfo(DBKey aKey, APIResult aResult, InfoType aInfo)
        {
            bool _ok = aResult.Status == ResultStatus.OK && aInfo != null;
            bool _expired = aResult.ResultCode == 80101 || aResult.ResultCode == 80102;
            if (!_ok && !_expired) return false;
            long _id = MyConvert.ToLong(aKey.Key);
            MAccount _row = BAccount.GetByAccountID(aKey, _id);
            if (_row == null && BAccount.InitAccountData(aKey, _id, null)) _row = BAccount.GetByAccountID(aKey, _id);
            if (_expired)
            {
                _row.OnlineStatus = EOnlineStatus.Disconnect;
            }
            else
            {
                _row.Balance = aInfo.balance;
                _row.OnlineStatus = Enum.GetValues(typeof(EOnlineStatus)).Cast<EOnlineStatus>().FirstOrDefault(s => s != EOnlineStatus.NoDefined && s.GetAttachBinderData() == aInfo.status);
                if (_row.OnlineStatus == EOnlineStatus.NoDefined) _row.OnlineStatus = EOnlineStatus.Effective;
                _row.Domain = OnlineConvert.ToJson(aInfo.domain);
                _row.MobileDomain = OnlineConvert.ToJson(aInfo.mobileDomain);
                MAccount _online = (MAccount)_row.Clone();
                _online.Budget = aInfo.budget;
                _online.ExcludeIps = OnlineConvert.ToJson(aInfo.excludeIp == null ? null : aInfo.excludeIp.OrderBy(ip => ip).ToList());
                BEditor.UpdateBak(_online);
                if (_row.EditStatus == EEditStatus.None) _row = _online;
                else _row.Bak = _online.Bak;
            }
            BEditor.Write(aKey, c => BEditor.Account.Dal.Update(c, new MAccount[] { _row }));
            return _ok;
        }
    }
}
