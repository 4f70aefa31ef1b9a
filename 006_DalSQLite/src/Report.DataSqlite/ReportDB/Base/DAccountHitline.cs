/*
 * Builds SQLite commands and query pieces for the MAccountHitline table, and copies model values
 * into command parameters. The command builders put SQL text together in a StringBuilder. They add
 * WHERE, GROUP BY and ORDER BY text through SQLiteParser from lists of SqlWhere, SqlGroup and
 * SqlSort, and attach any condition parameters SQLiteParser collects. The condition, sort, group
 * and column helpers tie those objects to this table's name through the inherited GetWhere,
 * GetSort, GetGroup and GetColumn. Insert, replace and update commands use @-placeholders they
 * never fill, so a caller must build the command and then call a SetParameter overload on it
 * before running it.
 */
namespace Report.DataSqlite.ReportDB.Base
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Text;
    using Report.Model.SQL.Enum;
    using Report.Model.SQL.Model;
    using Editor.DalSQLite;
    using Report.Model.MHitline;
    using System.Data.SQLite;
    using Report.Model;
    using Pro.Common;
    using Report.DataSqlite.Base;
    using Report.DataInterface.ReportDB.Basic;

    /// <summary>
    /// 趋势表
    /// </summary>
    public class DAccountHitline : DBasic, IAccountHitline
    {
        /// <summary>
        /// Table name handed to the inherited helpers, so every SqlWhere, SqlSort, SqlGroup and
        /// SqlColumn made here refers to this table; the command builders read
        /// MAccountHitline.TableName directly, which is the same value.
        /// </summary>
        private readonly string tableName = MAccountHitline.TableName;

        #region Command
        /// <summary>
        /// 删除一批数据
        /// </summary>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            // The trailing space keeps the table name apart from whatever WHERE text SQLiteParser
            // appends next; an empty condition list leaves a DELETE with no filter.
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("DELETE FROM " + MAccountHitline.TableName + " ");

            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // SQLiteParser writes the conditions into the text and adds their values to
            // parameters; the list is only attached to the command after this call has filled it.
            SQLiteParser.WhereToString(cmdText, aWhere, parameters);

            cmdText.Append(";");
            DbCommand cmd = new SQLiteCommand();
            cmd.Connection = aConn;
            cmd.CommandText = cmdText.ToString();
            cmd.Parameters.AddRange(parameters.ToArray());
            return cmd;
        }
        /// <summary>
        /// Deletes every row whose AccountID equals aUuid, using a single bound parameter instead
        /// of a SqlWhere list.
        /// </summary>
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("DELETE FROM " + MAccountHitline.TableName + " ");
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            
            cmdText.Append(" WHERE AccountID = @AccountID");

            cmdText.Append(";");
            // Bound under the same name the WHERE clause uses, so the value is passed as a
            // parameter and never spliced into the SQL text.
            parameters.Add(new SQLiteParameter()
            {
                ParameterName = "AccountID",
                Value = aUuid
            });
            DbCommand cmd = new SQLiteCommand();
            cmd.Connection = aConn;
            cmd.CommandText = cmdText.ToString();
            cmd.Parameters.AddRange(parameters.ToArray());
            return cmd;
        }
        
        /// <summary>
        /// 插入命令
        /// </summary>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            // Column list and placeholders must stay in the same order and match the names
            // SetParameter(DbCommand, MAccountHitline) fills: AccountID, Quota, Time.
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("INSERT INTO " + MAccountHitline.TableName + " (");
            cmdText.Append("AccountID");
            cmdText.Append(",");
            cmdText.Append("Quota");
            cmdText.Append(",");
            cmdText.Append("Time");
            cmdText.Append(") VALUES (");
            cmdText.Append("@AccountID");
            cmdText.Append(",");
            cmdText.Append("@Quota");
            cmdText.Append(",");
            cmdText.Append("@Time");
            cmdText.Append(")");
            cmdText.Append(";");
            // No parameters are added here; calling SetParameter(cmd, data) fills @AccountID,
            // @Quota and @Time before the command runs.
            DbCommand cmd = new SQLiteCommand();
            cmd.Connection = aConn;
            cmd.CommandText = cmdText.ToString();
            return cmd;
        }

        /// <summary>
        /// 替换命令
        /// </summary>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            // Same shape as the insert command, but REPLACE lets SQLite delete a row that would
            // break a uniqueness constraint and then insert the new one.
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("REPLACE INTO " + MAccountHitline.TableName + " (");
            cmdText.Append("AccountID");
            cmdText.Append(",");
            cmdText.Append("Quota");
            cmdText.Append(",");
            cmdText.Append("Time");
            cmdText.Append(") VALUES (");
            cmdText.Append("@AccountID");
            cmdText.Append(",");
            cmdText.Append("@Quota");
            cmdText.Append(",");
            cmdText.Append("@Time");
            cmdText.Append(")");
            cmdText.Append(";");
            DbCommand cmd = new SQLiteCommand();
            cmd.Connection = aConn;
            cmd.CommandText = cmdText.ToString();
            return cmd;
        }
        /// <summary>
        /// 得到查询一批数据的命令
        /// </summary>
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            StringBuilder cmdText = new StringBuilder();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            cmdText.Append("SELECT ");
            // A null or empty column array, which is also what GetColumns returns for no names,
            // selects every field as TableName.* .
            if (aColumns == null || aColumns.Length == 0)//默认返回全部字段
            {
                cmdText.Append(MAccountHitline.TableName + ".* ");
            }
            else//使用自定义的字段
            {
                // Each column is written with a trailing comma, qualified by its table name when
                // it has one. For columns (no table, Quota) and (this table, Time) the text
                // becomes "SELECT Quota,<table>.Time,", and the Remove below drops the last comma.
                foreach (SqlColumn item in aColumns)
                {
                    if (string.IsNullOrEmpty(item.TableName))
                    {
                        cmdText.Append(item.ColumnName + ",");
                    }
                    else
                    {
                        cmdText.Append(item.TableName + "." + item.ColumnName + ",");
                    }
                }
                cmdText.Remove(cmdText.Length - 1, 1);
            }
            cmdText.Append(" FROM " + MAccountHitline.TableName + " ");
            // SQL needs the clauses in this order, WHERE then GROUP BY then ORDER BY, so the three
            // parser calls must not be reordered.
            SQLiteParser.WhereToString(cmdText, aWhere, parameters);
            SQLiteParser.GroupToString(cmdText, aGroups);
            SQLiteParser.SortToString(cmdText, aSorts);
            cmdText.Append(";");
            DbCommand cmd = new SQLiteCommand();
            cmd.Connection = aConn;
            cmd.CommandText = cmdText.ToString();
            cmd.Parameters.AddRange(parameters.ToArray());
            return cmd;
        }

        /// <summary>
        /// Makes an UPDATE that sets each named column to a parameter of the same name, limited by
        /// the given conditions.
        /// </summary>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            // With no columns to set, it returns a command whose text is only ";", so the caller
            // still gets something to run instead of invalid UPDATE text. That command's
            // connection is a cast of aConn to SQLiteConnection.
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand()
                {
                    Connection = (SQLiteConnection)aConn,
                    CommandText = ";"
                };
            }

            StringBuilder cmdText = new StringBuilder();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            cmdText.Append("UPDATE " + MAccountHitline.TableName + " SET ");
            // For columns ("Quota", "Time") this writes "Quota=@Quota,Time=@Time," and the Remove
            // strips the final comma. The values are not bound here; pass the same column names to
            // SetParameter(cmd, model, columns).
            foreach (string column in aColumns)
            {
                cmdText.Append(column + "=@" + column + ",");
            }
            cmdText.Remove(cmdText.Length - 1, 1);
            
            // Only the condition parameters are collected into this list; SET values come later
            // from SetParameter.
            SQLiteParser.WhereToString(cmdText, aWhere, parameters);

            cmdText.Append(";");
            DbCommand cmd = new SQLiteCommand();
            cmd.Connection = aConn;
            cmd.CommandText = cmdText.ToString();
            cmd.Parameters.AddRange(parameters.ToArray());
            return cmd;
        }

        /// <summary>
        /// Like the condition-based update, but it limits the change to rows whose AccountID equals
        /// aUuid.
        /// </summary>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand()
                {
                    Connection = (SQLiteConnection)aConn,
                    CommandText = ";"
                };
            }

            StringBuilder cmdText = new StringBuilder();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            cmdText.Append("UPDATE " + MAccountHitline.TableName + " SET ");
            foreach (string column in aColumns)
            {
                cmdText.Append(column + "=@" + column + ",");
            }
            cmdText.Remove(cmdText.Length - 1, 1);
            
            // The WHERE clause is written after the comma is stripped, so Remove only ever removes
            // the last SET separator.
            cmdText.Append(" WHERE AccountID = @AccountID");

            cmdText.Append(";");
            parameters.Add(new SQLiteParameter()
            {
                ParameterName = "AccountID",
                Value = aUuid
            });
            DbCommand cmd = new SQLiteCommand();
            cmd.Connection = aConn;
            cmd.CommandText = cmdText.ToString();
            cmd.Parameters.AddRange(parameters.ToArray());
            return cmd;
        }
        #endregion

        /// <summary>
        /// aColumn is placed into the SQL text as written, so it must be a real column name. The
        /// single scalar result goes through MyConvert.ToLong.
        /// </summary>
        public long GetMax(DbConnection aConn, string aColumn)
        {
            string cmdText = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            return MyConvert.ToLong(base.ExecuteScalar(aConn, cmdText));
        }

        #region Sql

        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }
        
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue);
        }
        /// <summary>
        /// The two bounds are packed into one array as the condition's value; the overloads below
        /// do the same for string, int, double and DateTime bounds.
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            long[] values = new long[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            string[] values = new string[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            int[] values = new int[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            double[] values = new double[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // Both dates become strings, the left through the begin helper and the right through
            // the end helper, so this condition holds string values just like the string overload.
            string[] values = new string[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }
        
        /// <summary>
        /// 被包含在集合中
        /// </summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // ToArray runs on aValue directly, so a null list throws NullReferenceException; the
            // same holds for every Contain and NotContain overload.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>
        /// 被包含在集合中
        /// </summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>
        /// 被包含在集合中
        /// </summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>
        /// 不被包含在集合中
        /// </summary>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 不被包含在集合中
        /// </summary>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 不被包含在集合中
        /// </summary>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 自定义查询条件
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aTag">自定义筛选字符，一般为带有变量的条件</param>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // No column or value is given; aTag carries the whole condition text, and any
            // variables it holds must be bound by the caller.
            return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Trims the input and wraps it in % on both sides for a substring match: "  abc "
            // becomes "%abc%". A null aValue throws when Trim is called.
            string searchValue = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, searchValue);
        }
        /// <summary>
        /// 不存在时的查询，并带一句子查询语法
        /// </summary>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // aTag carries the subquery text for the NOT EXISTS condition; no value is passed.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Uses the same trimming and % wrapping as GetWhereLike, so "  abc " becomes "%abc%".
            string searchValue = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, searchValue);
        }

        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            return GetSort(tableName, aColumnName, aOrder); 
        }
        public SqlGroup GetGroup(string aColumnName)
        {
            return GetGroup(tableName, aColumnName);
        }
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Returns null rather than an empty array, which GetSelectCommand reads as "select all
            // columns".
            if (aColumnName == null || aColumnName.Length == 0)
            {
                return null;
            }
            List<SqlColumn> ret = new List<SqlColumn>();
            // Each name becomes a SqlColumn tied to this table, so the select writes it as
            // table.column.
            foreach (string name in aColumnName)
            {
                SqlColumn item = GetColumn(tableName, name);
                ret.Add(item);
            }
            return ret.ToArray();
        }
        #endregion
        #region Parameter
        /// <summary>
        /// Fills all three placeholders used by the insert and replace commands; a command built by
        /// either needs this call before it runs.
        /// </summary>
        public void SetParameter(DbCommand aComm, MAccountHitline aData)
        {
            base.SetParameter(aComm, "AccountID", aData.GetAccountID());
            base.SetParameter(aComm, "Quota", aData.GetQuota());
            base.SetParameter(aComm, "Time", aData.GetTime());
        }
        public void SetParameter(DbCommand aComm, MAccountHitline aModel, params string[] aColumns)
        {
            // Only the names AccountID, Quota and Time get a value; any other name in aColumns is
            // skipped without error. The list should match the one given to GetUpdateCommand so
            // that every @column in the SET clause gets a value.
            foreach (string column in aColumns)
            {
                switch (column)
                {
                    case "AccountID":
                        base.SetParameter(aComm, "AccountID", aModel.GetAccountID());
                        break;
                    case "Quota":
                        base.SetParameter(aComm, "Quota", aModel.GetQuota());
                        break;
                    case "Time":
                        base.SetParameter(aComm, "Time", aModel.GetTime());
                        break;
                }
            }
        }
        #endregion
    }
}
