namespace Pro.GardeLio
{
    /// <summary>
    /// 否定关键词的校验结果(值为 Error.resx 的错误码)
    /// </summary>
    public enum ValidationResultCode : long
    {
        /// <summary>
        /// 总行数超过上限
        /// </summary>
        EXCEED_AMOUNT = 40405,

        /// <summary>
        /// 否定关键词过长
        /// </summary>
        INVALID_NOT_KEYWORD_TEXT_LENGTH = 1025,

        /// <summary>
        /// 精确否定关键词过长
        /// </summary>
        INVALID_EXACT_NOT_KEYWORD_TEXT_LENGTH = 1026,

        /// <summary>
        /// 否定关键词与精确否定关键词重复
        /// </summary>
        DUPLICATE_KEYWORD = 1029
    }

    /// <summary>
    /// 屏蔽IP的校验结果(值为 Error.resx 的错误码)
    /// </summary>
    public enum QH_ErrorCode : long
    {
        ExcludeIPCountMax = 1071,
        ExcludeIPNull = 1072,
        ExcludeIPErr = 1073
    }
}
