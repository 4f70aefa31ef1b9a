/*
 * Builds the SQLite commands for the MIdeaRpt table (delete, insert, replace, select and update)
 * and creates where, sort, group and column descriptors bound to that table's name. Table and
 * column names are written straight into the SQL text, while values travel as named parameters.
 * Where clauses go through SQLiteParser.WhereToString, which appends the clause text and fills the
 * parameter list that is then attached to the command. Insert, replace and update commands come
 * back with placeholders but no value parameters, so a caller must fill them through one of the
 * SetParameter overloads before executing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Editor.DalSQLite;
using Report.Model.MIdea;
using System.Data.Common;
using System.Data.SQLite;
using Report.DataSqlite.Base;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Pro.Common;
using Report.DataInterface.ReportDB.Basic;

namespace Report.DataSqlite.ReportDB.Base
{
	/// <summary>
	/// All descriptor helpers pass the cached tableName, so conditions, sorts, groups and columns
	/// built here always refer to MIdeaRpt's table.
	/// </summary>
	public class DIdeaRpt : DBasic, IIdeaRpt
	{
		/// <summary>
		/// Clause text and parameters come from the same WhereToString call, so the placeholder
		/// names in the text line up with the parameters added to the command.
		/// </summary>
		public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("DELETE FROM " + MIdeaRpt.TableName + " ");
			List<SQLiteParameter> plist = new List<SQLiteParameter>();
			SQLiteParser.WhereToString(sb, aWhere, plist);
			sb.Append(";");
			DbCommand sqlComm = new SQLiteCommand();
			sqlComm.Connection = aConn;
			sqlComm.CommandText = sb.ToString();
			sqlComm.Parameters.AddRange(plist.ToArray());
			return sqlComm;
		}

		/// <summary>
		/// Deletes the rows whose IdeaID equals aUuid, bound as a single parameter rather than
		/// through a where list.
		/// </summary>
		public DbCommand GetDeleteCommand(DbConnection aConn, long aUuid)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("DELETE FROM " + MIdeaRpt.TableName + " ");
			List<SQLiteParameter> plist = new List<SQLiteParameter>();
			sb.Append(" WHERE IdeaID = @IdeaID");
			sb.Append(";");
			plist.Add(new SQLiteParameter() { ParameterName = "IdeaID", Value = aUuid });
			DbCommand sqlComm = new SQLiteCommand();
			sqlComm.Connection = aConn;
			sqlComm.CommandText = sb.ToString();
			sqlComm.Parameters.AddRange(plist.ToArray());
			return sqlComm;
		}

		/// <summary>
		/// Column list and VALUES list must stay in the same order and hold the same 15 names; the
		/// command is returned without parameters, and SetParameter(aComm, aData) supplies all 15
		/// values by name.
		/// </summary>
		public DbCommand GetInsertCommand(DbConnection aConn)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("INSERT INTO " + MIdeaRpt.TableName + " (");
			sb.Append("IdeaID");
			sb.Append(",");
			sb.Append("IdeaTitle");
			sb.Append(",");
			sb.Append("IdeaDes1");
			sb.Append(",");
			sb.Append("IdeaDes2");
			sb.Append(",");
			sb.Append("PlanID");
			sb.Append(",");
			sb.Append("PlanName");
			sb.Append(",");
			sb.Append("GroupID");
			sb.Append(",");
			sb.Append("GroupName");
			sb.Append(",");
			sb.Append("RDate");
			sb.Append(",");
			sb.Append("RType");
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
			// Each placeholder repeats its column name, so adding a column means editing both
			// lists here, both lists in GetReplaceCommand and both SetParameter overloads.
			sb.Append(") VALUES (");
			sb.Append("@IdeaID");
			sb.Append(",");
			sb.Append("@IdeaTitle");
			sb.Append(",");
			sb.Append("@IdeaDes1");
			sb.Append(",");
			sb.Append("@IdeaDes2");
			sb.Append(",");
			sb.Append("@PlanID");
			sb.Append(",");
			sb.Append("@PlanName");
			sb.Append(",");
			sb.Append("@GroupID");
			sb.Append(",");
			sb.Append("@GroupName");
			sb.Append(",");
			sb.Append("@RDate");
			sb.Append(",");
			sb.Append("@RType");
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
			DbCommand sqlComm = new SQLiteCommand();
			sqlComm.Connection = aConn;
			sqlComm.CommandText = sb.ToString();
			return sqlComm;
		}

		/// <summary>
		/// Identical to GetInsertCommand except for the keyword: SQLite's REPLACE deletes any
		/// existing row that conflicts on a unique or primary key and then inserts the new one.
		/// </summary>
		public DbCommand GetReplaceCommand(DbConnection aConn)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("REPLACE INTO " + MIdeaRpt.TableName + " (");
			sb.Append("IdeaID");
			sb.Append(",");
			sb.Append("IdeaTitle");
			sb.Append(",");
			sb.Append("IdeaDes1");
			sb.Append(",");
			sb.Append("IdeaDes2");
			sb.Append(",");
			sb.Append("PlanID");
			sb.Append(",");
			sb.Append("PlanName");
			sb.Append(",");
			sb.Append("GroupID");
			sb.Append(",");
			sb.Append("GroupName");
			sb.Append(",");
			sb.Append("RDate");
			sb.Append(",");
			sb.Append("RType");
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
			sb.Append("@IdeaID");
			sb.Append(",");
			sb.Append("@IdeaTitle");
			sb.Append(",");
			sb.Append("@IdeaDes1");
			sb.Append(",");
			sb.Append("@IdeaDes2");
			sb.Append(",");
			sb.Append("@PlanID");
			sb.Append(",");
			sb.Append("@PlanName");
			sb.Append(",");
			sb.Append("@GroupID");
			sb.Append(",");
			sb.Append("@GroupName");
			sb.Append(",");
			sb.Append("@RDate");
			sb.Append(",");
			sb.Append("@RType");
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
			DbCommand sqlComm = new SQLiteCommand();
			sqlComm.Connection = aConn;
			sqlComm.CommandText = sb.ToString();
			return sqlComm;
		}

		/// <summary>
		/// Example: columns A (no table name) and B (table name T) give "SELECT A,T.B FROM
		/// &lt;table&gt; ", followed by any WHERE, GROUP BY and ORDER BY text.
		/// </summary>
		public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
		{
			StringBuilder sb = new StringBuilder();
			List<SQLiteParameter> plist = new List<SQLiteParameter>();
			sb.Append("SELECT ");
			// A null or empty column array selects every column of this table, which is also what
			// GetColumns returns when given no names.
			if (aColumns == null || aColumns.Length == 0)
			{
				sb.Append(MIdeaRpt.TableName + ".* ");
			}
			else
			{
				foreach (SqlColumn col in aColumns)
				{
					if (string.IsNullOrEmpty(col.TableName))
					{
						sb.Append(col.ColumnName + ",");
					}
					else
					{
						sb.Append(col.TableName + "." + col.ColumnName + ",");
					}
				}
				// Drops the comma left after the last column; the branch is reached only when at
				// least one column was appended.
				sb.Remove(sb.Length - 1, 1);
			}
			sb.Append(" FROM " + MIdeaRpt.TableName + " ");
			// The calls must stay in this order because SQL requires WHERE before GROUP BY and
			// GROUP BY before ORDER BY; only the where step adds parameters.
			SQLiteParser.WhereToString(sb, aWhere, plist);
			SQLiteParser.GroupToString(sb, aGroups);
			SQLiteParser.SortToString(sb, aSorts);
			sb.Append(";");
			DbCommand sqlComm = new SQLiteCommand();
			sqlComm.Connection = aConn;
			sqlComm.CommandText = sb.ToString();
			sqlComm.Parameters.AddRange(plist.ToArray());
			return sqlComm;
		}

		/// <summary>
		/// With no columns to set, the returned command's text is just ";", so executing it changes
		/// nothing.
		/// </summary>
		public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
		{
			if (aColumns == null || aColumns.Length == 0)
			{
				return new SQLiteCommand()
				{
					Connection = aConn as SQLiteConnection,
					CommandText = ";"
				};
			}
			StringBuilder sb = new StringBuilder();
			List<SQLiteParameter> plist = new List<SQLiteParameter>();
			sb.Append("UPDATE " + MIdeaRpt.TableName + " SET ");
			// Example: columns {"RCost","RClick"} give "UPDATE <table> SET
			// RCost=@RCost,RClick=@RClick" before the trailing comma is removed and the where text
			// is appended.
			foreach (string one in aColumns)
			{
				sb.Append(one + "=@" + one + ",");
			}
			sb.Remove(sb.Length - 1, 1);
			// Only the where parameters are attached here; the SET values must come from
			// SetParameter(aComm, aModel, aColumns) called with the same column names.
			SQLiteParser.WhereToString(sb, aWhere, plist);
			sb.Append(";");
			DbCommand sqlComm = new SQLiteCommand();
			sqlComm.Connection = aConn;
			sqlComm.CommandText = sb.ToString();
			sqlComm.Parameters.AddRange(plist.ToArray());
			return sqlComm;
		}

		/// <summary>
		/// Same SET building as the where-list overload, but the row is chosen by IdeaID, bound
		/// from aUuid.
		/// </summary>
		public DbCommand GetUpdateCommand(DbConnection aConn, long aUuid, params string[] aColumns)
		{
			if (aColumns == null || aColumns.Length == 0)
			{
				return new SQLiteCommand()
				{
					Connection = aConn as SQLiteConnection,
					CommandText = ";"
				};
			}
			StringBuilder sb = new StringBuilder();
			List<SQLiteParameter> plist = new List<SQLiteParameter>();
			sb.Append("UPDATE " + MIdeaRpt.TableName + " SET ");
			foreach (string one in aColumns)
			{
				sb.Append(one + "=@" + one + ",");
			}
			sb.Remove(sb.Length - 1, 1);
			sb.Append(" WHERE IdeaID = @IdeaID");
			sb.Append(";");
			plist.Add(new SQLiteParameter() { ParameterName = "IdeaID", Value = aUuid });
			DbCommand sqlComm = new SQLiteCommand();
			sqlComm.Connection = aConn;
			sqlComm.CommandText = sb.ToString();
			sqlComm.Parameters.AddRange(plist.ToArray());
			return sqlComm;
		}

		/// <summary>
		/// Table name cached once so every descriptor helper below uses the same value.
		/// </summary>
		private readonly string tableName = MIdeaRpt.TableName;

		/// <summary>
		/// The column name is formatted straight into the query text. On an empty table SQLite's
		/// MAX yields NULL, and the result is whatever MyConvert.ToLong returns for that.
		/// </summary>
		public long GetMax(DbConnection aConn, string aColumn)
		{
			string strSQL = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
			object objMax = ExecuteScalar(aConn, strSQL);
			return MyConvert.ToLong(objMax);
		}

		/// <summary>
		/// Builds an equality condition on this table; aConnectionSign is passed through with it to
		/// GetWhere.
		/// </summary>
		public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false);
		}

		public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false);
		}

		/// <summary>
		/// The BetweenAnd overloads pack the two bounds, left first, into a two-element array typed
		/// to match the overload and pass it as the condition's value.
		/// </summary>
		public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight)
		{
			long[] leftAndRight = new long[] { aLeft, aRight };
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, leftAndRight, false);
		}

		public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
		{
			string[] leftAndRight = new string[] { aLeft, aRight };
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, leftAndRight, false);
		}

		public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
		{
			int[] leftAndRight = new int[] { aLeft, aRight };
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, leftAndRight, false);
		}

		public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight)
		{
			double[] leftAndRight = new double[] { aLeft, aRight };
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, leftAndRight, false);
		}

		/// <summary>
		/// The left bound goes through GetDateTimeBeginStr and the right through GetDateTimeEndStr,
		/// so the condition compares their string forms rather than DateTime values.
		/// </summary>
		public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
		{
			string[] leftAndRight = new string[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, leftAndRight, false);
		}

		/// <summary>
		/// The list is copied to an array before being stored; a null list throws here, since
		/// ToArray is called on it.
		/// </summary>
		public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false);
		}

		public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false);
		}

		public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false);
		}

		public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false);
		}

		public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false);
		}

		public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false);
		}

		/// <summary>
		/// A custom condition has no column and no value; only aTag is handed to GetWhere.
		/// </summary>
		public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
		{
			return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
		}

		/// <summary>
		/// The value is trimmed and wrapped in percent signs so it matches anywhere in the column;
		/// for example "  abc " becomes "%abc%". A null value throws at Trim, and any % or _ inside
		/// the value keeps its LIKE wildcard meaning.
		/// </summary>
		public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
		{
			string likeValue = "%" + aValue.Trim() + "%";
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, likeValue, false);
		}

		/// <summary>
		/// Passes aTag with a null value and the NotExists sign; the column name is kept, unlike
		/// GetWhereCustom.
		/// </summary>
		public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
		{
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
		}

		/// <summary>
		/// Same trimming and wrapping as GetWhereLike, with the NotLike sign instead.
		/// </summary>
		public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
		{
			string likeValue = "%" + aValue.Trim() + "%";
			return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, likeValue, false);
		}

		/// <summary>
		/// Binds the sort to this table, so callers only name the column and the direction.
		/// </summary>
		public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
		{
			return GetSort(tableName, aColumnName, aOrder);
		}

		public SqlGroup GetGroup(string aColumnName)
		{
			return GetGroup(tableName, aColumnName);
		}

		/// <summary>
		/// Returns null rather than an empty array when no names are given, which GetSelectCommand
		/// treats as selecting every column.
		/// </summary>
		public SqlColumn[] GetColumns(params string[] aColumnName)
		{
			if (aColumnName == null || aColumnName.Length == 0)
				return null;
			List<SqlColumn> tempColumns = new List<SqlColumn>();
			foreach (string col in aColumnName)
			{
				SqlColumn temp = GetColumn(tableName, col);
				tempColumns.Add(temp);
			}
			return tempColumns.ToArray();
		}

        /// <summary>
        /// Fills all 15 named parameters that GetInsertCommand and GetReplaceCommand expect,
        /// reading each one from the model's getter.
        /// </summary>
        public void SetParameter(DbCommand aComm, MIdeaRpt aData)
        {
            base.SetParameter(aComm, "IdeaID", aData.GetIdeaID());
            base.SetParameter(aComm, "IdeaTitle", aData.GetIdeaTitle());
            base.SetParameter(aComm, "IdeaDes1", aData.GetIdeaDes1());
            base.SetParameter(aComm, "IdeaDes2", aData.GetIdeaDes2());
            base.SetParameter(aComm, "PlanID", aData.GetPlanID());
            base.SetParameter(aComm, "PlanName", aData.GetPlanName());
            base.SetParameter(aComm, "GroupID", aData.GetGroupID());
            base.SetParameter(aComm, "GroupName", aData.GetGroupName());
            base.SetParameter(aComm, "RDate", aData.GetRDate());
            base.SetParameter(aComm, "RType", aData.GetRType());
            base.SetParameter(aComm, "RCost", aData.GetRCost());
            base.SetParameter(aComm, "RImpression", aData.GetRImpression());
            base.SetParameter(aComm, "RClick", aData.GetRClick());
            base.SetParameter(aComm, "RCpc", aData.GetRCpc());
            base.SetParameter(aComm, "RCtr", aData.GetRCtr());
        }

		/// <summary>
		/// Sets only the listed columns, matching the names GetUpdateCommand wrote into SET. A name
		/// not in the switch is skipped without error, and a repeated name is set twice.
		/// </summary>
		public void SetParameter(DbCommand aComm, MIdeaRpt aModel, params string[] aColumns)
		{
			foreach (string colName in aColumns)
			{
				switch (colName)
				{
					case "IdeaID": { SetParameter(aComm, "IdeaID", aModel.GetIdeaID()); break; }
					case "IdeaTitle": { SetParameter(aComm, "IdeaTitle", aModel.GetIdeaTitle()); break; }
					case "IdeaDes1": { SetParameter(aComm, "IdeaDes1", aModel.GetIdeaDes1()); break; }
					case "IdeaDes2": { SetParameter(aComm, "IdeaDes2", aModel.GetIdeaDes2()); break; }
					case "PlanID": { SetParameter(aComm, "PlanID", aModel.GetPlanID()); break; }
					case "PlanName": { SetParameter(aComm, "PlanName", aModel.GetPlanName()); break; }
					case "GroupID": { SetParameter(aComm, "GroupID", aModel.GetGroupID()); break; }
					case "GroupName": { SetParameter(aComm, "GroupName", aModel.GetGroupName()); break; }
					case "RDate": { SetParameter(aComm, "RDate", aModel.GetRDate()); break; }
					case "RType": { SetParameter(aComm, "RType", aModel.GetRType()); break; }
					case "RCost": { SetParameter(aComm, "RCost", aModel.GetRCost()); break; }
					case "RImpression": { SetParameter(aComm, "RImpression", aModel.GetRImpression()); break; }
					case "RClick": { SetParameter(aComm, "RClick", aModel.GetRClick()); break; }
					case "RCpc": { SetParameter(aComm, "RCpc", aModel.GetRCpc()); break; }
					case "RCtr": { SetParameter(aComm, "RCtr", aModel.GetRCtr()); break; }
				}
			}
		}
	}
}
