/*
 * Builds SQLite commands for the plan table named by MPlan.TableName: delete, insert, replace,
 * select, update and a restore-style update. It also supplies helpers that create where, sort,
 * group and column descriptors tied to that table, and that bind MPlan values to command
 * parameters. SQL text is assembled in a StringBuilder. Caller-supplied where lists are rendered
 * by SQLiteParser.WhereToString into the same builder, and the parameters it collects go into a
 * shared list. Commands come back with their connection set but are not executed. Insert, replace
 * and column updates need a matching SetParameter call before execution to bind their
 * @placeholders.
 */
using System.Data.SQLite;
using System.Collections.Generic;
using Editor.DalSQLite;
using Report.DataInterface.Basic;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using Report.Model.MPlan;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Text;
using System.Data.Common;
using Pro.Common;
namespace Report.DataSqlite.ReportDB.Base
{
	///<summary>dPlan 的摘要说明</summary>
	public class DPlan : DBasic, IPlan
	{
		#region 属性变量
		/// <summary>
		/// Holds the same value as MPlan.TableName. GetMax and every descriptor helper below use
		/// this field, while the command builders read MPlan.TableName directly.
		/// </summary>
		private readonly string tableName = MPlan.TableName;
		#endregion
		#region 函数
		/// <summary>
		/// Deletes the rows matched by aWhere. SQLiteParser.WhereToString appends the condition
		/// text to strSQL and fills pars, and those parameters are then attached to the command.
		/// </summary>
		public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
		{
			StringBuilder strSQL = new StringBuilder();
			// The trailing space separates the table name from whatever clause WhereToString
			// appends.
			strSQL.Append("DELETE FROM " + MPlan.TableName + " ");
			List<SQLiteParameter> pars = new List<SQLiteParameter>();
			SQLiteParser.WhereToString(strSQL, aWhere, pars);
			strSQL.Append(";");
            // The connection is only assigned here, not opened. The caller opens and executes it.
            DbCommand aComm = new SQLiteCommand();
            aComm.Connection = aConn;
            aComm.CommandText = strSQL.ToString();
            aComm.Parameters.AddRange(pars.ToArray());
            return aComm;
		}
		/// <summary>
		/// 获取数据删除命令
		/// </summary>
		/// <param name="aConn"></param>
		/// <param name="aUuid"></param>
		/// <returns></returns>
		public  DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
		{
			// Deletes a single row by key. For aUuid 42 the text becomes "DELETE FROM <table>
			// WHERE PlanID = @PlanID;" with the PlanID parameter set to 42.
			StringBuilder strSQL = new StringBuilder();
			strSQL.Append("DELETE FROM " + MPlan.TableName + " ");
			List<SQLiteParameter> pars = new List<SQLiteParameter>();
			//构建where语句
			strSQL.Append(" WHERE PlanID = @PlanID");
			strSQL.Append(";");
			pars.Add(new SQLiteParameter { ParameterName = "PlanID", Value = aUuid });
            DbCommand aComm = new SQLiteCommand();
            aComm.Connection = aConn;
            aComm.CommandText = strSQL.ToString();
            aComm.Parameters.AddRange(pars.ToArray());
            return aComm;
		}
        /// <summary>
        /// 获取数据插入命令
        /// </summary>
        /// <param name="aConn"></param>
        
        /// <returns></returns>
		public DbCommand GetInsertCommand(DbConnection aConn)
		{
			// Lists nine columns and nine placeholders in the same order. Adding a column means
			// adding it in both lists here and in both SetParameter overloads, or a placeholder is
			// left unbound.
			StringBuilder strSQL = new StringBuilder();
			strSQL.Append("INSERT INTO " + MPlan.TableName + " (");
			strSQL.Append("PlanID");
			strSQL.Append(",");
			strSQL.Append("PlanName");
			strSQL.Append(",");
			strSQL.Append("RDate");
			strSQL.Append(",");
			strSQL.Append("RType");
			strSQL.Append(",");
			strSQL.Append("RCost");
			strSQL.Append(",");
			strSQL.Append("RImpression");
			strSQL.Append(",");
			strSQL.Append("RClick");
			strSQL.Append(",");
			strSQL.Append("RCtr");
			strSQL.Append(",");
			strSQL.Append("RCpc");
			strSQL.Append(") VALUES (");
			strSQL.Append("@PlanID");
			strSQL.Append(",");
			strSQL.Append("@PlanName");
			strSQL.Append(",");
			strSQL.Append("@RDate");
			strSQL.Append(",");
			strSQL.Append("@RType");
			strSQL.Append(",");
			strSQL.Append("@RCost");
			strSQL.Append(",");
			strSQL.Append("@RImpression");
			strSQL.Append(",");
			strSQL.Append("@RClick");
			strSQL.Append(",");
			strSQL.Append("@RCtr");
			strSQL.Append(",");
			strSQL.Append("@RCpc");
			strSQL.Append(")");
			strSQL.Append(";");
            // No parameters are attached. Call SetParameter(aComm, aData) before executing so
            // every @name gets a value.
            DbCommand aComm = new SQLiteCommand();
            aComm.Connection = aConn;
            aComm.CommandText = strSQL.ToString();
            return aComm;
		}
        /// <summary>
        /// 获取数据替代命令
        /// </summary>
        /// <param name="aConn"></param>
        
        /// <returns></returns>
		public DbCommand GetReplaceCommand(DbConnection aConn)
		{
			// Same column list as the insert, but REPLACE INTO is SQLite's INSERT OR REPLACE. A
			// row conflicting on a unique constraint is deleted and the new row inserted in its
			// place.
			StringBuilder strSQL = new StringBuilder();
			strSQL.Append("REPLACE INTO " + MPlan.TableName + " (");
			strSQL.Append("PlanID");
			strSQL.Append(",");
			strSQL.Append("PlanName");
			strSQL.Append(",");
			strSQL.Append("RDate");
			strSQL.Append(",");
			strSQL.Append("RType");
			strSQL.Append(",");
			strSQL.Append("RCost");
			strSQL.Append(",");
			strSQL.Append("RImpression");
			strSQL.Append(",");
			strSQL.Append("RClick");
			strSQL.Append(",");
			strSQL.Append("RCtr");
			strSQL.Append(",");
			strSQL.Append("RCpc");
			strSQL.Append(") VALUES (");
			strSQL.Append("@PlanID");
			strSQL.Append(",");
			strSQL.Append("@PlanName");
			strSQL.Append(",");
			strSQL.Append("@RDate");
			strSQL.Append(",");
			strSQL.Append("@RType");
			strSQL.Append(",");
			strSQL.Append("@RCost");
			strSQL.Append(",");
			strSQL.Append("@RImpression");
			strSQL.Append(",");
			strSQL.Append("@RClick");
			strSQL.Append(",");
			strSQL.Append("@RCtr");
			strSQL.Append(",");
			strSQL.Append("@RCpc");
			strSQL.Append(")");
			strSQL.Append(";");
            DbCommand aComm = new SQLiteCommand();
            aComm.Connection = aConn;
            aComm.CommandText = strSQL.ToString();
            return aComm;
		}
		/// <summary>
		/// Builds a SELECT over this table with optional column list, where, group and sort
		/// descriptors. Values from the where list are attached as parameters.
		/// </summary>
		public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts,  List<SqlGroup> aGroups, params SqlColumn[] aColumns)
		{
			StringBuilder strSQL = new StringBuilder();
			List<SQLiteParameter> pars = new List<SQLiteParameter>();

			strSQL.Append("SELECT ");
			// A null or empty column array selects every column of this table. GetColumns returns
			// null for no names, which lands here.
			if (aColumns == null || aColumns.Length == 0)
			{
				strSQL.Append(MPlan.TableName + ".* ");
			}
			else
			{
				foreach (SqlColumn aColumn in aColumns)
				{
					// A column without a table name is emitted bare, otherwise table-qualified.
					// For example, names PlanID and RCost qualified by table T give "SELECT
					// T.PlanID,T.RCost".
					if (string.IsNullOrEmpty(aColumn.TableName))
					{
						strSQL.Append(aColumn.ColumnName + ",");
					}
					else
					{
						strSQL.Append(aColumn.TableName + "." + aColumn.ColumnName + ",");
					}
				}
				// Drops the comma after the last column. The loop has run at least once because
				// the empty case was handled above.
				strSQL.Remove(strSQL.Length - 1, 1);
			}

			// WHERE, GROUP BY and ORDER BY must appear in this order in SQL. Reordering the three
			// parser calls would produce invalid statements.
			strSQL.Append(" FROM " + MPlan.TableName + " ");
			//构建where语句
			SQLiteParser.WhereToString(strSQL, aWhere, pars);
			//构建group语句
			SQLiteParser.GroupToString(strSQL, aGroups);
			//构建order语句
			SQLiteParser.SortToString(strSQL, aSorts);
			strSQL.Append(";");
            DbCommand aComm = new SQLiteCommand();
            aComm.Connection = aConn;
            aComm.CommandText = strSQL.ToString();
            aComm.Parameters.AddRange(pars.ToArray());
            return aComm;
        }        
		/// <summary>
		/// 获取数据更新命令
		/// </summary>
		/// <param name="aConn"></param>
		/// <param name="aWhere"></param>
		/// <param name="aColumns"></param>
		/// <returns></returns>
		public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
		{
			// With no columns to set, the command text is just ";", so executing it changes
			// nothing. The cast throws InvalidCastException if aConn is not a SQLiteConnection.
			if (aColumns == null || aColumns.Length == 0)
			{
				SQLiteCommand aCommand = new SQLiteCommand();
				aCommand.Connection = (SQLiteConnection)aConn;
				aCommand.CommandText = ";";
				return aCommand;
			}
			StringBuilder strSQL = new StringBuilder();
			List<SQLiteParameter> pars = new List<SQLiteParameter>();
			strSQL.Append("UPDATE " + MPlan.TableName + " SET ");
			//构建更新的栏位
			foreach (string aColumn in aColumns)
			{
				// Each column becomes "col=@col" inside the SQL text, so the names must be real
				// column names. For columns RCost and RClick the text is "UPDATE <table> SET
				// RCost=@RCost,RClick=@RClick". SetParameter(aComm, model, columns) with the same
				// array binds them.
				strSQL.Append(aColumn + "=@" + aColumn + ",");
			}
			// Removes the comma left after the last assignment.
			strSQL.Remove(strSQL.Length - 1, 1);
			//构建where语句
			SQLiteParser.WhereToString(strSQL, aWhere, pars);
			strSQL.Append(";");
            DbCommand aComm = new SQLiteCommand();
            aComm.Connection = aConn;
            aComm.CommandText = strSQL.ToString();
            aComm.Parameters.AddRange(pars.ToArray());
            return aComm;
		}
		/// <summary>
		/// 获取数据更新命令
		/// </summary>
		/// <param name="aConn"></param>
		/// <param name="aUuid"></param>
		/// <param name="aColumns"></param>
		/// <returns></returns>
		public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
		{
			// Same empty-column guard as the where-based overload: the command text is ";" and the
			// connection is cast to SQLiteConnection.
			if (aColumns == null || aColumns.Length == 0)
			{
				SQLiteCommand aComman = new SQLiteCommand();
                aComman.Connection = (SQLiteConnection)aConn;
				aComman.CommandText = ";";
				return aComman;
			}
			StringBuilder strSQL = new StringBuilder();
			List<SQLiteParameter> pars = new List<SQLiteParameter>();
			strSQL.Append("UPDATE " + MPlan.TableName + " SET ");
			//构建更新的栏位
			foreach (string aColumn in aColumns)
			{
				strSQL.Append(aColumn + "=@" + aColumn + ",");
			}
			strSQL.Remove(strSQL.Length - 1, 1);
			//构建where语句
			strSQL.Append(" WHERE PlanID = @PlanID");
			strSQL.Append(";");
			pars.Add(new SQLiteParameter { ParameterName = "PlanID", Value = aUuid });
            DbCommand aComm = new SQLiteCommand();
            aComm.Connection = aConn;
            aComm.CommandText = strSQL.ToString();
            aComm.Parameters.AddRange(pars.ToArray());
            return aComm;
		}
		/// <summary>
		/// 获取数据更新命令
		/// </summary>
		/// <param name="aConn"></param>
		/// <param name="aWhere"></param>
		/// <returns></returns>
		public DbCommand GetRestoreCommand(DbConnection aConn, List<SqlWhere> aWhere)
		{
			// Runs an UPDATE over the rows matched by aWhere that assigns PlanID to itself,
			// leaving every column value as it was.
			StringBuilder strSQL = new StringBuilder();
			List<SQLiteParameter> pars = new List<SQLiteParameter>();
			strSQL.Append("UPDATE " + MPlan.TableName + " SET PlanID=PlanID ");
			// Removes the trailing space appended on the previous line before the where clause is
			// added.
			strSQL.Remove(strSQL.Length - 1, 1);
			//构建where语句
			SQLiteParser.WhereToString(strSQL, aWhere, pars);
			strSQL.Append(";");
            DbCommand aComm = new SQLiteCommand();
            aComm.Connection = aConn;
            aComm.CommandText = strSQL.ToString();
            aComm.Parameters.AddRange(pars.ToArray());
            return aComm;
		}
		#endregion

		#region 快捷栏位
		/// <summary>
		/// 获取列中最大值
		/// </summary>
		/// <param name="aColumn">栏位</param>
		/// <returns></returns>
		public long GetMax(DbConnection aConn, string aColumn)
		{
			// Runs immediately through the inherited ExecuteScalar on aConn, unlike the builders
			// above. The column name is formatted into the text, so it must be a real column. If
			// the largest PlanID is 17, GetMax(conn, "PlanID") queries "SELECT MAX(PlanID) FROM
			// <table>;" and converts the scalar with MyConvert.ToLong.
			string sqlStr = string.Format("SELECT MAX({0}) FROM {1};", aColumn, this.tableName);
			return MyConvert.ToLong(this.ExecuteScalar(aConn, sqlStr));
		}
        #endregion

        #region where语句
        /// <summary>
        /// Every where helper passes this table's name to the inherited GetWhere, so the descriptor
        /// is tied to this table. aConnectionSign is passed through with each condition.
        /// </summary>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false, "");
        }
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false, "");
        }
        /// <summary>
        /// Each BetweenAnd overload packs its bounds into a two-element array, left bound first, of
        /// the argument's own type.
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            long[] aValue = new long[] { aLeft, aRight };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue);
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            string[] aValue = new string[] { aLeft, aRight };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue);
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            int[] aValue = new int[] { aLeft, aRight };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue);
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            double[] aValue = new double[] { aLeft, aRight };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue);
        }
        /// <summary>
        /// DateTime bounds are turned into strings by SQLiteParser.GetDateTimeBeginStr and
        /// GetDateTimeEndStr, so the descriptor holds a string pair like the string overload.
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            string[] aValue = new string[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, aValue);
        }
        /// <summary>
        /// The list is copied to an array for the descriptor. A null list throws
        /// NullReferenceException at ToArray.
        /// </summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray());
        }
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray());
        }
        /// <summary>
        /// Passes an empty column name and a null value; the condition is carried by aTag.
        /// </summary>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
        {
            return GetWhere(this.tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }
        /// <summary>
        /// Trims the value and wraps it in percent signs, so "abc " becomes "%abc%" and matches the
        /// text anywhere in the column. A null value throws at Trim.
        /// </summary>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            var aLike = "%" + aValue.Trim() + "%";
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, aLike);
        }
        /// <summary>
        /// Passes both the column name and aTag, with a null value.
        /// </summary>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
        {
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }
        /// <summary>
        /// Wraps the value the same way as GetWhereLike, "abc " giving "%abc%", and uses the
        /// NotLike search sign.
        /// </summary>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
        {
            var aLike = "%" + aValue.Trim() + "%";
            return GetWhere(this.tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, aLike);
        }
        #endregion

        #region sort group column
        /// <summary>
        /// Qualifies the sort column with this table through the inherited GetSort.
        /// </summary>
        public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
        {
            return GetSort(this.tableName, aColumnName, aOrder);
        }
        /// <summary>
        /// Qualifies the group column with this table through the inherited GetGroup.
        /// </summary>
        public SqlGroup GetGroup(string aColumnName)
        {
            return GetGroup(this.tableName, aColumnName);
        }
        /// <summary>
        /// Returns null rather than an empty array when no names are given, which GetSelectCommand
        /// turns into "&lt;table&gt;.*".
        /// </summary>
        public SqlColumn[] GetColumns(params string[] aColumnName)
        {
            if (aColumnName == null || aColumnName.Length == 0)
            {
                return null;
            }
            List<SqlColumn> aValue = new List<SqlColumn>();
            foreach (var aName in aColumnName)
            {
                // Each name is qualified with this table, so GetSelectCommand emits
                // "<table>.<name>".
                SqlColumn aSqlColumn = GetColumn(this.tableName, aName);
                aValue.Add(aSqlColumn);
            }
            return aValue.ToArray();
        }
        #endregion

		#region 函数操作

        /// <summary>
        /// Binds all nine columns from the model. It pairs with GetInsertCommand and
        /// GetReplaceCommand, whose text references exactly these nine names.
        /// </summary>
        public void SetParameter(DbCommand aComm,  MPlan aData)
		{
			SetParameter(aComm, "PlanID", aData.GetPlanID());
			SetParameter(aComm, "PlanName", aData.GetPlanName());
			SetParameter(aComm, "RDate", aData.GetRDate());
			SetParameter(aComm, "RType", aData.GetRType());
			SetParameter(aComm, "RCost", aData.GetRCost());
			SetParameter(aComm, "RImpression", aData.GetRImpression());
			SetParameter(aComm, "RClick", aData.GetRClick());
			SetParameter(aComm, "RCtr", aData.GetRCtr());
			SetParameter(aComm, "RCpc", aData.GetRCpc());
		}
        /// <summary>
        /// Binds only the named columns. It pairs with GetUpdateCommand when given the same column
        /// array.
        /// </summary>
        public void SetParameter(DbCommand aComm, MPlan aModel, params string[] aColumns)
        {
            foreach (string aColumn in aColumns)
            {
                // The switch has no default, so a name that is not one of the nine columns is
                // skipped and its placeholder is left unbound.
                switch (aColumn)
                {
                    case "PlanID": SetParameter(aComm, "PlanID", aModel.GetPlanID()); break;
                    case "PlanName": SetParameter(aComm, "PlanName", aModel.GetPlanName()); break;
                    case "RDate": SetParameter(aComm, "RDate", aModel.GetRDate()); break;
                    case "RType": SetParameter(aComm, "RType", aModel.GetRType()); break;
                    case "RCost": SetParameter(aComm, "RCost", aModel.GetRCost()); break;
                    case "RImpression": SetParameter(aComm, "RImpression", aModel.GetRImpression()); break;
                    case "RClick": SetParameter(aComm, "RClick", aModel.GetRClick()); break;
                    case "RCtr": SetParameter(aComm, "RCtr", aModel.GetRCtr()); break;
                    case "RCpc": SetParameter(aComm, "RCpc", aModel.GetRCpc()); break;
                }
            }
        }
		#endregion
	}
}
