using System.Collections.Generic;
using Pro.Common;

namespace Report.Model.Common
{
    /// <summary>
    /// 下拉框的一项
    /// </summary>
    public class DataSourceItem
    {
        public string Text { get; set; }

        public int Value { get; set; }
    }

    /// <summary>
    /// 报告模块下拉框的数据源
    /// </summary>
    public static class CommonDataSource
    {
        /// <summary>
        /// 报告类型
        /// </summary>
        public static List<DataSourceItem> OptimizeReportTypeSource
        {
            get { return Items(ReportCatagory.Basic); }
        }

        /// <summary>
        /// 设备(报告预览)
        /// </summary>
        public static List<DataSourceItem> DeviceTypeSource
        {
            get { return Items(DeviceType.All, DeviceType.PC, DeviceType.Mobile); }
        }

        /// <summary>
        /// 设备(报告管理)
        /// </summary>
        public static List<DataSourceItem> GL_DeviceTypeSource
        {
            get { return DeviceTypeSource; }
        }

        private static List<DataSourceItem> Items(params System.Enum[] aValues)
        {
            return new List<System.Enum>(aValues).ConvertAll(v => new DataSourceItem { Text = v.GetAttachBinderData(), Value = System.Convert.ToInt32(v) });
        }
    }
}
