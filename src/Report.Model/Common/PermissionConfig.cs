namespace Report.Model.Common
{
    /// <summary>
    /// 报告合同开放的功能(由合同设置得出)
    /// </summary>
    public class PermissionConfig
    {
        public bool IsShowManage { get; set; }

        public bool IsShowReportView { get; set; }

        public bool IsShowWeek { get; set; }

        public bool IsShowMonth { get; set; }

        public bool IsShowCustom { get; set; }

        public bool IsShowPPT { get; set; }

        public bool IsShowPDF { get; set; }

        public bool IsShowExcel { get; set; }
    }
}
