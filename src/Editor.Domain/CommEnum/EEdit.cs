using Pro.Common;

namespace Editor.Domain.CommEnum
{
    /// <summary>
    /// 凤舞类型
    /// </summary>
    public enum EFWType
    {
        [AttachBinderData("未知")]
        None = 0,

        [AttachBinderData("橱窗")]
        Windows = 1,

        [AttachBinderData("导航")]
        Guides = 2,

        [AttachBinderData("链接")]
        Links = 3,

        [AttachBinderData("列表")]
        Lists = 4
    }

    /// <summary>
    /// 批量文字编辑方式
    /// </summary>
    public enum EWordEditType
    {
        Insert,
        Replace,
        Delete
    }

    /// <summary>
    /// 文字插入位置
    /// </summary>
    public enum EWordInsertPost
    {
        AT_START,
        AT_END,
        AT_BOTH
    }

    /// <summary>
    /// 文字替换选项
    /// </summary>
    public enum EWordReplaceOpt
    {
        NoMatch,
        MatchCase,
        MatchWord,
        MatchCaseMatchWord
    }

    /// <summary>
    /// URL 批量编辑方式
    /// </summary>
    public enum EURLEditOpt
    {
        [AttachBinderData("替换")]
        URLReplce,

        [AttachBinderData("追加")]
        Append,

        [AttachBinderData("参数替换")]
        ERepuceMMEValue,

        [AttachBinderData("删除参数")]
        ERemove
    }

    /// <summary>
    /// 筛选模板; None 为关闭筛选
    /// </summary>
    public enum ETemplateSearch
    {
        [AttachBinderData("全部")]
        None = 0,

        [AttachBinderData("质量度一星至三星")]
        Quality,

        [AttachBinderData("未锁定")]
        Lock,

        [AttachBinderData("未读")]
        Read,

        [AttachBinderData("关键词未满400")]
        Check,

        [AttachBinderData("创意未满500")]
        Status,

        [AttachBinderData("一周内修改")]
        TimeHalfOne,

        [AttachBinderData("一个月内修改")]
        TimeOneMonth,

        [AttachBinderData("三个月内修改")]
        TimeThreeMonth,

        [AttachBinderData("自定义时间")]
        TimeCustom,

        [AttachBinderData("自定义")]
        Custom
    }

    /// <summary>
    /// 创意预览位置
    /// </summary>
    public enum IdeaPreviewPost
    {
        PC_LeftTop,
        PC_RightBottom,
        Mobile
    }

    /// <summary>
    /// 导出时的搜索方式
    /// </summary>
    public enum EDataSearchType
    {
        [AttachBinderData("按名称")]
        WordSearch,

        [AttachBinderData("按ID")]
        UuidSearch
    }
}
