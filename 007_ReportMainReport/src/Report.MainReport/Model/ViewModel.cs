/*
 * Wraps an MReportFile record as a bindable view model for report file lists. Most V* properties
 * are plain string fields that raise NotifyPropertyChanged when set. VFileCreateTime,
 * VReportFileState, VReportType, VDeviceType and VReportRange instead compute their text from the
 * inherited record fields each time they are read. ProSelected and CurrentValue hold selection and
 * animation state.
 */
using Pro.Common;
using Report.Model;
using Report.Model.MReportClient;
using System;

namespace Report.MainReport.Model
{
    public class VReportFileNew : Report.Model.MReportClient.MReportFile
    {
        private string vAccountName;

        public string VAccountName
        {
            get { return vAccountName; }
            set { vAccountName = value; NotifyPropertyChanged("VAccountName"); }
        }
        private string vCompanyName;

        public string VCompanyName
        {
            get { return vCompanyName; }
            set { vCompanyName = value; NotifyPropertyChanged("VCompanyName"); }
        }

        private string vFileCreateTime;

        public string VFileCreateTime
        {
            // Formatted from FileCreateTime on every read. In .NET custom formats, ':' is the
            // culture's time separator, while '-' is literal.
            get { return this.FileCreateTime.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private string vFileName;

        public string VFileName
        {
            get { return vFileName; }
            set { vFileName = value; NotifyPropertyChanged("VFileName"); }
        }
        private string vReportFileState;

        public string VReportFileState
        {
            get
            {
                // The getter derives its text from FileStatus cast to ReportFileState; the setter
                // stores vReportFileState and notifies, but reads still come from FileStatus.
                return EnumExtensions.GetAttachBinderData((ReportFileState)this.FileStatus);
            }
            set { vReportFileState = value; NotifyPropertyChanged("VReportFileState"); }
        }

        private string vFileSendTime;

        public string VFileSendTime
        {
            get { return vFileSendTime; }
            set { vFileSendTime = value; NotifyPropertyChanged("VFileSendTime"); }
        }

        private string vFileStatus;

        public string VFileStatus
        {
            get { return vFileStatus; }
            set { vFileStatus = value; NotifyPropertyChanged("VFileStatus"); }
        }

        private string vReportEndDate;

        public string VReportEndDate
        {
            get { return vReportEndDate; }
            set { vReportEndDate = value; NotifyPropertyChanged("VReportEndDate"); }
        }

        private string vReportStartDate;

        public string VReportStartDate
        {
            get { return vReportStartDate; }
            set { vReportStartDate = value; NotifyPropertyChanged("VReportStartDate"); }
        }

        private string vReportType;

        public string VReportType
        {
            get
            {
                try
                {
                    // An exception from the cast or the lookup falls back to the
                    // ReportCatagory.Basic text, so the binding still gets a string.
                    return EnumExtensions.GetAttachBinderData((ReportCatagory)this.ReportType);
                }
                catch (Exception)
                {
                    return EnumExtensions.GetAttachBinderData(ReportCatagory.Basic);
                }
            }
        }

        private string vDeviceType;

        public string VDeviceType
        {
            get
            {
                try
                {
                    // Follows the same pattern as VReportType, with default(DeviceType) as the
                    // fallback.
                    return EnumExtensions.GetAttachBinderData((DeviceType)this.DeviceType);
                }
                catch (Exception)
                {
                    return EnumExtensions.GetAttachBinderData(default(DeviceType));
                }
            }
        }

        private string vFileExtension;

        public string VFileExtension
        {
            get { return vFileExtension; }
            set { vFileExtension = value; NotifyPropertyChanged("VFileExtension"); }
        }

        private string vReportRange;

        public string VReportRange
        {
            // Yields "start - end" with both dates in yyyy/MM/dd form. '/' in a .NET custom format
            // is the culture's date separator, so some cultures show a different character.
            get { return this.ReportStartDate.ToString("yyyy/MM/dd") + " - " + this.ReportEndDate.ToString("yyyy/MM/dd"); }
        }

        private string vAbReportType;

        public string VAbReportType
        {
            get { return vAbReportType; }
            set { vAbReportType = value; NotifyPropertyChanged("VAbReportType"); }
        }

        private bool proSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool ProSelected
        {
            get { return proSelected; }
            set
            {
                proSelected = value;
                this.NotifyPropertyChanged("ProSelected");
            }
        }

        private double currentValue;
        /// <summary>
        /// 动画值
        /// </summary>
        public double CurrentValue
        {
            get { return currentValue; }
            set
            {
                // Raised on every set, even when the value is unchanged, so each animation update
                // triggers a notification.
                currentValue = value;
                NotifyPropertyChanged("CurrentValue");
            }
        }

        public VReportFileNew(MReportFile data)
        {
            // Fills the inherited record fields from data through Copy; the computed properties
            // then read those copied values.
            this.Copy(data);
        }
        public VReportFileNew()
        {

        }

    }
}
