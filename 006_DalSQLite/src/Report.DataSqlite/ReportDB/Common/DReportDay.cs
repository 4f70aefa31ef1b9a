/*
 * Builds System.Data.SQLite commands and query descriptors for the table named by
 * MReportDay.TableName, whose columns here are RType and RDateTime. Delete, select and update
 * builders turn SqlWhere lists into WHERE text plus parameter objects through SQLiteParser, attach
 * those parameters, and return the command unexecuted on the caller's connection. Insert, replace
 * and column-update commands carry only placeholders for row values, so the caller must fill them
 * with a SetParameter overload before executing. GetMax is the one method here that runs a query.
 * The condition, sort, group and column helpers pin each descriptor to this table so it can be
 * passed back into these builders.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Editor.DalSQLite;
using Pro.Common;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System.Data.SQLite;
using Report.DataSqlite.Base;
using Report.DataInterface.ReportDB.Common;
using Report.Model;
namespace Report.DataSqlite.ReportDB.Common
{
/// <summary>
/// Implements IReportDay; GetWhere, GetSort, GetGroup, GetColumn, ExecuteScalar and the
/// three-argument SetParameter are not defined in this class and are reached from here.
/// </summary>
public  class DReportDay:DBasic, IReportDay 
{
	/// <summary>
	///   对应的数据对象名称
	/// </summary>
	private readonly string tableName = MReportDay.TableName;
	#region 

		/**   
   * method GetDeleteCommand:(方法功能说明)取得删除对象的命令并添加条件
   */
	public  DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("DELETE FROM " + MReportDay.TableName + " ");
		List<SQLiteParameter> listParams = new List<SQLiteParameter>();
		// WhereToString appends the condition text and fills listParams; the parameters only reach
		// the command at the AddRange below.
		SQLiteParser.WhereToString(builder, aWhere, listParams);
		builder.Append(";");
		DbCommand comm = new SQLiteCommand();
		comm.Connection = aConn;
		comm.CommandText = builder.ToString();
		comm.Parameters.AddRange((listParams).ToArray());
		return comm;
	}


		/**   
   * method GetDeleteCommand:(方法功能说明)取得删除对象的命令并添加条件
   */
	public  DbCommand GetDeleteCommand(DbConnection aConn, Int64 aUuid)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("DELETE FROM " + MReportDay.TableName + " ");
		List<SQLiteParameter> listParams = new List<SQLiteParameter>();
		//构建条件
		builder.Append(" WHERE RType = @RType");
		builder.Append(";");
		// Supplies the value for the @RType placeholder written above.
		listParams.Add(new SQLiteParameter()
		{
			ParameterName = "RType",
			Value = aUuid
		});
		DbCommand comm = new SQLiteCommand();
		comm.Connection = aConn;
		comm.CommandText = builder.ToString();
		comm.Parameters.AddRange((listParams).ToArray());
		return comm;
	}


		/**   
   * method GetInsertCommand:(方法功能说明)取得插入对象的命令
   */
	public  DbCommand GetInsertCommand(DbConnection aConn)
	{
		StringBuilder builder = new StringBuilder();
		// Produces "INSERT INTO <table> (RType,RDateTime) VALUES (@RType,@RDateTime);" with no
		// parameters attached; bind both values with SetParameter(comm, model) before executing.
		builder.Append("INSERT INTO " + MReportDay.TableName + " (");
		builder.Append("RType");
		builder.Append(",");
		builder.Append("RDateTime");
		builder.Append(") VALUES (");
		builder.Append("@RType");
		builder.Append(",");
		builder.Append("@RDateTime");
		builder.Append(")");
		builder.Append(";");
		DbCommand comm = new SQLiteCommand();
		comm.Connection = aConn;
		comm.CommandText = builder.ToString();
		return comm;
	}


		/**   
   * method GetReplaceCommand:(方法功能说明)取得替换插入对象的命令(对象不存在插入,对象已经存在则替换)
   */
	public  DbCommand GetReplaceCommand(DbConnection aConn)
	{
		StringBuilder builder = new StringBuilder();
		// Same text as the insert but with REPLACE, which in SQLite removes a row that conflicts
		// on a unique key and inserts the new one; parameters still have to be bound with
		// SetParameter.
		builder.Append("REPLACE INTO " + MReportDay.TableName + " (");
		builder.Append("RType");
		builder.Append(",");
		builder.Append("RDateTime");
		builder.Append(") VALUES (");
		builder.Append("@RType");
		builder.Append(",");
		builder.Append("@RDateTime");
		builder.Append(")");
		builder.Append(";");
		DbCommand comm = new SQLiteCommand();
		comm.Connection = aConn;
		comm.CommandText = builder.ToString();
		return comm;
	}


		/**   
   * method GetSelectCommand:(方法功能说明)取得查询对象的命令并添加条件
   */
	public  DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
	{
		StringBuilder builder = new StringBuilder();
		List<SQLiteParameter> listParams = new List<SQLiteParameter>();
		builder.Append("SELECT ");
		//构建列
		if (aColumns == null || aColumns.Length == 0)
		{
			builder.Append(MReportDay.TableName + ".* ");
		}
		else
		{
			foreach (var column in aColumns)
			{
				if (string.IsNullOrEmpty(column.TableName))
				{
					builder.Append(column.ColumnName + ",");
				}
				else
				{
					builder.Append(column.TableName + "." + column.ColumnName + ",");
				}
			}
			// Drops the comma left after the last column.
			builder.Remove(builder.Length - 1, 1);
		}
		builder.Append(" FROM " + MReportDay.TableName + " ");
		// WHERE, GROUP BY and ORDER BY are appended in the order SQL grammar requires; only the
		// WHERE step adds parameters.
		SQLiteParser.WhereToString(builder, aWhere, listParams);
		//构建分组
		SQLiteParser.GroupToString(builder, aGroups);
		//构建排序
		SQLiteParser.SortToString(builder, aSorts);
		builder.Append(";");
		DbCommand comm = new SQLiteCommand();
		comm.Connection = aConn;
		comm.CommandText = builder.ToString();
		comm.Parameters.AddRange((listParams).ToArray());
		return comm;
	}


		/**   
   * method GetUpdateCommand:(方法功能说明)取得更新指定列的命令并添加条件
   */
	public  DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns)
	{
		//没有设置更新列
		if (aColumns == null || aColumns.Length == 0)
		{
			// With no columns to set, the returned command's text is only ";", so executing it
			// changes no rows; the cast throws InvalidCastException if the connection is not a
			// SQLiteConnection.
			SQLiteCommand comm0 = new SQLiteCommand();
			comm0.Connection = (SQLiteConnection)aConn;
			comm0.CommandText = ";";
			return comm0;
		}
		//正常设置更新列
		StringBuilder builder = new StringBuilder();
		List<SQLiteParameter> listParams = new List<SQLiteParameter>();
		builder.Append("UPDATE " + MReportDay.TableName + " SET ");
		//构建更新列
		foreach (string column in aColumns)
		{
			// Each name becomes "name=@name", e.g. ("RDateTime") gives "SET RDateTime=@RDateTime";
			// only WHERE parameters are attached here, so bind the column values with
			// SetParameter(comm, model, sameColumns).
			builder.Append(column + "=@" + column + ",");
		}
		builder.Remove(builder.Length - 1, 1);
		SQLiteParser.WhereToString(builder, aWhere, listParams);
		builder.Append(";");
		DbCommand comm = new SQLiteCommand();
		comm.Connection = aConn;
		comm.CommandText = builder.ToString();
		comm.Parameters.AddRange((listParams).ToArray());
		return comm;
	}


		/**   
   * method GetUpdateCommand:(方法功能说明)取得按RType更新指定列的命令
   */
	public  DbCommand GetUpdateCommand(DbConnection aConn, Int64 aUuid, params string[] aColumns)
	{
		//没有设置更新列
		if (aColumns == null || aColumns.Length == 0)
		{
			// Same ";" command and same cast as in the other update overload.
			SQLiteCommand comm0 = new SQLiteCommand();
			comm0.Connection = (SQLiteConnection)aConn;
			comm0.CommandText = ";";
			return comm0;
		}
		//正常设置更新列
		StringBuilder builder = new StringBuilder();
		List<SQLiteParameter> listParams = new List<SQLiteParameter>();
		builder.Append("UPDATE " + MReportDay.TableName + " SET ");
		//构建更新列
		foreach (string column in aColumns)
		{
			// Column names are written into the SQL text as given, not as parameters.
			builder.Append(column + "=@" + column + ",");
		}
		builder.Remove(builder.Length - 1, 1);
		//构建条件
		builder.Append(" WHERE RType = @RType");
		builder.Append(";");
		listParams.Add(new SQLiteParameter()
		{
			ParameterName = "RType",
			Value = aUuid
		});
		DbCommand comm = new SQLiteCommand();
		comm.Connection = aConn;
		comm.CommandText = builder.ToString();
		comm.Parameters.AddRange((listParams).ToArray());
		return comm;
	}


	public  long GetMax(DbConnection aConn, string aColumn)
	{
		// Column and table names are formatted straight into the SQL text; the query runs at once
		// with an empty parameter array and the scalar result is converted through
		// MyConvert.ToLong.
		string sql = string.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
		return MyConvert.ToLong(ExecuteScalar(aConn, sql, new DbParameter[0]));
	}

		/**   
     * method GetWhereEqual:(方法功能说明)返回一个等于的条件
     */
	public  SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
	{
		// Arguments to GetWhere are table, column, how the condition joins the previous one, the
		// comparison, the value, a false flag and an empty tag.
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false, "");
	}

		/**   
     * method GetWhereNotEqual:(方法功能说明)返回一个不等于的条件
     */
	public  SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue)
	{
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false, "");
	}

		/**   
     * method GetWhereBetweenAnd:(方法功能说明)返回一个范围查询条件
     */
	public  SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, Int64 aLeft, Int64 aRight)
	{
		// A range is passed as a two-element array, left bound first.
		var value = new Int64[] { aLeft, aRight };
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
	}

		/**   
     * method GetWhereBetweenAnd:(方法功能说明)返回一个范围查询条件
     */
	public  SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight)
	{
		var value = new string[] { aLeft, aRight };
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
	}

		/**   
     * method GetWhereBetweenAnd:(方法功能说明)返回一个范围查询条件
     */
	public  SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight)
	{
		var value = new int[] { aLeft, aRight };
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
	}

		/**   
     * method GetWhereBetweenAnd:(方法功能说明)返回一个范围查询条件
     */
	public  SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, Double aLeft, Double aRight)
	{
		var value = new Double[] { aLeft, aRight };
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
	}

		/**   
     * method GetWhereBetweenAnd:(方法功能说明)返回一个范围查询条件
     */
	public  SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight)
	{
		// DateTime bounds are turned into strings by SQLiteParser, the left one through
		// GetDateTimeBeginStr and the right through GetDateTimeEndStr, so the range is compared on
		// that text form.
		var value = new string[] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, value, false, "");
	}

		/**   
     * method GetWhereContain:(方法功能说明)返回一个包含的条件
     */
	public  SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
	{
		// The list is copied to an array; a null list throws NullReferenceException at ToArray.
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
	}

		/**   
     * method GetWhereContain:(方法功能说明)返回一个包含的条件
     */
	public  SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
	{
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
	}

		/**   
     * method GetWhereContain:(方法功能说明)返回一个包含的条件
     */
	public  SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
	{
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
	}

		/**   
     * method GetWhereNotContain:(方法功能说明)返回一个不包含的条件
     */
	public  SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue)
	{
		// The excluded values are passed to GetWhere as an array.
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
	}

		/**   
     * method GetWhereNotContain:(方法功能说明)返回一个不包含的条件
     */
	public  SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue)
	{
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
	}

		/**   
     * method GetWhereNotContain:(方法功能说明)返回一个不包含的条件
     */
	public  SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue)
	{
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
	}

	/**   
     * method GetWhereCustom:(方法功能说明)返回一个自定义的条件
     */
	public  SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag)
	{
		// No column and no value are given; the whole condition travels in aTag.
		return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
	}

		/**   
     * method GetWhereLike:(方法功能说明)返回一个模糊匹配的条件
     */
	public  SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
	{
		// The trimmed value is wrapped in % on both sides, e.g. " abc " becomes "%abc%", matching
		// abc anywhere in the column; a null aValue throws at Trim.
		string realValue = "%" + aValue.Trim() + "%";
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, realValue, false, "");
	}

		/**   
     * method GetWhereNotExists:(方法功能说明)返回一个子查询的条件
     */
	public  SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag)
	{
		// The subquery text is carried in aTag, with a null value.
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
	}

		/**   
     * method GetWhereNotLike:(方法功能说明)返回一个模糊不匹配的条件
     */
	public  SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue)
	{
		string realValue = "%" + aValue.Trim() + "%";
		// Uses the same %value% wrapping as GetWhereLike, but with the NotLike comparison.
		return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, realValue, false, "");
	}


	/**   
     * method GetSort:(方法功能说明)返回一个排序的条件
     */
	public SqlSort GetSort(string aColumnName, ESqlOrder aOrder)
	{
		// Binds the sort to this table before delegating.
		return GetSort(tableName, aColumnName, aOrder);
	}

	/**   
     * method GetGroup:(方法功能说明)返回一个分组的条件
     */
	public SqlGroup GetGroup(string aColumnName)
	{
		// Binds the group to this table before delegating.
		return GetGroup(tableName, aColumnName);
	}

	/**   
     * method GetColumns:(方法功能说明)返回指定列名的集合
     */
	public SqlColumn[] GetColumns(params string[] aColumnName)
	{
		// Returns null when no names are given, which GetSelectCommand treats as selecting all
		// columns.
		if (aColumnName == null || aColumnName.Length == 0)
		{
			return null;
		}
		var result = new List<SqlColumn>();
		foreach (var item in aColumnName)
		{
			// Each name becomes a column descriptor qualified with this table, in the order given.
			var column = GetColumn(tableName, item);
			result.Add(column);
		}
		return result.ToArray();
	}

		/**   
   * method SetParameter:(方法功能说明)给命令添加参数
   */
	public void SetParameter(DbCommand aComm, MReportDay aData)
	{
		// Binds both placeholders used by the insert and replace commands.
		SetParameter(aComm, "RType", aData.GetRType());
		SetParameter(aComm, "RDateTime", aData.GetRDateTime());
	}


		/**   
   * method SetParameter:(方法功能说明)给命令添加参数
   */
	public void SetParameter(DbCommand aComm, MReportDay aModel, params string[] aColumns)
	{
		foreach (var item in aColumns)
		{
			// Only RType and RDateTime are recognised; any other name is skipped and gets no value
			// from this method.
			switch (item)
			{
				case "RType":
					SetParameter(aComm, "RType", aModel.GetRType());
					break;
				case "RDateTime":
					SetParameter(aComm, "RDateTime", aModel.GetRDateTime());
					break;
			}
		}
	}
	#endregion 



}
}
