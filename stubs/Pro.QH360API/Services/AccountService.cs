// STAND-IN for the 360 API account service (see README: stubs/Pro.QH360API).
using Pro.QH360API.Common;
using Pro.QH360API.Model.Response.AccountResponse;

namespace Pro.QH360API.Services
{
    public class AccountService
    {
        private readonly APIAuthHeader mAuth;

        public AccountService(APIAuthHeader aAuth)
        {
            mAuth = aAuth;
        }

        /// <summary>
        /// 账户信息(预算, 余额, 状态...)
        /// </summary>
        public APIResult getInfo(out InfoType aInfo)
        {
            InfoType aData = null;
            APIResult aResult = QH360Store.Call(mAuth, aStore => aData = aStore.Account);
            aInfo = aData;
            return aResult;
        }

        /// <summary>
        /// 修改账户的每日预算与排除的IP
        /// </summary>
        public APIResult updateInfo(InfoType aInfo)
        {
            return QH360Store.Call(mAuth, aStore =>
            {
                aStore.Account.budget = aInfo.budget;
                aStore.Account.excludeIp = aInfo.excludeIp;
            });
        }
    }
}
