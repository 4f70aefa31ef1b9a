/*
 * Declares the MAccountRpt table contract over IBasic. It covers command builders for insert,
 * replace, delete, update and select, a maximum lookup, model binding, and helpers that make
 * where, sort, group and column descriptors without a table name. Commands are built from a
 * connection alone, so a model's values are added afterwards by SetParameter.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Report.DataInterface.Basic;
using Report.Model.MAccount;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;

namespace Report.DataInterface.ReportDB.Basic
{
    public interface IAccountRpt : IBasic
    {
        DbCommand GetInsertCommand(DbConnection aConn);
        DbCommand GetReplaceCommand(DbConnection aConn);

        /// <summary>
        /// This interface has no uuid overloads, so deletes and updates are aimed only by SqlWhere
        /// condition lists.
        /// </summary>
        DbCommand GetDeleteCommand(DbConnection aConn, List<SqlWhere> aWhere);

        /// <summary>
        /// aColumns names the columns the update writes; the second SetParameter overload takes the
        /// same kind of name list.
        /// </summary>
        DbCommand GetUpdateCommand(DbConnection aConn, List<SqlWhere> aWhere, params string[] aColumns);

        DbCommand GetSelectCommand(DbConnection aConn, List<SqlWhere> aWhere, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns);

        long GetMax(DbConnection aConn, string aColumn);

        /// <summary>
        /// The first overload takes the whole model; the second limits binding to the named
        /// columns.
        /// </summary>
        void SetParameter(DbCommand aComm, MAccountRpt aModel);
        void SetParameter(DbCommand aComm, MAccountRpt aModel, params string[] aColumns);

        SqlWhere GetWhereEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue);
        SqlWhere GetWhereNotEqual(ESqlConnectionSign aConnectionSign, string aColumnName, object aValue);
        /// <summary>
        /// Contain and NotContain accept string, long or int lists.
        /// </summary>
        SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue);
        SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue);
        SqlWhere GetWhereContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue);
        SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<string> aValue);
        SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<long> aValue);
        SqlWhere GetWhereNotContain(ESqlConnectionSign aConnectionSign, string aColumnName, List<int> aValue);
        SqlWhere GetWhereLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue);
        SqlWhere GetWhereNotLike(ESqlConnectionSign aConnectionSign, string aColumnName, string aValue);
        /// <summary>
        /// BetweenAnd has DateTime, string, long, int and double forms, with both bounds of one
        /// type.
        /// </summary>
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, DateTime aLeft, DateTime aRight);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, string aLeft, string aRight);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, long aLeft, long aRight);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, int aLeft, int aRight);
        SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnectionSign, string aColumnName, double aLeft, double aRight);
        /// <summary>
        /// NotExists pairs a column with a string aTag, while Custom takes only the tag.
        /// </summary>
        SqlWhere GetWhereNotExists(ESqlConnectionSign aConnectionSign, string aColumnName, string aTag);
        SqlWhere GetWhereCustom(ESqlConnectionSign aConnectionSign, string aTag);

        /// <summary>
        /// These sit alongside the inherited IBasic versions that also take a table name.
        /// </summary>
        SqlSort GetSort(string aColumnName, ESqlOrder aOrder);
        SqlGroup GetGroup(string aColumnName);
        /// <summary>
        /// The result matches the params SqlColumn[] parameter of GetSelectCommand.
        /// </summary>
        SqlColumn[] GetColumns(params string[] aColumnName);
    }
}
