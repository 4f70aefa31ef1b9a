using System;
using Pro.Common;

namespace Report.Model.MHitline
{
    /// <summary>
    /// 账户预算撞线
    /// </summary>
    public class MAccountHitline
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "AccountHitline";

        #region 属性

        /// <summary>
        /// 账户ID
        /// </summary>
        public long AccountID { get; set; }

        /// <summary>
        /// 预算
        /// </summary>
        public double Quota { get; set; }

        /// <summary>
        /// 撞线时间
        /// </summary>
        public DateTime Time { get; set; }

        #endregion

        #region 取值(数据库参数)

        public object GetAccountID()
        {
            return AccountID;
        }

        public object GetQuota()
        {
            return Quota;
        }

        public object GetTime()
        {
            return Time;
        }

        #endregion
    }
}
