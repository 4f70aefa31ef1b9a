namespace Editor.Domain.Common
{
    /// <summary>
    /// 否定词编辑方式: 覆盖 / 增删
    /// </summary>
    public enum NegativeWordEditType
    {
        Replace,
        Change
    }
}
