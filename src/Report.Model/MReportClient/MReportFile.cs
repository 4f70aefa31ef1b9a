using System;
using System.ComponentModel;
using System.Reflection;
using Pro.Common;

namespace Report.Model.MReportClient
{
    /// <summary>
    /// 报告文件(列表行的基类: 属性变化通知界面)
    /// </summary>
    public class MReportFile : INotifyPropertyChanged
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "ReportFile";

        #region 属性

        /// <summary>
        /// 文件唯一标识
        /// </summary>
        public string FileUuid { get; set; }

        /// <summary>
        /// 账户ID
        /// </summary>
        public long AccountID { get; set; }

        /// <summary>
        /// 账户名称
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 设备类型(DeviceType)
        /// </summary>
        public int DeviceType { get; set; }

        /// <summary>
        /// 报告开始日期
        /// </summary>
        public DateTime ReportStartDate { get; set; }

        /// <summary>
        /// 报告结束日期
        /// </summary>
        public DateTime ReportEndDate { get; set; }

        /// <summary>
        /// 报告类型(ReportCatagory)
        /// </summary>
        public int ReportType { get; set; }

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
        /// 创建时间
        /// </summary>
        public DateTime FileCreateTime { get; set; }

        /// <summary>
        /// 文件状态
        /// </summary>
        public int FileStatus { get; set; }

        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime FileSendTime { get; set; }

        /// <summary>
        /// 发送详情
        /// </summary>
        public string FileSendDetails { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        #endregion

        #region 通知与复制

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string aPropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(aPropertyName));
        }

        /// <summary>
        /// 复制另一个文件的各列
        /// </summary>
        public void Copy(MReportFile aFile)
        {
            if (aFile == null) return;
            foreach (PropertyInfo aProperty in typeof(MReportFile).GetProperties())
            {
                aProperty.SetValue(this, aProperty.GetValue(aFile));
            }
        }

        #endregion

        #region 取值(数据库参数)

        public object GetFileUuid()
        {
            return FileUuid;
        }

        public object GetAccountID()
        {
            return AccountID;
        }

        public object GetAccountName()
        {
            return AccountName;
        }

        public object GetDeviceType()
        {
            return DeviceType;
        }

        public object GetReportStartDate()
        {
            return ReportStartDate;
        }

        public object GetReportEndDate()
        {
            return ReportEndDate;
        }

        public object GetReportType()
        {
            return ReportType;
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

        public object GetFileCreateTime()
        {
            return FileCreateTime;
        }

        public object GetFileStatus()
        {
            return FileStatus;
        }

        public object GetFileSendTime()
        {
            return FileSendTime;
        }

        public object GetFileSendDetails()
        {
            return FileSendDetails;
        }

        public object GetRemark()
        {
            return Remark;
        }

        #endregion

        #region 赋值(读取数据)

        public void SetFileUuid(object aValue)
        {
            FileUuid = ModelValue.ToStr(aValue);
        }

        public void SetAccountID(object aValue)
        {
            AccountID = MyConvert.ToLong(aValue);
        }

        public void SetAccountName(object aValue)
        {
            AccountName = ModelValue.ToStr(aValue);
        }

        public void SetReportStartDate(object aValue)
        {
            ReportStartDate = ModelValue.ToDateTime(aValue);
        }

        public void SetReportEndDate(object aValue)
        {
            ReportEndDate = ModelValue.ToDateTime(aValue);
        }

        public void SetReportType(object aValue)
        {
            ReportType = MyConvert.ToInt(aValue);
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

        public void SetFileCreateTime(object aValue)
        {
            FileCreateTime = ModelValue.ToDateTime(aValue);
        }

        public void SetFileStatus(object aValue)
        {
            FileStatus = MyConvert.ToInt(aValue);
        }

        public void SetFileSendTime(object aValue)
        {
            FileSendTime = ModelValue.ToDateTime(aValue);
        }

        public void SetFileSendDetails(object aValue)
        {
            FileSendDetails = ModelValue.ToStr(aValue);
        }

        public void SetRemark(object aValue)
        {
            Remark = ModelValue.ToStr(aValue);
        }

        #endregion
    }
}
