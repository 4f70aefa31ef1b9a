/*
 * Builds SQLite commands and query pieces for the table named by MDBVersion.TableName, whose rows
 * hold DatabaseID, DataBaseVer, ProgramVer and UpdateTime. Insert, replace, update, delete and
 * select commands come back bound to the caller's connection but are not run here. Where-clause
 * parameters are gathered by SQLiteParser.WhereToString. Value parameters for insert, replace and
 * column updates must be added afterwards through SetParameter. The GetWhere*, GetSort, GetGroup
 * and GetColumns helpers build the SqlWhere, SqlSort, SqlGroup and SqlColumn objects that the
 * select, update and delete builders take, each tagged with this table's name; GetMax is the one
 * member here that executes SQL.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Text;
using Report.DataInterface.ReportDB.Common;
using Report.Model;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Editor.DalSQLite;
using Pro.Common;
using Report.DataSqlite.Base;

namespace Report.DataSqlite.ReportDB.Common
{
	/// <summary>
	/// Implements IDBVersion on top of DBasic, whose GetWhere, GetSort, GetGroup, GetColumn,
	/// SetParameter and ExecuteScalar helpers do the shared work for every member below.
	/// </summary>
	public class DDBVersion : DBasic, IDBVersion
	{
		/// <summary>
		/// Table name passed to every base helper so built clauses refer to this table; the command
		/// builders read MDBVersion.TableName directly instead.
		/// </summary>
		private readonly string tableName = MDBVersion.TableName;
		#region IDBVersion 成员
		/// <summary>
		/// WhereToString appends the condition text to sb and fills the parameter list, and those
		/// parameters are then copied onto the command, so the text and its bound values stay in
		/// step.
		/// </summary>
		public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("DELETE FROM " + MDBVersion.TableName + " ");
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			SQLiteParser.WhereToString(sb, aWhere, parameters);
			sb.Append(";");
			DbCommand command = new SQLiteCommand();
			command.Connection = aConn;
			command.CommandText = sb.ToString();
			command.Parameters.AddRange(parameters.ToArray());
			return command;
		}
		public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("DELETE FROM " + MDBVersion.TableName + " ");
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			sb.Append(" WHERE DatabaseID = @DatabaseID");
			sb.Append(";");
			parameters.Add(new SQLiteParameter() { ParameterName = "DatabaseID", Value = aUuid });
			DbCommand command = new SQLiteCommand();
			command.Connection = aConn;
			command.CommandText = sb.ToString();
			command.Parameters.AddRange(parameters.ToArray());
			return command;
		}
		/// <summary>
		/// The text names four parameters but none are added here; call SetParameter(command, data)
		/// with the full model before executing.
		/// </summary>
		public DbCommand GetInsertCommand(DbConnection aConn)
		{   
			StringBuilder sb = new StringBuilder();
			sb.Append("INSERT INTO " + MDBVersion.TableName + " (");
			sb.Append("DatabaseID");
			sb.Append(",");
			sb.Append("DataBaseVer");
			sb.Append(",");
			sb.Append("ProgramVer");
			sb.Append(",");
			sb.Append("UpdateTime");
			sb.Append(") VALUES (");
			sb.Append("@DatabaseID");
			sb.Append(",");
			sb.Append("@DataBaseVer");
			sb.Append(",");
			sb.Append("@ProgramVer");
			sb.Append(",");
			sb.Append("@UpdateTime");
			sb.Append(")");
			sb.Append(";");
			DbCommand command = new SQLiteCommand();
			command.Connection = aConn;
			command.CommandText = sb.ToString();
			return command;
		}
		/// <summary>
		/// SQLite's REPLACE removes any existing row whose unique constraint conflicts with the new
		/// values and then inserts, so it works as insert-or-overwrite; its four parameters must
		/// also be supplied through SetParameter.
		/// </summary>
		public DbCommand GetReplaceCommand(DbConnection aConn)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("REPLACE INTO " + MDBVersion.TableName + " (");
			sb.Append("DatabaseID");
			sb.Append(",");
			sb.Append("DataBaseVer");
			sb.Append(",");
			sb.Append("ProgramVer");
			sb.Append(",");
			sb.Append("UpdateTime");
			sb.Append(") VALUES (");
			sb.Append("@DatabaseID");
			sb.Append(",");
			sb.Append("@DataBaseVer");
			sb.Append(",");
			sb.Append("@ProgramVer");
			sb.Append(",");
			sb.Append("@UpdateTime");
			sb.Append(")");
			sb.Append(";");
			DbCommand command = new SQLiteCommand();
			command.Connection = aConn;
			command.CommandText = sb.ToString();
			return command;
		}
		/// <summary>
		/// Clause order is SELECT, FROM, WHERE, GROUP BY, ORDER BY, which SQL requires, so the
		/// parser calls must keep this sequence.
		/// </summary>
		public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
		{
			StringBuilder sb = new StringBuilder();
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			sb.Append("SELECT ");
			// A null or empty column list, which GetColumns returns for no names, selects every
			// column of the table.
			if (aColumns == null || aColumns.Length == 0)
			{
				sb.Append(MDBVersion.TableName + ".* ");
			}
			else
			{
				foreach (SqlColumn column in aColumns)
				{
					// Columns without a table name are written bare, others as table.column.
					if (string.IsNullOrEmpty(column.TableName))
					{
						sb.Append(column.ColumnName + ",");
					}
					else
					{
						sb.Append(column.TableName + "." + column.ColumnName + ",");
					}
				}
				// Drops the trailing comma; columns A and B give "A,B," and then "A,B".
				sb.Remove(sb.Length - 1, 1);
			}
			sb.Append(" FROM " + MDBVersion.TableName + " ");
			SQLiteParser.WhereToString(sb, aWhere, parameters);
			SQLiteParser.GroupToString(sb, aGroups);
			SQLiteParser.SortToString(sb, aSorts);
			sb.Append(";");
			DbCommand command = new SQLiteCommand();
			command.Connection = aConn;
			command.CommandText = sb.ToString();
			command.Parameters.AddRange(parameters.ToArray());
			return command;
		}
		public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
		{
			// With no columns there is nothing to SET, so a command whose text is only ";" is
			// returned; the cast needs aConn to be a SQLiteConnection.
			if (aColumns == null || aColumns.Length == 0)
			{
				return new SQLiteCommand() { Connection = (SQLiteConnection)aConn, CommandText = ";" };
			}
			StringBuilder sb = new StringBuilder();
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			sb.Append("UPDATE " + MDBVersion.TableName + " SET ");
			foreach (string column in aColumns)
			{
				// Columns ProgramVer and UpdateTime give
				// "ProgramVer=@ProgramVer,UpdateTime=@UpdateTime," before the last comma is
				// removed.
				sb.Append(column + "=@" + column + ",");
			}
			sb.Remove(sb.Length - 1, 1);
			// Only the where parameters are added to the command here; the SET values still need
			// binding.
			SQLiteParser.WhereToString(sb, aWhere, parameters);
			sb.Append(";");
			DbCommand command = new SQLiteCommand();
			command.Connection = aConn;
			command.CommandText = sb.ToString();
			command.Parameters.AddRange(parameters.ToArray());
			return command;
		}
		/// <summary>
		/// Same as the list-based update but keyed on DatabaseID, which is bound to aUuid here.
		/// </summary>
		public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
		{
			if (aColumns == null || aColumns.Length == 0)
			{
				return new SQLiteCommand() { Connection = (SQLiteConnection)aConn, CommandText = ";" };
			}
			StringBuilder sb = new StringBuilder();
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			sb.Append("UPDATE " + MDBVersion.TableName + " SET ");
			foreach (string column in aColumns)
			{
				sb.Append(column + "=@" + column + ",");
			}
			sb.Remove(sb.Length - 1, 1);
			sb.Append(" WHERE DatabaseID = @DatabaseID");
			sb.Append(";");
			parameters.Add(new SQLiteParameter() { ParameterName = "DatabaseID", Value = aUuid });
			DbCommand command = new SQLiteCommand();
			command.Connection = aConn;
			command.CommandText = sb.ToString();
			command.Parameters.AddRange(parameters.ToArray());
			return command;
		}
        public long GetMax(DbConnection aConn, string aColumn)
        {
            // Column and table are formatted into the SQL text, not bound as parameters;
            // "UpdateTime" gives "SELECT MAX(UpdateTime) FROM <table>;".
            string sql = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            // The scalar result is converted by MyConvert.ToLong, so non-numeric columns depend on
            // that conversion.
            return MyConvert.ToLong(this.ExecuteScalar(aConn, sql, new DbParameter[0]));
        }
		/// <summary>
		/// Equality and inequality conditions carry a single value; the false and empty-string
		/// arguments are passed unchanged for every non-custom condition.
		/// </summary>
		public Report.Model.SQL.Model.SqlWhere GetWhereEqual(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, Object aValue)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false, "");
			return where;
		}
		public Report.Model.SQL.Model.SqlWhere GetWhereNotEqual(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, Object aValue)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false, "");
			return where;
		}
		/// <summary>
		/// Each BetweenAnd overload packs its bounds into a two-element array in left, right order,
		/// so the lower bound must come first.
		/// </summary>
		public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
        {
            long[] values = { aLeft, aRight };
            SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
            return where;
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
        {
            string[] values = { aLeft, aRight };
            SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
            return where;
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
        {
            int[] values = { aLeft, aRight };
            SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
            return where;
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
        {
            double[] values = { aLeft, aRight };
            SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
            return where;
        }
        /// <summary>
        /// Dates are turned into strings by GetDateTimeBeginStr and GetDateTimeEndStr, so the
        /// comparison uses whatever text those helpers produce for each bound.
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
        {
            string[] values = { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, values, false, "");
            return where;
        }
        /// <summary>
        /// The list is copied with ToArray, so a null list throws, and later changes to the list do
        /// not affect the condition.
        /// </summary>
        public Report.Model.SQL.Model.SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
			return where;
		}
		public Report.Model.SQL.Model.SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<Int32> aValue)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
			return where;
		}
		public Report.Model.SQL.Model.SqlWhere GetWhereContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
			return where;
		}
		public Report.Model.SQL.Model.SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<Int32> aValue)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
			return where;
		}
		public Report.Model.SQL.Model.SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
			return where;
		}
		public Report.Model.SQL.Model.SqlWhere GetWhereNotContain(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
			return where;
		}
		/// <summary>
		/// A custom condition has no column or value; its text comes entirely from aTag.
		/// </summary>
		public Report.Model.SQL.Model.SqlWhere GetWhereCustom(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aTag)
		{
			SqlWhere where = this.GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
			return where;
		}
		public Report.Model.SQL.Model.SqlWhere GetWhereLike(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
		{
			// Trims and wraps the value in wildcards, so " abc " becomes "%abc%" and matches abc
			// anywhere in the column; a null aValue throws.
			string value = "%" + aValue.Trim() + "%";
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, value, false, "");
			return where;
		}
		/// <summary>
		/// Passes aTag with the column and no value, leaving the NOT EXISTS text to the base
		/// helper.
		/// </summary>
		public Report.Model.SQL.Model.SqlWhere GetWhereNotExists(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
		{
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
			return where;
		}
		public Report.Model.SQL.Model.SqlWhere GetWhereNotLike(Report.Model.SQL.Enum.ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
		{
			// Same wildcard wrapping as GetWhereLike, used for the negated match.
			string value = "%" + aValue.Trim() + "%";
			SqlWhere where = this.GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, value, false, "");
			return where;
		}
		/// <summary>
		/// Sorting and grouping are delegated to the base helpers with this table's name attached.
		/// </summary>
		public Report.Model.SQL.Model.SqlSort GetSort(string aColumnName, Report.Model.SQL.Enum.ESqlOrder aOrder)
		{
			return this.GetSort(tableName, aColumnName, aOrder);
		}
		public Report.Model.SQL.Model.SqlGroup GetGroup(string aColumnName)
		{
			return this.GetGroup(tableName, aColumnName);
		}
		public Report.Model.SQL.Model.SqlColumn[] GetColumns(params string[] aColumnName)
		{
			// Returns null, not an empty array, so GetSelectCommand falls back to selecting all
			// columns.
			if (aColumnName == null || aColumnName.Length == 0)
			{
				return null;
			}
			List<SqlColumn> list = new List<SqlColumn>();
			foreach (string column in aColumnName)
			{
				SqlColumn col = this.GetColumn(tableName, column);
				list.Add(col);
			}
			return list.ToArray();
		}
		/// <summary>
		/// Binds all four columns and pairs with GetInsertCommand and GetReplaceCommand, whose text
		/// names exactly these parameters.
		/// </summary>
		public void SetParameter(DbCommand aComm, MDBVersion aData)
		{
			base.SetParameter(aComm, "DatabaseID", aData.GetDatabaseID());
			base.SetParameter(aComm, "DataBaseVer", aData.GetDataBaseVer());
			base.SetParameter(aComm, "ProgramVer", aData.GetProgramVer());
			base.SetParameter(aComm, "UpdateTime", aData.GetUpdateTime());
		}
		/// <summary>
		/// Binds only the named columns for the update builders; names must match exactly,
		/// including case.
		/// </summary>
		public void SetParameter(DbCommand aComm, MDBVersion aModel, params string[] aColumns)
		{
			foreach (string column in aColumns)
			{
				switch (column)
				{
					case "DatabaseID":
						base.SetParameter(aComm, "DatabaseID", aModel.GetDatabaseID());
						break;
					case "DataBaseVer":
						base.SetParameter(aComm, "DataBaseVer", aModel.GetDataBaseVer());
						break;
					case "ProgramVer":
						base.SetParameter(aComm, "ProgramVer", aModel.GetProgramVer());
						break;
					case "UpdateTime":
						base.SetParameter(aComm, "UpdateTime", aModel.GetUpdateTime());
						break;
					// Unknown names are skipped silently, so a misspelled column leaves its @
					// parameter in the update text unbound.
					default:
						break;
				}
			}
		}
		#endregion
	}
}
