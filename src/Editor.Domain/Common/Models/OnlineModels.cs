using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Editor.Domain.CommEnum;

namespace Editor.Domain.Common.Upload
{
    /// <summary>
    /// 打开上传向导时的选择: 数据类型(None 为先选择) 与 UUID
    /// </summary>
    public class UploadSelectInfo
    {
        public EDataType DataType { get; set; }

        public List<long> UUID { get; set; }
    }

    /// <summary>
    /// 上传选择页的结果
    /// </summary>
    public class UploadSelectResult
    {
        public EDataType DataType { get; set; }

        public List<long> UuidList { get; set; } = new List<long>();
    }

    /// <summary>
    /// 上传检查的结果: 数据类型 → 本地编辑状态(新增/修改/删除) → UUID
    /// </summary>
    public class UploadCheckResult
    {
        public ConcurrentDictionary<EUploadDataType, ConcurrentDictionary<EEditStatus, List<long>>> Result { get; set; }
            = new ConcurrentDictionary<EUploadDataType, ConcurrentDictionary<EEditStatus, List<long>>>();
    }

    /// <summary>
    /// 检查 / 上传失败的一项
    /// </summary>
    public class UploadCheckErrorItem
    {
        public EUploadDataType DataType { get; set; }

        public long UUID { get; set; }

        public string Name { get; set; }

        public long ErrorCode { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Name, Message);
        }
    }

    public class UploadWorkErrorItem : UploadCheckErrorItem
    {
    }

    /// <summary>
    /// 检查进度(TaskCommand.ReportValue 的数据): 一项的结果, isError 为 null 时是忽略
    /// </summary>
    public class UploadCheckProgressItem
    {
        public EUploadDataType DataType { get; set; }

        public bool? isError { get; set; }

        public UploadCheckErrorItem ErrorData { get; set; }
    }

    /// <summary>
    /// 上传进度(TaskCommand.ReportValue 的数据): 一项的结果, isError 为 null 时是忽略
    /// </summary>
    public class UploadWorkProgressItem
    {
        public EUploadDataType DataType { get; set; }

        public bool? isError { get; set; }

        public UploadWorkErrorItem ErrorData { get; set; }
    }

    /// <summary>
    /// 一种数据的检查统计
    /// </summary>
    public class UploadCheckProgressResult
    {
        public EUploadDataType DataType { get; set; }

        public int SuccessCount { get; set; }

        public int FailCount { get; set; }

        public int IgnoreCount { get; set; }

        public List<UploadCheckErrorItem> Errors { get; set; } = new List<UploadCheckErrorItem>();
    }

    /// <summary>
    /// 一种数据的上传统计
    /// </summary>
    public class UploadWorkProgressResult
    {
        public EUploadDataType DataType { get; set; }

        public int TotalCount { get; set; }

        public int SuccessCount { get; set; }

        public int FailCount { get; set; }

        public int IgnoreCount { get; set; }

        public List<UploadWorkErrorItem> Errors { get; set; } = new List<UploadWorkErrorItem>();
    }

    /// <summary>
    /// 检查页的一行
    /// </summary>
    public class UploadCheckView : NotifyModel
    {
        private int mSuccessCount;
        private int mFailCount;
        private int mIgnoreCount;
        private Visibility mButtonVisibility = Visibility.Collapsed;

        public EUploadDataType DataType { get; set; }

        public string DataTypeName { get; set; }

        public List<UploadCheckErrorItem> Errors { get; set; } = new List<UploadCheckErrorItem>();

        public int SuccessCount { get { return mSuccessCount; } set { Set(ref mSuccessCount, value); } }

        public int FailCount { get { return mFailCount; } set { Set(ref mFailCount, value); } }

        public int IgnoreCount { get { return mIgnoreCount; } set { Set(ref mIgnoreCount, value); } }

        public Visibility ButtonVisibility { get { return mButtonVisibility; } set { Set(ref mButtonVisibility, value); } }
    }

    /// <summary>
    /// 上传页的一行
    /// </summary>
    public class UploadWorkView
    {
        public EUploadDataType DataType { get; set; }
    }
}

namespace Editor.Domain.Common.StringCache
{
    /// <summary>
    /// 检查与上传共用的文字缓冲(如失败信息)
    /// </summary>
    public class StringReference
    {
        public System.Text.StringBuilder Value { get; } = new System.Text.StringBuilder();
    }
}

namespace Editor.Domain.Common.Tracking
{
    /// <summary>
    /// 上传统计的记录: 类型, 总数, 成功, 失败, 忽略
    /// </summary>
    public class TrackingUploadModel
    {
        public string DT { get; set; }

        public int T { get; set; }

        public int S { get; set; }

        public int F { get; set; }

        public int I { get; set; }
    }
}

namespace Editor.Domain.Common.Download
{
    /// <summary>
    /// 下载的选择
    /// </summary>
    public class DownloadSelectInfo
    {
        public DownloadType Type { get; set; }

        /// <summary>
        /// 所选计划的线上ID
        /// </summary>
        public List<long> PlanIDs { get; set; } = new List<long>();

        public bool IsAllAccount { get; set; }

        public bool IsDownloadFengWu { get; set; }

        /// <summary>
        /// 清除本地的其他数据
        /// </summary>
        public bool ClearOther { get; set; }
    }

    /// <summary>
    /// 下载选择的列表行(线上计划)
    /// </summary>
    public class DownloadViewModel : NotifyModel
    {
        private bool? mProSelected = false;

        public long ID { get; set; }

        public string Name { get; set; }

        public bool? ProSelected { get { return mProSelected; } set { Set(ref mProSelected, value); } }

        /// <summary>
        /// 是否已下载(EPlanDownloadStatus 的显示文字)
        /// </summary>
        public string Local { get; set; }

        public EDeviceType DeviceType { get; set; }

        public EPause Pause { get; set; }
    }

    /// <summary>
    /// 下载选择的搜索: 文字, 类型(0 全部, 1 推广中)
    /// </summary>
    public class DownloadSearchModel
    {
        public string Text { get; set; }

        public int Type { get; set; }
    }

    /// <summary>
    /// 下载详情的一行
    /// </summary>
    public class DownloadReportDetailItemModel
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public string Desc { get; set; }

        public Brush TextColor { get; set; }
    }

    /// <summary>
    /// 下载进度(TaskCommand.ReportValue 的数据): 当前步骤及其进度
    /// </summary>
    public class DownloadReportValueModel
    {
        public DownloadReportValueStep Step { get; set; }

        public double StepCurrentValue { get; set; }

        public double StepMaxValue { get; set; }
    }
}
