/*
 * Builds parameterised SQLite commands (delete, insert, replace, select, update) for the report
 * task table, and small helpers that produce this table's where, sort, group and column
 * descriptors. Delete, select and list-based update commands hand the caller's SqlWhere list to
 * SQLiteParser, which writes the clause into the same StringBuilder and parameter list that are
 * then attached to the command. Insert, replace and update commands carry placeholders for row
 * values but no values, so the caller must then pass the same command to one of the SetParameter
 * overloads before running it. Every command is returned unexecuted on the given connection, while
 * GetMax runs its scalar query at once.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;

using Editor.DalSQLite;

using Pro.Common;

using Report.DataInterface.ReportDB.Local;
using Report.DataSqlite.Base;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.DataSqlite.ReportDB.Local
{
    /// <summary>
    /// 数据层(本地数据):报表任务记录表
    /// </summary>
    public class DReportTask : DBasic, IReportTask
    {
        /// <summary>
        /// Holds the same name as MReportTask.TableName; GetMax and the descriptor helpers use this
        /// field, while the command builders read MReportTask.TableName directly.
        /// </summary>
        private readonly string tableName = MReportTask.TableName;

        #region 方法

        #region Common DbCommand
        /// <summary>
        /// 删除
        /// </summary>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // The trailing space keeps the table name apart from whatever the where step appends
            // next.
            strSql.Append("DELETE FROM " + MReportTask.TableName + " ");

            List<SQLiteParameter> lParameter = new List<SQLiteParameter>();
            // The builder and the parameter list go in together so the clause text and its
            // parameters stay in step; the same list is attached to the command below, otherwise
            // the placeholders in the clause would have no values.
            SQLiteParser.WhereToString(strSql, aWhere, lParameter);
            strSql.Append(";");

            // The command is created as a SQLiteCommand but returned as DbCommand and not run; the
            // caller executes it.
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(lParameter.ToArray());
            return comm;
        }

        /// <summary>
        /// 删除报表任务记录表
        /// </summary>
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM " + MReportTask.TableName + " ");

            List<SQLiteParameter> lParameter = new List<SQLiteParameter>();
            // The leading space gives a doubled space after the table name, which SQL ignores.
            strSql.Append(" WHERE TaskUuid = @TaskUuid");

            strSql.Append(";");

            // Example: aUuid = 42 gives "DELETE FROM <table>  WHERE TaskUuid = @TaskUuid;" with
            // the single parameter TaskUuid set to 42.
            lParameter.Add(new SQLiteParameter()
            {
                ParameterName = "TaskUuid",
                Value = aUuid,
            });

            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(lParameter.ToArray());
            return comm;
        }

        /// <summary>
        /// 插入
        /// </summary>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            StringBuilder strSql = new StringBuilder();
            // The eleven column names and the eleven placeholders below must keep the same order
            // and count; a new column needs edits here, in GetReplaceCommand and in both
            // SetParameter overloads.
            strSql.Append("INSERT INTO " + MReportTask.TableName + " (");
            strSql.Append("TaskUuid");
            strSql.Append(",");
            strSql.Append("AccountID");
            strSql.Append(",");
            strSql.Append("ReportType");
            strSql.Append(",");
            strSql.Append("ReportStartDate");
            strSql.Append(",");
            strSql.Append("ReportEndDate");
            strSql.Append(",");
            strSql.Append("ReportDetails");
            strSql.Append(",");
            strSql.Append("FileName");
            strSql.Append(",");
            strSql.Append("FileExtension");
            strSql.Append(",");
            strSql.Append("TaskCreateTime");
            strSql.Append(",");
            strSql.Append("TaskStatus");
            strSql.Append(",");
            strSql.Append("Remark");
            strSql.Append(") VALUES (");
            strSql.Append("@TaskUuid");
            strSql.Append(",");
            strSql.Append("@AccountID");
            strSql.Append(",");
            strSql.Append("@ReportType");
            strSql.Append(",");
            strSql.Append("@ReportStartDate");
            strSql.Append(",");
            strSql.Append("@ReportEndDate");
            strSql.Append(",");
            strSql.Append("@ReportDetails");
            strSql.Append(",");
            strSql.Append("@FileName");
            strSql.Append(",");
            strSql.Append("@FileExtension");
            strSql.Append(",");
            strSql.Append("@TaskCreateTime");
            strSql.Append(",");
            strSql.Append("@TaskStatus");
            strSql.Append(",");
            strSql.Append("@Remark");
            strSql.Append(")");
            strSql.Append(";");
            // No parameters are attached, so SetParameter(comm, model) must run before execution
            // or every placeholder is left unbound.
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            return comm;
        }

        /// <summary>
        /// 替换
        /// </summary>
        /// <param name="aConn"></param>
        /// <returns></returns>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            StringBuilder strSql = new StringBuilder();
            // SQLite's REPLACE INTO deletes any row that conflicts on a unique or primary key and
            // then inserts, so an existing TaskUuid row is overwritten instead of causing an
            // error; the column set matches the insert.
            strSql.Append("REPLACE INTO " + MReportTask.TableName + " (");
            strSql.Append("TaskUuid");
            strSql.Append(",");
            strSql.Append("AccountID");
            strSql.Append(",");
            strSql.Append("ReportType");
            strSql.Append(",");
            strSql.Append("ReportStartDate");
            strSql.Append(",");
            strSql.Append("ReportEndDate");
            strSql.Append(",");
            strSql.Append("ReportDetails");
            strSql.Append(",");
            strSql.Append("FileName");
            strSql.Append(",");
            strSql.Append("FileExtension");
            strSql.Append(",");
            strSql.Append("TaskCreateTime");
            strSql.Append(",");
            strSql.Append("TaskStatus");
            strSql.Append(",");
            strSql.Append("Remark");
            strSql.Append(") VALUES (");
            strSql.Append("@TaskUuid");
            strSql.Append(",");
            strSql.Append("@AccountID");
            strSql.Append(",");
            strSql.Append("@ReportType");
            strSql.Append(",");
            strSql.Append("@ReportStartDate");
            strSql.Append(",");
            strSql.Append("@ReportEndDate");
            strSql.Append(",");
            strSql.Append("@ReportDetails");
            strSql.Append(",");
            strSql.Append("@FileName");
            strSql.Append(",");
            strSql.Append("@FileExtension");
            strSql.Append(",");
            strSql.Append("@TaskCreateTime");
            strSql.Append(",");
            strSql.Append("@TaskStatus");
            strSql.Append(",");
            strSql.Append("@Remark");
            strSql.Append(")");
            strSql.Append(";");
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            return comm;
        }

        /// <summary>
        /// 查询报表任务记录表
        /// </summary>
        public DbCommand GetSelectCommand(
            DbConnection aConn
            , List<SqlWhere> aWhere
            , List<SqlSort> aSorts
            , List<SqlGroup> aGroups
            , params SqlColumn[] aColumns)
        {
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> lParameter = new List<SQLiteParameter>();
            strSql.Append("SELECT ");
            // With no columns asked for, the statement becomes "SELECT <table>.* ".
            if (aColumns == null || aColumns.Length == 0)
            {
                strSql.Append(MReportTask.TableName + ".* ");
            }
            else
            {
                // Each column gets a trailing comma; a set TableName qualifies it, e.g. (Task,
                // TaskUuid) and ("", FileName) give "Task.TaskUuid,FileName,".
                foreach (SqlColumn sc in aColumns)
                {
                    if (string.IsNullOrEmpty(sc.TableName))
                    {
                        strSql.Append(sc.ColumnName + ",");
                    }
                    else
                    {
                        strSql.Append(sc.TableName + "." + sc.ColumnName + ",");
                    }
                }
                // Drops the last comma; this is reached only when the array has at least one
                // entry, so there is always a comma to remove.
                strSql.Remove(strSql.Length - 1, 1);
            }
            // The leading space is needed because the column list ends right after a name.
            strSql.Append(" FROM " + MReportTask.TableName + " ");
            // Where, then group, then sort follows SQL's WHERE, GROUP BY, ORDER BY order; calling
            // these in another order would produce invalid SQL.
            SQLiteParser.WhereToString(strSql, aWhere, lParameter);
            SQLiteParser.GroupToString(strSql, aGroups);
            SQLiteParser.SortToString(strSql, aSorts);
            strSql.Append(";");
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(lParameter.ToArray());
            return comm;
        }

        /// <summary>
        /// 修改
        /// </summary>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            // With no columns there is nothing to set, so a command whose text is only ";" is
            // returned on the same connection; the cast throws InvalidCastException if aConn is
            // not a SQLiteConnection.
            if (aColumns == null || aColumns.Length == 0)
            {
                SQLiteCommand comm1 = new SQLiteCommand();
                comm1.Connection = (SQLiteConnection)aConn;
                comm1.CommandText = ";";
                return comm1;
            }

            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> lParameter = new List<SQLiteParameter>();
            strSql.Append("UPDATE " + MReportTask.TableName + " SET ");

            // Each name is both the column and its parameter name, e.g. ["TaskStatus","Remark"]
            // gives "SET TaskStatus=@TaskStatus,Remark=@Remark"; the names go into the text as
            // written, so they must be real column names.
            foreach (string str in aColumns)
            {
                strSql.Append(str + "=@" + str + ",");
            }
            strSql.Remove(strSql.Length - 1, 1);

            // Only the where parameters are attached here; the SET values must be added afterwards
            // with SetParameter(comm, model, columns) using the same column list.
            SQLiteParser.WhereToString(strSql, aWhere, lParameter);
            strSql.Append(";");
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(lParameter.ToArray());
            return comm;
        }

        /// <summary>
        /// 修改报表任务记录表
        /// </summary>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            // Same empty-column shortcut and connection cast as the list-based overload.
            if (aColumns == null || aColumns.Length == 0)
            {
                SQLiteCommand comm1 = new SQLiteCommand();
                comm1.Connection = (SQLiteConnection)aConn;
                comm1.CommandText = ";";
                return comm1;
            }

            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> lParameter = new List<SQLiteParameter>();
            strSql.Append("UPDATE " + MReportTask.TableName + " SET ");

            foreach (string str in aColumns)
            {
                strSql.Append(str + "=@" + str + ",");
            }
            strSql.Remove(strSql.Length - 1, 1);

            // Only TaskUuid is bound below; the SET placeholders still need SetParameter with the
            // same columns before execution.
            strSql.Append(" WHERE TaskUuid = @TaskUuid");

            strSql.Append(";");
            lParameter.Add(new SQLiteParameter()
            {
                ParameterName = "TaskUuid",
                Value = aUuid,
            });
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(lParameter.ToArray());
            return comm;
        }
        #endregion

        /// <summary>
        /// 获取指定列的最大值
        /// </summary>
        public long GetMax(DbConnection aConn, string aColumn)
        {
            // The column name is formatted into the SQL text, not bound, so aColumn must be a
            // column name; on an empty table MAX yields NULL, and the result is whatever
            // MyConvert.ToLong makes of it.
            string strSql = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            return MyConvert.ToLong(this.ExecuteScalar(aConn, strSql, new DbParameter[0]));
        }
        /// <summary>
        /// 获得Where(k[i] = @s)
        /// </summary>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Each helper below fixes this table's name and one search sign, and passes the
            // caller's connection sign and value through to the base GetWhere.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false, "");
        }
        /// <summary>
        /// 获得Where(k[i] != @s)
        /// </summary>
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false, "");
        }
        /// <summary>
        /// 获得Where(k[i] &gt;=@s0 and k[i] &lt;= @s1)
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            // The bounds are packed in (left, right) order, so aLeft is the lower bound of the
            // range.
            long[] aValue = new long[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue, false, "");
        }
        /// <summary>
        /// 获得Where(k[i] &gt;=@s0 and k[i] &lt;= @s1)
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            // Same packing as the long overload, with string bounds.
            string[] aValue = new string[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue, false, "");
        }
        /// <summary>
        /// 获得Where(k[i] &gt;=@s0 and k[i] &lt;= @s1)
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            // Same packing, with int bounds.
            int[] aValue = new int[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue, false, "");
        }
        /// <summary>
        /// 获得Where(k[i] &gt;=@s0 and k[i] &lt;= @s1)
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            // Same packing, with double bounds.
            double[] aValue = new double[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue, false, "");
        }
        /// <summary>
        /// 获得Where(k[i] &gt;=@s0 and k[i] &lt;= @s1)
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, System.DateTime aLeft, System.DateTime aRight)
        {
            // Unlike the other overloads, DateTime bounds are first turned into strings by the
            // parser's begin and end formatters, so the range is compared against those strings.
            string[] aValue = new string[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue, false, "");
        }
        /// <summary>
        /// 获得Where(k[i] in (@s,...))
        /// </summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // A null list throws NullReferenceException at ToArray; the array copy is what the
            // base GetWhere receives.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }
        /// <summary>
        /// 获得Where(k[i] in (@s,...))
        /// </summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Same as the long overload, for int values.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }
        /// <summary>
        /// 获得Where(k[i] in (@s,...))
        /// </summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            // Same as the long overload, for string values.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }
        /// <summary>
        /// 获得Where(k[i] not in (@s,...))
        /// </summary>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Negated form of GetWhereContain; a null list also throws at ToArray.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }
        /// <summary>
        /// 获得Where(k[i] not in (@s,...))
        /// </summary>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // Same as the int overload, for long values.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }
        /// <summary>
        /// 获得Where(k[i] not in (@s,...))
        /// </summary>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            // Same as the int overload, for string values.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }
        /// <summary>
        /// 获得Where(自定义条件)
        /// </summary>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // No column and no value are passed; the condition is carried entirely by aTag.
            return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }
        /// <summary>
        /// 获得Where(%@Parameter%)
        /// </summary>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // The value is trimmed and wrapped so it matches anywhere in the column, e.g. " abc "
            // becomes "%abc%"; a null aValue throws at Trim, and any % or _ inside it act as LIKE
            // wildcards.
            string values = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, values, false, "");
        }
        /// <summary>
        /// 获得Where(not exists tag)
        /// </summary>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // No value is passed; the condition comes from aTag together with the column name.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }
        /// <summary>
        /// 获得Where(not %@Parameter%)
        /// </summary>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Same trimming and wrapping as GetWhereLike, with the negated search sign.
            string values = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, values, false, "");
        }
        /// <summary>
        /// 获得排序(Order by)
        /// </summary>
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            // Passes this table's name to the base overload, so the sort is qualified by table.
            return GetSort(tableName, aColumnName, aOrder);
        }
        /// <summary>
        /// 获得分组(Group by)
        /// </summary>
        public SqlGroup GetGroup(string aColumnName)
        {
            // Passes this table's name to the base overload, so the group is qualified by table.
            return GetGroup(tableName, aColumnName);
        }
        /// <summary>
        /// 获得列
        /// </summary>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {

            // Null or no names returns null, which GetSelectCommand treats as selecting every
            // column.
            if (aColumnName == null || aColumnName.Length == 0)
            {
                return null;
            }
            List<SqlColumn> lColumn = new List<SqlColumn>();
            foreach (string str in aColumnName)
            {
                // Each name is paired with this table's name, so GetSelectCommand writes it as
                // "table.column".
                SqlColumn column = GetColumn(tableName, str);
                lColumn.Add(column);
            }
            return lColumn.ToArray();
        }
        #endregion

        #region 参数方法

        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetParameter(DbCommand aComm, MReportTask aData)
        {
            // Sets all eleven values, one for each placeholder in the insert and replace commands,
            // so either command can use this overload.
            base.SetParameter(aComm, "TaskUuid", aData.GetTaskUuid());
            base.SetParameter(aComm, "AccountID", aData.GetAccountID());
            base.SetParameter(aComm, "ReportType", aData.GetReportType());
            base.SetParameter(aComm, "ReportStartDate", aData.GetReportStartDate());
            base.SetParameter(aComm, "ReportEndDate", aData.GetReportEndDate());
            base.SetParameter(aComm, "ReportDetails", aData.GetReportDetails());
            base.SetParameter(aComm, "FileName", aData.GetFileName());
            base.SetParameter(aComm, "FileExtension", aData.GetFileExtension());
            base.SetParameter(aComm, "TaskCreateTime", aData.GetTaskCreateTime());
            base.SetParameter(aComm, "TaskStatus", aData.GetTaskStatus());
            base.SetParameter(aComm, "Remark", aData.GetRemark());
        }

        /// <summary>
        /// 按列集合,设置数据
        /// </summary>
        public void SetParameter(DbCommand aComm, MReportTask aModel, params string[] aColumns)
        {
            // Only the eleven names in the switch are set; any other name is skipped without
            // error, which leaves its update placeholder unbound, and a null array throws at the
            // foreach.
            foreach (string str in aColumns)
            {
                switch (str)
                {
                    case "TaskUuid":
                        base.SetParameter(aComm, "TaskUuid", aModel.GetTaskUuid());
                        break;
                    case "AccountID":
                        base.SetParameter(aComm, "AccountID", aModel.GetAccountID());
                        break;
                    case "ReportType":
                        base.SetParameter(aComm, "ReportType", aModel.GetReportType());
                        break;
                    case "ReportStartDate":
                        base.SetParameter(aComm, "ReportStartDate", aModel.GetReportStartDate());
                        break;
                    case "ReportEndDate":
                        base.SetParameter(aComm, "ReportEndDate", aModel.GetReportEndDate());
                        break;
                    case "ReportDetails":
                        base.SetParameter(aComm, "ReportDetails", aModel.GetReportDetails());
                        break;
                    case "FileName":
                        base.SetParameter(aComm, "FileName", aModel.GetFileName());
                        break;
                    case "FileExtension":
                        base.SetParameter(aComm, "FileExtension", aModel.GetFileExtension());
                        break;
                    case "TaskCreateTime":
                        base.SetParameter(aComm, "TaskCreateTime", aModel.GetTaskCreateTime());
                        break;
                    case "TaskStatus":
                        base.SetParameter(aComm, "TaskStatus", aModel.GetTaskStatus());
                        break;
                    case "Remark":
                        base.SetParameter(aComm, "Remark", aModel.GetRemark());
                        break;
                    // Unknown column names fall through here and nothing is set for them.
                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
