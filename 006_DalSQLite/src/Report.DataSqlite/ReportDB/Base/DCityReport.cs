/*
 * Builds parameterized SQLite commands for the city report table, along with the condition, sort,
 * group and column objects that feed them, and binds model values onto those commands. The command
 * builders only create and return a DbCommand on the supplied connection and do not execute it.
 * The one exception is GetMax, which runs its query through the inherited ExecuteScalar. Select,
 * delete and update text gets its WHERE, GROUP BY and ORDER BY parts from SQLiteParser, using
 * SqlWhere, SqlGroup and SqlSort values that callers normally create with the helpers further
 * down. Insert and replace commands carry fourteen named placeholders but no parameters, so the
 * full-model SetParameter must run before they execute. Likewise, an update must be followed by
 * the column-list SetParameter with the same columns it was built from.
 */
namespace Report.DataSqlite.ReportDB.Base
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.SQLite;
    using System.Text;
    using Editor.DalSQLite;
    using Pro.Common;
    using Report.DataInterface.ReportDB.Basic;
    using Report.DataSqlite.Base;
    using Report.Model.MRegion;
    using Report.Model.SQL.Enum;
    using Report.Model.SQL.Model;

    /// <summary>
    /// 城市报表基础数据访问
    /// </summary>
    public class DCityReport : DBasic, ICityReport
    {
        /// <summary>
        /// 表名
        /// </summary>
        private readonly string tableName = MCityReport.TableName;

        #region SQL执行命令获取部分

        /// <summary>
        /// 获取 删
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">条件</param>
        /// <returns>执行：SQL命令</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            // Deletes every row that matches the given conditions. The same parameter list handed
            // to SQLiteParser.WhereToString is attached to the command at the end, so any values
            // the parser adds while writing the WHERE part are bound to this command.
            StringBuilder my = new StringBuilder();
            my.Append("DELETE FROM " + MCityReport.TableName + " ");
            List<SQLiteParameter> myParam = new List<SQLiteParameter>();
            // The builder already ends with a space after the table name, and the clause is
            // written straight onto its end, so this step must come before the closing semicolon
            // is appended.
            SQLiteParser.WhereToString(my, aWhere, myParam);
            my.Append(";");

            // A new SQLiteCommand is created on every call and is not disposed here; the caller
            // owns the returned command.
            DbCommand myResult = new SQLiteCommand();
            myResult.Connection = aConn;
            myResult.CommandText = my.ToString();
            myResult.Parameters.AddRange(myParam.ToArray());
            return myResult;
        }

        /// <summary>
        /// 获取 通过主键删除
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aUuid">主键</param>
        /// <returns>执行：SQL命令</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            StringBuilder my = new StringBuilder();
            // Removes by the CityID column. The long passed as aUuid is bound to @CityID, so aUuid
            // = 42 deletes every row whose CityID is 42.
            my.Append("DELETE FROM " + MCityReport.TableName + " ");
            List<SQLiteParameter> myParam = new List<SQLiteParameter>();
            my.Append(" WHERE CityID = @CityID");
            my.Append(";");
            // This is the only parameter this overload needs, since the key is the only value in
            // the statement.
            myParam.Add(new SQLiteParameter { ParameterName = "CityID", Value = aUuid });
            DbCommand myResult = new SQLiteCommand();
            myResult.Connection = aConn;
            myResult.CommandText = my.ToString();
            myResult.Parameters.AddRange(myParam.ToArray());
            return myResult;
        }

        /// <summary>
        /// 获取 增
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <returns>执行：SQL命令</returns>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            StringBuilder my = new StringBuilder();
            // The column order here must line up one-to-one with the placeholder list after
            // VALUES. Adding a column means adding it to both lists, to the replace command and to
            // both SetParameter methods.
            my.Append("INSERT INTO " + MCityReport.TableName + " (");
            my.Append("CityID");
            my.Append(",");
            my.Append("CityName");
            my.Append(",");
            my.Append("ProvinceName");
            my.Append(",");
            my.Append("PlanID");
            my.Append(",");
            my.Append("PlanName");
            my.Append(",");
            my.Append("GroupID");
            my.Append(",");
            my.Append("GroupName");
            my.Append(",");
            my.Append("RDate");
            my.Append(",");
            my.Append("RType");
            my.Append(",");
            my.Append("RCost");
            my.Append(",");
            my.Append("RImpression");
            my.Append(",");
            my.Append("RClick");
            my.Append(",");
            my.Append("RCtr");
            my.Append(",");
            my.Append("RCpc");
            my.Append(") VALUES (");
            my.Append("@CityID");
            my.Append(",");
            my.Append("@CityName");
            my.Append(",");
            my.Append("@ProvinceName");
            my.Append(",");
            my.Append("@PlanID");
            my.Append(",");
            my.Append("@PlanName");
            my.Append(",");
            my.Append("@GroupID");
            my.Append(",");
            my.Append("@GroupName");
            my.Append(",");
            my.Append("@RDate");
            my.Append(",");
            my.Append("@RType");
            my.Append(",");
            my.Append("@RCost");
            my.Append(",");
            my.Append("@RImpression");
            my.Append(",");
            my.Append("@RClick");
            my.Append(",");
            my.Append("@RCtr");
            my.Append(",");
            my.Append("@RCpc");
            my.Append(")");
            my.Append(";");

            // No parameters are attached here. Before executing, call SetParameter(aComm, aData)
            // with the full model, which sets a value for each of the fourteen placeholders.
            DbCommand myResult = new SQLiteCommand();
            myResult.Connection = aConn;
            myResult.CommandText = my.ToString();
            return myResult;
        }

        /// <summary>
        /// 获取 增
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <returns>执行：SQL命令</returns>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            StringBuilder my = new StringBuilder();
            // Uses the same column and placeholder layout as the insert command. SQLite's REPLACE
            // INTO deletes any existing row that would violate a unique or primary-key constraint
            // and then inserts, so a clashing row is overwritten instead of the statement failing.
            my.Append("REPLACE INTO " + MCityReport.TableName + " (");
            my.Append("CityID");
            my.Append(",");
            my.Append("CityName");
            my.Append(",");
            my.Append("ProvinceName");
            my.Append(",");
            my.Append("PlanID");
            my.Append(",");
            my.Append("PlanName");
            my.Append(",");
            my.Append("GroupID");
            my.Append(",");
            my.Append("GroupName");
            my.Append(",");
            my.Append("RDate");
            my.Append(",");
            my.Append("RType");
            my.Append(",");
            my.Append("RCost");
            my.Append(",");
            my.Append("RImpression");
            my.Append(",");
            my.Append("RClick");
            my.Append(",");
            my.Append("RCtr");
            my.Append(",");
            my.Append("RCpc");
            my.Append(") VALUES (");
            my.Append("@CityID");
            my.Append(",");
            my.Append("@CityName");
            my.Append(",");
            my.Append("@ProvinceName");
            my.Append(",");
            my.Append("@PlanID");
            my.Append(",");
            my.Append("@PlanName");
            my.Append(",");
            my.Append("@GroupID");
            my.Append(",");
            my.Append("@GroupName");
            my.Append(",");
            my.Append("@RDate");
            my.Append(",");
            my.Append("@RType");
            my.Append(",");
            my.Append("@RCost");
            my.Append(",");
            my.Append("@RImpression");
            my.Append(",");
            my.Append("@RClick");
            my.Append(",");
            my.Append("@RCtr");
            my.Append(",");
            my.Append("@RCpc");
            my.Append(")");
            my.Append(";");

            // As with the insert, the fourteen parameters must be bound with the full-model
            // SetParameter before this command is executed.
            DbCommand myResult = new SQLiteCommand();
            myResult.Connection = aConn;
            myResult.CommandText = my.ToString();
            return myResult;
        }

        /// <summary>
        /// 获取 查
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">查询条件</param>
        /// <param name="aSorts">排序方式</param>
        /// <param name="aGroups">分组条件</param>
        /// <param name="aColumns">列名表(传递空，则获取所有列)</param>
        /// <returns>执行：SQL命令</returns>
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            StringBuilder my = new StringBuilder();
            List<SQLiteParameter> myParam = new List<SQLiteParameter>();
            my.Append("SELECT ");
            // A null or empty column array selects every column as <table>.*. The same happens
            // when the result of GetColumns with no names is passed in, since that method then
            // returns null.
            if (aColumns == null || aColumns.Length == 0)
            {
                my.Append(MCityReport.TableName + ".* ");
            }
            else
            {
                // Each column is written with its table prefix when it has one. For example,
                // (TableName "T", ColumnName "RCost") followed by (no table, "RClick") gives
                // "SELECT T.RCost,RClick," before the trailing comma is dropped.
                foreach (SqlColumn myCol in aColumns)
                {
                    if (string.IsNullOrEmpty(myCol.TableName))
                    {
                        my.Append(myCol.ColumnName + ",");
                    }
                    else
                    {
                        my.Append(myCol.TableName + "." + myCol.ColumnName + ",");
                    }
                }
                // 去掉最后一个","
                my.Remove(my.Length - 1, 1);
            }

            // The leading space separates FROM from the column list, and the trailing space keeps
            // the table name apart from whatever clause the parser appends next.
            my.Append(" FROM " + MCityReport.TableName + " ");
            // Order matters, because SQL requires WHERE, then GROUP BY, then ORDER BY. Only the
            // WHERE step receives the parameter list, so it is the only step here that can add
            // bound values.
            SQLiteParser.WhereToString(my, aWhere, myParam);
            SQLiteParser.GroupToString(my, aGroups);
            SQLiteParser.SortToString(my, aSorts);
            my.Append(";");
            DbCommand myResult = new SQLiteCommand();
            myResult.Connection = aConn;
            myResult.CommandText = my.ToString();
            myResult.Parameters.AddRange(myParam.ToArray());
            return myResult;
        }

        /// <summary>
        /// 获取 改
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">条件</param>
        /// <param name="aColumns">需要修改的列名</param>
        /// <returns>执行：SQL命令</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            // With no columns to set there is no UPDATE to write. A command whose text is only ";"
            // is returned instead; it carries no parameters and changes nothing when run.
            if (aColumns == null || aColumns.Length == 0)
            {
                // Unlike the other paths, which assign the DbConnection directly, this early
                // return casts the connection to SQLiteConnection. Passing any other DbConnection
                // type therefore throws InvalidCastException here.
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }

            StringBuilder my = new StringBuilder();
            List<SQLiteParameter> myParam = new List<SQLiteParameter>();
            my.Append("UPDATE " + MCityReport.TableName + " SET ");
            // Each name becomes col=@col, so ("CityName", "RCost") yields "SET
            // CityName=@CityName,RCost=@RCost" once the last comma is removed. Names are inserted
            // into the text as given, so each must be an actual column of the table.
            foreach (string myColumn in aColumns)
            {
                my.Append(myColumn + "=@" + myColumn + ",");
            }

            // The early return guarantees at least one column was written, so the last character
            // here is always that column's trailing comma.
            my.Remove(my.Length - 1, 1);
            // Only the WHERE values go into the command's parameters. The SET placeholders stay
            // unbound until SetParameter(aComm, aModel, aColumns) is called with the same column
            // names.
            SQLiteParser.WhereToString(my, aWhere, myParam);
            my.Append(";");

            DbCommand myResult = new SQLiteCommand();
            myResult.Connection = aConn;
            myResult.CommandText = my.ToString();
            myResult.Parameters.AddRange(myParam.ToArray());
            return myResult;
        }

        /// <summary>
        /// 获取 更新
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aUuid">主键</param>
        /// <param name="aColumns">需要修改的列名</param>
        /// <returns>执行：SQL命令</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            // This overload has the same empty-column behaviour as the condition-based update,
            // including the SQLiteConnection cast.
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }

            StringBuilder my = new StringBuilder();
            List<SQLiteParameter> myParam = new List<SQLiteParameter>();
            my.Append("UPDATE " + MCityReport.TableName + " SET ");
            foreach (string myColumn in aColumns)
            {
                my.Append(myColumn + "=@" + myColumn + ",");
            }

            my.Remove(my.Length - 1, 1);
            // The row is identified by CityID, bound from aUuid. With aColumns ("RCost") and aUuid
            // 7, the text is UPDATE <table> SET RCost=@RCost WHERE CityID = @CityID, only @CityID
            // = 7 is attached, and @RCost is still to be set by the caller.
            my.Append(" WHERE CityID = @CityID");
            my.Append(";");
            myParam.Add(new SQLiteParameter { ParameterName = "CityID", Value = aUuid });
            DbCommand myResult = new SQLiteCommand();
            myResult.Connection = aConn;
            myResult.CommandText = my.ToString();
            myResult.Parameters.AddRange(myParam.ToArray());
            return myResult;
        }

        #endregion

        /// <summary>
        /// 获取某列当前最大值
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aColumn">列名</param>
        /// <returns>当前最大值</returns>
        public long GetMax(DbConnection aConn, string aColumn)
        {
            // The column and table names are formatted straight into the text rather than bound,
            // because SQL parameters cannot stand for identifiers. For example, aColumn = "RClick"
            // gives SELECT MAX(RClick) FROM <table>;.
            string mySql = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            // The query runs immediately through the inherited ExecuteScalar, and the scalar is
            // converted with MyConvert.ToLong. On an empty table SQLite's MAX yields NULL, so the
            // returned number then depends on how MyConvert.ToLong treats that value.
            return MyConvert.ToLong(this.ExecuteScalar(aConn, mySql));
        }

        #region 条件部分

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Every condition helper below routes to the inherited GetWhere with this table's
            // name, the given column and connection sign, and a search sign chosen by the method.
            // They only build SqlWhere objects, which take effect once passed to GetSelectCommand,
            // GetDeleteCommand or GetUpdateCommand.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue);
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            // Both bounds travel together as a two-element array in left, right order. The long,
            // string, int and double overloads differ only in the array's element type.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new long[] { aLeft, aRight });
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new string[] { aLeft, aRight });
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new int[] { aLeft, aRight });
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new double[] { aLeft, aRight });
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // DateTime bounds are turned into strings by SQLiteParser, the left through its begin
            // form and the right through its end form. The range therefore reaches GetWhere as a
            // string pair, just like the string overload.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, new string[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) });
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // The list is copied to an array before being handed on. A null list throws
            // NullReferenceException at this call, and the same applies to every Contain and
            // NotContain overload.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aTag">元素</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // A custom condition carries an empty column name and a null value. aTag is handed to
            // GetWhere as its last argument, after a false sixth argument.
            return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // The value is trimmed and wrapped in % on both sides for a substring match, so "  abc
            // " becomes "%abc%". A % or _ inside the value keeps its LIKE wildcard meaning, and a
            // null value throws on Trim.
            string value1 = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, value1);
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aTag">附属关系语句中的列名</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // No comparison value is passed here. The column name and aTag go to GetWhere with a
            // false sixth argument, in the same way as the custom condition.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }

        /// <summary>
        /// 生成查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较的值</param>
        /// <returns>查询条件</returns>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // The value is wrapped the same way as in GetWhereLike, so "abc" excludes every value
            // that contains abc anywhere. A null value also throws here.
            string value = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, value);
        }
        #endregion

        #region 排序和分组

        /// <summary>
        /// 生成排序对象
        /// </summary>
        /// <param name="aColumnName">排序的列名</param>
        /// <param name="aOrder">排序方式</param>
        /// <returns>排序对象</returns>
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            // Binds the sort to this table, so the resulting SqlSort can be placed in the sort
            // list passed to GetSelectCommand.
            return GetSort(tableName, aColumnName, aOrder);
        }

        /// <summary>
        /// 生成分组对象
        /// </summary>
        /// <param name="aColumnName">分组的列名</param>
        /// <returns>分组对象</returns>
        public SqlGroup GetGroup(string aColumnName)
        {
            // Binds the group to this table for use in the group list passed to GetSelectCommand.
            return GetGroup(tableName, aColumnName);
        }

        /// <summary>
        /// 生成列对象
        /// </summary>
        /// <param name="aColumnName">列名</param>
        /// <returns>列对象</returns>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Null or no names returns null rather than an empty array, and GetSelectCommand reads
            // null as a request for all columns.
            if (aColumnName == null || aColumnName.Length == 0) { return null; }

            List<SqlColumn> myList = new List<SqlColumn>();
            foreach (string myName in aColumnName)
            {
                // Produces one SqlColumn per name, in the given order and with duplicates kept,
                // each created for this table's name.
                SqlColumn mySort = GetColumn(tableName, myName);
                myList.Add(mySort);
            }

            return myList.ToArray();
        }
        #endregion

        #region 设置参数

        /// <summary>
        /// 设置SQL参数
        /// </summary>
        /// <param name="aComm">执行命令对象</param>
        /// <param name="aData">参数对象</param>
        public void SetParameter(DbCommand aComm, MCityReport aData)
        {
            // Sets all fourteen values under the same names used by the insert and replace
            // placeholders. This is the binding step those commands need before they are executed.
            base.SetParameter(aComm, "CityID", aData.GetCityID());
            base.SetParameter(aComm, "CityName", aData.GetCityName());
            base.SetParameter(aComm, "ProvinceName", aData.GetProvinceName());
            base.SetParameter(aComm, "PlanID", aData.GetPlanID());
            base.SetParameter(aComm, "PlanName", aData.GetPlanName());
            base.SetParameter(aComm, "GroupID", aData.GetGroupID());
            base.SetParameter(aComm, "GroupName", aData.GetGroupName());
            base.SetParameter(aComm, "RDate", aData.GetRDate());
            base.SetParameter(aComm, "RType", aData.GetRType());
            base.SetParameter(aComm, "RCost", aData.GetRCost());
            base.SetParameter(aComm, "RImpression", aData.GetRImpression());
            base.SetParameter(aComm, "RClick", aData.GetRClick());
            base.SetParameter(aComm, "RCtr", aData.GetRCtr());
            base.SetParameter(aComm, "RCpc", aData.GetRCpc());
        }

        /// <summary>
        /// 设置SQL参数
        /// </summary>
        /// <param name="aComm">执行命令对象</param>
        /// <param name="aModel">参数对象</param>
        /// <param name="aColumns">需要设置参数的列</param>
        public void SetParameter(DbCommand aComm, MCityReport aModel, params string[] aColumns)
        {
            // Binds only the listed columns, mirroring the names given to GetUpdateCommand. A null
            // array throws in the foreach, and a name outside the fourteen cases is skipped
            // silently, leaving its placeholder unbound.
            foreach (string myCol in aColumns)
            {
                // Matching is exact and case-sensitive, because a C# string switch compares
                // ordinally, so "rcost" binds nothing.
                switch (myCol)
                {
                    case "CityID": base.SetParameter(aComm, "CityID", aModel.GetCityID()); break;
                    case "CityName": base.SetParameter(aComm, "CityName", aModel.GetCityName()); break;
                    case "ProvinceName": base.SetParameter(aComm, "ProvinceName", aModel.GetProvinceName()); break;
                    case "PlanID": base.SetParameter(aComm, "PlanID", aModel.GetPlanID()); break;
                    case "PlanName": base.SetParameter(aComm, "PlanName", aModel.GetPlanName()); break;
                    case "GroupID": base.SetParameter(aComm, "GroupID", aModel.GetGroupID()); break;
                    case "GroupName": base.SetParameter(aComm, "GroupName", aModel.GetGroupName()); break;
                    case "RDate": base.SetParameter(aComm, "RDate", aModel.GetRDate()); break;
                    case "RType": base.SetParameter(aComm, "RType", aModel.GetRType()); break;
                    case "RCost": base.SetParameter(aComm, "RCost", aModel.GetRCost()); break;
                    case "RImpression": base.SetParameter(aComm, "RImpression", aModel.GetRImpression()); break;
                    case "RClick": base.SetParameter(aComm, "RClick", aModel.GetRClick()); break;
                    case "RCtr": base.SetParameter(aComm, "RCtr", aModel.GetRCtr()); break;
                    case "RCpc": base.SetParameter(aComm, "RCpc", aModel.GetRCpc()); break;
                }
            }
        }
        #endregion
    }
}
