using Report.DataInterface.Basic;

namespace Report.DataInterface.ReportDB.Basic
{
    /// <summary>
    /// 平台预算撞线(调用方只用 IBasic)
    /// </summary>
    public interface IPlatformHitline : IBasic
    {
    }
}
