  /*
   * Builds parameterized SQLite commands and query-condition objects for the MQuality table, and
   * copies an MQuality's values into command parameters. The command builders only produce SQL
   * text. Delete, select and condition-based update commands get their WHERE parameters from
   * SQLiteParser while the text is built. Insert, replace and the SET part of updates leave their
   * placeholders unbound, so the caller must pass the command to a SetParameter overload before
   * running it. The small factory methods fill in this table's name so callers can build SqlWhere,
   * SqlSort, SqlGroup and SqlColumn objects by column name alone, and then pass them back into
   * GetSelectCommand or the condition-based delete and update builders.
   */
  using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;

using Pro.Common;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using Report.Model.ReportDB.Base;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>
    /// 操作类MQuality
    /// </summary>
    public class DQuality : DBasic, IQuality
    {
        #region 一、基础类属性
        /// <summary>
        /// 表名
        /// </summary>
        private readonly string tableName = MQuality.TableName;
        #endregion

        #region 二、基础操作

        #region （一）SQL语句生成器

        /// <summary>
        /// 生成删除数据库数据语句
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">条件</param>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            // Builds "DELETE FROM <table>" and lets SQLiteParser.WhereToString append the
            // conditions. The same call fills the parameter list, so the placeholders in the text
            // and the parameter objects attached below come from one source and stay in step.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM " + MQuality.TableName + " ");

            List<SQLiteParameter> parameters = new List<SQLiteParameter> { };
            // This must run after the table name and before the closing ";" because it appends
            // straight onto the builder.
            Editor.DalSQLite.SQLiteParser.WhereToString(strSql, aWhere, parameters);
            strSql.Append(";");

            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(parameters.ToArray());
            return comm;
        }

        /// <summary>
        /// 生成删除数据库数据语句
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aUuid">删除ID</param>
        public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
        {
            // Deletes the one row whose KeywordID equals aUuid. For aUuid = 42 the text is "DELETE
            // FROM <table>  WHERE KeywordID = @KeywordID;" and it carries one parameter with the
            // value 42.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM " + MQuality.TableName + " ");

            List<SQLiteParameter> parameters = new List<SQLiteParameter> { };
            strSql.Append(" WHERE KeywordID = @KeywordID");
            strSql.Append(";");

            // The parameter name must match the @KeywordID placeholder above, or the WHERE clause
            // gets no value.
            parameters.Add(new SQLiteParameter { ParameterName = "KeywordID", Value = aUuid });
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(parameters.ToArray());
            return comm;
        }

        /// <summary>
        /// 生成插入数据库数据语句
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            // Lists the nine columns and their nine placeholders in the same order. No parameters
            // are attached here, so the caller must bind all nine before executing, for example
            // with SetParameter(comm, data), which sets exactly these names.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO " + MQuality.TableName + " (");
            strSql.Append("KeywordID");
            strSql.Append(",");
            strSql.Append("KeywordName");
            strSql.Append(",");
            strSql.Append("PlanID");
            strSql.Append(",");
            strSql.Append("PlanName");
            strSql.Append(",");
            strSql.Append("GroupID");
            strSql.Append(",");
            strSql.Append("GroupName");
            strSql.Append(",");
            strSql.Append("Quality");
            strSql.Append(",");
            strSql.Append("MobileQuality");
            strSql.Append(",");
            strSql.Append("UpdateTime");
            strSql.Append(") VALUES (");
            strSql.Append("@KeywordID");
            strSql.Append(",");
            strSql.Append("@KeywordName");
            strSql.Append(",");
            strSql.Append("@PlanID");
            strSql.Append(",");
            strSql.Append("@PlanName");
            strSql.Append(",");
            strSql.Append("@GroupID");
            strSql.Append(",");
            strSql.Append("@GroupName");
            strSql.Append(",");
            strSql.Append("@Quality");
            strSql.Append(",");
            strSql.Append("@MobileQuality");
            strSql.Append(",");
            strSql.Append("@UpdateTime");
            strSql.Append(")");
            strSql.Append(";");

            // No Parameters.AddRange call here. The returned command is only usable after a
            // SetParameter overload has filled every @ placeholder.
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();

            return comm;
        }

        /// <summary>
        /// 生成更新数据库数据语句
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            // Same column and placeholder list as the insert, but uses SQLite's REPLACE INTO. When
            // the new row breaks a UNIQUE or PRIMARY KEY constraint, SQLite deletes the
            // conflicting row and then inserts this one, instead of failing.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("REPLACE INTO " + MQuality.TableName + " (");
            strSql.Append("KeywordID");
            strSql.Append(",");
            strSql.Append("KeywordName");
            strSql.Append(",");
            strSql.Append("PlanID");
            strSql.Append(",");
            strSql.Append("PlanName");
            strSql.Append(",");
            strSql.Append("GroupID");
            strSql.Append(",");
            strSql.Append("GroupName");
            strSql.Append(",");
            strSql.Append("Quality");
            strSql.Append(",");
            strSql.Append("MobileQuality");
            strSql.Append(",");
            strSql.Append("UpdateTime");
            strSql.Append(") VALUES (");
            strSql.Append("@KeywordID");
            strSql.Append(",");
            strSql.Append("@KeywordName");
            strSql.Append(",");
            strSql.Append("@PlanID");
            strSql.Append(",");
            strSql.Append("@PlanName");
            strSql.Append(",");
            strSql.Append("@GroupID");
            strSql.Append(",");
            strSql.Append("@GroupName");
            strSql.Append(",");
            strSql.Append("@Quality");
            strSql.Append(",");
            strSql.Append("@MobileQuality");
            strSql.Append(",");
            strSql.Append("@UpdateTime");
            strSql.Append(")");
            strSql.Append(";");

            // As with the insert, the caller must bind all nine placeholders, typically with
            // SetParameter(comm, data).
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();

            return comm;
        }

        /// <summary>
        /// 生成查询数据库数据语句
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Assembles SELECT <columns> FROM <table>, followed by the WHERE, GROUP and SORT
            // fragments. Only the parameters produced by the WHERE conditions are attached.
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> parameters = new List<SQLiteParameter> { };
            strSql.Append("SELECT ");
            // With no columns it selects "<table>.*". GetColumns returns null when given no names,
            // so its result can be passed here directly to mean every column.
            if (aColumns == null || aColumns.Length == 0)
            {
                strSql.Append(MQuality.TableName + ".* ");
            }
            else
            {
                // A column with no table name is written bare; otherwise it is qualified. For
                // example, {"" , "Quality"} and {"T", "PlanID"} give "Quality,T.PlanID,".
                foreach (SqlColumn _Column in aColumns)
                {
                    if (string.IsNullOrEmpty(_Column.TableName))
                    {
                        strSql.Append(_Column.ColumnName + ",");
                    }
                    else
                    {
                        strSql.Append(_Column.TableName + "." + _Column.ColumnName + ",");
                    }
                }
                // Drops the trailing comma. This is only reached when at least one column was
                // appended, so it never cuts into "SELECT ".
                strSql.Remove(strSql.Length - 1, 1);
            }

            strSql.Append(" FROM " + MQuality.TableName + " ");
            // The fragments are appended in WHERE, GROUP, SORT order, which is the clause order
            // SQL expects. Reordering these calls changes the statement text.
            Editor.DalSQLite.SQLiteParser.WhereToString(strSql, aWhere, parameters);
            Editor.DalSQLite.SQLiteParser.GroupToString(strSql, aGroups);
            Editor.DalSQLite.SQLiteParser.SortToString(strSql, aSorts);
            strSql.Append(";");

            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            // Only the WHERE parameters exist at this point. Grouping and sorting add text only.
            comm.Parameters.AddRange(parameters.ToArray());
            return comm;
        }

        /// <summary>
        /// 生成修改数据库数据语句
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aWhere">条件</param>
        /// <param name="aColumns">修改列</param>
        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
        {
            // With nothing to set it returns a command whose text is just ";". The cast throws
            // InvalidCastException if aConn is not a SQLiteConnection.
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }

            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> parameters = new List<SQLiteParameter> { };
            strSql.Append("UPDATE " + MQuality.TableName + " SET ");
            foreach (string _columnName in aColumns)
            {
                // Each name becomes "name=@name,". For example, ["Quality","UpdateTime"] gives
                // "SET Quality=@Quality,UpdateTime=@UpdateTime," before the trailing comma is
                // removed.
                strSql.Append(_columnName + "=@" + _columnName + ",");
            }
            strSql.Remove(strSql.Length - 1, 1);
            // The WHERE parameters are attached by this call, but the SET placeholders are not.
            // The caller must call SetParameter(comm, model, columns) with the same column list to
            // bind them.
            Editor.DalSQLite.SQLiteParser.WhereToString(strSql, aWhere, parameters);

            strSql.Append(";");

            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(parameters.ToArray());
            return comm;
        }

        /// <summary>
        /// 生成修改数据库数据语句
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aUuid">修改ID</param>
        /// <param name="aColumns">修改列</param>
        public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
        {
            // Same SET building as the condition-based overload, but it matches a single row by
            // KeywordID instead of a SqlWhere list.
            if (aColumns == null || aColumns.Length == 0)
            {
                return new SQLiteCommand { Connection = (SQLiteConnection)aConn, CommandText = ";" };
            }

            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> parameters = new List<SQLiteParameter> { };
            strSql.Append("UPDATE " + MQuality.TableName + " SET ");
            foreach (string _columnName in aColumns)
            {
                strSql.Append(_columnName + "=@" + _columnName + ",");
            }
            strSql.Remove(strSql.Length - 1, 1);
            // For aUuid = 7 and columns ["Quality"] the text is "UPDATE <table> SET
            // Quality=@Quality WHERE KeywordID = @KeywordID;".
            strSql.Append(" WHERE KeywordID = @KeywordID");
            strSql.Append(";");

            // If aColumns also contains "KeywordID", the SET and WHERE parts share this one
            // @KeywordID placeholder, so the statement cannot change a row's key to a different
            // value.
            parameters.Add(new SQLiteParameter { ParameterName = "KeywordID", Value = aUuid });
            DbCommand comm = new SQLiteCommand();
            comm.Connection = aConn;
            comm.CommandText = strSql.ToString();
            comm.Parameters.AddRange(parameters.ToArray());
            return comm;
        }

        #endregion

        #region （二）数据操作
        /// <summary>
        /// 获取最大值
        /// </summary>
        /// <param name="aConn">数据库连接</param>
        /// <param name="aColumn">列</param>
        public long GetMax(DbConnection aConn, string aColumn)
        {
            // The column name goes into the SQL text as given. On an empty table MAX returns NULL,
            // and the long returned then depends on how MyConvert.ToLong treats that result.
            string sql = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            return MyConvert.ToLong(ExecuteScalar(aConn, sql));
        }

        #region 生成WHERE对象

        /// <summary>
        /// 获取等于
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            // Every condition factory below qualifies the column with this table's name and passes
            // false and "" as the last two arguments, except GetWhereCustom and GetWhereNotExists,
            // which pass their own tag.
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false, "");
        }

        /// <summary>
        /// 获取不等于
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false, "");
        }


        /// <summary>
        /// 获取在左右区间
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            // The two bounds travel as one two-element array, [left, right]. For example, 10 and
            // 20 give {10, 20} for a BetweenAnd condition.
            long[] values = new long[] { aLeft, aRight };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
        }

        /// <summary>
        /// 获取在左右区间
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            string[] values = new string[] { aLeft, aRight };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
        }

        /// <summary>
        /// 获取在左右区间
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            int[] values = new int[] { aLeft, aRight };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
        }
        /// <summary>
        /// 获取在左右区间
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            double[] values = new double[] { aLeft, aRight };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
        }
        /// <summary>
        /// 获取在左右区间
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aLeft">左值</param>
        /// <param name="aRight">右值</param>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            // The DateTime bounds are not passed as they are. The left bound goes through
            // GetDateTimeBeginStr and the right through GetDateTimeEndStr, so the condition holds
            // two strings.
            string[] values = new string[] { Editor.DalSQLite.SQLiteParser.GetDateTimeBeginStr(aLeft), Editor.DalSQLite.SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
        }

        /// <summary>
        /// 获取在列表中
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            // The list is copied to an array. A null list throws NullReferenceException at
            // ToArray, and an empty list becomes an empty array whose rendering is left to the
            // parser.
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 获取在列表中
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 获取在列表中
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }


        /// <summary>
        /// 获取在列表外
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            // Same copying rules as GetWhereContain: null throws, and an empty list becomes an
            // empty array.
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 获取不在列表中
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 获取在列表外
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }

        /// <summary>
        /// 获取自定义
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aTag">比较值</param>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            // A custom condition has no column name and a null value. Its content is carried only
            // in aTag.
            return GetWhere(this.tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }

        /// <summary>
        /// 获取模糊匹配
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Trims the input and wraps it in "%" so it matches anywhere in the column. For
            // example, "  red shoe " becomes "%red shoe%". Any "%" or "_" inside aValue still acts
            // as a LIKE wildcard, and a null aValue throws at Trim.
            string value = "%" + aValue.Trim() + "%";
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, value, false, "");
        }

        /// <summary>
        /// 获取不存在
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aTag">自定义条件</param>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            // The value is null here. The condition's content comes from aTag together with the
            // column name.
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }

        /// <summary>
        /// 获取模糊不匹配
        /// </summary>
        /// <param name="aConnectionSign">连接符</param>
        /// <param name="aColumnName">列名</param>
        /// <param name="aValue">比较值</param>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            // Same trimming and "%" wrapping as GetWhereLike, including the exception on a null
            // aValue.
            string value = "%" + aValue.Trim() + "%";
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, value, false, "");
        }

        #endregion

        #region 生成Sort对象

        /// <summary>
        /// 获取排序对象
        /// </summary>
        /// <param name="aColumnName">列名</param>
        /// <param name="aOrder">升降标志</param>
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            // Qualifies the sort column with this table's name so callers pass only the column.
            return GetSort(this.tableName, aColumnName, aOrder);
        }

        #endregion

        #region 生成Group对象

        /// <summary>
        /// 获取分类对象
        /// </summary>
        /// <param name="aColumnName">列名</param>
        public SqlGroup GetGroup(string aColumnName)
        {
            // Qualifies the group column with this table's name.
            return GetGroup(this.tableName, aColumnName);
        }
        #endregion

        #region 生成Column对象

        /// <summary>
        /// 获取查询列
        /// </summary>
        /// <param name="aColumnName">列名</param>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            // Returning null rather than an empty array lets the result go straight to
            // GetSelectCommand, which selects "<table>.*" for null.
            if (aColumnName == null || aColumnName.Length == 0)
                return null;

            List<SqlColumn> columns = new List<SqlColumn> { };
            foreach (string _column in aColumnName)
            {
                // Every name is qualified with this table. For example, ("Quality","PlanID")
                // yields two SqlColumn objects for "<table>.Quality" and "<table>.PlanID".
                SqlColumn _Column = GetColumn(this.tableName, _column);
                columns.Add(_Column);
            }
            return columns.ToArray();

        }
        #endregion



        #endregion

        #region （三）参数操作

        /// <summary>
        /// 设置DbCommand参数
        /// </summary>
        /// <param name="aComm">DbCommand对象</param>
        /// <param name="aData">要解析的对象</param>
        public void SetParameter(DbCommand aComm, MQuality aData)
        {
            // Binds all nine placeholders used by the insert and replace commands. The names here
            // must match those placeholders exactly.
            SetParameter(aComm, "KeywordID", aData.GetKeywordID());
            SetParameter(aComm, "KeywordName", aData.GetKeywordName());
            SetParameter(aComm, "PlanID", aData.GetPlanID());
            SetParameter(aComm, "PlanName", aData.GetPlanName());
            SetParameter(aComm, "GroupID", aData.GetGroupID());
            SetParameter(aComm, "GroupName", aData.GetGroupName());
            SetParameter(aComm, "Quality", aData.GetQuality());
            SetParameter(aComm, "MobileQuality", aData.GetMobileQuality());
            SetParameter(aComm, "UpdateTime", aData.GetUpdateTime());
        }

        /// <summary>
        /// 设置DbCommand参数
        /// </summary>
        /// <param name="aComm">DbCommand对象</param>
        /// <param name="aModel">要解析的对象</param>
        /// <param name="aColumns">要解析参数</param>
        public void SetParameter(DbCommand aComm, MQuality aModel, params string[] aColumns)
        {
            foreach (string _column in aColumns)
            {
                // String switch matching is case-sensitive, and unknown names fall through to
                // default without effect. For example, "quality" binds nothing, and the @Quality
                // placeholder from GetUpdateCommand stays unbound.
                switch (_column)
                {
                    case "KeywordID":
                        SetParameter(aComm, "KeywordID", aModel.GetKeywordID());
                        break;
                    case "KeywordName":
                        SetParameter(aComm, "KeywordName", aModel.GetKeywordName());
                        break;
                    case "PlanID":
                        SetParameter(aComm, "PlanID", aModel.GetPlanID());
                        break;
                    case "PlanName":
                        SetParameter(aComm, "PlanName", aModel.GetPlanName());
                        break;
                    case "GroupID":
                        SetParameter(aComm, "GroupID", aModel.GetGroupID());
                        break;
                    case "GroupName":
                        SetParameter(aComm, "GroupName", aModel.GetGroupName());
                        break;
                    case "Quality":
                        SetParameter(aComm, "Quality", aModel.GetQuality());
                        break;
                    case "MobileQuality":
                        SetParameter(aComm, "MobileQuality", aModel.GetMobileQuality());
                        break;
                    case "UpdateTime":
                        SetParameter(aComm, "UpdateTime", aModel.GetUpdateTime());
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #endregion
    }
}
