using System;
using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 已下载报告的日期
    /// </summary>
    public class MReportDay
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "ReportDay";

        #region 属性

        /// <summary>
        /// 设备类型
        /// </summary>
        public long RType { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        public DateTime RDateTime { get; set; }

        #endregion

        #region 取值(数据库参数)

        public object GetRType()
        {
            return RType;
        }

        public object GetRDateTime()
        {
            return RDateTime;
        }

        #endregion
    }
}
