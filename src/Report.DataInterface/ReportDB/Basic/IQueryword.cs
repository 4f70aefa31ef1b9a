using Report.DataInterface.Basic;

namespace Report.DataInterface.ReportDB.Basic
{
    /// <summary>
    /// 搜索词报告(调用方只用 IBasic 的自定义SQL: GetCustomCommand / ExecuteReader)
    /// </summary>
    public interface IQueryword : IBasic
    {
    }
}
