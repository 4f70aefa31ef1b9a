using System;
using Pro.Common;

namespace Report.Model.MPlan
{
    /// <summary>
    /// 计划报告
    /// </summary>
    public class MPlan
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "plan";

        #region 属性

        /// <summary>
        /// 计划ID
        /// </summary>
        public long PlanID { get; set; }

        /// <summary>
        /// 计划名称
        /// </summary>
        public string PlanName { get; set; }

        /// <summary>
        /// 报告日期
        /// </summary>
        public DateTime RDate { get; set; }

        /// <summary>
        /// 设备类型(DeviceType)
        /// </summary>
        public short RType { get; set; }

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
        /// 点击率(×CtrMultiples)
        /// </summary>
        public long RCtr { get; set; }

        /// <summary>
        /// 平均点击价格
        /// </summary>
        public double RCpc { get; set; }

        #endregion

        #region 取值(数据库参数)

        public object GetPlanID()
        {
            return PlanID;
        }

        public object GetPlanName()
        {
            return PlanName;
        }

        public object GetRDate()
        {
            return RDate;
        }

        public object GetRType()
        {
            return RType;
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

        #region 赋值(读取数据)

        public void SetPlanName(object aValue)
        {
            PlanName = ModelValue.ToStr(aValue);
        }

        public void SetRType(object aValue)
        {
            RType = (short)MyConvert.ToLong(aValue);
        }

        public void SetRCost(object aValue)
        {
            RCost = MyConvert.ToDouble(aValue);
        }

        #endregion
    }
}