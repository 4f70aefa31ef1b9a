/*
 * Builds SQLite commands for the report-file table: delete, insert, replace, select, a select with
 * fixed device/type/time filters, update, and a MAX query. It also has helpers that create
 * SqlWhere, SqlSort, SqlGroup and SqlColumn objects tied to this table, and methods that copy an
 * MReportFile's values into command parameters. Where clauses go through
 * SQLiteParser.WhereToString, which appends the clause text to the builder and fills a parameter
 * list; that list is then attached to the command. Insert, replace and column-list update commands
 * carry @-placeholders with no values, so the caller must bind them with SetParameter before
 * running the command, using the same column names for an update.
 */
using System;
using System.Data.SQLite;
using System.Text;
using Editor.DalSQLite;
using Pro.Common;
using Report.DataInterface.ReportDB.Local;
using Report.DataSqlite.Base;
using Report.Model;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

using System.Data.Common;
using System.Collections.Generic;

namespace Report.DataSqlite.ReportDB.Local
{
    /// <summary>
    /// 举报文件表 数据访问层 SQLite 数据库实现
    /// </summary>
    public class DReportFile : DBasic, IReportFile
    {
        #region 成员
        /// <summary>
        /// Copy of MReportFile.TableName taken when the object is built. GetMax and all the where,
        /// sort, group and column helpers use this field, while the command builders read
        /// MReportFile.TableName directly. Both name the same table.
        /// </summary>
        private readonly string tableName = MReportFile.TableName;       //表名
        #endregion

        #region 构造函数....................
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public DReportFile()
        { }
        #endregion



        #region 命令返回....................
        /// <summary>
        /// 获取删除DbCommand命令
        /// </summary>
        /// <param name="aConn">SQLite数据库连接</param>
        /// <param name="aWhere">SQLWhere条件</param>
        /// <returns>删除DbCommand命令</returns>
        public DbCommand GetDeleteCommand(System.Data.Common.DbConnection aConn, List<SqlWhere> aWhere)
        {
            // The text ends with a space so the table name stays separate from whatever
            // WhereToString appends after it.
            StringBuilder sb = new StringBuilder();
            sb.Append("DELETE FROM " + MReportFile.TableName + " ");
            List<SQLiteParameter> listPs = new List<SQLiteParameter>();

            //构造条件语句
            SQLiteParser.WhereToString(sb, aWhere, listPs);
            // The semicolon is appended only after the where text, so it closes the whole
            // statement.
            sb.Append(";");

            SQLiteCommand comm = new SQLiteCommand();
            // The cast throws InvalidCastException if the caller passes a DbConnection that is not
            // a SQLiteConnection; every builder in this class has the same requirement.
            comm.Connection = (SQLiteConnection)aConn;
            comm.CommandText = sb.ToString();
            // Binds the values WhereToString collected for the placeholders it wrote into the
            // where text. Without this, the command would run with those placeholders unbound.
            comm.Parameters.AddRange(listPs.ToArray());
            return comm;
        }
        /// <summary>
        /// 获取删除DbCommand命令
        /// </summary>
        /// <param name="aConn">SQLite数据库连接</param>
        /// <param name="aUuid">文件唯一标识</param>
        /// <returns>删除DbCommand命令</returns>
        public DbCommand GetDeleteCommand(System.Data.Common.DbConnection aConn, long aUuid)
        {
            // Deletes by the FileUuid key only, with no caller-supplied conditions; the result is
            // "DELETE FROM <table>  WHERE FileUuid = @FileUuid;".
            StringBuilder sb = new StringBuilder();
            sb.Append("DELETE FROM " + MReportFile.TableName + " ");
            List<SQLiteParameter> listPs = new List<SQLiteParameter>();

            // The builder already ends with a space, so the text gets two spaces before WHERE;
            // SQLite ignores the extra one.
            sb.Append(" WHERE FileUuid = @FileUuid");
            sb.Append(";");

            // Binds aUuid to the single placeholder in the text, so this command is complete and
            // needs no SetParameter call.
            listPs.Add(new SQLiteParameter() { ParameterName = "FileUuid", Value = aUuid });

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = (SQLiteConnection)aConn;
            comm.CommandText = sb.ToString();
            comm.Parameters.AddRange(listPs.ToArray());
            return comm;
        }

        /// <summary>
        /// 获取插入DbCommand命令
        /// </summary>
        /// <param name="aConn">SQLite数据库连接</param>
        /// <returns>插入DbCommand命令</returns>
        public DbCommand GetInsertCommand(System.Data.Common.DbConnection aConn)
        {
            // Lists the fifteen columns in the same order as the fifteen @-placeholders below, and
            // each placeholder has the same name as its column. Adding or renaming a column means
            // changing the column list, the placeholder list, the replace command and both
            // SetParameter methods together.
            StringBuilder sb = new StringBuilder();
            sb.Append("INSERT INTO " + MReportFile.TableName + " (");
            sb.Append("FileUuid");
            sb.Append(",");
            sb.Append("AccountID");
            sb.Append(",");
            sb.Append("AccountName");
            sb.Append(",");
            sb.Append("DeviceType");
            sb.Append(",");
            sb.Append("ReportStartDate");
            sb.Append(",");
            sb.Append("ReportEndDate");
            sb.Append(",");
            sb.Append("ReportType");
            sb.Append(",");
            sb.Append("ReportDetails");
            sb.Append(",");
            sb.Append("FileName");
            sb.Append(",");
            sb.Append("FileExtension");
            sb.Append(",");
            sb.Append("FileCreateTime");
            sb.Append(",");
            sb.Append("FileStatus");
            sb.Append(",");
            sb.Append("FileSendTime");
            sb.Append(",");
            sb.Append("FileSendDetails");
            sb.Append(",");
            sb.Append("Remark");
            sb.Append(") VALUES (");
            sb.Append("@FileUuid");
            sb.Append(",");
            sb.Append("@AccountID");
            sb.Append(",");
            sb.Append("@AccountName");
            sb.Append(",");
            sb.Append("@DeviceType");
            sb.Append(",");
            sb.Append("@ReportStartDate");
            sb.Append(",");
            sb.Append("@ReportEndDate");
            sb.Append(",");
            sb.Append("@ReportType");
            sb.Append(",");
            sb.Append("@ReportDetails");
            sb.Append(",");
            sb.Append("@FileName");
            sb.Append(",");
            sb.Append("@FileExtension");
            sb.Append(",");
            sb.Append("@FileCreateTime");
            sb.Append(",");
            sb.Append("@FileStatus");
            sb.Append(",");
            sb.Append("@FileSendTime");
            sb.Append(",");
            sb.Append("@FileSendDetails");
            sb.Append(",");
            sb.Append("@Remark");
            sb.Append(")");
            sb.Append(";");

            // No parameters are attached here; the caller must call SetParameter(command, model),
            // which sets all fifteen names used in VALUES.
            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = (SQLiteConnection)aConn;
            comm.CommandText = sb.ToString();
            return comm;
        }
        /// <summary>
        /// 获取插入或替换DbCommand命令
        /// </summary>
        /// <param name="aConn">SQLite数据库连接</param>
        /// <returns>插入或替换DbCommand命令</returns>
        public DbCommand GetReplaceCommand(System.Data.Common.DbConnection aConn)
        {
            // Same columns and placeholders as the insert command, but SQLite's REPLACE first
            // removes any existing row that conflicts with a uniqueness constraint and then
            // inserts the new one. Values are bound afterwards with SetParameter, as for the
            // insert.
            StringBuilder sb = new StringBuilder();
            sb.Append("REPLACE INTO " + MReportFile.TableName + " (");
            sb.Append("FileUuid");
            sb.Append(",");
            sb.Append("AccountID");
            sb.Append(",");
            sb.Append("AccountName");
            sb.Append(",");
            sb.Append("DeviceType");
            sb.Append(",");
            sb.Append("ReportStartDate");
            sb.Append(",");
            sb.Append("ReportEndDate");
            sb.Append(",");
            sb.Append("ReportType");
            sb.Append(",");
            sb.Append("ReportDetails");
            sb.Append(",");
            sb.Append("FileName");
            sb.Append(",");
            sb.Append("FileExtension");
            sb.Append(",");
            sb.Append("FileCreateTime");
            sb.Append(",");
            sb.Append("FileStatus");
            sb.Append(",");
            sb.Append("FileSendTime");
            sb.Append(",");
            sb.Append("FileSendDetails");
            sb.Append(",");
            sb.Append("Remark");
            sb.Append(") VALUES (");
            sb.Append("@FileUuid");
            sb.Append(",");
            sb.Append("@AccountID");
            sb.Append(",");
            sb.Append("@AccountName");
            sb.Append(",");
            sb.Append("@DeviceType");
            sb.Append(",");
            sb.Append("@ReportStartDate");
            sb.Append(",");
            sb.Append("@ReportEndDate");
            sb.Append(",");
            sb.Append("@ReportType");
            sb.Append(",");
            sb.Append("@ReportDetails");
            sb.Append(",");
            sb.Append("@FileName");
            sb.Append(",");
            sb.Append("@FileExtension");
            sb.Append(",");
            sb.Append("@FileCreateTime");
            sb.Append(",");
            sb.Append("@FileStatus");
            sb.Append(",");
            sb.Append("@FileSendTime");
            sb.Append(",");
            sb.Append("@FileSendDetails");
            sb.Append(",");
            sb.Append("@Remark");
            sb.Append(")");
            sb.Append(";");

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = (SQLiteConnection)aConn;
            comm.CommandText = sb.ToString();
            return comm;
        }
        /// <summary>
        /// 获取查询DbCommand命令
        /// </summary>
        /// <param name="aConn">SQLite数据库连接</param>
        /// <param name="aWhere">SQLWhere条件</param>
        /// <param name="aSorts">SQLSort排序多个</param>
        /// <param name="aGroups">SQLGroup分组多个</param>
        /// <param name="aColumns">SQLColumn字段选择多个（为空则获取全部字段）</param>
        /// <returns>查询DbCommand命令</returns>
        public DbCommand GetSelectCommand(System.Data.Common.DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Builds SELECT, then the column list, FROM, WHERE, GROUP BY and ORDER BY, in that
            // order. SQL requires that order, so the parser calls below must keep it.
            StringBuilder sb = new StringBuilder();
            List<SQLiteParameter> listPs = new List<SQLiteParameter>();

            sb.Append("SELECT ");
            // A null or empty column array selects all columns of this table. GetColumns returns
            // null when given no names, so its result can be passed here directly.
            if ((aColumns == null) || (aColumns.Length == 0))
            {
                sb.Append(MReportFile.TableName + ".* ");
            }
            else
            {
                // Each column is qualified with its table when one is set. For example, ("",
                // "FileName") and ("T", "FileStatus") give "FileName,T.FileStatus,"; the trailing
                // comma is then removed.
                foreach (SqlColumn item in aColumns)
                {
                    //增加 StringIsNullOrEmpty
                    if (string.IsNullOrEmpty(item.TableName))
                    {
                        sb.Append(item.ColumnName + ",");
                    }
                    else
                    {
                        sb.Append(item.TableName + "." + item.ColumnName + ",");
                    }
                }
                // This branch runs only when there is at least one column, so the last character
                // is always the comma appended in the loop.
                sb.Remove(sb.Length - 1, 1);    //移除最后的 ","
            }

            // The leading space separates FROM from the column list. After the removal above, that
            // list no longer ends in a separator.
            sb.Append(" FROM " + MReportFile.TableName + " ");

            //构造 条件 排序 分组 语句
            SQLiteParser.WhereToString(sb, aWhere, listPs);
            SQLiteParser.GroupToString(sb, aGroups);
            SQLiteParser.SortToString(sb, aSorts);

            sb.Append(";");

            SQLiteCommand comm = new SQLiteCommand();
            comm.Connection = (SQLiteConnection)aConn;
            comm.CommandText = sb.ToString();
            // Only the where clause produces parameters; grouping and sorting add text only.
            comm.Parameters.AddRange(listPs.ToArray());
            return comm;
        }
        /// <summary>
        /// 获取固定查询DbCommand命令
        /// </summary>
        /// <param name="aConn">SQLite数据库连接</param>
        /// <param name="device">所属设备</param>
        /// <param name="reportType">上报类型</param>
        /// <param name="aStartDate">举报开始时间</param>
        /// <param name="aEndDate">举报结束时间</param>
        /// <param name="aWhere">SQLWhere条件</param>
        /// <param name="aSorts">SQLSort排序多个</param>
        /// <param name="aGroups">SQLGroup分组多个</param>
        /// <param name="aColumns">SQLColumn字段选择多个（为空则获取全部字段）</param>
        /// <returns>查询DbCommand命令</returns>
        public DbCommand GetSelectFullCommand(System.Data.Common.DbConnection aConn, DeviceType device, ReportCatagory reportType, DateTime aStartDate, DateTime aEndDate, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            try
            {
                // Works like GetSelectCommand, but always filters by device, report type and
                // creation-time range, then adds the caller's own conditions.
                StringBuilder sb = new StringBuilder();
                List<SQLiteParameter> listPs = new List<SQLiteParameter>();

                sb.Append("SELECT ");
                if ((aColumns == null) || (aColumns.Length == 0))
                {
                    sb.Append(MReportFile.TableName + ".* ");
                }
                else
                {
                    foreach (SqlColumn item in aColumns)
                    {
                        //增加 StringIsNullOrEmpty
                        if (string.IsNullOrEmpty(item.TableName))
                        {
                            sb.Append(item.ColumnName + ",");
                        }
                        else
                        {
                            sb.Append(item.TableName + "." + item.ColumnName + ",");
                        }
                    }
                    sb.Remove(sb.Length - 1, 1);    //移除最后的 ","
                }

                sb.Append(" FROM " + MReportFile.TableName + " ");

                //构造 固定查询 条件语句
                List<SqlWhere> listWhere = new List<SqlWhere>();

                // The first condition uses connection sign None because nothing comes before it in
                // the WHERE clause. The enums are cast to int so they are compared as integer
                // values.
                SqlWhere whereDevice = GetWhereEqual(ESqlConnectionSign.None, "DeviceType", (int)device);
                listWhere.Add(whereDevice);

                // The report-type condition is joined to the device condition with AND.
                SqlWhere whereType = GetWhereEqual(ESqlConnectionSign.AND, "ReportType", (int)reportType);
                listWhere.Add(whereType);

                // The DateTime overload of GetWhereBetweenAnd turns aStartDate into a
                // start-of-range string and aEndDate into an end-of-range string before they are
                // compared with FileCreateTime.
                SqlWhere whereTime = GetWhereBetweenAnd(ESqlConnectionSign.AND, "FileCreateTime", aStartDate, aEndDate);
                listWhere.Add(whereTime);


                //构造 条件 排序 分组 语句
                if (aWhere != null && aWhere.Count > 0) listWhere.Add(new SqlWhere { Connection = ESqlConnectionSign.AND, Search = ESqlSearchSign.None, Wheres = aWhere });  //再拼接上一部分的 条件语句(括号内, 同一个WHERE)
                // listWhere always holds at least the three fixed conditions here, so the command
                // always has a WHERE clause.
                SQLiteParser.WhereToString(sb, listWhere, listPs);              //拼接 固定查询 语句
                SQLiteParser.GroupToString(sb, aGroups);
                SQLiteParser.SortToString(sb, aSorts);

                sb.Append(";");

                SQLiteCommand comm = new SQLiteCommand();
                comm.Connection = (SQLiteConnection)aConn;
                comm.CommandText = sb.ToString();
                comm.Parameters.AddRange(listPs.ToArray());
                return comm;
            }
            catch (Exception)
            {
                // Rethrows the same exception unchanged, so callers see any failure from building
                // the command as-is.
                throw;
            }
        }
        /// <summary>
        /// 获取更新DbCommand命令
        /// </summary>
        /// <param name="aConn">SQLite数据库连接</param>
        /// <param name="aWhere">SQLWhere条件</param>
        /// <param name="aColumns">字段（为空则返回空命令）</param>
        /// <returns>更新DbCommand命令</returns>
        public DbCommand GetUpdateCommand(System.Data.Common.DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            // With no columns to set there is no valid UPDATE, so a command whose text is just ";"
            // is returned, still bound to aConn.
            if ((aColumns == null) || (aColumns.Length == 0))
            {
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }
            else
            {
                // For aColumns {"FileStatus","FileSendTime"} the text becomes "UPDATE <table> SET
                // FileStatus=@FileStatus,FileSendTime=@FileSendTime", followed by the where
                // clause.
                StringBuilder sb = new StringBuilder();
                List<SQLiteParameter> listPs = new List<SQLiteParameter>();
                sb.Append("UPDATE " + MReportFile.TableName + " SET ");
                foreach (string item in aColumns)
                {
                    // Column names go into the SQL text as given; each placeholder is named after
                    // its column so that SetParameter(command, model, same columns) can bind it.
                    sb.Append(item + "=@" + item + ",");
                }
                // Removes the comma after the last assignment; the loop has run at least once
                // because the empty case returned above.
                sb.Remove(sb.Length - 1, 1);

                //构造条件语句
                SQLiteParser.WhereToString(sb, aWhere, listPs);
                sb.Append(";");

                SQLiteCommand comm = new SQLiteCommand();
                comm.Connection = (SQLiteConnection)aConn;
                comm.CommandText = sb.ToString();
                // Only the where parameters are attached; the SET placeholders still need
                // SetParameter with the model and the same column list.
                comm.Parameters.AddRange(listPs.ToArray());
                return comm;
            }
        }
        /// <summary>
        /// 获取更新DbCommand命令
        /// </summary>
        /// <param name="aConn">SQLite数据库连接</param>
        /// <param name="aUuid">文件唯一标识</param>
        /// <param name="aColumns">字段（为空则返回空命令）</param>
        /// <returns>更新DbCommand命令</returns>
        public DbCommand GetUpdateCommand(System.Data.Common.DbConnection aConn, long aUuid, params string[] aColumns)
        {
            // Same as the other update overload, but the row is picked by FileUuid rather than by
            // a caller-built where list.
            if ((aColumns == null) || (aColumns.Length == 0))
            {
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                List<SQLiteParameter> listPs = new List<SQLiteParameter>();
                sb.Append("UPDATE " + MReportFile.TableName + " SET ");
                foreach (string item in aColumns)
                {
                    sb.Append(item + "=@" + item + ",");
                }
                // Drops the comma after the last SET assignment, before the WHERE text is
                // appended.
                sb.Remove(sb.Length - 1, 1);

                //构造条件语句
                sb.Append(" WHERE FileUuid = @FileUuid");
                sb.Append(";");
                // Binds the key for the WHERE placeholder; the SET values are still left for
                // SetParameter.
                listPs.Add(new SQLiteParameter() { ParameterName = "FileUuid", Value = aUuid });

                SQLiteCommand comm = new SQLiteCommand();
                comm.Connection = (SQLiteConnection)aConn;
                comm.CommandText = sb.ToString();
                comm.Parameters.AddRange(listPs.ToArray());
                return comm;
            }
        }
        

        /// <summary>
        /// 获取最大值 SQLite直接支持 MAX 函数 故直接使用此函数即可
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aColumn">寻找最大值的列</param>
        /// <returns></returns>
        public Int64 GetMax(System.Data.Common.DbConnection aConn, string aColumn)
        {
            // The column name and table name are placed straight into the text; there are no
            // parameters. SQL MAX returns NULL when the table has no rows or every value in the
            // column is NULL, and the return value then depends on what MyConvert.ToLong gives for
            // that.
            string sql = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            return MyConvert.ToLong(ExecuteScalar(aConn, sql));
        }
        #endregion

        #region 语句构造....................
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Equal
        /// <para>[aConnectionSign] [aColumnName] [=] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Every where helper below passes this table's name as the first argument to the base
            // GetWhere, along with the operator that matches the helper.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Not Equal
        /// <para>[aConnectionSign] [aColumnName] [<>] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Same as the equal helper, but with the UnEqual search sign.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Between And
        /// <para>[aConnectionSign] [aColumnName] [BETWEEN] [aLeft] [AND] [aRight]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">小值</param>
        /// <param name="aRight">大值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, Int64 aLeft, Int64 aRight)
        {
            // The between overloads pack the bounds into a two-element array, lower bound first.
            // The array's element type matches the overload, so the base GetWhere receives typed
            // values.
            Int64[] value = new Int64[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Between And
        /// <para>[aConnectionSign] [aColumnName] [BETWEEN] [aLeft] [AND] [aRight]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">小值</param>
        /// <param name="aRight">大值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            // String bounds are passed through unchanged, unlike the DateTime overload, which
            // converts its bounds first.
            String[] value = new String[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Between And
        /// <para>[aConnectionSign] [aColumnName] [BETWEEN] [aLeft] [AND] [aRight]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">小值</param>
        /// <param name="aRight">大值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            // Int bounds are packed into an int array.
            int[] value = new int[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Between And
        /// <para>[aConnectionSign] [aColumnName] [BETWEEN] [aLeft] [AND] [aRight]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">小值</param>
        /// <param name="aRight">大值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            // Double bounds are packed into a double array.
            double[] value = new double[] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Between And
        /// <para>[aConnectionSign] [aColumnName] [BETWEEN] [aLeft] [AND] [aRight]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">小值</param>
        /// <param name="aRight">大值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            //日期转换成字符时候 应转为开始值 或 结束值
            string[] value = new string[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            // Both bounds are strings here, so a DateTime range reaches GetWhere in the same form
            // as the string overload.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 In
        /// <para>[aConnectionSign] [aColumnName] [IN] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值（根据类型确定是否追加单引号）</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<Int64> aValue)
        {
            // ToArray copies the list into the array that GetWhere receives. A null list throws
            // NullReferenceException, and an empty list passes an empty array.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 In
        /// <para>[aConnectionSign] [aColumnName] [IN] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值（根据类型确定是否追加单引号）</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Int values, otherwise the same as the Int64 overload.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 In
        /// <para>[aConnectionSign] [aColumnName] [IN] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值（根据类型确定是否追加单引号）</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            // String values, otherwise the same as the numeric overloads.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 NotIn
        /// <para>[aConnectionSign] [aColumnName] [NOT IN] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值（根据类型确定是否追加单引号）</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Same as the Contain helpers, but with the NotContain search sign.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 NotIn
        /// <para>[aConnectionSign] [aColumnName] [NOT IN] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值（根据类型确定是否追加单引号）</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<Int64> aValue)
        {
            // Int64 values, NotContain search sign.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 NotIn
        /// <para>[aConnectionSign] [aColumnName] [NOT IN] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值（根据类型确定是否追加单引号）</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            // String values, NotContain search sign.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Custom
        /// <para>[aConnectionSign] [aTag]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aTag">自定义标记</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // The column name is empty and the value is null because the condition is carried
            // entirely by aTag.
            return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 Like
        /// <para>[aConnectionSign] [aColumnName] [LIKE] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Trims the value and wraps it in % wildcards, so "  abc " becomes "%abc%" and matches
            // any text containing abc. A null aValue throws at Trim, and an empty one gives "%%",
            // which matches every non-NULL value.
            string value = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, value);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 NotExists
        /// <para>[aConnectionSign] [aColumnName] [NOT EXISTS] [(aTag)]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aTag">自定义样式</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // Passes no value; aTag supplies the expression that follows NOT EXISTS, and the
            // column name is passed along too.
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }
        /// <summary>
        /// 获取SqlWhere 条件语句对象 NotLike
        /// <para>[aConnectionSign] [aColumnName] [LIKE] [aValue]</para>
        /// </summary>
        /// <param name="aConnectionSign">条件组合墏号</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">值</param>
        /// <returns>SqlWhere</returns>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Uses the same trimming and % wrapping as GetWhereLike, but with the NotLike search
            // sign, so "abc" excludes any text containing abc.
            string value = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, value);
        }

        /// <summary>
        /// 获取排序语句
        /// </summary>
        /// <param name="aColumnName">列名</param>
        /// <param name="aOrder">排序方式（消除枚举）</param>
        /// <returns>SqlSort</returns>
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            // Delegates to the base overload that takes a table name, so the sort is tied to this
            // table.
            return GetSort(tableName, aColumnName, aOrder);
        }
        /// <summary>
        /// 获取分组语句
        /// </summary>
        /// <param name="aColumnName">列名</param>
        /// <returns>SqlGroup</returns>
        public SqlGroup GetGroup(string aColumnName)
        {
            // Delegates to the base overload with this table's name.
            return GetGroup(tableName, aColumnName);
        }
        /// <summary>
        /// 获取字段多个
        /// </summary>
        /// <param name="aColumnName">列名组</param>
        /// <returns>SqlColumn数组</returns>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Returns null rather than an empty array; the select builders read null as "all
            // columns".
            if ((aColumnName == null) || (aColumnName.Length == 0))
            {
                return null;
            }
            else
            {
                List<SqlColumn> list = new List<SqlColumn>();
                foreach (string item in aColumnName)
                {
                    // Each name becomes a SqlColumn tied to this table. Names are not checked
                    // against the table's columns, and their order and any duplicates are kept.
                    SqlColumn column = GetColumn(tableName, item);
                    list.Add(column);
                }

                return list.ToArray();
            }
        }
        #endregion

        #region 参数设置....................
        //注意 设置参数类型应根据 参数的实际类型 而不是根据实际值的类型
        /// <summary>
        /// 设置DbCommand参数 通用
        /// </summary>
        /// <param name="aComm">SQLite数据库命令</param>
        /// <param name="aData">举报文件表 实体类</param>
        public void SetParameter(DbCommand aComm, MReportFile aData)
        {
            // Sets all fifteen names that appear as placeholders in the insert and replace
            // commands, so a command from either one is fully bound after this call.
            base.SetParameter(aComm, "FileUuid", aData.GetFileUuid());
            base.SetParameter(aComm, "AccountID", aData.GetAccountID());
            base.SetParameter(aComm, "AccountName", aData.GetAccountName());
            base.SetParameter(aComm, "DeviceType", aData.GetDeviceType());
            base.SetParameter(aComm, "ReportStartDate", aData.GetReportStartDate());
            base.SetParameter(aComm, "ReportEndDate", aData.GetReportEndDate());
            base.SetParameter(aComm, "ReportType", aData.GetReportType());
            base.SetParameter(aComm, "ReportDetails", aData.GetReportDetails());
            base.SetParameter(aComm, "FileName", aData.GetFileName());
            base.SetParameter(aComm, "FileExtension", aData.GetFileExtension());
            base.SetParameter(aComm, "FileCreateTime", aData.GetFileCreateTime());
            base.SetParameter(aComm, "FileStatus", aData.GetFileStatus());
            base.SetParameter(aComm, "FileSendTime", aData.GetFileSendTime());
            base.SetParameter(aComm, "FileSendDetails", aData.GetFileSendDetails());
            base.SetParameter(aComm, "Remark", aData.GetRemark());
        }
        /// <summary>
        /// 设置DbCommand参数 指定列
        /// </summary>
        /// <param name="aComm">SQLite数据库命令</param>
        /// <param name="aModel">举报文件表 实体类</param>
        /// <param name="aColumns">字段多个</param>
        public void SetParameter(DbCommand aComm, MReportFile aModel, params string[] aColumns)
        {
            // Only the listed columns are bound, in the given order, which fits the column-list
            // update commands. A null aColumns throws when the loop starts.
            foreach (string item in aColumns)
            {
                // Each case binds the model value under the same name as the column, matching the
                // @column placeholders written by GetUpdateCommand.
                switch (item)
                {
                    case "FileUuid":
                        base.SetParameter(aComm, "FileUuid", aModel.GetFileUuid());
                        break;
                    case "AccountID":
                        base.SetParameter(aComm, "AccountID", aModel.GetAccountID());
                        break;
                    case "AccountName":
                        base.SetParameter(aComm, "AccountName", aModel.GetAccountName());
                        break;
                    case "DeviceType":
                        base.SetParameter(aComm, "DeviceType", aModel.GetDeviceType());
                        break;
                    case "ReportStartDate":
                        base.SetParameter(aComm, "ReportStartDate", aModel.GetReportStartDate());
                        break;
                    case "ReportEndDate":
                        base.SetParameter(aComm, "ReportEndDate", aModel.GetReportEndDate());
                        break;
                    case "ReportType":
                        base.SetParameter(aComm, "ReportType", aModel.GetReportType());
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
                    case "FileCreateTime":
                        base.SetParameter(aComm, "FileCreateTime", aModel.GetFileCreateTime());
                        break;
                    case "FileStatus":
                        base.SetParameter(aComm, "FileStatus", aModel.GetFileStatus());
                        break;
                    case "FileSendTime":
                        base.SetParameter(aComm, "FileSendTime", aModel.GetFileSendTime());
                        break;
                    case "FileSendDetails":
                        base.SetParameter(aComm, "FileSendDetails", aModel.GetFileSendDetails());
                        break;
                    case "Remark":
                        base.SetParameter(aComm, "Remark", aModel.GetRemark());
                        break;
                    default:
                        // Names that are not table columns are skipped without error. Here
                        // continue works like break, because the switch is the last statement in
                        // the loop body.
                        continue;
                }
            }
        }
        #endregion
    }
}
