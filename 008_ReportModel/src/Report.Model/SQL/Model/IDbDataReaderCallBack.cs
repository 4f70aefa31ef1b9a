/*
 * Defines a callback type that is given a DbDataReader to work with.
 */
using System.Data.Common;

namespace Report.Model.SQL.Model
{
    public delegate void IDbDataReaderCallBack(DbDataReader aRead);
}
