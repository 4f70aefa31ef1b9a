using System;
using Pro.Common;

namespace Report.Model.ReportDB.Base
{
    /// <summary>
    /// 关键词质量度
    /// </summary>
    public class MQuality
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "Quality";

        #region 属性

        /// <summary>
        /// 关键词ID
        /// </summary>
        public long KeywordID { get; set; }

        /// <summary>
        /// 关键词
        /// </summary>
        public string KeywordName { get; set; }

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
        /// 质量度
        /// </summary>
        public int Quality { get; set; }

        /// <summary>
        /// 移动质量度
        /// </summary>
        public int MobileQuality { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        #endregion

        #region 取值(数据库参数)

        public object GetKeywordID()
        {
            return KeywordID;
        }

        public object GetKeywordName()
        {
            return KeywordName;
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

        public object GetQuality()
        {
            return Quality;
        }

        public object GetMobileQuality()
        {
            return MobileQuality;
        }

        public object GetUpdateTime()
        {
            return UpdateTime;
        }

        #endregion
    }
}
