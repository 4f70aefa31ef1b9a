// STAND-IN for the 360 API account responses (see README: stubs/Pro.QH360API).
using System.Collections.Generic;

namespace Pro.QH360API.Model.Response.AccountResponse
{
    /// <summary>
    /// 账户信息
    /// </summary>
    public class InfoType
    {
        public string userName { get; set; }

        public string companyName { get; set; }

        public string email { get; set; }

        /// <summary>
        /// 每日预算
        /// </summary>
        public double budget { get; set; }

        /// <summary>
        /// 余额
        /// </summary>
        public double balance { get; set; }

        public string status { get; set; }

        /// <summary>
        /// 排除的IP, 受限网址(计算机 / 移动)
        /// </summary>
        public List<string> excludeIp { get; set; } = new List<string>();

        public List<string> domain { get; set; } = new List<string>();

        public List<string> mobileDomain { get; set; } = new List<string>();
    }
}
