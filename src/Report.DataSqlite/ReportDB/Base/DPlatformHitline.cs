using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>
    /// 平台预算撞线 数据访问(调用方只用 DBasic 的执行方法)
    /// </summary>
    public class DPlatformHitline : DBasic, IPlatformHitline
    {
    }
}
