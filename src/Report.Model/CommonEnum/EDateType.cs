using Pro.Common;

namespace Report.Model.CommonEnum
{
    /// <summary>
    /// 报告的时间段类型(显示文本用于购买提示)
    /// </summary>
    public enum EDateType
    {
        [AttachBinderData("全部")]
        All,

        [AttachBinderData("七天")]
        Seven,

        [AttachBinderData("月")]
        Month,

        [AttachBinderData("周")]
        Week,

        [AttachBinderData("自定义")]
        Custom,

        [AttachBinderData("分钟")]
        Min,

        [AttachBinderData("日")]
        Day
    }
}
