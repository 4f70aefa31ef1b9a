/*
 * Builds SQLite commands and query conditions for the group table named by MGroup.TableName, and
 * copies an MGroup's eleven fields into command parameters. Each command builder assembles SQL
 * text in a StringBuilder. It hands the WHERE, GROUP BY and ORDER BY parts to SQLiteParser,
 * passing along a shared parameter list, and returns a SQLiteCommand bound to the given
 * connection. Insert, replace and column-list update commands come back with placeholders but
 * without the values for them, so a caller builds the command first and then calls the matching
 * SetParameter overload before executing it. The condition, sort, group and column helpers all
 * pass the same table name to the inherited DBasic helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data.Common;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

using Report.Model.MGroup;

using Editor.DalSQLite;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>
    /// 数据访问-组
    /// </summary>
    public class DGroup : Report.DataSqlite.Base.DBasic, global::Report.DataInterface.ReportDB.Basic.IGroup
    {
        /// <summary>
        /// Holds the same value as MGroup.TableName, which the command builders read directly;
        /// GetMax and every condition, sort, group and column helper use this field instead, so
        /// both paths name the one table.
        /// </summary>
        private readonly string tableName = Report.Model.MGroup.MGroup.TableName;


        #region 数据操作命令

        /// <summary>
        /// 获取 删除 指令
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <param name="aWhere">条件</param>
        /// <returns>删除指令</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            // The text starts as DELETE FROM <table> and gets its condition from WhereToString,
            // which receives both the builder and para in one call, so the placeholders written
            // into the text and the parameter entries are produced together.
            StringBuilder result = new StringBuilder();

            result.Append("DELETE FROM " + MGroup.TableName + " ");

            List<SQLiteParameter> para = new List<SQLiteParameter>();

            SQLiteParser.WhereToString(result, aWhere, para);
            result.Append(";");

            // The DbConnection is cast to SQLiteConnection, so a non-null connection of another
            // provider type fails here with an InvalidCastException rather than when the command
            // runs.
            SQLiteCommand com = new SQLiteCommand();
            com.Connection = (SQLiteConnection)(aConn);
            com.CommandText = result.ToString();
            com.Parameters.AddRange(para.ToArray());
            return com;
        }
        /// <summary>
        /// 获取 删除 指令
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <param name="aUuid">唯一标识符</param>
        /// <returns>删除指令</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            // Deletes by key alone: the text becomes DELETE FROM <table>, then WHERE GroupID =
            // @GroupID, and aUuid is the only parameter value.
            StringBuilder result = new StringBuilder();

            result.Append("DELETE FROM " + MGroup.TableName + " ");

            var para = new List<SQLiteParameter>();

            result.Append(" WHERE GroupID = @GroupID");
            result.Append(";");
            // With aUuid = 42 the command removes the rows whose GroupID is 42; no other condition
            // is combined with it.
            para.Add(new SQLiteParameter() { ParameterName = "GroupID", Value = aUuid });

            SQLiteCommand com = new SQLiteCommand();
            com.Connection = (SQLiteConnection)aConn;
            com.CommandText = result.ToString();
            com.Parameters.AddRange(para.ToArray());
            return com;
        }
        /// <summary>
        /// 获取 添加 指令
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <returns>命令</returns>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            // The column list and the VALUES list are written in the same order, PlanID through
            // RCpc, and each placeholder is the column name prefixed with @. Adding a column means
            // changing this list, the VALUES list, GetReplaceCommand and both SetParameter
            // overloads together.
            StringBuilder result = new StringBuilder();

            result.Append("INSERT INTO " + MGroup.TableName + " (");

            result.Append("PlanID");
            result.Append(",");

            result.Append("PlanName");
            result.Append(",");

            result.Append("GroupID");
            result.Append(",");

            result.Append("GroupName");
            result.Append(",");

            result.Append("RDate");
            result.Append(",");

            result.Append("RType");
            result.Append(",");

            result.Append("RCost");
            result.Append(",");

            result.Append("RImpression");
            result.Append(",");

            result.Append("RClick");
            result.Append(",");

            result.Append("RCtr");
            result.Append(",");

            result.Append("RCpc");
            result.Append(")");

            result.Append(" VALUES (");

            result.Append("@PlanID");
            result.Append(",");

            result.Append("@PlanName");
            result.Append(",");

            result.Append("@GroupID");
            result.Append(",");

            result.Append("@GroupName");
            result.Append(",");

            result.Append("@RDate");
            result.Append(",");

            result.Append("@RType");
            result.Append(",");

            result.Append("@RCost");
            result.Append(",");

            result.Append("@RImpression");
            result.Append(",");

            result.Append("@RClick");
            result.Append(",");

            result.Append("@RCtr");
            result.Append(",");

            result.Append("@RCpc");
            result.Append(")");
            result.Append(";");

            // No parameters are attached here; the values are expected from SetParameter(aComm,
            // aData), which sets every name used in the eleven placeholders.
            SQLiteCommand com = new SQLiteCommand();
            com.Connection = (SQLiteConnection)aConn;
            com.CommandText = result.ToString();

            return com;
        }
        /// <summary>
        /// 获取 Replace 指令
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <returns>命令</returns>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            // Same text as GetInsertCommand except for REPLACE INTO; in SQLite a row that would
            // break a uniqueness constraint replaces the existing row instead of making the
            // statement fail.
            StringBuilder result = new StringBuilder();

            result.Append("REPLACE INTO " + MGroup.TableName + " (");

            result.Append("PlanID");
            result.Append(",");

            result.Append("PlanName");
            result.Append(",");

            result.Append("GroupID");
            result.Append(",");

            result.Append("GroupName");
            result.Append(",");

            result.Append("RDate");
            result.Append(",");

            result.Append("RType");
            result.Append(",");

            result.Append("RCost");
            result.Append(",");

            result.Append("RImpression");
            result.Append(",");

            result.Append("RClick");
            result.Append(",");

            result.Append("RCtr");
            result.Append(",");

            result.Append("RCpc");
            result.Append(")");

            result.Append(" VALUES (");

            result.Append("@PlanID");
            result.Append(",");

            result.Append("@PlanName");
            result.Append(",");

            result.Append("@GroupID");
            result.Append(",");

            result.Append("@GroupName");
            result.Append(",");

            result.Append("@RDate");
            result.Append(",");

            result.Append("@RType");
            result.Append(",");

            result.Append("@RCost");
            result.Append(",");

            result.Append("@RImpression");
            result.Append(",");

            result.Append("@RClick");
            result.Append(",");

            result.Append("@RCtr");
            result.Append(",");

            result.Append("@RCpc");
            result.Append(")");
            result.Append(";");

            // As with the insert command, the values are left for SetParameter to add after this
            // command is built.
            SQLiteCommand com = new SQLiteCommand();
            com.Connection = (SQLiteConnection)aConn;
            com.CommandText = result.ToString();

            return com;
        }

        /// <summary>
        /// 获取 查询 指令
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <param name="aWhere">条件</param>
        /// <param name="aSorts">排序条件</param>
        /// <param name="aGroups">分组条件</param>
        /// <param name="aColumns">返回的列</param>
        /// <returns>查询指令</returns>
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            StringBuilder result = new StringBuilder();

            List<SQLiteParameter> para = new List<SQLiteParameter>();

            result.Append("SELECT ");
            // With no columns requested the select lists <table>.*; GetColumns returns null for an
            // empty request, and that null lands in this branch.
            if (aColumns == null || aColumns.Length == 0)
            {
                result.Append(Report.Model.MGroup.MGroup.TableName + ".* ");
            }
            else
            {
                // Each column is written as its bare name when TableName is null or empty,
                // otherwise as table.column, each followed by a comma. For GroupID with no table
                // and RCost with table T, the text becomes SELECT GroupID,T.RCost once the
                // trailing comma is removed.
                foreach (SqlColumn item in aColumns)
                {
                    if (string.IsNullOrEmpty(item.TableName))
                    {
                        result.Append(item.ColumnName + ",");
                    }
                    else
                    {
                        result.Append(item.TableName + "." + item.ColumnName + ",");
                    }
                }
                // Drops the comma after the last column; the array is non-empty in this branch, so
                // at least one comma was written.
                result.Remove(result.Length - 1, 1);
            }

            result.Append(" FROM " + MGroup.TableName + " ");

            // Clauses are appended in the order SQL requires: WHERE, then GROUP BY, then ORDER BY.
            // Only the WHERE step receives para, so the group and sort parts add text but no
            // parameters.
            SQLiteParser.WhereToString(result, aWhere, para);
            SQLiteParser.GroupToString(result, aGroups);
            SQLiteParser.SortToString(result, aSorts);

            result.Append(";");

            SQLiteCommand com = new SQLiteCommand();
            com.Connection = (SQLiteConnection)aConn;
            com.CommandText = result.ToString();
            com.Parameters.AddRange(para.ToArray());

            return com;
        }

        /// <summary>
        /// 获取 修改 指令
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <param name="aWhere">条件</param>
        /// <param name="aColumns">修改的列</param>
        /// <returns>指令</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            // An empty or null column list yields a command whose text is only a semicolon, so it
            // carries no UPDATE statement and needs no parameters.
            if (aColumns == null || aColumns.Length == 0) return new SQLiteCommand
                        {
                            Connection = (SQLiteConnection)aConn,
                            CommandText = ";"
                        };

            StringBuilder result = new StringBuilder();

            List<SQLiteParameter> para = new List<SQLiteParameter>();

            result.Append("UPDATE " + MGroup.TableName + " SET ");
            // Each name becomes name=@name; for RCost and RClick the text reads UPDATE <table> SET
            // RCost=@RCost,RClick=@RClick once the trailing comma is removed. Names go into the
            // SQL text verbatim, so they must be real column names of the table.
            foreach (string item in aColumns)
            {
                result.Append(item + "=@" + item + ",");
            }
            result.Remove(result.Length - 1, 1);

            // Only the condition's values are added to para; the SET values must come from
            // SetParameter(aComm, aModel, aColumns), called with the same column names.
            SQLiteParser.WhereToString(result, aWhere, para);

            result.Append(";");

            SQLiteCommand com = new SQLiteCommand();
            com.Connection = (SQLiteConnection)aConn;
            com.CommandText = result.ToString();
            com.Parameters.AddRange(para.ToArray());
            return com;
        }
        /// <summary>
        /// 获取 修改 指令
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <param name="aUuid">唯一标识符</param>
        /// <param name="aColumns">修改的列</param>
        /// <returns>指令</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            // Same empty-column rule as the condition-based overload: a null or empty list returns
            // a command holding only a semicolon.
            if (aColumns == null || aColumns.Length == 0) return new SQLiteCommand
            {
                Connection = (SQLiteConnection)aConn,
                CommandText = ";"
            };

            StringBuilder result = new StringBuilder();

            List<SQLiteParameter> para = new List<SQLiteParameter>();

            result.Append("UPDATE " + MGroup.TableName + " SET ");
            // Builds the same name=@name list as the other overload, so the column-list
            // SetParameter fills it the same way.
            foreach (string item in aColumns)
            {
                result.Append(item + "=@" + item + ",");
            }
            result.Remove(result.Length - 1, 1);

            // Key-based variant: the condition is fixed to GroupID, and its value is added to para
            // here, while the SET values are still left to the column-list SetParameter overload.
            result.Append(" WHERE GroupID = @GroupID");
            result.Append(";");
            para.Add(new SQLiteParameter() { ParameterName = "GroupID", Value = aUuid });
            SQLiteCommand com = new SQLiteCommand();
            com.Connection = (SQLiteConnection)aConn;
            com.CommandText = result.ToString();
            com.Parameters.AddRange(para.ToArray());
            return com;
        }
        /// <summary>
        /// 获取 恢复 指令
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <param name="aWhere">条件</param>
        /// <returns>指令</returns>
        public DbCommand GetRestoreCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            StringBuilder result = new StringBuilder();

            List<SQLiteParameter> para = new List<SQLiteParameter>();

            // Writes SET GroupID=GroupID, assigning the key column to itself, so matching rows
            // keep their stored values. The Remove call then strips the trailing space before the
            // WHERE text is appended.
            result.Append("UPDATE " + MGroup.TableName + " SET GroupID=GroupID ");
            result.Remove(result.Length - 1, 1);

            SQLiteParser.WhereToString(result, aWhere, para);

            result.Append(";");

            SQLiteCommand com = new SQLiteCommand();
            com.Connection = (SQLiteConnection)aConn;
            com.CommandText = result.ToString();
            com.Parameters.AddRange(para.ToArray());

            return com;
        }
        
        #endregion

        #region 其它一些方法

        /// <summary>
        /// 获取 给定列中的最大数值
        /// </summary>
        /// <param name="aConn">链接对象</param>
        /// <param name="aColumn">给定列名</param>
        /// <returns>最大数值</returns>
        public long GetMax(DbConnection aConn, string aColumn)
        {
            // Column and table names are formatted into the SQL text, not bound as parameters;
            // aColumn "GroupID" gives SELECT MAX(GroupID) FROM <table>;. On an empty table MAX
            // yields NULL, and the long returned is whatever MyConvert.ToLong makes of that value.
            string sql = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);

            return Pro.Common.MyConvert.ToLong(ExecuteScalar(aConn, sql));
        }

        #endregion

        #region 条件

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Each helper in this region forwards to the inherited GetWhere with this table's
            // name, the caller's connection sign and a fixed search sign; this one uses Equal.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Same forwarding as GetWhereEqual, with UnEqual as the search sign.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue);
        }

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aLeft">匹配左值</param>
        /// <param name="aRight">匹配右值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            // Both bounds are packed into a two-element array, keeping the left-then-right order;
            // with 10 and 20 the value passed is {10, 20}.
            long[] values = new long[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, global::Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, values);
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aLeft">匹配左值</param>
        /// <param name="aRight">匹配右值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            string[] values = new string[] { aLeft, aRight };
            // String bounds are passed as given, in a two-element array in the same
            // left-then-right order.
            return GetWhere(tableName, aColumnName, aConnectionSign, global::Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, values);
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aLeft">匹配左值</param>
        /// <param name="aRight">匹配右值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            int[] values = new int[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, global::Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, values);
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aLeft">匹配左值</param>
        /// <param name="aRight">匹配右值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            double[] values = new double[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, global::Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, values);
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aLeft">匹配左值</param>
        /// <param name="aRight">匹配右值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // DateTime bounds are turned into strings: the left one through GetDateTimeBeginStr
            // and the right one through GetDateTimeEndStr. The range then reaches GetWhere as a
            // string array, like the string overload.
            string[] values = new string[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(tableName, aColumnName, aConnectionSign, global::Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, values);
        }

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // The list is copied to an array with ToArray, so a null list throws
            // NullReferenceException here; duplicate items are passed through unchanged.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Same array conversion as the Contain helpers, with NotContain as the search sign; a
            // null list throws in the same way.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aTag">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // No column name and no value are given; aTag is the only input, passed in the last
            // position with false for the flag before it.
            return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Trims the value and wraps it in % on both sides, so "  abc " becomes %abc% and
            // matches text containing abc anywhere. An empty value gives %%, which LIKE matches
            // against any non-null text, and a null value throws at Trim.
            string _value = "%" + aValue.Trim() + "%";

            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, _value);
        }

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aTag">查询值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // Like the custom condition, no value is passed and aTag goes in the last position,
            // but here the column name is kept.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }

        /// <summary>
        /// 获取条件
        /// </summary>
        /// <param name="aConnectionSign">连接条件</param>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aValue">匹配值</param>
        /// <returns>条件</returns>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Same wrapping as GetWhereLike, so NotLike excludes rows whose column contains the
            // trimmed value anywhere; a null value throws at Trim here too.
            string _value = "%" + aValue.Trim() + "%";

            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, _value);
        }

        /// <summary>
        /// 获取排序条件
        /// </summary>
        /// <param name="aColumnName">匹配列名</param>
        /// <param name="aOrder">排序方式</param>
        /// <returns>排序条件</returns>
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            // Forwards with this table's name, so the sort refers to the same table as the
            // conditions built above.
            return GetSort(tableName, aColumnName, aOrder);
        }
        /// <summary>
        /// 获取分组条件
        /// </summary>
        /// <param name="aColumnName">匹配列名</param>
        /// <returns>分组条件</returns>
        public SqlGroup GetGroup(string aColumnName)
        {
            // Forwards with this table's name; the result feeds the aGroups list of
            // GetSelectCommand.
            return GetGroup(tableName, aColumnName);
        }

        /// <summary>
        /// 获取列
        /// </summary>
        /// <param name="aColumnName">列名</param>
        /// <returns>列</returns>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Null or empty input returns null rather than an empty array; GetSelectCommand treats
            // that null as a request for all columns.
            if (aColumnName == null || aColumnName.Length == 0) return null;
            List<SqlColumn> result = new List<SqlColumn>();
            foreach (string item in aColumnName)
            {
                // The result keeps the order of the names given, which becomes the order of the
                // SELECT list.
                SqlColumn column = GetColumn(tableName, item);
                result.Add(column);
            }
            return result.ToArray();
        }

        #endregion

        #region 设置参数

        /// <summary>
        /// 设置命令参数
        /// </summary>
        /// <param name="aComm">命令</param>
        /// <param name="aData">实例对象</param>
        public void SetParameter(DbCommand aComm, MGroup aData)
        {
            // Sets all eleven values named in the insert and replace placeholders, so this
            // overload pairs with GetInsertCommand and GetReplaceCommand. The names here must stay
            // identical to the @ names in those texts.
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
        /// 设置命令参数
        /// </summary>
        /// <param name="aComm">命令</param>
        /// <param name="aModel">实例对象</param>
        /// <param name="aColumns">具体列名</param>
        public void SetParameter(DbCommand aComm, MGroup aModel, params string[] aColumns)
        {
            // Only the named columns are set, so this overload pairs with the column-list update
            // commands. A name matching no case is skipped silently by the switch, leaving its
            // placeholder without a value here, and a null aColumns throws when the loop starts.
            foreach (string item in aColumns)
            {
                switch (item)
                {
                    case "PlanID":
                        base.SetParameter(aComm, "PlanID", aModel.GetPlanID());
                        break;
                    case "PlanName":
                        base.SetParameter(aComm, "PlanName", aModel.GetPlanName());
                        break;
                    case "GroupID":
                        base.SetParameter(aComm, "GroupID", aModel.GetGroupID());
                        break;
                    case "GroupName":
                        base.SetParameter(aComm, "GroupName", aModel.GetGroupName());
                        break;
                    case "RDate":
                        base.SetParameter(aComm, "RDate", aModel.GetRDate());
                        break;
                    case "RType":
                        base.SetParameter(aComm, "RType", aModel.GetRType());
                        break;
                    case "RCost":
                        base.SetParameter(aComm, "RCost", aModel.GetRCost());
                        break;
                    case "RImpression":
                        base.SetParameter(aComm, "RImpression", aModel.GetRImpression());
                        break;
                    case "RClick":
                        base.SetParameter(aComm, "RClick", aModel.GetRClick());
                        break;
                    case "RCtr":
                        base.SetParameter(aComm, "RCtr", aModel.GetRCtr());
                        break;
                    case "RCpc":
                        base.SetParameter(aComm, "RCpc", aModel.GetRCpc());
                        break;
                }
            }
        }

        #endregion
    }
}
