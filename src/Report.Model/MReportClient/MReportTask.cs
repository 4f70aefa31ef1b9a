using System;
using Pro.Common;

namespace Report.Model.MReportClient
{
    /// <summary>
    /// 报告任务
    /// </summary>
    public class MReportTask
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "ReportTask";

        #region 属性

        /// <summary>
        /// 任务唯一标识
        /// </summary>
        public string TaskUuid { get; set; }

        /// <summary>
        /// 账户ID
        /// </summary>
        public long AccountID { get; set; }

        /// <summary>
        /// 报告类型
        /// </summary>
        public int ReportType { get; set; }

        /// <summary>
        /// 报告开始日期
        /// </summary>
        public DateTime ReportStartDate { get; set; }

        /// <summary>
        /// 报告结束日期
        /// </summary>
        public DateTime ReportEndDate { get; set; }

        /// <summary>
        /// 报告配置
        /// </summary>
        public string ReportDetails { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 扩展名
        /// </summary>
        public string FileExtension { get; set; }

        /// <summary>
        /// 任务创建时间
        /// </summary>
        public DateTime TaskCreateTime { get; set; }

        /// <summary>
        /// 任务状态
        /// </summary>
        public int TaskStatus { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        #endregion

        #region 取值(数据库参数)

        public object GetTaskUuid()
        {
            return TaskUuid;
        }

        public object GetAccountID()
        {
            return AccountID;
        }

        public object GetReportType()
        {
            return ReportType;
        }

        public object GetReportStartDate()
        {
            return ReportStartDate;
        }

        public object GetReportEndDate()
        {
            return ReportEndDate;
        }

        public object GetReportDetails()
        {
            return ReportDetails;
        }

        public object GetFileName()
        {
            return FileName;
        }

        public object GetFileExtension()
        {
            return FileExtension;
        }

        public object GetTaskCreateTime()
        {
            return TaskCreateTime;
        }

        public object GetTaskStatus()
        {
            return TaskStatus;
        }

        public object GetRemark()
        {
            return Remark;
        }

        #endregion

        #region 赋值(读取数据)

        public void SetTaskUuid(object aValue)
        {
            TaskUuid = ModelValue.ToStr(aValue);
        }

        public void SetAccountID(object aValue)
        {
            AccountID = MyConvert.ToLong(aValue);
        }

        public void SetReportType(object aValue)
        {
            ReportType = MyConvert.ToInt(aValue);
        }

        public void SetReportStartDate(object aValue)
        {
            ReportStartDate = ModelValue.ToDateTime(aValue);
        }

        public void SetReportEndDate(object aValue)
        {
            ReportEndDate = ModelValue.ToDateTime(aValue);
        }

        public void SetReportDetails(object aValue)
        {
            ReportDetails = ModelValue.ToStr(aValue);
        }

        public void SetFileName(object aValue)
        {
            FileName = ModelValue.ToStr(aValue);
        }

        public void SetFileExtension(object aValue)
        {
            FileExtension = ModelValue.ToStr(aValue);
        }

        public void SetTaskCreateTime(object aValue)
        {
            TaskCreateTime = ModelValue.ToDateTime(aValue);
        }

        public void SetTaskStatus(object aValue)
        {
            TaskStatus = MyConvert.ToInt(aValue);
        }

        public void SetRemark(object aValue)
        {
            Remark = ModelValue.ToStr(aValue);
        }

        #endregion
    }
}
