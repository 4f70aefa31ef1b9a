namespace Editor.Domain.Common.Resources
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// 下拉框的值与显示属性(CommonControlItem)
        /// </summary>
        public const string Value = "Value";
        public const string Display = "Display";

        public const string Group = "推广组";
        public const string GroupList = "计数：";
        public const string RecordCount = "0";
        public const string SelectedCount = "0";
        public const string Delete = "删除";
        public const string DeleteConfirm = "删除后上传时将删除线上数据, 确定要删除所选数据吗?";
        public const string Recover = "恢复";
        public const string RestoreEntityConfirm = "恢复将用最近一次下载的数据覆盖本地修改, 确定要恢复所选数据吗?";
    }
}
