/*
 * Builds SQLite commands for the keyword report table named by MKeyword.TableName: delete, insert,
 * replace, select, update and a restore statement, plus helpers that create criteria, sort, group
 * and column objects tied to that table through the DBasic base. The where-lists a caller
 * assembles from the GetWhere* helpers are passed to the command builders, where
 * SQLiteParser.WhereToString turns them into SQL text and SQLite parameters that are attached to
 * the returned command. Insert, replace and update commands come back with placeholders only, so
 * the caller must fill them with one of the SetParameter overloads before executing. GetMax is the
 * one method that runs SQL itself, through ExecuteScalar.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;
using Editor.DalSQLite;
using Pro.Common;
using Report.DataInterface.ReportDB.Basic;
using Report.DataSqlite.Base;
using Report.Model.MKeyword;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
namespace Report.DataSqlite.ReportDB.Base
{
    /// <summary>
    /// Command builders return a command bound to the given connection but never open, execute or
    /// dispose it; ownership passes to the caller.
    /// </summary>
    public class DKeyword : DBasic, IKeyword
    {


        /// <summary>
        /// The text starts as "DELETE FROM &lt;table&gt; ", and whatever condition WhereToString
        /// writes for aWhere follows it, with the matching parameters attached to the command.
        /// </summary>
        public DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            StringBuilder mCommStr = new StringBuilder();
	        mCommStr.Append("DELETE FROM " + MKeyword.TableName + " ");
	        List<SQLiteParameter> mObjPars = new List<SQLiteParameter>();
	        // WhereToString both appends the condition text and adds its parameters to mObjPars;
	        // that list must be attached at the end, or the placeholders in the text would have no
	        // values.
	        SQLiteParser.WhereToString(mCommStr, aWhere, mObjPars);
	        mCommStr.Append(";");
	        DbCommand mRetComm = new SQLiteCommand();
	        mRetComm.Connection = aConn;
	        mRetComm.CommandText = mCommStr.ToString();
	        mRetComm.Parameters.AddRange(mObjPars.ToArray());
	        return mRetComm;
        }

        public DbCommand GetDeleteCommand(DbConnection aConn, Int64 aUuid)
        {
            StringBuilder mCommStr = new StringBuilder();
	        mCommStr.Append("DELETE FROM " + MKeyword.TableName + " ");
	        List<SQLiteParameter> mObjPars = new List<SQLiteParameter>();
	        mCommStr.Append(" WHERE KeywordID = @KeywordID");
	        mCommStr.Append(";");
	        mObjPars.Add(new SQLiteParameter { ParameterName = "KeywordID", Value = aUuid });
	        DbCommand mRetComm = new SQLiteCommand();
	        mRetComm.Connection = aConn;
	        mRetComm.CommandText = mCommStr.ToString();
	        mRetComm.Parameters.AddRange(mObjPars.ToArray());
	        return mRetComm;
        }

        /// <summary>
        /// Lists 15 columns and then 15 placeholders in the same order; a column added here must
        /// also be added to the VALUES part, to GetReplaceCommand and to both SetParameter
        /// overloads. No parameters are attached, so SetParameter(aComm, aData) has to be called on
        /// the result before it runs.
        /// </summary>
        public DbCommand GetInsertCommand(DbConnection aConn)
        {
            StringBuilder mCommStr = new StringBuilder();
	        mCommStr.Append("INSERT INTO " + MKeyword.TableName + " (");
	        mCommStr.Append("PlanID");
	        mCommStr.Append(",");
	        mCommStr.Append("PlanName");
	        mCommStr.Append(",");
	        mCommStr.Append("GroupID");
	        mCommStr.Append(",");
	        mCommStr.Append("GroupName");
	        mCommStr.Append(",");
	        mCommStr.Append("KeywordID");
	        mCommStr.Append(",");
	        mCommStr.Append("KeywordName");
	        mCommStr.Append(",");
	        mCommStr.Append("RDate");
	        mCommStr.Append(",");
	        mCommStr.Append("RType");
	        mCommStr.Append(",");
	        mCommStr.Append("RCost");
	        mCommStr.Append(",");
	        mCommStr.Append("RImpression");
	        mCommStr.Append(",");
	        mCommStr.Append("RClick");
	        mCommStr.Append(",");
	        mCommStr.Append("RCtr");
	        mCommStr.Append(",");
	        mCommStr.Append("RCpc");
	        mCommStr.Append(",");
	        mCommStr.Append("RAvgPosition");
	        mCommStr.Append(",");
	        mCommStr.Append("RmAvgPosition");
	        // From here on the names repeat with an "@" prefix; count and order must match the
	        // column list above.
	        mCommStr.Append(") VALUES (");
	        mCommStr.Append("@PlanID");
	        mCommStr.Append(",");
	        mCommStr.Append("@PlanName");
	        mCommStr.Append(",");
	        mCommStr.Append("@GroupID");
	        mCommStr.Append(",");
	        mCommStr.Append("@GroupName");
	        mCommStr.Append(",");
	        mCommStr.Append("@KeywordID");
	        mCommStr.Append(",");
	        mCommStr.Append("@KeywordName");
	        mCommStr.Append(",");
	        mCommStr.Append("@RDate");
	        mCommStr.Append(",");
	        mCommStr.Append("@RType");
	        mCommStr.Append(",");
	        mCommStr.Append("@RCost");
	        mCommStr.Append(",");
	        mCommStr.Append("@RImpression");
	        mCommStr.Append(",");
	        mCommStr.Append("@RClick");
	        mCommStr.Append(",");
	        mCommStr.Append("@RCtr");
	        mCommStr.Append(",");
	        mCommStr.Append("@RCpc");
	        mCommStr.Append(",");
	        mCommStr.Append("@RAvgPosition");
	        mCommStr.Append(",");
	        mCommStr.Append("@RmAvgPosition");
	        mCommStr.Append(")");
	        mCommStr.Append(";");
	        DbCommand mRetComm = new SQLiteCommand();
	        mRetComm.Connection = aConn;
	        mRetComm.CommandText = mCommStr.ToString();
	        return mRetComm;
        }

        /// <summary>
        /// Same columns and placeholders as GetInsertCommand, but SQLite's REPLACE deletes any
        /// existing row that conflicts on a unique or primary key constraint and inserts the new
        /// one instead of failing. Values are filled afterwards by SetParameter(aComm, aData).
        /// </summary>
        public DbCommand GetReplaceCommand(DbConnection aConn)
        {
            StringBuilder mCommStr = new StringBuilder();
	        mCommStr.Append("REPLACE INTO " + MKeyword.TableName + " (");
	        mCommStr.Append("PlanID");
	        mCommStr.Append(",");
	        mCommStr.Append("PlanName");
	        mCommStr.Append(",");
	        mCommStr.Append("GroupID");
	        mCommStr.Append(",");
	        mCommStr.Append("GroupName");
	        mCommStr.Append(",");
	        mCommStr.Append("KeywordID");
	        mCommStr.Append(",");
	        mCommStr.Append("KeywordName");
	        mCommStr.Append(",");
	        mCommStr.Append("RDate");
	        mCommStr.Append(",");
	        mCommStr.Append("RType");
	        mCommStr.Append(",");
	        mCommStr.Append("RCost");
	        mCommStr.Append(",");
	        mCommStr.Append("RImpression");
	        mCommStr.Append(",");
	        mCommStr.Append("RClick");
	        mCommStr.Append(",");
	        mCommStr.Append("RCtr");
	        mCommStr.Append(",");
	        mCommStr.Append("RCpc");
	        mCommStr.Append(",");
	        mCommStr.Append("RAvgPosition");
	        mCommStr.Append(",");
	        mCommStr.Append("RmAvgPosition");
	        mCommStr.Append(") VALUES (");
	        mCommStr.Append("@PlanID");
	        mCommStr.Append(",");
	        mCommStr.Append("@PlanName");
	        mCommStr.Append(",");
	        mCommStr.Append("@GroupID");
	        mCommStr.Append(",");
	        mCommStr.Append("@GroupName");
	        mCommStr.Append(",");
	        mCommStr.Append("@KeywordID");
	        mCommStr.Append(",");
	        mCommStr.Append("@KeywordName");
	        mCommStr.Append(",");
	        mCommStr.Append("@RDate");
	        mCommStr.Append(",");
	        mCommStr.Append("@RType");
	        mCommStr.Append(",");
	        mCommStr.Append("@RCost");
	        mCommStr.Append(",");
	        mCommStr.Append("@RImpression");
	        mCommStr.Append(",");
	        mCommStr.Append("@RClick");
	        mCommStr.Append(",");
	        mCommStr.Append("@RCtr");
	        mCommStr.Append(",");
	        mCommStr.Append("@RCpc");
	        mCommStr.Append(",");
	        mCommStr.Append("@RAvgPosition");
	        mCommStr.Append(",");
	        mCommStr.Append("@RmAvgPosition");
	        mCommStr.Append(")");
	        mCommStr.Append(";");
	        DbCommand mRetComm = new SQLiteCommand();
	        mRetComm.Connection = aConn;
	        mRetComm.CommandText = mCommStr.ToString();
	        return mRetComm;
        }

        /// <summary>
        /// Writes the select list, then FROM, then WHERE, GROUP BY and ORDER BY through
        /// SQLiteParser in that order, which is the order SQL requires. Example: columns {TableName
        /// "T", ColumnName "KeywordID"} and {TableName "", ColumnName "RCost"} give "SELECT
        /// T.KeywordID,RCost FROM &lt;table&gt; " followed by the clauses.
        /// </summary>
        public DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            StringBuilder mCommStr = new StringBuilder();
	        List<SQLiteParameter> mObjPars = new List<SQLiteParameter>();
	        mCommStr.Append("SELECT ");
	        // A null or empty column array, which is also what GetColumns returns for no names,
	        // selects every column of the table.
	        if (aColumns == null || aColumns.Length == 0)
	        {
			    mCommStr.Append(MKeyword.TableName + ".* ");
	        }
	        else
	        {
			    foreach (SqlColumn mColumn in aColumns)
			    {
				    // Columns with no table name are written bare, so they can also be expressions
				    // or names the caller has already qualified.
				    if (string.IsNullOrEmpty(mColumn.TableName))
					    mCommStr.Append(mColumn.ColumnName + ",");
				    else
					    mCommStr.Append(mColumn.TableName + "." + mColumn.ColumnName + ",");
			    }
			    // Drops the trailing comma from the last column; the array is non-empty in this
			    // branch, so there is always one to remove.
			    mCommStr.Remove(mCommStr.Length - 1, 1);
	        }
	        mCommStr.Append(" FROM " + MKeyword.TableName + " ");
	        SQLiteParser.WhereToString(mCommStr, aWhere, mObjPars);
            SQLiteParser.GroupToString(mCommStr, aGroups);
	        SQLiteParser.SortToString(mCommStr, aSorts);
	        mCommStr.Append(";");
	        DbCommand mRetComm = new SQLiteCommand();
	        mRetComm.Connection = aConn;
	        mRetComm.CommandText = mCommStr.ToString();
	        mRetComm.Parameters.AddRange(mObjPars.ToArray());
	        return mRetComm;
        }

        public DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params String[] aColumns)
        {
            // With no columns there is nothing to set, so the command's text is just ";". The
            // casts here require aConn to be an SQLiteConnection, otherwise they throw
            // InvalidCastException.
            if (aColumns == null || aColumns.Length == 0)
	        {
			    DbCommand mRetComm = new SQLiteCommand();
			    ((SQLiteCommand)mRetComm).Connection = (SQLiteConnection)aConn;
			    ((SQLiteCommand)mRetComm).CommandText = ";";
			    return mRetComm;
	        }
	        StringBuilder mCommStr = new StringBuilder();
	        List<SQLiteParameter> mObjPars = new List<SQLiteParameter>();
	        mCommStr.Append("UPDATE " + MKeyword.TableName + " SET ");
	        foreach (String mColumnName in aColumns)
	        {
	            mCommStr.Append(mColumnName + "=@" + mColumnName + ",");
	        }
	        // Removes the comma after the last "Name=@Name" pair.
	        mCommStr.Remove(mCommStr.Length - 1, 1);
	        SQLiteParser.WhereToString(mCommStr, aWhere, mObjPars);
	        mCommStr.Append(";");
	        DbCommand mRetComm2 = new SQLiteCommand();
	        mRetComm2.Connection = aConn;
	        mRetComm2.CommandText = mCommStr.ToString();
	        mRetComm2.Parameters.AddRange(mObjPars.ToArray());
	        return mRetComm2;
        }

        /// <summary>
        /// Same SET building as the where-list overload, but rows are picked by KeywordID alone,
        /// with aUuid attached as the "KeywordID" parameter.
        /// </summary>
        public DbCommand GetUpdateCommand(DbConnection aConn, Int64 aUuid, params String[] aColumns)
        {
            // An empty column list again gives a command whose text is only ";", and aConn must be
            // an SQLiteConnection for the casts below.
            if (aColumns == null || aColumns.Length == 0)
	        {
			    DbCommand mRetComm = new SQLiteCommand();
			    ((SQLiteCommand)mRetComm).Connection = (SQLiteConnection)aConn;
			    ((SQLiteCommand)mRetComm).CommandText = ";";
			    return mRetComm;
	        }
	        StringBuilder mCommStr = new StringBuilder();
	        List<SQLiteParameter> mObjPars = new List<SQLiteParameter>();
	        mCommStr.Append("UPDATE " + MKeyword.TableName + " SET ");
	        foreach (String mColumnName in aColumns)
	        {
	            mCommStr.Append(mColumnName + "=@" + mColumnName + ",");
	        }
	        mCommStr.Remove(mCommStr.Length - 1, 1);
	        mCommStr.Append(" WHERE KeywordID = @KeywordID");
	        mCommStr.Append(";");
	        mObjPars.Add(new SQLiteParameter { ParameterName = "KeywordID", Value = aUuid });
	        DbCommand mRetComm2 = new SQLiteCommand();
	        mRetComm2.Connection = aConn;
	        mRetComm2.CommandText = mCommStr.ToString();
	        mRetComm2.Parameters.AddRange(mObjPars.ToArray());
	        return mRetComm2;
        }

        /// <summary>
        /// The statement sets KeywordID to its own value, so the matched rows are written without
        /// any value changing; which rows are matched depends on aWhere alone.
        /// </summary>
        public DbCommand GetRestoreCommand(DbConnection aConn, List<SqlWhere> aWhere)
        {
            StringBuilder mCommStr = new StringBuilder();
	        List<SQLiteParameter> mObjPars = new List<SQLiteParameter>();
	        mCommStr.Append("UPDATE " + MKeyword.TableName + " SET KeywordID=KeywordID ");
	        // Removes the trailing space just appended, so the text ends at "KeywordID=KeywordID"
	        // before WhereToString adds the condition.
	        mCommStr.Remove(mCommStr.Length - 1, 1);
	        SQLiteParser.WhereToString(mCommStr, aWhere, mObjPars);
	        mCommStr.Append(";");
	        DbCommand mRetComm = new SQLiteCommand();
	        mRetComm.Connection = aConn;
	        mRetComm.CommandText = mCommStr.ToString();
	        mRetComm.Parameters.AddRange(mObjPars.ToArray());
	        return mRetComm;
        }

        /// <summary>
        /// Runs at once: the text is "SELECT MAX(&lt;aColumn&gt;) FROM &lt;table&gt;;" with aColumn
        /// inserted as given. MAX over an empty table yields SQL NULL, so the result then depends
        /// on how MyConvert.ToLong converts that value.
        /// </summary>
        public Int64 GetMax(DbConnection aConn, String aColumn)
        {
            String mStr = String.Format("SELECT MAX({0}) FROM {1};", aColumn, tableName);
            return MyConvert.ToLong(ExecuteScalar(aConn, mStr)); ;
        }
        /// <summary>
        /// Each GetWhere* helper passes this table's name to DBasic.GetWhere along with the search
        /// sign, the value, false and an empty tag; the resulting objects are meant for the aWhere
        /// lists of the command builders.
        /// </summary>
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, String aColumnName, Object aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Equal, aValue, false, "");
        }
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, String aColumnName, Object aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.UnEqual, aValue, false, "");
        }
        /// <summary>
        /// The bounds are packed into a two-element array, left first, and passed as a single
        /// value; the Int32, Int64, Double and String overloads differ only in the element type.
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, String aColumnName, Int64 aLeft, Int64 aRight)
        {
            Int64[] mValues = new Int64[2] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, mValues, false, "");
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, String aColumnName, String aLeft, String aRight)
        {
            String[] mValues = new String[2] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, mValues, false, "");
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, String aColumnName, Int32 aLeft, Int32 aRight)
        {
            Int32[] mValues = new Int32[2] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, mValues, false, "");
        }
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, String aColumnName, Double aLeft, Double aRight)
        {
            Double[] mValues = new Double[2] { aLeft, aRight };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, mValues, false, "");
        }
        /// <summary>
        /// The dates are turned into strings by SQLiteParser, the left bound with
        /// GetDateTimeBeginStr and the right with GetDateTimeEndStr, so the range is given as two
        /// strings rather than as DateTime values.
        /// </summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, String aColumnName, DateTime aLeft, DateTime aRight)
        {
            String[] mValues = new String[2] { SQLiteParser.GetDateTimeBeginStr(aLeft), SQLiteParser.GetDateTimeEndStr(aRight) };
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.BetweenAnd, mValues, false, "");
        }
        /// <summary>
        /// The list is copied to an array with ToArray, so a null list throws
        /// NullReferenceException here; the same holds for every Contain and NotContain overload.
        /// </summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, String aColumnName, List<Int64> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, String aColumnName, List<Int32> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }
        public SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, String aColumnName, List<String> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Contain, aValue.ToArray(), false, "");
        }
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, String aColumnName, List<Int32> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, String aColumnName, List<Int64> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, String aColumnName, List<String> aValue)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotContain, aValue.ToArray(), false, "");
        }
        /// <summary>
        /// No column and no value: the condition is carried only by aTag, with an empty column
        /// name.
        /// </summary>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, String aTag)
        {
            return GetWhere(tableName, "", aConnectionSign, ESqlSearchSign.Custom, null, false, aTag);
        }
        /// <summary>
        /// Trims the input and wraps it in "%" for a substring match, so "  shoe " becomes
        /// "%shoe%"; a null aValue throws at Trim.
        /// </summary>
        public SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, String aColumnName, String aValue)
        {
            String mValue = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.Like, mValue, false, "");
        }
        /// <summary>
        /// Like GetWhereCustom, no value is passed and aTag carries the condition, but a column
        /// name is given as well.
        /// </summary>
        public SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, String aColumnName, String aTag)
        {
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotExists, null, false, aTag);
        }
        /// <summary>
        /// Builds the same "%value%" pattern as GetWhereLike, with the NotLike sign.
        /// </summary>
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, String aColumnName, String aValue)
        {
            String mValue = "%" + aValue.Trim() + "%";
            return GetWhere(tableName, aColumnName, aConnectionSign, ESqlSearchSign.NotLike, mValue, false, "");
        }
        /// <summary>
        /// Ties the sort to this table's name; the result goes into the aSorts list of
        /// GetSelectCommand.
        /// </summary>
        public SqlSort GetSort(String aColumnName, ESqlOrder aOrder)
        {
            return GetSort(tableName, aColumnName, aOrder);
        }
        public SqlGroup GetGroup(String aColumnName)
        {
            return GetGroup(tableName, aColumnName);
        }
        /// <summary>
        /// Returns null, not an empty array, when no names are given; GetSelectCommand treats that
        /// null as "select every column".
        /// </summary>
        public SqlColumn[] GetColumns(params String[] aColumnName)
        {
            if (aColumnName == null || aColumnName.Length == 0)
	            return null;
	        List<SqlColumn> mTmpList = new List<SqlColumn>();
	        foreach (String mName in aColumnName)
	        {
	            // Each name is qualified with this table's name, so the select list writes it as
	            // "<table>.<name>".
	            SqlColumn mTmp = GetColumn(tableName, mName);
	            mTmpList.Add(mTmp);
	        }
	        return mTmpList.ToArray();
        }

        /// <summary>
        /// Fills all 15 placeholders written by GetInsertCommand and GetReplaceCommand, using the
        /// same names without the "@" prefix.
        /// </summary>
        public void SetParameter(DbCommand aComm, MKeyword aData)
        {
            SetParameter(aComm, "PlanID", aData.GetPlanID());
            SetParameter(aComm, "PlanName", aData.GetPlanName());
            SetParameter(aComm, "GroupID", aData.GetGroupID());
            SetParameter(aComm, "GroupName", aData.GetGroupName());
            SetParameter(aComm, "KeywordID", aData.GetKeywordID());
            SetParameter(aComm, "KeywordName", aData.GetKeywordName());
            SetParameter(aComm, "RDate", aData.GetRDate());
            SetParameter(aComm, "RType", aData.GetRType());
            SetParameter(aComm, "RCost", aData.GetRCost());
            SetParameter(aComm, "RImpression", aData.GetRImpression());
            SetParameter(aComm, "RClick", aData.GetRClick());
            SetParameter(aComm, "RCtr", aData.GetRCtr());
            SetParameter(aComm, "RCpc", aData.GetRCpc());
            SetParameter(aComm, "RAvgPosition", aData.GetRAvgPosition());
            SetParameter(aComm, "RmAvgPosition", aData.GetRmAvgPosition());
        }

        public void SetParameter(DbCommand aComm, MKeyword aModel, params String[] aColumns)
        {
            foreach (String mColumnName in aColumns)
	        {
			    switch (mColumnName)
			    {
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
			        case "KeywordID":
	                    SetParameter(aComm, "KeywordID", aModel.GetKeywordID());
	                    break;
			        case "KeywordName":
	                    SetParameter(aComm, "KeywordName", aModel.GetKeywordName());
	                    break;
			        case "RDate":
	                    SetParameter(aComm, "RDate", aModel.GetRDate());
	                    break;
			        case "RType":
	                    SetParameter(aComm, "RType", aModel.GetRType());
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
			        case "RCtr":
	                    SetParameter(aComm, "RCtr", aModel.GetRCtr());
	                    break;
			        case "RCpc":
	                    SetParameter(aComm, "RCpc", aModel.GetRCpc());
	                    break;
			        case "RAvgPosition":
	                    SetParameter(aComm, "RAvgPosition", aModel.GetRAvgPosition());
	                    break;
			        case "RmAvgPosition":
	                    SetParameter(aComm, "RmAvgPosition", aModel.GetRmAvgPosition());
	                    break;
			    }
	        }
        }

        #region Private

        /// <summary>
        /// Holds the table name for the helper methods from GetMax onwards; the command builders
        /// read MKeyword.TableName directly instead.
        /// </summary>
        private readonly String tableName = MKeyword.TableName;
        #endregion
    }
}
