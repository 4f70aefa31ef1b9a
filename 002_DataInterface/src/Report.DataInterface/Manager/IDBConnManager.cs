using System.Data.Common;
using Report.Model.Common;

namespace Report.DataInterface.Manager
{
    /// <summary>
    /// 数据库连接池
    /// </summary>
    public interface IDBConnManager
    {
        /// <summary>
        /// 获取数据库连接池的连接对象
        /// </summary>
        DbConnection GetConn(DBKey aKey);

        /// <summary>
        /// 获取数据库连接对象
        /// </summary>
        DbConnection GetConnOnce(DBKey aKey);

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        void CloseConn(DBKey aKey);

        /// <summary>
        /// 删除数据库
        /// </summary>
        bool DeleteDatabase(DBKey aKey);

        /// <summary>
        /// 清除数据库
        /// </summary>
        bool ClearDatabase(DBKey aKey);
    }
}
