using System;
using Report.Model.MReportClient;

namespace Report.Model.Common
{
    /// <summary>
    /// 一个报告生成任务
    /// </summary>
    public class TaskMate
    {
        public string TaskUuid { get; set; }

        /// <summary>
        /// 360账户ID
        /// </summary>
        public long TaskAccountID { get; set; }

        /// <summary>
        /// 报告设置(OptimizeReportConfig)
        /// </summary>
        public object TaskReportConfig { get; set; }

        public ReportTaskState TaskState { get; set; }

        public bool TaskCancel { get; set; }

        public MReportFile ReportFileInfo { get; set; }

        public string TaskRemark { get; set; }

        /// <summary>
        /// 任务状态变化的通知
        /// </summary>
        public Action<TaskMate> TaskStatusCallback { get; set; }
    }
}
