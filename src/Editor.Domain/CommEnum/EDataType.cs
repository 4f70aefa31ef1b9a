using Pro.Common;

namespace Editor.Domain.CommEnum
{
    /// <summary>
    /// 数据对象类型(账户 / 计划 / 推广组 / 关键词 / 创意 / 子链 / 电话 / 凤舞)
    /// </summary>
    public enum EDataType
    {
        [AttachBinderData("无")]
        None = 0,

        [AttachBinderData("账户")]
        Account = 1,

        [AttachBinderData("计划")]
        Plan = 2,

        [AttachBinderData("推广组")]
        Group = 3,

        [AttachBinderData("关键词")]
        Keyword = 4,

        [AttachBinderData("创意")]
        Idea = 5,

        [AttachBinderData("子链")]
        Sublink = 6,

        [AttachBinderData("电话")]
        Phone = 7,

        [AttachBinderData("凤舞")]
        FengWu = 8,

        /// <summary>
        /// 方案(筛选器中与计划/推广组并列的类型)
        /// </summary>
        [AttachBinderData("方案")]
        Schema = 9,

        /// <summary>
        /// 中间区域的扩展页(创意与子链)
        /// </summary>
        [AttachBinderData("扩展")]
        cProgram = 10
    }
}
