using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Editor.Domain.Common;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;

namespace Editor.DalInterface
{
    /// <summary>
    /// 账户库的连接: 每个账户一个 SQLite 文件
    /// </summary>
    public interface IDBConn
    {
        /// <summary>
        /// 账户库的连接(共用一个打开的连接; 首次打开时建库, 旧库先升级)
        /// </summary>
        DbConnection GetConn(DBKey aKey);

        /// <summary>
        /// 写入锁: 同一账户库的写入依次进行
        /// </summary>
        object GetWriteLock(DBKey aKey);

        void CloseConn(DBKey aKey);

        /// <summary>
        /// 删除账户库文件
        /// </summary>
        bool DeleteDatabase(DBKey aKey);

        /// <summary>
        /// 清空账户库的数据(保留结构与版本)
        /// </summary>
        bool ClearDatabase(DBKey aKey);
    }

    /// <summary>
    /// 一个表的数据访问: 条件、排序与命令
    /// </summary>
    public interface IDTable
    {
        string TableName { get; }

        SqlWhere GetWhereEqual(ESqlConnectionSign aSign, string aColumn, object aValue);

        SqlWhere GetWhereNotEqual(ESqlConnectionSign aSign, string aColumn, object aValue);

        SqlWhere GetWhereContain(ESqlConnectionSign aSign, string aColumn, IEnumerable aValues);

        SqlWhere GetWhereNotContain(ESqlConnectionSign aSign, string aColumn, string aSubQuery);

        SqlWhere GetWhereLike(ESqlConnectionSign aSign, string aColumn, string aValue);

        SqlWhere GetWhereNotLike(ESqlConnectionSign aSign, string aColumn, string aValue);

        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aSign, string aColumn, object aBegin, object aEnd);

        SqlWhere GetWhereCustom(ESqlConnectionSign aSign, string aSql);

        SqlSort GetSort(string aColumn, ESqlOrder aOrder);

        /// <summary>
        /// SELECT 列(空为全部) FROM 表 WHERE … GROUP BY … ORDER BY …
        /// </summary>
        DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns);

        DbCommand GetCustomCommand(DbConnection aConn, string aSql, List<DbParameter> aParameters = null);

        int Delete(DbConnection aConn, List<SqlWhere> aWheres);
    }

    /// <summary>
    /// 一个表的数据访问(模型 T 的属性即列, 部分列改名)
    /// </summary>
    public interface IDTable<T> : IDTable
    {
        List<T> Select(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts = null);

        int Insert(DbConnection aConn, IEnumerable<T> aModels);

        /// <summary>
        /// 按 UUID 更新整行(报告表无 UUID, 用 Insert 的 REPLACE)
        /// </summary>
        int Update(DbConnection aConn, IEnumerable<T> aModels);
    }
}
