/*
 * Lists the kinds of comparison a SQL search condition can use, from equality and pattern matching
 * to ranges and null checks. Each member is paired with a Chinese display label through the
 * AttachBinderData attribute.
 */
using System;
using Pro.Common;

namespace Report.Model.SQL.Enum
{
    /// <summary>
    /// SQL搜索标志
    /// </summary>
    public enum ESqlSearchSign {

        /// <summary>
        /// The label reads "no setting". As the first member, None has the value 0 and is the
        /// enum's default.
        /// </summary>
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
}
