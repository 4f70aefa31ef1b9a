using System;

namespace Report.Model.MQueryword
{
    /// <summary>
    /// 搜索词报告(queryword 表: 一行一词一段日期一设备)
    /// </summary>
    public class MQueryword
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "queryword";

        public string Queryword { get; set; }

        public DateTime RStartDate { get; set; }

        public DateTime REndDate { get; set; }

        /// <summary>
        /// 设备类型(DeviceType)
        /// </summary>
        public short RType { get; set; }

        public long RClick { get; set; }
    }
}
