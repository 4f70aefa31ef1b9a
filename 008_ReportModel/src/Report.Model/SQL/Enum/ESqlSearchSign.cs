using System;
using Pro.Common;

namespace Report.Model.SQL.Enum
{
    /// <summary>
    /// SQL搜索标志
    /// </summary>
    public enum ESqlSearchSign {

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
        Custom,

        // 调用方使用的其他名称
        EQUAL = Equal, Equals = Equal, SameAsNumeric = Equal, 等于 = Equal, Ss_DefaultValue = Equal,
        NotEqual = UnEqual, NOT_EQUAL = UnEqual, UNEQUAL = UnEqual, NotEquals = UnEqual, DifferentNumeric = UnEqual, 不等于 = UnEqual,
        Between = BetweenAnd, BETWEEN_AND = BetweenAnd, LESSANDGREATER = BetweenAnd, BetweenAndNumeric = BetweenAnd, 范围查找 = BetweenAnd,
        IN = Contain, In = Contain, InSide = Contain, ContainNumeric = Contain, CONTAIN = Contain, 包含 = Contain,
        NOT_IN = NotContain, NotIn = NotContain, NotInSide = NotContain, NOTCONTAIN = NotContain, 不包含 = NotContain,
        LIKE = Like, SEARCH = Like, LikeString = Like, 模糊查询 = Like,
        NOT_LIKE = NotLike, NOT_SEARCH = NotLike, DISLIKE = NotLike, NotLikeString = NotLike, 模糊不匹配 = NotLike,
        NotEXISTS = NotExists, NOTEXISTS = NotExists, NOTEXIST_SUBQUERY = NotExists, NotIsExist = NotExists, 存在子查询 = NotExists,
        CUSTOM = Custom, Customize = Custom, 自定义 = Custom, String = Custom,
        Larger = Greater, Smaller = Lesser, LargerOrEqual = GreaterEqual, SmallerOrEqual = LesserEqual,
        IsNotNull = NotNull, NONE = None
    }
}
