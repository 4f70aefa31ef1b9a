using Pro.Common;

namespace Editor.Domain.SQL.Enum
{
    /// <summary>
    /// SQL 运算符(成员与报告模块的 ESqlSearchSign 同值, 数据层按值转换)
    /// </summary>
    public enum ESqlSearchSign
    {
        [AttachBinderData("无设置")]
        None,

        [AttachBinderData("等于")]
        Equal,

        [AttachBinderData("包含")]
        Contain,

        [AttachBinderData("不包含")]
        NotContain,

        [AttachBinderData("模糊匹配")]
        Like,

        [AttachBinderData("模糊不匹配")]
        NotLike,

        [AttachBinderData("大于")]
        Greater,

        [AttachBinderData("小于")]
        Lesser,

        [AttachBinderData("大于等于")]
        GreaterEqual,

        [AttachBinderData("小于等于")]
        LesserEqual,

        [AttachBinderData("某某之间")]
        BetweenAnd,

        [AttachBinderData("不等于")]
        UnEqual,

        [AttachBinderData("为空")]
        IsNull,

        [AttachBinderData("不为空")]
        NotNull,

        [AttachBinderData("不存在")]
        NotExists,

        [AttachBinderData("自定义")]
        Custom
    }

    /// <summary>
    /// SQL 条件连接符(名称即 SQL 关键字); 第一个条件的连接符不写入SQL
    /// </summary>
    public enum ESqlConnectionSign
    {
        And,
        Or,
        None
    }

    /// <summary>
    /// SQL 排序方向(名称即 SQL 关键字)
    /// </summary>
    public enum ESqlOrder
    {
        ASC,
        DESC
    }
}
