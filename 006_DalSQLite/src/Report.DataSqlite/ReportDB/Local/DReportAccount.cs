/*
 * Builds SQLite commands and condition objects for the account table named by
 * MReportAccount.TableName. Each Get...Command method assembles SQL text in a StringBuilder, binds
 * it to the caller's connection and returns it without running it; GetMax is the only method here
 * that runs a query itself. Where, sort, group and column objects come from the GetWhere...,
 * GetSort, GetGroup and GetColumns helpers. SQLiteParser turns them into SQL, and any parameters
 * it collects are attached to the command. Insert, replace and update commands carry only
 * placeholders for row values, so the caller fills them through the SetParameter overloads before
 * executing.
 */
using Pro.Common;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;
using Report.DataSqlite.Base;
using Editor.DalSQLite;
using Report.DataInterface.ReportDB.Local;
using Report.Model.MReportClient;

namespace Report.DataSqlite.ReportDB.Local
{
    /// <summary>
    /// 账户的数据访问类
    /// </summary>
    public class DReportAccount : DBasic, IReportAccount
    {       
        /// <summary>
        /// 表名
        /// </summary>
        private readonly string tableName = MReportAccount.TableName;

        /// <summary>
        /// 获取删除命令
        /// </summary>
        /// <param name="aConn"></param>
        /// <param name="aWhere"></param>
        /// <returns></returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<Report.Model.SQL.Model.SqlWhere> aWhere)
        {
            StringBuilder tSb = new StringBuilder();
            // The trailing space keeps the table name apart from whatever clause WhereToString
            // appends next.
            tSb.Append(@"DELETE FROM " + MReportAccount.TableName + @" ");
            // Receives the parameters that WhereToString creates while rendering the conditions;
            // they are attached to the command further down.
            List<SQLiteParameter> lSqlParams = new List<SQLiteParameter>();
            //条件转换
            SQLiteParser.WhereToString(tSb, aWhere, lSqlParams);
            //结束符
            tSb.Append(";");

            DbCommand lCmd = new SQLiteCommand();
            lCmd.Connection = aConn;
            lCmd.CommandText = tSb.ToString();
            // The condition placeholders written into the text get their values only from this
            // list, so this step must follow WhereToString.
            lCmd.Parameters.AddRange(lSqlParams.ToArray());
            // Returned without being executed; the caller runs it and is responsible for disposing
            // it.
            return lCmd;
        }

        /// <summary>
        /// 获取删除命令
        /// </summary>
        /// <param name="aConn">SQL连接对象</param>
        /// <param name="aUuid">用户id</param>
        /// <returns>命令</returns>
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            StringBuilder tSb = new StringBuilder();
            tSb.Append(@"DELETE FROM " + MReportAccount.TableName + @" ");
            List<SQLiteParameter> lSqlParams = new List<SQLiteParameter>();
            // Fixed key condition, so the text becomes DELETE FROM <table> WHERE CrmAdwordsID =
            // @CrmAdwordsID; and removes only rows whose key equals aUuid.
            string lWhereStr = @" WHERE CrmAdwordsID = @CrmAdwordsID";
            tSb.Append(lWhereStr);
            tSb.Append(";");

            // The parameter name matches the @CrmAdwordsID placeholder above. aUuid is the only
            // value this statement needs, so the returned command can run as it is.
            lSqlParams.Add(new SQLiteParameter { ParameterName = "CrmAdwordsID", Value = aUuid });//用户唯一Id
            
            DbCommand lDbCommand = new SQLiteCommand();
            lDbCommand.Connection = aConn;
            lDbCommand.CommandText = tSb.ToString();
            lDbCommand.Parameters.AddRange(lSqlParams.ToArray());
            return lDbCommand;
        }

        /// <summary>
        /// 插入命令
        /// </summary>
        /// <param name="aConn"></param>
        /// <returns></returns>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            StringBuilder tSb = new StringBuilder();
            // The column list and the VALUES list must keep the same order and names, because
            // SetParameter later binds each @Name placeholder by that name.
            tSb.Append(@"INSERT INTO " + MReportAccount.TableName + @" (");
    tSb.Append(@"CrmAdwordsID");
    tSb.Append(@",");
    tSb.Append(@"CompanyName");
    tSb.Append(@",");
    tSb.Append(@"IsSendSms");
    tSb.Append(@",");
    tSb.Append(@"EmailTemplate");
    tSb.Append(@",");
    tSb.Append(@"IsIgnore");
    tSb.Append(@",");
    tSb.Append(@"Status");
    tSb.Append(@",");
    tSb.Append(@"Remark");
            // After this point the text reads INSERT INTO <table>
            // (CrmAdwordsID,CompanyName,IsSendSms,EmailTemplate,IsIgnore,Status,Remark) VALUES (
            // followed by the matching placeholders.
            tSb.Append(@") VALUES (");
    tSb.Append(@"@CrmAdwordsID");
    tSb.Append(@",");
    tSb.Append(@"@CompanyName");
    tSb.Append(@",");
    tSb.Append(@"@IsSendSms");
    tSb.Append(@",");
    tSb.Append(@"@EmailTemplate");
    tSb.Append(@",");
    tSb.Append(@"@IsIgnore");
    tSb.Append(@",");
    tSb.Append(@"@Status");
    tSb.Append(@",");
    tSb.Append(@"@Remark");
            tSb.Append(@")");
            tSb.Append(";");

            // No parameters are attached here. SetParameter(command, model) binds all seven
            // placeholders and must be called before the command is executed.
            DbCommand lDbCommand = new SQLiteCommand();
            lDbCommand.Connection = aConn;
            lDbCommand.CommandText = tSb.ToString();
            return lDbCommand;
        }

        /// <summary>
        /// 替换命令
        /// </summary>
        /// <param name="aConn"></param>
        /// <returns></returns>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            StringBuilder tSb = new StringBuilder();
            // Uses the same seven columns and placeholders as GetInsertCommand. REPLACE INTO makes
            // SQLite delete any existing row that conflicts on a unique or primary key, then
            // insert this one, so the whole row is written over.
            tSb.Append(@"REPLACE INTO " + MReportAccount.TableName + @" (");
    tSb.Append(@"CrmAdwordsID");
    tSb.Append(@",");
    tSb.Append(@"CompanyName");
    tSb.Append(@",");
    tSb.Append(@"IsSendSms");
    tSb.Append(@",");
    tSb.Append(@"EmailTemplate");
    tSb.Append(@",");
    tSb.Append(@"IsIgnore");
    tSb.Append(@",");
    tSb.Append(@"Status");
    tSb.Append(@",");
    tSb.Append(@"Remark");
            tSb.Append(@") VALUES (");
    tSb.Append(@"@CrmAdwordsID");
    tSb.Append(@",");
    tSb.Append(@"@CompanyName");
    tSb.Append(@",");
    tSb.Append(@"@IsSendSms");
    tSb.Append(@",");
    tSb.Append(@"@EmailTemplate");
    tSb.Append(@",");
    tSb.Append(@"@IsIgnore");
    tSb.Append(@",");
    tSb.Append(@"@Status");
    tSb.Append(@",");
    tSb.Append(@"@Remark");
            tSb.Append(@")");
            tSb.Append(";");

            // As with the insert command, values are bound afterwards through
            // SetParameter(command, model).
            DbCommand lDbCommand = new SQLiteCommand();
            lDbCommand.Connection = aConn;
            lDbCommand.CommandText = tSb.ToString();
            return lDbCommand;
        }

        /// <summary>
        /// 获取查询命令
        /// </summary>
        /// <param name="aConn"></param>
        /// <param name="aWhere"></param>
        /// <param name="aSorts"></param>
        /// <param name="aGroups"></param>
        /// <param name="aColumns"></param>
        /// <returns></returns>
        public DbCommand GetSelectCommand(DbConnection aConn, List<Report.Model.SQL.Model.SqlWhere> aWhere,
            List<Report.Model.SQL.Model.SqlSort> aSorts, List<Report.Model.SQL.Model.SqlGroup> aGroups, params Report.Model.SQL.Model.SqlColumn[] aColumns)
        {
            StringBuilder tSb = new StringBuilder();
            List<SQLiteParameter> lSqlParams = new List<SQLiteParameter>();
            tSb.Append("SELECT ");
            // When no columns are requested, every column of the account table is selected; this
            // includes the null that GetColumns returns for an empty name list.
            if (aColumns == null || aColumns.Length == 0)
            {
                tSb.Append(@MReportAccount.TableName+@".* ");
            }
            else
            {
                // Each column is written with its table prefix when one is set, then a comma. For
                // example, (no table, Status) and (T, Remark) give "Status,T.Remark," before the
                // trim below.
                foreach (Report.Model.SQL.Model.SqlColumn tColumnName in aColumns)
                {
                    if (String.IsNullOrEmpty(tColumnName.TableName))
                    {
                        tSb.Append(tColumnName.ColumnName + @",");
                    }
                    else
                    {
                        tSb.Append(tColumnName.TableName + @"." + tColumnName.ColumnName + @",");
                    }
                }
                // Drops the comma left after the last column. This branch only runs with at least
                // one column, so there is always a comma to drop.
                tSb.Remove(tSb.Length - 1, 1);
            }
            tSb.Append(" FROM " + MReportAccount.TableName + " ");
            // The renderers are called in this order because SQL requires WHERE before GROUP BY
            // and GROUP BY before ORDER BY.
            SQLiteParser.WhereToString(tSb, aWhere, lSqlParams);
            SQLiteParser.GroupToString(tSb, aGroups);
            SQLiteParser.SortToString(tSb, aSorts);
            tSb.Append(";");

            DbCommand lCmd = new SQLiteCommand();
            lCmd.Connection = aConn;
            lCmd.CommandText = tSb.ToString();
            // Only parameters produced by the where conditions exist for a select; sorts, groups
            // and columns add none to the list.
            lCmd.Parameters.AddRange(lSqlParams.ToArray());
            return lCmd;
        }

        /// <summary>
        /// 获取修改命令
        /// </summary>
        /// <param name="aConn">SQL连接对象</param>
        /// <param name="aWhere">条件</param>
        /// <param name="aColumns">需要修改的列</param>
        /// <returns>命令</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<Report.Model.SQL.Model.SqlWhere> aWhere, params string[] aColumns)
        {
            #region 验证部分
            // With no columns there is nothing to SET, so a command whose text is only ";" is
            // returned instead. The cast means aConn must be a SQLiteConnection, otherwise an
            // InvalidCastException is thrown.
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand() { Connection=(SQLiteConnection)aConn,CommandText=";"};
            }
            #endregion

            StringBuilder tSb = new StringBuilder();
            List<SQLiteParameter> lSqlParams = new List<SQLiteParameter>();
            tSb.Append(@"UPDATE " + MReportAccount.TableName + @" SET ");
            // Each column becomes Col=@Col with a comma. For (Status, Remark) the text is UPDATE
            // <table> SET Status=@Status,Remark=@Remark once the trailing comma is removed.
            foreach (string tColumnName in aColumns)
            {
                tSb.Append(tColumnName + @"=@" + tColumnName + @",");
            }
            // Removes the last comma; the earlier return makes sure at least one column was
            // written.
            tSb.Remove(tSb.Length - 1, 1);
            //条件转换
            SQLiteParser.WhereToString(tSb, aWhere, lSqlParams);
            tSb.Append(";");

            DbCommand lCmd = new SQLiteCommand();
            lCmd.Connection = aConn;
            lCmd.CommandText = tSb.ToString();
            // Only the condition parameters are attached here. SetParameter(command, model,
            // columns) binds just the names it is given, so passing the same column list covers
            // every SET placeholder.
            lCmd.Parameters.AddRange(lSqlParams.ToArray());
            return lCmd;
        }

        /// <summary>
        /// 获取修改命令
        /// </summary>
        /// <param name="aConn">SQL连接对象</param>
        /// <param name="aUuid">Id</param>
        /// <param name="aColumns">需要修改的列</param>
        /// <returns>命令</returns>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            #region 验证部分
            // Same empty-column rule and connection cast as the condition-based overload above.
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand() { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }
            #endregion

            StringBuilder tSb = new StringBuilder();
            List<SQLiteParameter> lSqlParams = new List<SQLiteParameter>();
            tSb.Append(@"UPDATE " + MReportAccount.TableName + @" SET ");
            foreach (string tColumnName in aColumns)
            {
                // Builds the SET list the same way as the condition-based overload: Col=@Col for
                // each name, with the last comma trimmed.
                tSb.Append(tColumnName + @"=@" + tColumnName + @",");
            }
            tSb.Remove(tSb.Length - 1, 1);
            //条件转换
            string lWhereStr = @" WHERE CrmAdwordsID = @CrmAdwordsID";
            tSb.Append(lWhereStr);
            tSb.Append(";");

            // If CrmAdwordsID is itself in aColumns, its SET placeholder and this WHERE
            // placeholder share the single name @CrmAdwordsID, so they share one parameter value.
            lSqlParams.Add(new SQLiteParameter { ParameterName = "CrmAdwordsID", Value = aUuid });//用户唯一id

            DbCommand lDbCommand = new SQLiteCommand();
            lDbCommand.Connection = aConn;
            lDbCommand.CommandText = tSb.ToString();
            lDbCommand.Parameters.AddRange(lSqlParams.ToArray());
            return lDbCommand;
        }

        /// <summary>
        /// 获取最大值
        /// </summary>
        /// <param name="aConn">SQL连接对象</param>
        /// <param name="aColumn">要取最大值的列</param>
        /// <returns></returns>
        public Int64 GetMax(DbConnection aConn, string aColumn)
        {
            // Column and table names are formatted directly into the SQL text rather than bound as
            // parameters. MAX over an empty table yields NULL, and that result is passed to
            // MyConvert.ToLong as it is.
            string lSqlStr = String.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            return MyConvert.ToLong(ExecuteScalar(aConn, lSqlStr));
        }

        /// <summary>
        /// 获取等于条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereEqual(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Every condition helper below supplies tableName and one ESqlSearchSign to the shared
            // GetWhere. SQLiteParser renders the result when it is passed in a where list to a
            // command method.
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Equal, aValue);
        }

        /// <summary>
        /// 获取不等于条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereNotEqual(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Identical to GetWhereEqual except for the UnEqual search sign.
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.UnEqual, aValue);
        }

        /// <summary>
        /// 之间条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            // Both bounds travel as one two-element array with the lower bound first; for example,
            // (10, 20) becomes {10, 20}.
            long[] tValue = { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, tValue);
        }

        /// <summary>
        /// 之间条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            // Same two-element packing as the long overload, for string bounds.
            string[] tValue = { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, tValue);
        }

        /// <summary>
        /// 之间条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            // Same two-element packing for int bounds.
            int[] tValue = { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, tValue);
        }

        /// <summary>
        /// 之间条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            // Same two-element packing for double bounds.
            double[] tValue = { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, tValue);
        }

        /// <summary>
        /// 之间条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aLeft"></param>
        /// <param name="aRight"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // DateTime bounds are converted to strings before packing: the left one through
            // GetDateTimeBeginStr and the right one through GetDateTimeEndStr.
            string[] tValue = { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.BetweenAnd, tValue);
        }

        /// <summary>
        /// 包含条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // The list is copied to an array for GetWhere; a null list throws
            // NullReferenceException at ToArray.
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 包含条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Same as the long overload, with int values copied to an array.
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 包含条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            // Same as the long overload, with string values copied to an array.
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Contain, aValue.ToArray());
        }

        /// <summary>
        /// 不包含条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Mirrors GetWhereContain but with the NotContain sign; a null list likewise throws at
            // ToArray.
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 不包含条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 不包含条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotContain, aValue.ToArray());
        }

        /// <summary>
        /// 自定义
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aTag"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereCustom(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aTag)
        {
            // A custom condition carries no column and no value; aTag is handed to GetWhere in the
            // last argument position.
            return GetWhere(tableName, "", aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Custom, null, false, aTag);
        }

        /// <summary>
        /// 模糊搜索
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereLike(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Trims the input and wraps it in % wildcards, so "  abc " becomes "%abc%" and matches
            // any value containing abc. A null aValue throws at Trim.
            string tValue = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.Like, tValue);
        }

        /// <summary>
        /// 不存在条件
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aTag"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereNotExists(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // As with GetWhereCustom, no value is passed and aTag goes in the last argument
            // position, but the column name is kept.
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotExists, null, false, aTag);
        }

        /// <summary>
        /// 模糊不匹配
        /// </summary>
        /// <param name="aConnectionSign"></param>
        /// <param name="aColumnName"></param>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public Report.Model.SQL.Model.SqlWhere GetWhereNotLike(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Same trimming and % wrapping as GetWhereLike, paired with the NotLike sign.
            string tValue = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, Report.Model.SQL.Enum.ESqlSearchSign.NotLike, tValue);
        }

        /// <summary>
        /// Fixes the table to tableName; the result is meant for the aSorts list of
        /// GetSelectCommand.
        /// </summary>
        public Report.Model.SQL.Model.SqlSort GetSort(string aColumnName, Report.Model.SQL.Enum.ESqlOrder aOrder)
        {
            return GetSort(tableName, aColumnName, aOrder);
        }

        /// <summary>
        /// Fixes the table to tableName; the result is meant for the aGroups list of
        /// GetSelectCommand.
        /// </summary>
        public Report.Model.SQL.Model.SqlGroup GetGroup(string aColumnName)
        {
            return GetGroup(tableName, aColumnName);
        }

        public Report.Model.SQL.Model.SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Returns null rather than an empty array when no names are given, and
            // GetSelectCommand treats null as select-all.
            if (aColumnName == null || aColumnName.Length == 0)
            {
                return null;
            }
            List<Report.Model.SQL.Model.SqlColumn> lColumns = new List<Report.Model.SQL.Model.SqlColumn>();
            // Names are kept in the order given, and duplicates are kept too, so repeated names
            // produce repeated entries in the SELECT list.
            foreach (string tColumnName in aColumnName)
            {
                Report.Model.SQL.Model.SqlColumn tColumn = GetColumn(tableName, tColumnName);
                lColumns.Add(tColumn);
            }
            return lColumns.ToArray();
        }

        /// <summary>
        /// 设置model参数
        /// </summary>
        /// <param name="aComm">命令</param>
        /// <param name="aData">model</param>
        public void SetParameter(DbCommand aComm, MReportAccount aData)
        {
            // Binds all seven placeholders used by the insert and replace commands, taking each
            // value from the model's getter under the same name used in the SQL text.
            SetParameter(aComm, "CrmAdwordsID", aData.GetCrmAdwordsID());
            SetParameter(aComm, "CompanyName", aData.GetCompanyName());
            SetParameter(aComm, "IsSendSms", aData.GetIsSendSms());
            SetParameter(aComm, "EmailTemplate", aData.GetEmailTemplate());
            SetParameter(aComm, "IsIgnore", aData.GetIsIgnore());
            SetParameter(aComm, "Status", aData.GetStatus());
            SetParameter(aComm, "Remark", aData.GetRemark());
        }

        /// <summary>
        /// 设置model参数
        /// </summary>
        /// <param name="aComm">命令</param>
        /// <param name="aModel">model</param>
        /// <param name="aColumns">需要设置的参数列</param>
        public void SetParameter(DbCommand aComm, MReportAccount aModel, params string[] aColumns)
        {
            // Binds only the named columns, in the given order, to match the SET list of an update
            // command. A name that appears twice makes SetParameter run twice for it.
            foreach (string tColumn in aColumns)
            {
    // Matching is exact and case-sensitive, because a switch on a string compares it ordinally.
    switch (tColumn)
    {
        case "CrmAdwordsID":
			SetParameter(aComm, "CrmAdwordsID", aModel.GetCrmAdwordsID());
			break;
		case "CompanyName":
			SetParameter(aComm, "CompanyName", aModel.GetCompanyName());
			break;
		case "IsSendSms":
			SetParameter(aComm, "IsSendSms", aModel.GetIsSendSms());
			break;
		case "EmailTemplate":
			SetParameter(aComm, "EmailTemplate", aModel.GetEmailTemplate());
			break;
		case "IsIgnore":
			SetParameter(aComm, "IsIgnore", aModel.GetIsIgnore());
			break;
		case "Status":
			SetParameter(aComm, "Status", aModel.GetStatus());
			break;
		case "Remark":
			SetParameter(aComm, "Remark", aModel.GetRemark());
			break;
        // Unrecognised names are skipped without error, so a name outside these seven leaves its
        // @placeholder without a value from this method.
        default:
			break;
    }
}
        }  
  }
}
