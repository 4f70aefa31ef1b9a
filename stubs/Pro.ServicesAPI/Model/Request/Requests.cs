// STAND-IN for the vendor platform service's requests (see README: stubs/Pro.ServicesAPI).
using System.Collections.Generic;

namespace Pro.ServicesAPI.Model.Request
{
    /// <summary>
    /// 绑定360账户
    /// </summary>
    public class MBindAccountReq
    {
        public string OutId { get; set; }

        public string LoginName { get; set; }
    }

    /// <summary>
    /// 获取账户的360 API令牌
    /// </summary>
    public class ReqTokens
    {
        public List<long> accids { get; set; }
    }
}
