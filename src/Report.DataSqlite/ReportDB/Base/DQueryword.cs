using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>
    /// 搜索词报告(图表用自定义SQL读 queryword 表) 数据访问(调用方只用 DBasic 的执行方法)
    /// </summary>
    public class DQueryword : DBasic, IQueryword
    {
    }
}
