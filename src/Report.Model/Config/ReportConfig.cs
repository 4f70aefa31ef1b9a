using System.IO;
using Pro.Common;

namespace Report.Model.Config
{
    /// <summary>
    /// 报告模块的界面设置(进度条, 后台任务栏, 图表)与设置文件
    /// </summary>
    public static class ReportConfig
    {
        /// <summary>
        /// 进度条刷新间隔(毫秒, 0 为每次都刷新)
        /// </summary>
        public static int ProgressBarReportDelay = 200;

        /// <summary>
        /// 进度条延迟显示(毫秒, 任务在此之前完成则不显示)
        /// </summary>
        public static int ProgressBarShowDelay = 300;

        /// <summary>
        /// 后台任务项的宽度
        /// </summary>
        public static double BackTaskWidth = 160;

        /// <summary>
        /// 后台任务栏按标准宽度显示的任务数
        /// </summary>
        public static int BackTaskMaxShow = 5;

        /// <summary>
        /// 图表动画(毫秒)
        /// </summary>
        public static int ReportAnimationsSpeed = 300;

        public static double ReportZoomingSpeed = 0.8;

        public static bool DisableAnimations = false;

        /// <summary>
        /// X轴最多显示的标签数
        /// </summary>
        public static int Chart_X_PrettyNum = 7;

        /// <summary>
        /// X轴标签的默认步长
        /// </summary>
        public static double Chart_X_DefaultNum = 2;

        /// <summary>
        /// 关键词TOP的条数
        /// </summary>
        public static int Report_KeywordTopNum = 10;

        /// <summary>
        /// 设置文件: 数据目录\Report\Setting.ini
        /// </summary>
        public static string SettingFilePath
        {
            get { return Path.Combine(MyTools.DataFolder, "Report", "Setting.ini"); }
        }
    }
}
