using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorReport
{
    /// <summary>
    /// 报告缓存(ReportCacheInfo): 每天每设备一个数据对象(关键词报告按 PlanName, GroupName, Word 汇总)
    /// </summary>
    public class MReportCache
    {
        public EDataType DataType { get; set; }

        /// <summary>
        /// 线上ID
        /// </summary>
        public long ID { get; set; }

        public string PlanName { get; set; } = "";

        public string GroupName { get; set; } = "";

        public string Word { get; set; } = "";

        public long Impression { get; set; }

        public long Click { get; set; }

        public double Cost { get; set; }

        public double AvgPosition { get; set; }

        /// <summary>
        /// 推广平台: 1 = 360搜索
        /// </summary>
        public int PromotionPlatform { get; set; } = 1;

        public DateTime DataDate { get; set; }

        public EDeviceType DeviceType { get; set; }
    }

    /// <summary>
    /// 搜索词报告(jw_queryword_report)
    /// </summary>
    public class MQuerywordRpt
    {
        public string Queryword { get; set; } = "";

        public double Cost { get; set; }

        public long Click { get; set; }

        public long Impression { get; set; }

        public DateTime Date { get; set; }

        public EDeviceType LastDeviceType { get; set; }
    }

    /// <summary>
    /// 地域报告(JW_RegionRpt)
    /// </summary>
    public class MRegionRpt
    {
        public long RegionID { get; set; }

        public double Cost { get; set; }

        public long Click { get; set; }

        public long Impression { get; set; }

        public DateTime Date { get; set; }

        public EDeviceType DeviceType { get; set; }
    }
}
