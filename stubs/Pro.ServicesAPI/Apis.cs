// STAND-IN for the vendor token service (see README: stubs/Pro.ServicesAPI).
using System.Collections.Generic;

namespace Pro.ServicesAPI
{
    public class ResutHeader
    {
        public enum ResutStatus
        {
            Success,
            Failure
        }

        public ResutStatus Status { get; set; }
    }

    public class ResutData
    {
        public ResutHeader Header { get; set; }

        public object Body { get; set; }
    }

    public class ResToken
    {
        /// <summary>
        /// 平台账户ID
        /// </summary>
        public long aid { get; set; }

        /// <summary>
        /// 360 API 访问令牌
        /// </summary>
        public string at { get; set; }
    }

    public class Apis
    {
        /// <summary>
        /// 账户的360 API令牌
        /// </summary>
        public ResutData GetTokens(Model.Request.ReqTokens aReq)
        {
            lock (ServicesStore.Lock)
            {
                ServicesStore aStore = ServicesStore.Load();
                List<ResToken> aTokens = new List<ResToken>();
                foreach (long aId in aReq.accids)
                {
                    if (aStore.Tokens.TryGetValue(aId, out string aToken)) aTokens.Add(new ResToken { aid = aId, at = aToken });
                }
                return new ResutData { Header = new ResutHeader { Status = ResutHeader.ResutStatus.Success }, Body = aTokens };
            }
        }
    }
}
