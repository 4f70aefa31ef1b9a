namespace Editor.DAL
{
    /// <summary>
    /// 功能开关: 导出、报告下载、图片批量编辑的处理(true 为执行)
    /// </summary>
    public static class ConfigValue
    {
        public static bool WRITE_OLD = true;

        public static bool ACCOUNT_REPORT_OLD = true;

        public static bool EDITOR_REPORT_OLD = true;

        public static bool ACCOUNT_EXPORT_OLD = true;

        public static bool PLAN_EXPORT_OLD = true;

        public static bool GROUP_EXPORT_OLD = true;

        public static bool KEYWORD_EXPORT_OLD = true;

        public static bool IDEA_EXPORT_OLD = true;
    }
}
