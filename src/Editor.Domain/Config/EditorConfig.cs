using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Editor.Domain.Common;
using Pro.Common;

namespace Editor.Domain.Config
{
    /// <summary>
    /// 编辑器设置; 路径都在数据目录(MyTools.DataFolder, 环境变量 QH360_DATA_DIR)下
    /// </summary>
    public static class EditorConfig
    {
        #region 路径

        /// <summary>
        /// 编辑器目录: 数据目录\Editor
        /// </summary>
        public static string EditorFolder
        {
            get { return GetFolder(MyTools.DataFolder, "Editor"); }
        }

        /// <summary>
        /// 账户数据库目录: 数据目录\Editor\DB (每个账户一个 SQLite 文件)
        /// </summary>
        public static string DatabaseFolder
        {
            get { return GetFolder(EditorFolder, "DB"); }
        }

        /// <summary>
        /// 用户设置文件(INI)
        /// </summary>
        public static string SettingFilePath
        {
            get { return Path.Combine(EditorFolder, "Setting.ini"); }
        }

        /// <summary>
        /// 凤舞图片目录(按账户分子目录)
        /// </summary>
        public static string FengWuImageFilePath
        {
            get { return GetFolder(EditorFolder, "FengWuImage"); }
        }

        /// <summary>
        /// 导入模板目录(计划 / 单元 / 关键词 / 创意 .xlsx), 随程序发布在程序目录 Template\Import
        /// </summary>
        public static string EditorImportTemplate
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Template", "Import"); }
        }

        private static string GetFolder(string aParent, string aName)
        {
            string _folder = Path.Combine(aParent, aName);
            Directory.CreateDirectory(_folder);
            return _folder;
        }

        #endregion

        #region 界面

        /// <summary>
        /// 搜索输入的延时(毫秒)
        /// </summary>
        public static int TextSearchDelay = 500;

        /// <summary>
        /// 预览输入的延时(毫秒)
        /// </summary>
        public static int TextPreviewDelay = 300;

        /// <summary>
        /// 进度报告的缓冲(毫秒), 0 为立即报告
        /// </summary>
        public static int ProgressBarReportDelay = 200;

        /// <summary>
        /// 树的选择模式(TreeSelectModel.Single / Multi)
        /// </summary>
        public static int TreeSelectModel = Common.TreeSelectModel.Single;

        /// <summary>
        /// 列表每次读取的行数与最多缓存的行数
        /// </summary>
        public static int DataGridPerReadCount = 100;

        public static int DataGridMaxReadCount = 1000;

        #endregion

        #region 账户报告

        public static int ReportAnimationsSpeed = 300;

        public static double ReportZoomingSpeed = 0.8;

        /// <summary>
        /// 关键词报告的条数(接在 ORDER BY 之后)
        /// </summary>
        public static string AccountReport_KeywordCount = " LIMIT 10";

        public static int AccountReport_QuerywordCount = 10;

        public static int AccountReport_RegionCount = 6;

        #endregion
    }

    /// <summary>
    /// 新建数据的默认值
    /// </summary>
    public static class DafaultValueConfig
    {
        /// <summary>
        /// 计划默认的结束日期: 不限(2099-12-31)
        /// </summary>
        public static DateTime DafaultEndTime()
        {
            return new DateTime(2099, 12, 31);
        }

        /// <summary>
        /// 投放时段(PlanSchedule 返回的 JSON)的哈希: 全部时段 / 工作日 / 周末, 在本进程中计算
        /// </summary>
        public static readonly int ScheduleAllHashCode = ScheduleHash(1, 7);

        public static readonly int ScheduleWorkDayHashCode = ScheduleHash(1, 5);

        public static readonly int ScheduleWeekendHashCode = ScheduleHash(6, 7);

        private static int ScheduleHash(int aFirstWeek, int aLastWeek)
        {
            List<PlanScheduleModel> _list = Enumerable.Range(aFirstWeek, aLastWeek - aFirstWeek + 1)
                .Select(w => new PlanScheduleModel() { week = w, hour = Enumerable.Repeat(1, 24).ToArray() }).ToList();
            return JsonHelper.SerializeObject(_list).GetHashCode();
        }
    }

    /// <summary>
    /// 新建计划的默认值与按钮文字
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// 地域: 全部
        /// </summary>
        public const string DEFAULTREGIONS = "all";

        /// <summary>
        /// 投放时段: 全部(空)
        /// </summary>
        public const string DEFAULTSCHEDULE = "";

        /// <summary>
        /// 扩展广告类型: 合作广告(计划编辑以 "{3}" 识别)
        /// </summary>
        public const string SEARCH = "{3}";

        public const string DEFAULTSCHEDULE_CONTENT = "全部时段";
        public const string SCHEDULEALL_CONTENT = "全部时段";
        public const string SCHEDULEWORKDAY_CONTENT = "工作日";
        public const string SCHEDULEWEEKEND_CONTENT = "周末";
        public const string CUSTOMIZESCHEDULE_CONTENT = "自定义时段";
        public const string DEFAULTREGIONS_CONTENT = "全部地域";
        public const string CLEARREGIONS_CONTENT = "未选择地域";
        public const string DOREGIONS_CONTENT = "部分地域";
        public const string DEFAULTNEGATIVEWORK_CONTENT = "否定关键词";
        public const string DONEGATIVEWORK_CONTENT = "否定{0}词,精确{1}词";
        public const string BUDGETNOLIMIT = "不限";
    }
}
