namespace Editor.Domain.Common
{
    /// <summary>
    /// 功能开关
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// 关键词功能(添加、编辑)
        /// </summary>
        public static bool EnableKeyword = true;
    }
}
