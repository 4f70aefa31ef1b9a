namespace Editor.Domain.Common
{
    /// <summary>
    /// 树的选择模式(EditorConfig.TreeSelectModel 的值): 0 单选(按UUID), 1 多选(按索引)
    /// </summary>
    public static class TreeSelectModel
    {
        public const int Single = 0;

        public const int Multi = 1;
    }
}
