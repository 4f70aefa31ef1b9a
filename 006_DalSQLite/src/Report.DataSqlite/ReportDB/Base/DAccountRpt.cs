/*
 * Builds SQLite commands for the account report table and fills their parameters from MAccountRpt
 * models, for callers that use the IAccountRpt interface. Insert and replace commands hold only
 * @-named placeholders, so callers must fill them with SetParameter before running them. Update
 * commands bind only their WHERE values, so their SET placeholders need the column-list
 * SetParameter overload called with the same column names. The query-piece helpers (where, sort,
 * group, column) bind this table's name and hand off to DBasic, and what they return is passed
 * back into GetSelectCommand, GetUpdateCommand or GetDeleteCommand, where SQLiteParser turns it
 * into SQL text.
 */
using System;
using System.Text;
using System.Data.SQLite;
using System.Data.Common;
using System.Collections.Generic;
using Editor.DalSQLite;
using Pro.Common;
using Report.Model;
using Report.Model.MAccount;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Report.DataSqlite.Base;
using Report.DataInterface.ReportDB.Basic;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>
    /// 账户报告 数据层操作
    /// </summary>
    public class DAccountRpt : DBasic, IAccountRpt
    {

        /// <summary>
        /// Cached table name that GetMax and the where, sort, group and column helpers use; the
        /// command builders read MAccountRpt.TableName directly, which is the same value.
        /// </summary>
        readonly string tableName = MAccountRpt.TableName;


        /// <summary>
        /// Deletes every row that matches aWhere, with the parameters from the where list attached
        /// to the command.
        /// </summary>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            var sb = new StringBuilder();
            sb.Append("DELETE FROM " + MAccountRpt.TableName + " ");

            var paramList = new List<SQLiteParameter>();

            // The parser gets both the builder and paramList, so any clause text and parameter
            // values it produces end up in this one command.
            SQLiteParser.WhereToString(sb, aWhere, paramList);

            sb.Append(";");

            DbCommand comm = new SQLiteCommand
            {
                Connection = (SQLiteConnection)aConn,
                CommandText = sb.ToString()
            };
            // Parameters are attached after the text is built because paramList is only complete
            // once WhereToString has run.
            comm.Parameters.AddRange(paramList.ToArray());

            return comm;
        }

        /// <summary>
        /// Deletes by the AccountID column, binding aUuid as its value.
        /// </summary>
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            var sb = new StringBuilder();
            sb.Append("DELETE FROM " + MAccountRpt.TableName + " ");

            var paramList = new List<SQLiteParameter>();


            // The leading space makes a double space after the table name, which SQL ignores.
            sb.Append(" WHERE AccountID = @AccountID");
            paramList.Add(new SQLiteParameter { ParameterName = "AccountID", Value = aUuid });

            sb.Append(";");

            DbCommand comm = new SQLiteCommand
            {
                Connection = (SQLiteConnection)aConn,
                CommandText = sb.ToString()
            };
            comm.Parameters.AddRange(paramList.ToArray());

            return comm;
        }

        /// <summary>
        /// Returns a command with all nine column placeholders and no parameter values; call
        /// SetParameter(comm, model) before running it, or the placeholders have nothing bound to
        /// them.
        /// </summary>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            var sb = new StringBuilder();
            sb.Append("INSERT INTO " + MAccountRpt.TableName + " (");

            sb.Append("AccountID");
            sb.Append(",");
            sb.Append("AccountName");
            sb.Append(",");
            sb.Append("RType");
            sb.Append(",");
            sb.Append("RDate");
            sb.Append(",");
            sb.Append("RCost");
            sb.Append(",");
            sb.Append("RImpression");
            sb.Append(",");
            sb.Append("RClick");
            sb.Append(",");
            sb.Append("RCpc");
            sb.Append(",");
            sb.Append("RCtr");
            // The column list and the VALUES list must stay in the same order and count; adding a
            // column means adding it here, in the VALUES part, and in both SetParameter methods.
            sb.Append(") VALUES (");
            sb.Append("@AccountID");
            sb.Append(",");
            sb.Append("@AccountName");
            sb.Append(",");
            sb.Append("@RType");
            sb.Append(",");
            sb.Append("@RDate");
            sb.Append(",");
            sb.Append("@RCost");
            sb.Append(",");
            sb.Append("@RImpression");
            sb.Append(",");
            sb.Append("@RClick");
            sb.Append(",");
            sb.Append("@RCpc");
            sb.Append(",");
            sb.Append("@RCtr");
            sb.Append(")");
            sb.Append(";");


            DbCommand comm = new SQLiteCommand
            {
                Connection = (SQLiteConnection)aConn,
                CommandText = sb.ToString()
            };

            return comm;
        }


        /// <summary>
        /// Same column list as the insert, but SQLite's REPLACE deletes any row that conflicts on a
        /// unique or primary key and then inserts the new one, so it works as an upsert; parameters
        /// are filled the same way as for the insert.
        /// </summary>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            var sb = new StringBuilder();
            sb.Append("REPLACE INTO " + MAccountRpt.TableName + " (");

            sb.Append("AccountID");
            sb.Append(",");
            sb.Append("AccountName");
            sb.Append(",");
            sb.Append("RType");
            sb.Append(",");
            sb.Append("RDate");
            sb.Append(",");
            sb.Append("RCost");
            sb.Append(",");
            sb.Append("RImpression");
            sb.Append(",");
            sb.Append("RClick");
            sb.Append(",");
            sb.Append("RCpc");
            sb.Append(",");
            sb.Append("RCtr");
            sb.Append(") VALUES (");
            sb.Append("@AccountID");
            sb.Append(",");
            sb.Append("@AccountName");
            sb.Append(",");
            sb.Append("@RType");
            sb.Append(",");
            sb.Append("@RDate");
            sb.Append(",");
            sb.Append("@RCost");
            sb.Append(",");
            sb.Append("@RImpression");
            sb.Append(",");
            sb.Append("@RClick");
            sb.Append(",");
            sb.Append("@RCpc");
            sb.Append(",");
            sb.Append("@RCtr");
            sb.Append(")");
            sb.Append(";");


            DbCommand comm = new SQLiteCommand
            {
                Connection = (SQLiteConnection)aConn,
                CommandText = sb.ToString()
            };

            return comm;
        }

        /// <summary>
        /// Builds a query from optional columns, filters, grouping and sorting, each turned into
        /// SQL text by SQLiteParser.
        /// </summary>
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere
                                             , List<SqlSort> aSorts, List<SqlGroup> aGroups
                                             , params SqlColumn[] aColumns)
        {
            var sb = new StringBuilder();
            var paramList = new List<SQLiteParameter>();

            sb.Append("SELECT ");
            // With no columns, including the null that GetColumns returns for an empty name list,
            // every column of the table is selected.
            if (aColumns == null || aColumns.Length == 0)
            {
                sb.Append(MAccountRpt.TableName + ".* ");
            }
            else
            {
                // Each column gets a trailing comma, qualified by table when it has one: columns
                // (T, AccountID) and ("", RCost) give "T.AccountID,RCost," before the trim.
                foreach (var item in aColumns)
                {
                    if (string.IsNullOrEmpty(item.TableName))
                    {
                        sb.Append(item.ColumnName + ",");
                    }
                    else
                    {
                        sb.Append(item.TableName + "." + item.ColumnName + ",");
                    }
                }
                // Drops the last comma; this branch only runs with at least one column, so there
                // is always one to remove.
                sb.Remove(sb.Length - 1, 1);
            }
            sb.Append(" FROM " + MAccountRpt.TableName + " ");


            // The calls run in this order because SQL needs WHERE before GROUP BY and GROUP BY
            // before ORDER BY.
            SQLiteParser.WhereToString(sb, aWhere, paramList);
            SQLiteParser.GroupToString(sb, aGroups);

            SQLiteParser.SortToString(sb, aSorts);

            sb.Append(";");

            DbCommand comm = new SQLiteCommand
            {
                Connection = (SQLiteConnection)aConn,
                CommandText = sb.ToString()
            };
            comm.Parameters.AddRange(paramList.ToArray());

            return comm;
        }

        /// <summary>
        /// Sets only the named columns on the rows that match aWhere.
        /// </summary>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            if (aColumns == null || aColumns.Length == 0)
            {
                // With no columns there is no SET list to build, so a command whose whole text is
                // ";" comes back; running it does nothing.
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }

            var sb = new StringBuilder();
            var paramList = new List<SQLiteParameter>();

            sb.Append("UPDATE " + MAccountRpt.TableName + " SET ");

            // Each name becomes name=@name; ["RCost","RClick"] gives "SET
            // RCost=@RCost,RClick=@RClick" after the trailing comma is removed.
            foreach (var item in aColumns)
            {
                sb.Append(item + "=@" + item + ",");
            }
            sb.Remove(sb.Length - 1, 1);

            SQLiteParser.WhereToString(sb, aWhere, paramList);

            sb.Append(";");

            DbCommand comm = new SQLiteCommand
            {
                Connection = (SQLiteConnection)aConn,
                CommandText = sb.ToString()
            };
            // Only WHERE parameters are attached here; the SET values come from SetParameter(comm,
            // model, columns) with the same column names.
            comm.Parameters.AddRange(paramList.ToArray());

            return comm;
        }

        /// <summary>
        /// Same SET building as the where-based overload, but limited to the row whose AccountID
        /// equals aUuid.
        /// </summary>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }

            var sb = new StringBuilder();
            var paramList = new List<SQLiteParameter>();

            sb.Append("UPDATE " + MAccountRpt.TableName + " SET ");

            foreach (var item in aColumns)
            {
                sb.Append(item + "=@" + item + ",");
            }
            sb.Remove(sb.Length - 1, 1);

            sb.Append(" WHERE AccountID = @AccountID");
            paramList.Add(new SQLiteParameter { ParameterName = "AccountID", Value = aUuid });

            sb.Append(";");

            DbCommand comm = new SQLiteCommand
            {
                Connection = (SQLiteConnection)aConn,
                CommandText = sb.ToString()
            };
            comm.Parameters.AddRange(paramList.ToArray());

            return comm;
        }

        /// <summary>
        /// Builds "SELECT MAX(column) FROM table;" and runs it through the base ExecuteScalar. On
        /// an empty table SQLite's MAX gives NULL, so the result is whatever MyConvert.ToLong makes
        /// of that value.
        /// </summary>
        public long GetMax(DbConnection aConn, string aColumn)
        {
            var strSql = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            return MyConvert.ToLong(ExecuteScalar(aConn, strSql));
        }

        #region SqlWhere
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Each helper below pairs this table's name with one ESqlSearchSign and passes the
            // rest on to the base GetWhere; aConnectionSign chooses how this condition joins the
            // ones before it.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }

        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue);
        }

        /// <summary>
        /// The between overloads pack the two bounds into an array of the argument type, lower
        /// bound first.
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            long[] values = { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            string[] values = { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            int[] values = { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            double[] values = { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // DateTime bounds are turned into strings, the lower one by the begin formatter and
            // the upper one by the end formatter, so the range is compared using the text those
            // formatters produce.
            string[] values = { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values);
        }

        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // ToArray throws if aValue is null; an empty list is passed on as an empty array.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }

        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }

        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // No column and no value are passed, so the condition comes only from aTag.
            return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }

        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Trims the search text and wraps it in wildcards, so "  abc " matches any value that
            // contains "abc"; a null aValue throws, and an empty one gives "%%", which matches
            // every non-null value.
            var like = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, like);
        }

        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // The value is null here, as in the custom case, so aTag holds what is tested for
            // non-existence against aColumnName.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }

        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Uses the same trimming and wildcard wrapping as GetWhereLike, with the opposite
            // match.
            var like = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, like);
        }


        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            return GetSort(tableName, aColumnName, aOrder);
        }

        public SqlGroup GetGroup(string aColumnName)
        {
            return GetGroup(tableName, aColumnName);
        }

        /// <summary>
        /// Returns null rather than an empty array for no names, which GetSelectCommand reads as
        /// "select all columns".
        /// </summary>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            if (aColumnName == null || aColumnName.Length == 0)
            {
                return null;
            }

            var columns = new List<SqlColumn>();
            foreach (var item in aColumnName)
            {
                var c = GetColumn(tableName, item);
                columns.Add(c);
            }
            return columns.ToArray();
        }

        #endregion




        /// <summary>
        /// Binds all nine columns from aData, which is what the insert and replace commands need;
        /// the names must match their placeholders without the @ prefix.
        /// </summary>
        public void SetParameter(DbCommand aComm, MAccountRpt aData)
        {
            SetParameter(aComm, "AccountID", aData.GetAccountID());
            SetParameter(aComm, "AccountName", aData.GetAccountName());
            SetParameter(aComm, "RType", aData.GetRType());
            SetParameter(aComm, "RDate", aData.GetRDate());
            SetParameter(aComm, "RCost", aData.GetRCost());
            SetParameter(aComm, "RImpression", aData.GetRImpression());
            SetParameter(aComm, "RClick", aData.GetRClick());
            SetParameter(aComm, "RCpc", aData.GetRCpc());
            SetParameter(aComm, "RCtr", aData.GetRCtr());
        }

        /// <summary>
        /// Binds only the listed columns, matching the SET list built by GetUpdateCommand from the
        /// same names; an unknown name is skipped, and a repeated name is set again.
        /// </summary>
        public void SetParameter(DbCommand aComm, MAccountRpt aModel, params string[] aColumns)
        {
            foreach (var item in aColumns)
            {
                switch (item)
                {
                    case "AccountID":
                        SetParameter(aComm, "AccountID", aModel.GetAccountID());
                        break;
                    case "AccountName":
                        SetParameter(aComm, "AccountName", aModel.GetAccountName());
                        break;
                    case "RType":
                        SetParameter(aComm, "RType", aModel.GetRType());
                        break;
                    case "RDate":
                        SetParameter(aComm, "RDate", aModel.GetRDate());
                        break;
                    case "RCost":
                        SetParameter(aComm, "RCost", aModel.GetRCost());
                        break;
                    case "RImpression":
                        SetParameter(aComm, "RImpression", aModel.GetRImpression());
                        break;
                    case "RClick":
                        SetParameter(aComm, "RClick", aModel.GetRClick());
                        break;
                    case "RCpc":
                        SetParameter(aComm, "RCpc", aModel.GetRCpc());
                        break;
                    case "RCtr":
                        SetParameter(aComm, "RCtr", aModel.GetRCtr());
                        break;
                    // Unmatched names fall through silently, so a misspelled column leaves its
                    // placeholder without a value.
                    default:
                        break;
                }
            }
        }



    }
}
