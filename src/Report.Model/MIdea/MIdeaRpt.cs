using System;
using Pro.Common;

namespace Report.Model.MIdea
{
    /// <summary>
    /// 创意报告
    /// </summary>
    public class MIdeaRpt
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "IdeaRpt";

        #region 属性

        /// <summary>
        /// 创意ID
        /// </summary>
        public long IdeaID { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string IdeaTitle { get; set; }

        /// <summary>
        /// 描述1
        /// </summary>
        public string IdeaDes1 { get; set; }

        /// <summary>
        /// 描述2
        /// </summary>
        public string IdeaDes2 { get; set; }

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

        public object GetIdeaID()
        {
            return IdeaID;
        }

        public object GetIdeaTitle()
        {
            return IdeaTitle;
        }

        public object GetIdeaDes1()
        {
            return IdeaDes1;
        }

        public object GetIdeaDes2()
        {
            return IdeaDes2;
        }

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
