/*
 * Declares the shared data-access contract that every table interface below inherits. Each execute
 * or fill operation comes in two forms: one takes a connection, SQL text and parameters, the other
 * a DbCommand the caller has already built. It also has factories for where, sort, group and
 * column descriptors, and one that wraps custom SQL in a command.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;

namespace Report.DataInterface.Basic
{
    public interface IBasic
    {
        int ExecuteNonQuery(DbConnection aConn, string aSqlText, params DbParameter[] aParameters);
        int ExecuteNonQuery(DbCommand aComm);

        object ExecuteScalar(DbConnection aConn, string aSqlText, params DbParameter[] aParameters);
        object ExecuteScalar(DbCommand aComm);

        DbDataReader ExecuteReader(DbConnection aConn, string aSqlText, params DbParameter[] aParameters);
        DbDataReader ExecuteReader(DbCommand aComm);

        DataTable GetDataTable(DbConnection aConn, string aSqlText, params DbParameter[] aParameters);
        DataTable GetDataTable(DbCommand aComm);

        DataSet GetDataSet(DbConnection aConn, string aSqlText, params DbParameter[] aParameters);
        DataSet GetDataSet(DbCommand aComm);

        void SetParameter(DbCommand aComm, string aName, object aValue);

        /// <summary>
        /// aValueIsColumn defaults to false and aTag to an empty string, so the shortest call
        /// passes only the table, the column, the two signs and the value.
        /// </summary>
        SqlWhere GetWhere(string aTableName, string aColumnName, ESqlConnectionSign aConnectionSign,
            ESqlSearchSign aSearchSign, object aValue, bool aValueIsColumn = false, string aTag="");

        SqlSort GetSort(string aTableName, string aColumnName, ESqlOrder aOrder);

        SqlGroup GetGroup(string aTableName, string aColumnName);

        SqlColumn GetColumn(string aTableName, string aColumnName);

        /// <summary>
        /// aParameters defaults to null, so a command can be built from SQL text alone.
        /// </summary>
        DbCommand GetCustomCommand(DbConnection aConn, string aSqlText, List<DbParameter> aParameters = null);
    }
}
