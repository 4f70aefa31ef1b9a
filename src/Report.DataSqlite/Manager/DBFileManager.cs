using System.IO;
using Pro.Common;
using Report.Model.Common;

namespace Report.DataSqlite.Manager
{
    /// <summary>
    /// 报告数据库文件: 数据目录\Report\{DBKey}.db
    /// </summary>
    public class DBFileManager
    {
        /// <summary>
        /// 获取数据库文件路径
        /// </summary>
        public static string GetDatabasePath(DBKey aKey)
        {
            string _folder = Path.Combine(MyTools.DataFolder, "Report");
            Directory.CreateDirectory(_folder);
            return Path.Combine(_folder, aKey.ToString() + ".db");
        }
    }
}
