using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 报告文件格式(显示文本即扩展名)
    /// </summary>
    public enum FileExtension
    {
        [AttachBinderData("doc")]
        DOC,

        [AttachBinderData("pdf")]
        PDF,

        [AttachBinderData("xls")]
        XLS,

        [AttachBinderData("pptx")]
        PPTX,

        [AttachBinderData("html")]
        HTML,

        [AttachBinderData("png")]
        Image
    }

    /// <summary>
    /// 报告任务状态(报告任务的 TaskStatus 存其数值)
    /// </summary>
    public enum ReportTaskState
    {
        Create,
        Complete,
        Exception,
        Cancel,
        /// <summary>
        /// 数据已在本地
        /// </summary>
        Local
    }

    /// <summary>
    /// 报告数据的类别
    /// </summary>
    public enum ReportType
    {
        Account,
        Plan,
        Keyword,
        Queryword
    }

    /// <summary>
    /// 报告周期
    /// </summary>
    public enum ReportDateType
    {
        yesterday,
        anearWeek,
        anearMonth,
        lastWeek,
        lastMonth,
        montage
    }

    /// <summary>
    /// 360 API 的报告调用: 数据页 / 总数
    /// </summary>
    public enum ReportOrCount
    {
        Report,
        Count
    }
}

namespace Report.Model
{
    /// <summary>
    /// 报告文件状态(报告文件的 FileStatus 存其数值; 完成后由列表写 3 成功 / 4 失败)
    /// </summary>
    public enum ReportFileState
    {
        [AttachBinderData("生成中")]
        UnComplete = 0
    }

    /// <summary>
    /// 新建报告文件的类别(即 ReportCatagory, 报告文件的 ReportType 存其数值)
    /// </summary>
    public enum ReportFileType
    {
        AccountUpdate = (int)ReportCatagory.Basic
    }
}
