using Pro.Common;

namespace Report.Model
{
    /// <summary>
    /// 设备类型(报告 RType 存其数值)
    /// </summary>
    public enum DeviceType
    {
        [AttachBinderData("全部")]
        All = 0,

        [AttachBinderData("移动设备")]
        Mobile = 1,

        [AttachBinderData("计算机")]
        PC = 2
    }
}
