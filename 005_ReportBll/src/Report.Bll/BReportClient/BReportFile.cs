/*
 * Provides static read and write operations for report file records, each addressed by a DBKey
 * that picks the database connection. Every operation follows the same path: get a connection
 * through GetCon, ask the shared mDal object for a command, set parameters per model where needed,
 * then execute. Rows read back are turned into MReportFile objects by ReaderToModel, either all
 * fourteen columns or only the requested ones. Errors are logged and turned into sentinel results:
 * -1 for counts, null for objects and lists, and nothing for void methods. GetReportFile is the
 * one method that rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Sql;


using Report.DataInterface.ReportDB.Local;
using Report.Bll.Log;
using Report.Model.Common;
using Report.Model.MReportClient;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Bll.BLLManager;

namespace Report.Bll.BReportClient
{
    /// <summary>
    /// Stateless apart from the static mDal field, so callers can use any method in any order
    /// without setup beyond a valid DBKey.
    /// </summary>
    public class BReportFile
    {
        /// <summary>
        /// Set once when the class is first used and shared by every call. All command building,
        /// parameter binding and execution goes through this object, so this class never builds SQL
        /// itself.
        /// </summary>
        private static IReportFile mDal = BLLFactory.ReportFile;

        /// <summary>
        /// Looks up a connection for the given key on every call. Nothing here keeps or reuses
        /// connections between operations.
        /// </summary>
        private static DbConnection GetCon(DBKey aKey) 
        {
            return BLLFactory.DBManager.DbCon.GetConn(aKey); 
        }

        /// <summary>
        /// Returns the total affected-row count summed over the list. For example, three models
        /// that each insert one row give 3. An empty list returns 0 without executing anything.
        /// </summary>
        public static int Insert(DBKey aKey, List<MReportFile> aList)
        {
            try
            {
                int liRe = 0;
                DbConnection _Conn = GetCon(aKey);
                // One command is built before the loop and reused for each model. Only its
                // parameter values change, so the command text stays the same across rows.
                DbCommand _Comm = mDal.GetInsertCommand(_Conn);
                foreach(MReportFile t in aList)
                {
                    // Parameters must be bound before each execute. Otherwise the previous model's
                    // values would be sent again.
                    mDal.SetParameter(_Comm, t);
                    int liCu = mDal.ExecuteNonQuery(_Comm);
                    liRe += liCu;
                }
                return liRe;
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                // If a later model fails, earlier models have already executed and this method
                // rolls nothing back. Their count is discarded, and the caller only sees -1.
                return -1;
            }
        }

        /// <summary>
        /// Same flow as Insert but with the command from GetReplaceCommand. The result is again the
        /// summed affected-row count, 0 for an empty list and -1 on any exception.
        /// </summary>
        public static int Replace(DBKey aKey, List<MReportFile> aList)
        {
            try
            {
                int liRe = 0;
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetReplaceCommand(_Conn);
                foreach (MReportFile t in aList)
                {
                    mDal.SetParameter(_Comm, t);
                    int liCu = mDal.ExecuteNonQuery(_Comm);
                    liRe += liCu;
                }
                return liRe;
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Executes a single delete built from the where list and returns its affected-row count,
        /// or -1 on error. DeleteByUid builds on this.
        /// </summary>
        public static int Delete(DBKey aKey, List<SqlWhere> aWheres)
        {
            try
            {
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetDeleteCommand(_Conn, aWheres);
                return mDal.ExecuteNonQuery(_Comm);
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Applies the same where list to every model in aValueList. Only the columns named in
        /// aValueColumns are set in the command and bound from each model, so other model fields
        /// are ignored.
        /// </summary>
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, List<MReportFile> aValueList, params string[] aValueColumns)
        {
            try
            {
                int liRe = 0;
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetUpdateCommand(_Conn, aWheres, aValueColumns);
                foreach (MReportFile t in aValueList)
                {
                    // The column list passed here must match the one used to build the command, so
                    // each bound parameter has a placeholder.
                    mDal.SetParameter(_Comm, t, aValueColumns);
                    int liCu = mDal.ExecuteNonQuery(_Comm);
                    liRe += liCu;
                }
                return liRe;
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Single-column update: one value is bound to one column under the given conditions, and
        /// the affected-row count or -1 is returned.
        /// </summary>
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, object aValue, string aValueColumn)
        {
            try
            {
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetUpdateCommand(_Conn, aWheres, aValueColumn);
                mDal.SetParameter(_Comm, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(_Comm);
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Builds the FileUuid condition from a list of ids. One id becomes an equality test, for
        /// example ["a"] gives FileUuid equal to "a". Two or more, such as ["a","b"], become a
        /// contain test over the whole list.
        /// </summary>
        public static int Update(DBKey aKey, List<string> aIndexs, object aValue, string aValueColumn)
        {
            try
            {
                List<SqlWhere> _Wheres = new List<SqlWhere>();
                // A null or empty list adds no condition, and the empty where list is passed on
                // unchanged. Which rows that touches is decided by GetUpdateCommand.
                if (aIndexs != null && aIndexs.Count > 0)
                {
                    if (aIndexs.Count == 1)
                    {
                        SqlWhere _Where = mDal.GetWhereEqual(ESqlConnectionSign.None, "FileUuid", aIndexs[0]);
                        _Wheres.Add(_Where);
                    }
                    else
                    {
                        SqlWhere _Where = mDal.GetWhereContain(ESqlConnectionSign.None, "FileUuid", aIndexs);
                        _Wheres.Add(_Where);
                    }
                }
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetUpdateCommand(_Conn, _Wheres, aValueColumn);
                mDal.SetParameter(_Comm, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(_Comm);
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Same as the list overload with exactly one id: always an equality test on FileUuid, even
        /// when aIndex is null or empty.
        /// </summary>
        public static int Update(DBKey aKey, string aIndex, object aValue, string aValueColumn)
        {
            try
            {
                List<SqlWhere> _Wheres = new List<SqlWhere>();
                SqlWhere _Where = mDal.GetWhereEqual(ESqlConnectionSign.None, "FileUuid", aIndex);
                _Wheres.Add(_Where);
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetUpdateCommand(_Conn, _Wheres, aValueColumn);
                mDal.SetParameter(_Comm, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(_Comm);
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns the first matching row as a model, or null both when no row matches and when an
        /// error occurs. Callers cannot tell these two cases apart from the result.
        /// </summary>
        public static MReportFile GetByIndex(DBKey aKey, string aFileUuid, params SqlColumn[] aColumns)
        {
            try
            {
                List<SqlWhere> _Wheres = new List<SqlWhere>();
                SqlWhere _Where = mDal.GetWhereEqual(ESqlConnectionSign.None, "FileUuid", aFileUuid);
                _Wheres.Add(_Where);
                List<MReportFile> _List = new List<MReportFile>();
                DbConnection _Conn = GetCon(aKey);
                // Null sort and group are passed, so with several matches the row returned is
                // whichever the reader yields first.
                DbCommand _Comm = mDal.GetSelectCommand(_Conn, _Wheres, null, null, aColumns);
                using (DbDataReader _Reader = mDal.ExecuteReader(_Comm))
                {
                    // A null reader is treated as no rows rather than as an error.
                    if (_Reader != null)
                    {
                        while (_Reader.Read())
                        {
                            MReportFile _Model = new MReportFile();
                            ReaderToModel(_Reader, _Model, aColumns);
                            _List.Add(_Model);
                            // Stops after the first row, so at most one model is ever built.
                            break;
                        }
                    }
                }
                if (_List.Count != 0)
                    return _List[0];
                return null;
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns an empty list when nothing matches and null only when an exception was caught,
        /// so callers can use null to detect failure. All filter arguments are optional and passed
        /// straight to GetSelectCommand.
        /// </summary>
        public static List<MReportFile> GetList(DBKey aKey, List<SqlWhere> aWheres = null, List<SqlSort> aSorts = null, List<SqlGroup> aGroups = null, params SqlColumn[] aColumns)
        {
            try
            {
                List<MReportFile> _List = new List<MReportFile>();
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetSelectCommand(_Conn, aWheres, aSorts, aGroups, aColumns);
                using (DbDataReader _Reader = mDal.ExecuteReader(_Comm))
                {
                    if (_Reader != null)
                    {
                        while (_Reader.Read())
                        {
                            MReportFile _Model = new MReportFile();
                            // If ReaderToModel hits an error, it logs it and returns. The partly
                            // filled model is still added to the list.
                            ReaderToModel(_Reader, _Model, aColumns);
                            _List.Add(_Model);
                        }
                    }
                }
                return _List;
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns whatever mDal.ExecuteScalar gives for the select, or null on exception. A null
        /// result can also come from the query itself, so null alone does not mean failure.
        /// </summary>
        public static object GetScalar(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            try
            {
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetSelectCommand(_Conn, aWheres, aSorts, aGroups, aColumns);
                return mDal.ExecuteScalar(_Comm);
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Hands the open reader to the callback instead of building models. The reader is disposed
        /// as soon as the callback returns, so the callback must finish reading inside Invoke and
        /// must not keep the reader.
        /// </summary>
        public static void GetDataReader(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, IDbDataReaderCallBack aCallback, params SqlColumn[] aColumns)
        {
            try
            {
                DbConnection _Conn = GetCon(aKey);
                DbCommand _Comm = mDal.GetSelectCommand(_Conn, aWheres, aSorts, aGroups, aColumns);
                using (DbDataReader _Reader = mDal.ExecuteReader(_Comm))
                {
                    if (_Reader != null)
                    {
                        // A null callback throws here. The exception is caught and logged, and
                        // nothing is returned to the caller.
                        aCallback.Invoke(_Reader);
                    }
                }
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Variant for a command the caller has already built. The connection and command text are
        /// entirely the caller's, and the same reader lifetime rule applies.
        /// </summary>
        public static void GetDataReader(DbCommand _Comm, IDbDataReaderCallBack aCallback)
        {
            try
            {
                using (DbDataReader _Reader = mDal.ExecuteReader(_Comm))
                {
                    if (_Reader != null)
                    {
                        aCallback.Invoke(_Reader);
                    }
                }
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Fills aTargetModel from the reader's current row, so the caller must have called Read
        /// first. The setters take the raw object values and do their own conversion.
        /// </summary>
        public static void ReaderToModel(DbDataReader aReader, MReportFile aTargetModel, params SqlColumn[] aColumns)
        {
            try
            {
                if (aTargetModel == null)
                    return;
                // With no column list, all fourteen columns are read by name, so the select must
                // have returned every one of them. A missing column throws, and the exception is
                // caught and logged after the earlier fields are set.
                if (aColumns == null || aColumns.Length == 0)
                {
                    aTargetModel.SetFileUuid(aReader["FileUuid"]);
                    aTargetModel.SetAccountID(aReader["AccountID"]);
                    aTargetModel.SetAccountName(aReader["AccountName"]);
                    aTargetModel.SetReportStartDate(aReader["ReportStartDate"]);
                    aTargetModel.SetReportEndDate(aReader["ReportEndDate"]);
                    aTargetModel.SetReportType(aReader["ReportType"]);
                    aTargetModel.SetReportDetails(aReader["ReportDetails"]);
                    aTargetModel.SetFileName(aReader["FileName"]);
                    aTargetModel.SetFileExtension(aReader["FileExtension"]);
                    aTargetModel.SetFileCreateTime(aReader["FileCreateTime"]);
                    aTargetModel.SetFileStatus(aReader["FileStatus"]);
                    aTargetModel.SetFileSendTime(aReader["FileSendTime"]);
                    aTargetModel.SetFileSendDetails(aReader["FileSendDetails"]);
                    aTargetModel.SetRemark(aReader["Remark"]);
                }
                else
                {
                    foreach (SqlColumn _Column in aColumns)
                    {
                        object _Value = null;
                        // The value is read before the switch, so a requested column absent from
                        // the result throws even if its name is not one of the handled cases.
                        _Value = aReader[_Column.ColumnName];
                        // Column names that match none of the cases are read but ignored. Matching
                        // is case-sensitive ordinal string comparison, so "fileuuid" would not set
                        // anything.
                        switch (_Column.ColumnName)
                        {
                            case "FileUuid":
                                aTargetModel.SetFileUuid(_Value);
                                break;
                            case "AccountID":
                                aTargetModel.SetAccountID(_Value);
                                break;
                            case "AccountName":
                                aTargetModel.SetAccountName(_Value);
                                break;
                            case "ReportStartDate":
                                aTargetModel.SetReportStartDate(_Value);
                                break;
                            case "ReportEndDate":
                                aTargetModel.SetReportEndDate(_Value);
                                break;
                            case "ReportType":
                                aTargetModel.SetReportType(_Value);
                                break;
                            case "ReportDetails":
                                aTargetModel.SetReportDetails(_Value);
                                break;
                            case "FileName":
                                aTargetModel.SetFileName(_Value);
                                break;
                            case "FileExtension":
                                aTargetModel.SetFileExtension(_Value);
                                break;
                            case "FileCreateTime":
                                aTargetModel.SetFileCreateTime(_Value);
                                break;
                            case "FileStatus":
                                aTargetModel.SetFileStatus(_Value);
                                break;
                            case "FileSendTime":
                                aTargetModel.SetFileSendTime(_Value);
                                break;
                            case "FileSendDetails":
                                aTargetModel.SetFileSendDetails(_Value);
                                break;
                            case "Remark":
                                aTargetModel.SetRemark(_Value);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Resets every field of an existing model to a blank state: empty strings, zeros and the
        /// current local time. aKey is not read. A null model is skipped silently.
        /// </summary>
        public static void SetAddDefault(DBKey aKey, MReportFile aSource)
        {
            try
            {
                if (aSource != null)
                {
                    aSource.FileUuid = string.Empty;
                    aSource.AccountID = 0;
                    aSource.AccountName = string.Empty;
                    // DateTime.Now is read separately for each date field, so the four times may
                    // differ by a few ticks.
                    aSource.ReportStartDate = DateTime.Now;
                    aSource.ReportEndDate = DateTime.Now;
                    aSource.ReportType = 0;
                    aSource.ReportDetails = string.Empty;
                    aSource.FileName = string.Empty;
                    aSource.FileExtension = string.Empty;
                    aSource.FileCreateTime = DateTime.Now;
                    aSource.FileStatus = 0;
                    aSource.FileSendTime = DateTime.Now;
                    aSource.FileSendDetails = string.Empty;
                    aSource.Remark = string.Empty;
                }
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// Copies only the named fields from aValue into aSource. For example, passing "FileStatus"
        /// and "Remark" leaves all other fields of aSource as they were. The names use the same
        /// exact spelling as ReaderToModel.
        /// </summary>
        public static void Edit(MReportFile aSource, MReportFile aValue, params string[] aValueColumns)
        {
            try
            {
                // Either model being null makes this a no-op. A null aValueColumns array would
                // make the foreach throw, and that exception is caught and logged.
                if (aSource != null && aValue != null)
                {
                    foreach (String _Column in aValueColumns)
                    {
                        switch (_Column)
                        {
                            case "FileUuid":
                                aSource.FileUuid = aValue.FileUuid;
                                break;
                            case "AccountID":
                                aSource.AccountID = aValue.AccountID;
                                break;
                            case "AccountName":
                                aSource.AccountName = aValue.AccountName;
                                break;
                            case "ReportStartDate":
                                aSource.ReportStartDate = aValue.ReportStartDate;
                                break;
                            case "ReportEndDate":
                                aSource.ReportEndDate = aValue.ReportEndDate;
                                break;
                            case "ReportType":
                                aSource.ReportType = aValue.ReportType;
                                break;
                            case "ReportDetails":
                                aSource.ReportDetails = aValue.ReportDetails;
                                break;
                            case "FileName":
                                aSource.FileName = aValue.FileName;
                                break;
                            case "FileExtension":
                                aSource.FileExtension = aValue.FileExtension;
                                break;
                            case "FileCreateTime":
                                aSource.FileCreateTime = aValue.FileCreateTime;
                                break;
                            case "FileStatus":
                                aSource.FileStatus = aValue.FileStatus;
                                break;
                            case "FileSendTime":
                                aSource.FileSendTime = aValue.FileSendTime;
                                break;
                            case "FileSendDetails":
                                aSource.FileSendDetails = aValue.FileSendDetails;
                                break;
                            case "Remark":
                                aSource.Remark = aValue.Remark;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
            }
        }

        public static void UpdateBak(MReportFile aSource)
        {
            try
            {
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
            }
        }

        public static void RestoreBak(MReportFile aSource)
        {
            try
            {
            }
            catch (Exception ex)
            {
		        BllLog.Bll.Print.Error(ex);
            }
        }
        //===========================================================================================================================
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="fileUid">文件id</param>
        /// <returns></returns>
        public static bool DeleteByUid(DBKey aKey, string fileUid)
        {
            try
            {                
                List<SqlWhere> _Wheres = new List<SqlWhere>();
                // Builds the FileUuid equality condition by hand instead of through
                // mDal.GetWhereEqual. This produces one condition with no leading connector, as in
                // the other id lookups.
                SqlWhere _Where = new SqlWhere();
                _Where.ColumnName = "FileUuid";
                _Where.Connection = ESqlConnectionSign.None;
                _Where.Search = ESqlSearchSign.Equal;
                _Where.Value = fileUid;
                _Wheres.Add(_Where);
                // Delete returns -1 on error and 0 when no row matched, and both map to false
                // below. Only a positive affected-row count counts as success.
                int liT = Delete(aKey, _Wheres);
                if (liT > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            } 
        }


        /// <summary>
        /// Returns null for a missing key and every stored row when filter is null, through GetList
        /// without columns. Otherwise it uses a dedicated select built from the filter's device
        /// type, report type and date range.
        /// </summary>
        public static List<MReportFile> GetReportFile(DBKey aKey, ReportFileFilter filter)
        {
            try
            {
                List<MReportFile> _List = new List<MReportFile>();
                // The key is checked before any connection lookup, so a null key never reaches the
                // connection manager.
                if (aKey == null)
                    return null;
                if(filter == null)
                    return GetList(aKey, null, null, null);
                DbConnection _Conn = BLLFactory.DBManager.DbCon.GetConn(aKey);
                DbCommand _Comm = mDal.GetSelectFullCommand(_Conn, filter.DeviceType, filter.ReportType, filter.StartDate, filter.EndDate);
                using (DbDataReader _Reader = mDal.ExecuteReader(_Comm))
                {
                    if (_Reader != null)
                    {
                        while (_Reader.Read())
                        {
                            MReportFile _Model = new MReportFile();
                            // No column list is passed, so the filtered select must return all
                            // fourteen columns for the models to be filled completely.
                            ReaderToModel(_Reader, _Model);
                            _List.Add(_Model);
                        }
                    }
                }
                return _List;
            }
            catch (Exception)
            {
                throw;
            }
            
        }
     
    }
}
