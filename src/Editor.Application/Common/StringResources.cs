// 第一版各文件取用的界面文字与小工具(按其名称)
namespace Editor.Application
{
    /// <summary>
    /// 计划操作栏的文字
    /// </summary>
    public static class PlanTestField
    {
        public const string PlanSearch = "Value";
        public const string PlanSearchName = "Text";
        public const string PlanDeleteCaption = "删除计划";
        public const string PlanRestoreCaption = "还原计划";
    }

    public static class ItemStrRes
    {
        public const string Plan = "计划计数：";
    }

    public static class CtlStrRes
    {
        public const string Plan_RecordCount = "0";
        public const string Plan_SelectedCount = "0";
    }

    public static class DeleteTipStrRes
    {
        public const string Plan = "这将删除所选的计划，是否继续？";
        public const string PlanRestore = "这将还原所选的计划，是否继续？";
    }

    /// <summary>
    /// 凤舞操作栏的提示
    /// </summary>
    public static class ConstValue
    {
        public const string MSG_DELETE_NOT_RESTORE = "这将删除所选的凤舞，是否继续？";
        public const string MSG_RESTORE_COVER = "还原将覆盖当前的修改，是否继续？";
    }

    /// <summary>
    /// URL 批量编辑的任务名
    /// </summary>
    public static class CommandLang
    {
        public const string EditIdeaUrl = "创意URL批处理";
        public const string EditKeywordUrl = "关键词URL批处理";
        public const string EditSublinkUrl = "子链URL批处理";
        public const string EditFWIdeaUrl = "凤舞URL批处理";
    }

    public static class ELanguage
    {
        public const string SelectGroupFirst = "请先选择推广组！";
        public const string Tip = "提示";
    }

    public static class langx
    {
        public const string WEN_XIN_TI_SHI = "温馨提示";
        public const string SHI_FOU_HUI_FU_FENG_WU_QIAN_SHU_ZHI = "是否恢复凤舞前数值？";
    }

    public static class Judge
    {
        public static bool NotNull(object aValue)
        {
            return aValue != null;
        }
    }
}
