/*
 * Builds SQLite commands and query-condition objects for the invalid-click report table, whose
 * name always comes from MInvalidClick.TableName. The command builders return commands with a
 * connection attached but never executed. Insert, replace and column-list update commands carry
 * placeholders only, so a caller builds the command and then fills it with one of the SetParameter
 * overloads before running it. The Get helpers build where, sort, group and column objects tied to
 * this table through the shared tableName field. Those objects are then passed back into
 * GetSelectCommand, GetDeleteCommand or GetUpdateCommand, which render them through SQLiteParser.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Editor.DalSQLite;
using Pro.Common;
using Report.Model.MInvalidClick;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>
    /// 数据访问类:无效点击
    /// </summary>
    public class DInvalidClick : DBasic, IInvalidClick
    {
        #region DCommand

        /// <summary>
        /// 获取 删除 Command
        /// </summary>
        /// <param name="aConn">连接</param>
        /// <param name="aWhere">条件</param>
        /// <returns>Command</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            // Builds a DELETE whose filter comes entirely from aWhere: SQLiteParser.WhereToString
            // appends the condition text to sb1 and collects the matching parameters into
            // sqlitePars, which are attached to the command below.
            var sb1 = new StringBuilder();
            sb1.Append("DELETE FROM " + MInvalidClick.TableName + " ");
            var sqlitePars = new List<SQLiteParameter>(); 
            // The same sqlitePars list is filled here and later copied into the command, so the
            // placeholders written into the text and the parameter objects stay paired.
            SQLiteParser.WhereToString(sb1, aWhere, sqlitePars);
            sb1.Append(";");

            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = sb1.ToString();
            comm.Parameters.AddRange(sqlitePars.ToArray());
            return comm;
        }

        /// <summary>
        /// 获取 删除 Command
        /// </summary>
        /// <param name="aConn">连接</param>
        /// <param name="aUuid">UUID</param>
        /// <returns>Command</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            // This overload deletes by a single key, and the key it filters on is the GroupID
            // column, not a column named after aUuid. Every row whose GroupID equals aUuid is
            // removed, which may be more than one row if GroupID is not unique in the table.
            var sb1 = new StringBuilder();
            sb1.Append("DELETE FROM " + MInvalidClick.TableName + " ");
            var sqlitePars = new List<SQLiteParameter>(); 
            sb1.Append(" WHERE GroupID = @GroupID");
            sb1.Append(";");
            // The value is registered under the name GroupID to serve the @GroupID placeholder
            // written into the text above.
            sqlitePars.Add(new SQLiteParameter {ParameterName = "GroupID", Value = aUuid});
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = sb1.ToString();
            comm.Parameters.AddRange(sqlitePars.ToArray());
            return comm;
        }

        /// <summary>
        /// 获取 Insert Command
        /// </summary>
        /// <param name="aConn">连接</param>
        /// <returns>Command</returns>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            // Produces a fixed INSERT naming all ten columns with one @ placeholder per column, in
            // the same order. No parameter values are attached here, so the caller must call
            // SetParameter(comm, data) on the returned command before executing it.
            var sb1 = new StringBuilder();
            sb1.Append("INSERT INTO " + MInvalidClick.TableName + " (");
            sb1.Append("PlanID");
            sb1.Append(",");
            sb1.Append("PlanName");
            sb1.Append(",");
            sb1.Append("GroupID");
            sb1.Append(",");
            sb1.Append("GroupName");
            sb1.Append(",");
            sb1.Append("RDate");
            sb1.Append(",");
            sb1.Append("RType");
            sb1.Append(",");
            sb1.Append("Clicks");
            sb1.Append(",");
            sb1.Append("InvalidClicks");
            sb1.Append(",");
            sb1.Append("InvalidCost");
            sb1.Append(",");
            sb1.Append("InvalidCtr");
            // The column list and the VALUES list must stay in step: adding, renaming or dropping
            // a column here needs the same change in the placeholder list, in GetReplaceCommand
            // and in both SetParameter overloads.
            sb1.Append(") VALUES (");
            sb1.Append("@PlanID");
            sb1.Append(",");
            sb1.Append("@PlanName");
            sb1.Append(",");
            sb1.Append("@GroupID");
            sb1.Append(",");
            sb1.Append("@GroupName");
            sb1.Append(",");
            sb1.Append("@RDate");
            sb1.Append(",");
            sb1.Append("@RType");
            sb1.Append(",");
            sb1.Append("@Clicks");
            sb1.Append(",");
            sb1.Append("@InvalidClicks");
            sb1.Append(",");
            sb1.Append("@InvalidCost");
            sb1.Append(",");
            sb1.Append("@InvalidCtr");
            sb1.Append(")");
            sb1.Append(";");

            // The command is returned with an empty parameter collection; the ten values are added
            // later by SetParameter(DbCommand, MInvalidClick).
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = sb1.ToString();
            return comm;
        }

        /// <summary>
        /// 获取 Replace Command
        /// </summary>
        /// <param name="aConn">连接</param>
        /// <returns>Command</returns>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            // Same column and placeholder layout as GetInsertCommand, but uses SQLite's REPLACE
            // INTO. When the new row collides with an existing row on a primary key or unique
            // constraint, SQLite deletes the old row and inserts the new one instead of failing.
            var sb1 = new StringBuilder();
            sb1.Append("REPLACE INTO " + MInvalidClick.TableName + " (");
            sb1.Append("PlanID");
            sb1.Append(",");
            sb1.Append("PlanName");
            sb1.Append(",");
            sb1.Append("GroupID");
            sb1.Append(",");
            sb1.Append("GroupName");
            sb1.Append(",");
            sb1.Append("RDate");
            sb1.Append(",");
            sb1.Append("RType");
            sb1.Append(",");
            sb1.Append("Clicks");
            sb1.Append(",");
            sb1.Append("InvalidClicks");
            sb1.Append(",");
            sb1.Append("InvalidCost");
            sb1.Append(",");
            sb1.Append("InvalidCtr");
            sb1.Append(") VALUES (");
            sb1.Append("@PlanID");
            sb1.Append(",");
            sb1.Append("@PlanName");
            sb1.Append(",");
            sb1.Append("@GroupID");
            sb1.Append(",");
            sb1.Append("@GroupName");
            sb1.Append(",");
            sb1.Append("@RDate");
            sb1.Append(",");
            sb1.Append("@RType");
            sb1.Append(",");
            sb1.Append("@Clicks");
            sb1.Append(",");
            sb1.Append("@InvalidClicks");
            sb1.Append(",");
            sb1.Append("@InvalidCost");
            sb1.Append(",");
            sb1.Append("@InvalidCtr");
            sb1.Append(")");
            sb1.Append(";");

            // As with the insert command, values are not bound here; SetParameter must fill all
            // ten placeholders before execution.
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = sb1.ToString();
            return comm;
        }

        /// <summary>
        /// 获取 Select Command
        /// </summary>
        /// <param name="aConn">连接</param>
        /// <param name="aWhere">条件</param>
        /// <param name="aSorts">排序</param>
        /// <param name="aGroups">分组</param>
        /// <param name="aColumns">列</param>
        /// <returns>Command</returns>
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Assembles SELECT, FROM, WHERE, GROUP BY and ORDER BY in that order, which is the
            // order SQL requires. The where parameters gathered along the way are attached at the
            // end.
            var sb1 = new StringBuilder();
            var sqlitePars = new List<SQLiteParameter>(); 
            sb1.Append("SELECT ");
            // With no columns requested the query selects tableName.*; GetColumns returns null for
            // an empty name list, which lands in this branch.
            if (aColumns == null || aColumns.Length == 0)
            {
                sb1.Append(MInvalidClick.TableName + ".* ");
            }
            else
            {
                // Each column is written as tableName.columnName when it carries a table name, or
                // as the bare column name otherwise, each followed by a comma.
                foreach (var col in aColumns)
                {
                    if (string.IsNullOrEmpty(col.TableName))
                    {
                        sb1.Append(col.ColumnName + ",");
                    }
                    else
                    {
                        sb1.Append(col.TableName + "." + col.ColumnName + ",");
                    }
                }
                // Strips the trailing comma left by the loop. For example, columns
                // (table-qualified PlanID, unqualified Clicks) become "SELECT
                // <table>.PlanID,Clicks".
                sb1.Remove(sb1.Length - 1, 1);
            }
            sb1.Append(" FROM " + MInvalidClick.TableName + " ");
            // WhereToString appends the condition text and adds its parameters to sqlitePars;
            // GroupToString and SortToString add only text.
            SQLiteParser.WhereToString(sb1, aWhere, sqlitePars);
            SQLiteParser.GroupToString(sb1, aGroups);
            SQLiteParser.SortToString(sb1, aSorts);
            sb1.Append(";");

            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = sb1.ToString();
            comm.Parameters.AddRange(sqlitePars.ToArray());
            return comm;
        }

        /// <summary>
        /// 获取 更新 Command
        /// </summary>
        /// <param name="aConn">连接</param>
        /// <param name="aWhere">条件</param>
        /// <param name="aColumns">更新的列名</param>
        /// <returns>Command</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            // With no columns to set there is no valid UPDATE to build, so the method returns a
            // command whose text is just ";". This branch casts aConn to SQLiteConnection, so a
            // connection of any other type throws InvalidCastException here.
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }
            var sb1 = new StringBuilder();
            var sqlitePars = new List<SQLiteParameter>(); 
            // Each requested column becomes name=@name, so the strings in aColumns are written
            // straight into the SQL text and must be real column names of the table.
            sb1.Append("UPDATE " + MInvalidClick.TableName + " SET ");
            foreach (var name in aColumns)
            {
                sb1.Append(name + "=@" + name + ",");
            }
            // Removes the trailing comma. For columns {"Clicks","InvalidCost"} the text becomes
            // "UPDATE <table> SET Clicks=@Clicks,InvalidCost=@InvalidCost" before the where clause
            // is added.
            sb1.Remove(sb1.Length - 1, 1);
            // Only the where parameters are attached here; the SET values must be supplied
            // afterwards with SetParameter(comm, model, aColumns) using the same column list.
            SQLiteParser.WhereToString(sb1, aWhere, sqlitePars);
            sb1.Append(";");

            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = sb1.ToString();
            comm.Parameters.AddRange(sqlitePars.ToArray());
            return comm;
        }

        /// <summary>
        /// 获取 更新 Command
        /// </summary>
        /// <param name="aConn">连接</param>
        /// <param name="aUuid">UUID</param>
        /// <param name="aColumns">更新的列名</param>
        /// <returns>Command</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            // Same empty-column handling as the other update overload: a ";" command is returned,
            // and the cast requires an SQLiteConnection.
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }
            var sb1 = new StringBuilder();
            var sqlitePars = new List<SQLiteParameter>(); 
            // Builds the same SET list as the where-based overload, but filters on GroupID = aUuid
            // instead of a condition list.
            sb1.Append("UPDATE " + MInvalidClick.TableName + " SET ");
            foreach (var name in aColumns)
            {
                sb1.Append(name + "=@" + name + ",");
            }
            sb1.Remove(sb1.Length - 1, 1);
            // Every row whose GroupID equals aUuid receives the new values.
            sb1.Append(" WHERE GroupID = @GroupID");
            sb1.Append(";");
            // Only the GroupID key is bound here; the SET placeholders still need values from
            // SetParameter with the same column names.
            sqlitePars.Add(new SQLiteParameter {ParameterName = "GroupID", Value = aUuid});
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = sb1.ToString();
            comm.Parameters.AddRange(sqlitePars.ToArray());
            return comm;
        }

        #endregion

        #region Get

        ///<summary>
        ///获取表名
        /// </summary>
        private readonly string tableName = MInvalidClick.TableName;

        /// <summary>
        /// 获取表的最大主键
        /// </summary>
        /// <param name="aConn">连接</param>
        /// <param name="aColumn">列</param>
        /// <returns>主键</returns>
        public long GetMax(DbConnection aConn, string aColumn)
        {
            // The column name is formatted directly into the SQL text. For aColumn "PlanID" the
            // text is "SELECT MAX(PlanID) FROM <table>;". On an empty table MAX returns NULL, so
            // the result then depends on how MyConvert.ToLong handles that value.
            var cmdTxt = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            return
                MyConvert.ToLong(ExecuteScalar(aConn, cmdTxt));
        }

        /// <summary>
        /// 获取 Where : 字段名 = 值
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // All the where helpers below forward to the base GetWhere with this class's
            // tableName, so the conditions they build refer to the invalid-click table.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }

        /// <summary>
        /// 获取 Where : 字段名 <> 值
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Same shape as GetWhereEqual, with the UnEqual search sign.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue);
        }

        /// <summary>
        /// 获取 Where : 字段名 Between aleft And aRight
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            // The two bounds are packed into one long array as the single value of a BetweenAnd
            // condition, left bound first.
            var values = new[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        /// <summary>
        /// 获取 Where : 字段名 Between aleft And aRight
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            // String bounds are passed through unchanged, so the range follows SQLite's text
            // comparison of the stored values.
            var values = new[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        /// <summary>
        /// 获取 Where : 字段名 Between aleft And aRight
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            // Int bounds are packed as an int array; the condition type is the same as for the
            // long overload.
            var values = new[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        /// <summary>
        /// 获取 Where : 字段名 Between aleft And aRight
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            // Double bounds are packed as a double array for the same BetweenAnd condition.
            var values = new[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        /// <summary>
        /// 获取 Where : 字段名 Between aleft And aRight
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aLeft">起始时间</param>
        /// <param name="aRight">终止时间</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // The dates are not passed as DateTime values. The left bound is converted with
            // GetDateTimeBeginStr and the right bound with GetDateTimeEndStr, so the stored
            // condition holds two strings produced by SQLiteParser.
            var values = new[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        /// <summary>
        /// 获取 Where : 字段名 In (aValue)
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // Copies the list into an array for an IN condition; a null list throws
            // NullReferenceException at ToArray, while an empty list passes an empty array on to
            // GetWhere.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 获取 Where : 字段名 In (aValue)
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Same as the long overload, for int values.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 获取 Where : 字段名 In (aValue)
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            // Same as the long overload, for string values.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 获取 Where : 字段名 Not In (aValue)
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Builds the NOT IN counterpart of GetWhereContain; the list must not be null, because
            // ToArray is called on it.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 获取 Where : 字段名 Not In (aValue)
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // NOT IN over long values; same null rule as the int overload.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 获取 Where : 字段名 Not In (aValue)
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            // NOT IN over string values; same null rule as the other overloads.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 获取 Where : 自定义条件
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aTag">值</param>
        /// <returns>Where条件</returns>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // A custom condition has no column and no value: the column name is empty, the value
            // is null, and the whole condition text travels in aTag.
            return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }

        /// <summary>
        /// 获取 Where : 字段名 Like %aValue%
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Trims the search text and wraps it in % on both sides, so "  abc " becomes "%abc%"
            // and matches any value containing abc. A null aValue throws at Trim.
            string value = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, value);
        }

        /// <summary>
        /// 获取 Where : 字段名 Not Exists (自定义SQL)
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aTag">SQL</param>
        /// <returns>Where条件</returns>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // The subquery text travels in aTag with no value, in the same way as GetWhereCustom,
            // but the column name is kept.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }

        /// <summary>
        /// 获取 Where : 字段名 Not Like %aValue%
        /// </summary>
        /// <param name="aConnectionSign">连接词</param>
        /// <param name="aColumnName">字段名</param>
        /// <param name="aValue">值</param>
        /// <returns>Where 条件</returns>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Same wrapping as GetWhereLike; for example " x" becomes "%x%", and the condition
            // uses the NotLike sign.
            string value = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, value);
        }

        /// <summary>
        /// 获取 Sort 排序条件
        /// </summary>
        /// <param name="aColumnName">排序字段</param>
        /// <param name="aOrder">排序</param>
        /// <returns>排序条件</returns>
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            // Ties the sort column to tableName; the result is meant for the aSorts list of
            // GetSelectCommand.
            return  GetSort(tableName, aColumnName, aOrder);
        }

        /// <summary>
        /// 获取 Group 分组条件
        /// </summary>
        /// <param name="aColumnName">分组字段</param>
        /// <returns>分组条件</returns>
        public SqlGroup GetGroup(string aColumnName)
        {
            // Ties the group column to tableName; the result is meant for the aGroups list of
            // GetSelectCommand.
            return GetGroup(tableName, aColumnName);
        }

        /// <summary>
        /// 获取 Column 查询列
        /// </summary>
        /// <param name="aColumnName">字段名</param>
        /// <returns>Column 查询列</returns>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Returns null rather than an empty array for no names, which GetSelectCommand reads
            // as "select every column".
            if (aColumnName == null || aColumnName.Length == 0)
            {
                return null;
            }
            var cols = new List<SqlColumn>();
            foreach (var columnName in aColumnName)
            {
                // Each name is qualified with tableName, so GetSelectCommand writes it as
                // tableName.columnName.
                var c= GetColumn(tableName, columnName);
                cols.Add(c);
            }
            return cols.ToArray();
        }

        #endregion
        #region 输出表

        /// <summary>
        /// 设置ExeSQL的参数值
        /// </summary>
        /// <param name="aComm">执行对象ExeSQL的对象实例</param>
        /// <param name="aData">数据对象</param>
        public void SetParameter(DbCommand aComm, MInvalidClick aData)
        {
            // Binds all ten values under the same names the insert and replace commands use as
            // placeholders. This is the overload to call after GetInsertCommand or
            // GetReplaceCommand.
            SetParameter(aComm,"PlanID", aData.GetPlanID());
            SetParameter(aComm,"PlanName", aData.GetPlanName());
            SetParameter(aComm,"GroupID", aData.GetGroupID());
            SetParameter(aComm,"GroupName", aData.GetGroupName());
            SetParameter(aComm,"RDate", aData.GetRDate());
            SetParameter(aComm,"RType", aData.GetRType());
            SetParameter(aComm,"Clicks", aData.GetClicks());
            SetParameter(aComm,"InvalidClicks", aData.GetInvalidClicks());
            SetParameter(aComm,"InvalidCost", aData.GetInvalidCost());
            SetParameter(aComm,"InvalidCtr", aData.GetInvalidCtr());
        }

        /// <summary>
        /// 设置command的参数值
        /// </summary>
        /// <param name="aComm">执行对象ExeSQL的对象实例</param>
        /// <param name="aModel">数据对象</param>
        /// <param name="aColumns">字段名</param>
        public void SetParameter(DbCommand aComm, MInvalidClick aModel, params string[] aColumns)
        {
            // Binds only the named columns. It is meant to follow GetUpdateCommand with the same
            // aColumns, so every name=@name placeholder gets a value. A null aColumns throws when
            // the loop starts.
            foreach (var column in aColumns)
            {
                // The cases match names exactly and are case-sensitive. A name not listed here
                // falls through the switch without error, so its placeholder is left without a
                // value.
                switch (column)
                {
                case "PlanID":
                    SetParameter(aComm,"PlanID", aModel.GetPlanID());
                    break;
                case "PlanName":
                    SetParameter(aComm,"PlanName", aModel.GetPlanName());
                    break;
                case "GroupID":
                    SetParameter(aComm,"GroupID", aModel.GetGroupID());
                    break;
                case "GroupName":
                    SetParameter(aComm,"GroupName", aModel.GetGroupName());
                    break;
                case "RDate":
                    SetParameter(aComm,"RDate", aModel.GetRDate());
                    break;
                case "RType":
                    SetParameter(aComm,"RType", aModel.GetRType());
                    break;
                case "Clicks":
                    SetParameter(aComm,"Clicks", aModel.GetClicks());
                    break;
                case "InvalidClicks":
                    SetParameter(aComm,"InvalidClicks", aModel.GetInvalidClicks());
                    break;
                case "InvalidCost":
                    SetParameter(aComm,"InvalidCost", aModel.GetInvalidCost());
                    break;
                case "InvalidCtr":
                    SetParameter(aComm,"InvalidCtr", aModel.GetInvalidCtr());
                    break;
                }
            }
        }
	    #endregion
    }
}
