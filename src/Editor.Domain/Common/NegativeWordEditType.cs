namespace Editor.Domain.Common
{
    /// <summary>
    /// 否定词编辑方式: 覆盖 / 增删
    /// </summary>
    public enum NegativeWordEditType
    {
        Replace,
        Change,

        // 调用方使用的其他名称
        ReplaceNegativeWord = Replace, 覆盖原关键词 = Replace,
        AddNegativeWord = Change
    }
}
