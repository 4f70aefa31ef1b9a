using System;

namespace Report.Model.Common
{
    /// <summary>
    /// 报告文件/报告数据的筛选: 账户, 设备, 报告类别, 日期
    /// </summary>
    public class ReportFileFilter
    {
        public long AccountId { get; set; }

        public DeviceType DeviceType { get; set; }

        public ReportCatagory ReportType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
