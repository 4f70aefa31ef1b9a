using System;
using Pro.Common;

namespace Report.Model.MInvalidClick
{
    /// <summary>
    /// 无效点击报告
    /// </summary>
    public class MInvalidClick
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "InvalidClick";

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
        /// 推广组ID
        /// </summary>
        public long GroupID { get; set; }

        /// <summary>
        /// 推广组名称
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 报告日期
        /// </summary>
        public DateTime RDate { get; set; }

        /// <summary>
        /// 设备类型(DeviceType)
        /// </summary>
        public short RType { get; set; }

        /// <summary>
        /// 总点击量
        /// </summary>
        public long Clicks { get; set; }

        /// <summary>
        /// 无效点击量
        /// </summary>
        public long InvalidClicks { get; set; }

        /// <summary>
        /// 无效消费
        /// </summary>
        public double InvalidCost { get; set; }

        /// <summary>
        /// 无效点击率(×CtrMultiples)
        /// </summary>
        public long InvalidCtr { get; set; }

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

        public object GetGroupID()
        {
            return GroupID;
        }

        public object GetGroupName()
        {
            return GroupName;
        }

        public object GetRDate()
        {
            return RDate;
        }

        public object GetRType()
        {
            return RType;
        }

        public object GetClicks()
        {
            return Clicks;
        }

        public object GetInvalidClicks()
        {
            return InvalidClicks;
        }

        public object GetInvalidCost()
        {
            return InvalidCost;
        }

        public object GetInvalidCtr()
        {
            return InvalidCtr;
        }

        #endregion
    }
}
