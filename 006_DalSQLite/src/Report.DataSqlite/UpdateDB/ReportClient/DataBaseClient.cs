/*
 * Supplies upgrade SQL for ReportClient databases; GetVesionCommand returns a new empty list for
 * any key and version.
 */
namespace Report.DataSqlite.UpdateDB.ReportClient
{
    using Report.Model.Common;
    using System.Collections.Generic;

    public class GetDBCommand
    {
        /// <summary>
        /// 根据当前数据库的版本返回执行SQL语句列表
        /// </summary>
        internal static List<string> GetVesionCommand(DBKey key, string strDBVesion)
        {
            return new List<string>();
        }
    }
}
