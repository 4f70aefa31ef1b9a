using System.Collections.Generic;
using System.Threading.Tasks;
using Pro.Common;
using Pro.EditorQH360Enterprise.Manager;
using Pro.ServicesAPI.Model.Common;
using Pro.ServicesAPI.Model.Data;
using Pro.ServicesAPI.Model.Request;
using Xunit;

namespace QH360Enterprise.Tests.Shell
{
    public class StartTests
    {
        public StartTests()
        {
            TestSettings.NewDataFolder();
        }

        [Fact]
        public void LaunchArgumentDecodesIntoThePlatformUser()
        {
            // the launcher hands over the user as encrypted JSON (App.Application_Startup)
            string aArg = MyEncryptor.Local.MyEncryption("{\"UserID\":7,\"UserName\":\"张三\"}");

            UserManager.PlatformUser = MyJson.Deserialize<UserViewModel>(MyEncryptor.Local.MyDecryption(aArg));

            Assert.Equal(7, UserManager.PlatformUser.UserID);
            Assert.Equal("张三", UserManager.PlatformUser.UserName);
        }

        [Fact]
        public async Task StartLoadsProductUnpaidContractAndAccountsThatBindAndUnbind()
        {
            Assert.Equal(ResultStatus.成功, UserManager.LoadUserData().Status);
            Assert.Equal(UserManager.EnterpriseProductType, UserManager.Product.ProductType);
            Assert.False(UserManager.ReportPermission.IsShowManage);
            Assert.False(UserManager.ReportPermission.IsShowPreview);
            Assert.Equal("", UserManager.ReportPermission.ReportTerm);
            Assert.Equal("", UserManager.ReportPermission.ReportFileType);
            Assert.Empty(UserManager.Accounts);

            // bind, as the account management screen does
            var aBound = new TaskCompletionSource<ServicesResult>();
            ServiceManager.BindAccountAsync(UserManager.Product.ContractID, new MBindAccountReq { LoginName = "acc1", OutId = "2001" }, r => aBound.SetResult(r));
            Assert.Equal(ResultStatus.成功, (await aBound.Task).Status);
            UserManager.LoadAccounts();
            AccountViewModel aAccount = Assert.Single(UserManager.Accounts);
            Assert.Equal("2001", aAccount.OutId);
            Assert.False(string.IsNullOrEmpty(aAccount.AccessToken));

            // the same account again is refused with the service's message
            ServicesResult aAgain = ServiceManager.BindAccount(UserManager.Product.ContractID, new MBindAccountReq { LoginName = "acc1", OutId = "2001" });
            Assert.Equal(ResultStatus.失败, aAgain.Status);
            Assert.Equal("该账户已绑定", UserManager.GetMessage(aAgain));

            var aUnbound = new TaskCompletionSource<ServicesResult>();
            ServiceManager.UnbindAccountsAsync(UserManager.Product.ContractID, new List<int> { (int)aAccount.PlatformAccountID }, r => aUnbound.SetResult(r));
            Assert.Equal(ResultStatus.成功, (await aUnbound.Task).Status);
            UserManager.LoadAccounts();
            Assert.Empty(UserManager.Accounts);
        }

        [Fact]
        public void NoRecordBecomesAFailureWithItsMessage()
        {
            List<AccountViewModel> aAccounts;
            ServicesResult aResult = ServiceManager.GetAccountsByContract(999, out aAccounts);

            Assert.Equal(ResultStatus.失败, aResult.Status);
            Assert.Equal("获取账号信息为空，请联系客服检查！", UserManager.GetMessage(aResult));
            Assert.Null(aAccounts);
        }
    }
}
