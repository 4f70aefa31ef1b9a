using System.Collections.Generic;
using System.Data.Common;
using Editor.BLL.Factory;
using Editor.Domain.EditorReport;
using Editor.Domain.SQL.Model;

namespace Editor.BLL.EditorReport
{
    /// <summary>
    /// 地域报告
    /// </summary>
    public static class BRegionRpt
    {
        public static List<MRegionRpt> GetList(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups)
        {
            return DalFactory.EditorReport.RegionRpt.Select(aConn, aWheres, aSorts);
        }
    }
}
