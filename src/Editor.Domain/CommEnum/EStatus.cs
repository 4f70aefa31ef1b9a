using Pro.Common;

namespace Editor.Domain.CommEnum
{
    /// <summary>
    /// 启用 / 暂停(按整数存储: 0 启用, 1 暂停)
    /// </summary>
    public enum EPause
    {
        [AttachBinderData("启用")]
        Normal = 0,

        [AttachBinderData("暂停")]
        Pause = 1
    }

    /// <summary>
    /// 线上状态
    /// </summary>
    public enum EOnlineStatus
    {
        [AttachBinderData("未上传")]
        NoDefined = 0,

        [AttachBinderData("有效")]
        Effective = 1,

        [AttachBinderData("暂停")]
        Pause = 2,

        [AttachBinderData("审核中")]
        Auditing = 3,

        [AttachBinderData("审核拒绝")]
        Refused = 4,

        [AttachBinderData("预算不足")]
        BudgetLack = 5,

        [AttachBinderData("不在推广时段")]
        NotInSchedule = 6,

        [AttachBinderData("下线")]
        OFFLINE = 7,

        [AttachBinderData("账户失效")]
        Disconnect = 8
    }

    /// <summary>
    /// 本地编辑状态(上传读取): 未修改 / 新增 / 修改 / 删除
    /// </summary>
    public enum EEditStatus
    {
        [AttachBinderData("未修改")]
        None = 0,

        [AttachBinderData("新增")]
        Add = 1,

        [AttachBinderData("修改")]
        Edit = 2,

        [AttachBinderData("删除")]
        Delete = 3
    }

    /// <summary>
    /// 投放设备
    /// </summary>
    public enum EDeviceType
    {
        [AttachBinderData("全部设备")]
        All = 0,

        [AttachBinderData("计算机")]
        PC = 1,

        [AttachBinderData("移动设备")]
        Mobile = 2
    }

    /// <summary>
    /// 关键词匹配方式
    /// </summary>
    public enum EMatchType
    {
        [AttachBinderData("精确")]
        MatchExact = 0,

        [AttachBinderData("短语")]
        MatchPhrase = 1,

        [AttachBinderData("广泛")]
        MatchBroad = 2
    }

    /// <summary>
    /// 计划的精准投放
    /// </summary>
    public enum EPrecise
    {
        [AttachBinderData("关闭")]
        Close = 0,

        [AttachBinderData("精准")]
        Accurate = 1
    }

    /// <summary>
    /// 计划的搜索意图定位
    /// </summary>
    public enum ESearchIntention
    {
        [AttachBinderData("关闭")]
        Close = 0,

        [AttachBinderData("开启")]
        Open = 1
    }

    /// <summary>
    /// 计划的合作广告(扩展广告类型)
    /// </summary>
    public enum EADSublink
    {
        [AttachBinderData("不投放合作广告")]
        不通投 = 0,

        [AttachBinderData("投放合作广告")]
        合作广告 = 1
    }

    /// <summary>
    /// 关键词标记
    /// </summary>
    public enum ETagType
    {
        None = 0,
        /// <summary>
        /// 使用推广组出价
        /// </summary>
        Group = 1
    }

    /// <summary>
    /// 平台
    /// </summary>
    public enum EPlatformType
    {
        [AttachBinderData("360")]
        QH360 = 0,

        [AttachBinderData("百度")]
        Baidu = 1,

        [AttachBinderData("神马")]
        Shenma = 2,

        [AttachBinderData("搜狗")]
        Sogou = 3
    }

    /// <summary>
    /// 用户常用账户标记
    /// </summary>
    public enum EUserCommonStatus
    {
        NO = 0,
        YES = 1
    }
}
