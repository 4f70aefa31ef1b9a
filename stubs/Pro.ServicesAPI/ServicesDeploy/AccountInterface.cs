// STAND-IN for the vendor account-binding service (see README: stubs/Pro.ServicesAPI).
using System;
using System.Collections.Generic;
using System.Linq;
using Pro.ServicesAPI.Model.Common;
using Pro.ServicesAPI.Model.Data;
using Pro.ServicesAPI.Model.Request;

namespace Pro.ServicesAPI.ServicesDeploy
{
    public static class AccountInterface
    {
        /// <summary>
        /// 合同绑定的账户(不含令牌)
        /// </summary>
        public static ServicesResult AccountListByContract(string aContractId)
        {
            lock (ServicesStore.Lock)
            {
                var aContract = ServicesStore.Load().Contracts.Find(c => c.ContractID.ToString() == aContractId);
                return aContract == null ? ServicesStore.NoRecord() : ServicesStore.Success(aContract.Accounts);
            }
        }

        /// <summary>
        /// 绑定账户, 并发放它的360 API令牌; 平台账户ID就是360账户ID(OutId)
        /// </summary>
        public static ServicesResult Binding(MBindAccountReq aAccount, int aContractId)
        {
            lock (ServicesStore.Lock)
            {
                ServicesStore aStore = ServicesStore.Load();
                var aContract = aStore.Contracts.Find(c => c.ContractID == aContractId);
                if (aContract == null) return ServicesStore.NoRecord();
                if (aAccount == null || string.IsNullOrWhiteSpace(aAccount.OutId) || string.IsNullOrWhiteSpace(aAccount.LoginName))
                {
                    return ServicesStore.Fail(1001, "账户名和账户ID不能为空");
                }
                if (!int.TryParse(aAccount.OutId, out int aId) || aId <= 0)
                {
                    return ServicesStore.Fail(1003, "账户ID须为正整数");
                }
                if (aContract.Accounts.Exists(a => a.PlatformAccountID == aId))
                {
                    return ServicesStore.Fail(1002, "该账户已绑定");
                }
                AccountViewModel aNew = new AccountViewModel
                {
                    PlatformAccountID = aId,
                    OutId = aId.ToString(),
                    LoginName = aAccount.LoginName.Trim(),
                    AccountName = aAccount.LoginName.Trim()
                };
                aContract.Accounts.Add(aNew);
                aStore.Tokens[aNew.PlatformAccountID] = Guid.NewGuid().ToString("N");
                aStore.Save();
                return ServicesStore.Success(aNew);
            }
        }

        /// <summary>
        /// 解绑账户
        /// </summary>
        public static ServicesResult Disbinding(int[] aAccountIds, int aContractId)
        {
            lock (ServicesStore.Lock)
            {
                ServicesStore aStore = ServicesStore.Load();
                var aContract = aStore.Contracts.Find(c => c.ContractID == aContractId);
                if (aContract == null) return ServicesStore.NoRecord();
                int aCount = aContract.Accounts.RemoveAll(a => aAccountIds.Contains((int)a.PlatformAccountID));
                if (aCount == 0) return ServicesStore.NoRecord();
                foreach (int aId in aAccountIds) aStore.Tokens.Remove(aId);
                aStore.Save();
                return ServicesStore.Success(aCount);
            }
        }
    }
}
