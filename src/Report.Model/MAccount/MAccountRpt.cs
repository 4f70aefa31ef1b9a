using System;
using Pro.Common;
using Report.Model;

namespace Report.Model.MAccount
{
    /// <summary>
    /// 账户报告
    /// </summary>
    public class MAccountRpt
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "AccountRpt";

        #region 属性

        /// <summary>
        /// 账户ID
        /// </summary>
        public long AccountID { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 报告日期
        /// </summary>
        public DateTime RDate { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType RType { get; set; }

        /// <summary>
        /// 消费
        /// </summary>
        public double RCost { get; set; }

        /// <summary>
        /// 展现量
        /// </summary>
        public long RImpression { get; set; }

        /// <summary>
        /// 点击量
        /// </summary>
        public long RClick { get; set; }

        /// <summary>
        /// 点击率(下载的行: ×CtrMultiples; 合计: 点击/展现)
        /// </summary>
        public double RCtr { get; set; }

        /// <summary>
        /// 平均点击价格
        /// </summary>
        public double RCpc { get; set; }

        #endregion

        #region 取值(数据库参数)

        public object GetAccountID()
        {
            return AccountID;
        }

        public object GetAccountName()
        {
            return AccountName;
        }

        public object GetRDate()
        {
            return RDate;
        }

        public object GetRType()
        {
            return (short)RType;
        }

        public object GetRCost()
        {
            return RCost;
        }

        public object GetRImpression()
        {
            return RImpression;
        }

        public object GetRClick()
        {
            return RClick;
        }

        public object GetRCtr()
        {
            return RCtr;
        }

        public object GetRCpc()
        {
            return RCpc;
        }

        #endregion
    }
}
