// STAND-IN for the vendor platform's client login check (Pro.PlatformQH360; see README: stubs/Pro.ServicesAPI): an
// account is logged in when a contract binds it and its 360 API token has been issued. The real platform client also
// stops the program on a failed check when asked to; the stand-in only answers.
using System.Linq;
using Pro.ServicesAPI;

namespace Pro.PlatformQH360
{
    public static class ClientLogin
    {
        /// <summary>
        /// 客户端登录状态: 账户已绑定且有令牌为 Success, 否则 LoginFailed
        /// </summary>
        public static CheckLoginResult CheckClientLoginStatus(long aPlatformAccountID)
        {
            lock (ServicesStore.Lock)
            {
                ServicesStore aStore = ServicesStore.Load();
                bool aBound = aStore.Contracts.Any(c => c.Accounts.Any(a => a.PlatformAccountID == aPlatformAccountID)) && aStore.Tokens.ContainsKey(aPlatformAccountID);
                return new CheckLoginResult { ResultType = aBound ? LoginResultType.Success : LoginResultType.LoginFailed };
            }
        }
    }
}
