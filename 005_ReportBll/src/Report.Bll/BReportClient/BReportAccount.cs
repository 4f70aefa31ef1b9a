/*
 * Static data-access layer for MReportAccount records. It is built on the IReportAccount object
 * taken from BLLFactory. Each database method resolves a connection from a DBKey (or takes one
 * directly), asks that object to build a command, binds values, executes, and then sums affected
 * rows or turns reader rows into models through ReaderToModel. Every method catches its own
 * exceptions and logs them through BllLog. Write methods then return -1, reads return null, and
 * void methods just return. Edit and SetAddDefault change model objects in memory only and never
 * touch the database.
 */
using System;
using System.Collections.Generic;


using Report.Model.Common;
using Report.Model.MReportClient;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Bll.BLLManager;
using Report.DataInterface.ReportDB.Local;
using Report.DataInterface.Basic;
using System.Data.Common;
using Report.Bll.Log;

namespace Report.Bll.BReportClient
{
    public class BReportAccount
    {
        /// <summary>
        /// Shared by every method in the class, and assigned once from BLLFactory.ReportAccount
        /// when the class is first used.
        /// </summary>
        private static IReportAccount mDal = BLLFactory.ReportAccount;

        /// <summary>
        /// Returns whatever connection BLLFactory.DBManager.DbCon maps to akey. None of the methods
        /// in this class close or dispose the connection they obtain.
        /// </summary>
        private static DbConnection GetCon(DBKey akey)
        {
            return BLLFactory.DBManager.DbCon.GetConn(akey);
        }

        #region 其他设置
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aList"></param>
        /// <returns></returns>
        public static int Insert(DBKey aKey, List<MReportAccount> aList)
        {
            // One insert command is built, then its parameters are rebound and executed once per
            // model, and the affected-row counts are added up. For example, three models that each
            // insert one row give 3. An empty list gives 0 without running anything. If the third
            // model throws, the result is -1 even though the first two were already executed.
            try
            {
                int count = 0;
                DbConnection conn = GetCon(aKey);
                // Built once outside the loop, so each pass only changes parameter values through
                // SetParameter.
                DbCommand com = mDal.GetInsertCommand(conn);
                foreach (MReportAccount _Model in aList)
                {
                    mDal.SetParameter(com, _Model);
                    count += mDal.ExecuteNonQuery(com);
                }
                return count;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // -1 separates a failure from a legitimate result of 0 rows, so callers must test
                // for a negative value.
                return -1;
            }
        }

        /// <summary>
        /// 插入, 主键重复的情况下, 就替换
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aList"></param>
        /// <returns></returns>
        public static int Replace(DBKey aKey, List<MReportAccount> aList)
        {
            // Same loop as Insert, but with the replace command. Any exception returns -1 no
            // matter how many models were already executed.
            try
            {
                int count = 0;
                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetReplaceCommand(conn);
                foreach (MReportAccount _Model in aList)
                {
                    mDal.SetParameter(com, _Model);
                    count += mDal.ExecuteNonQuery(com);
                }
                return count;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aWheres"></param>
        /// <returns></returns>
        public static int Delete(DBKey aKey, List<SqlWhere> aWheres)
        {
            try
            {
                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetDeleteCommand(conn, aWheres);
                // Returns the affected-row count reported for the single delete built from
                // aWheres.
                return mDal.ExecuteNonQuery(com);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        ///更新,根据条件批量更新
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aWheres"></param>
        /// <param name="aValueList"></param>
        /// <param name="aValueColumns"></param>
        /// <returns></returns>
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, List<MReportAccount> aValueList, params string[] aValueColumns)
        {
            // aWheres is fixed into the command before the loop, so each model only rebinds the
            // values of aValueColumns. Every pass targets the rows picked by the same conditions,
            // and the counts are summed.
            try
            {
                int count = 0;
                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetUpdateCommand(conn, aWheres, aValueColumns);
                foreach (MReportAccount _Model in aValueList)
                {
                    // Only the columns named in aValueColumns are bound, and they must match the
                    // columns the command was built with on the line above.
                    mDal.SetParameter(com, _Model, aValueColumns);
                    count += mDal.ExecuteNonQuery(com);
                }
                return count;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        ///更新,根据条件批量更新
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aWheres"></param>
        /// <param name="aValue"></param>
        /// <param name="aValueColumn"></param>
        /// <returns></returns>
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, object aValue, string aValueColumn)
        {
            try
            {
                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetUpdateCommand(conn, aWheres, aValueColumn);
                // Binds aValue as the single SET value for aValueColumn. The filter comes entirely
                // from aWheres.
                mDal.SetParameter(com, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(com);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        #region 以下根据用户的唯一标识更改

        /// <summary>
        /// 更新,根据索引批量更新
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aIndexs">索引列表， 如果为多个采用，in结构,越少越好</param>
        /// <param name="aValue">值类型</param>
        /// <param name="aValueColumn"></param>
        /// <returns></returns>
        public static int Update(DBKey aKey, List<string> aIndexs, object aValue, string aValueColumn)
        {
            // Builds the filter on CrmAdwordsID from aIndexs. A list like ["a"] becomes an
            // equality test, and ["a","b"] becomes one contain (IN) condition over the whole list.
            // A null or empty list adds no condition, but the update command is still built and
            // executed.
            try
            {
                List<SqlWhere> _Wheres = new List<SqlWhere>();
                if (aIndexs != null && aIndexs.Count > 0)
                {
                    if (aIndexs.Count == 1)
                    {
                        // A single id uses an equality condition rather than a one-item contain
                        // condition.
                        SqlWhere _Index = mDal.GetWhereEqual(ESqlConnectionSign.None, "CrmAdwordsID", aIndexs[0]);
                        _Wheres.Add(_Index);
                    }
                    else
                    {
                        SqlWhere _Index = mDal.GetWhereContain(ESqlConnectionSign.None, "CrmAdwordsID", aIndexs);
                        _Wheres.Add(_Index);
                    }
                }

                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetUpdateCommand(conn, _Wheres, aValueColumn);
                mDal.SetParameter(com, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(com);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 更新单个字段
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aIndex"></param>
        /// <param name="aValue"></param>
        /// <param name="aValueColumn"></param>
        /// <returns></returns>
        public static int Update(DBKey aKey, string aIndex, object aValue, string aValueColumn)
        {
            // Always filters on exactly one CrmAdwordsID value. aIndex is passed to GetWhereEqual
            // unchecked.
            try
            {
                List<SqlWhere> _Wheres = new List<SqlWhere>();
                SqlWhere _Index = mDal.GetWhereEqual(ESqlConnectionSign.None, "CrmAdwordsID", aIndex);
                _Wheres.Add(_Index);

                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetUpdateCommand(conn, _Wheres, aValueColumn);
                mDal.SetParameter(com, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(com);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }
        #endregion
        #endregion

        #region 读取
        //这里不采用ToolsHelp.DB的SqlQuery.Query/QueryT,中间要多 一步copy reader到datatable, 不符合效率

        /// <summary>
        ///按唯一主键 
        /// </summary>
        /// <param name="aConn"></param>
        /// <param name="aCrmAdwordsID"></param>
        /// <returns></returns>
        public static MReportAccount GetByIndex(DbConnection aConn, string aCrmAdwordsID, params SqlColumn[] aColumns)
        {
            // Uses the caller's connection instead of a DBKey. It returns the first matching row
            // as a model, or null when nothing matches, when the reader is null, or when an
            // exception is logged, so "not found" and "failed" look the same to the caller.
            try
            {
                List<SqlWhere> _Wheres = new List<SqlWhere>();
                SqlWhere _CrmAdwordsID = mDal.GetWhereEqual(ESqlConnectionSign.None, "CrmAdwordsID", aCrmAdwordsID);
                _Wheres.Add(_CrmAdwordsID);
                List<MReportAccount> _ModelList = new List<MReportAccount>();
                // No sorting or grouping is applied, so if several rows share the id, which one
                // comes first is up to the database.
                DbCommand com = mDal.GetSelectCommand(aConn, _Wheres, null, null, aColumns);
                using (DbDataReader _Reader = mDal.ExecuteReader(com))
                {
                    if (_Reader != null)
                    {
                        while (_Reader.Read())
                        {
                            MReportAccount _Model = new MReportAccount();
                            // aColumns is passed through, so only the selected columns are filled
                            // on the model.
                            ReaderToModel(_Reader, _Model, aColumns);
                            _ModelList.Add(_Model);
                            // Stops after the first row, so any further rows are never read.
                            break;
                        }
                    }
                }
                if (_ModelList.Count != 0)
                {
                    return _ModelList[0];
                }
                return null;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
        #endregion

        #region 复合查询

        /// <summary>
        /// 按查询条件查询, 其实时调用了查询多列,查询单列且无排序无分组
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aWheres"></param>
        /// <param name="aSorts"></param>
        /// <param name="aGroups"></param>
        /// <param name="aColumns"></param>
        /// <returns></returns>
        public static List<MReportAccount> GetList(DBKey aKey, List<SqlWhere> aWheres,
            List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            // Returns an empty list when nothing matches but null after a logged exception, so
            // callers must check for null before iterating.
            try
            {
                List<MReportAccount> _ModelList = new List<MReportAccount>();
                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetSelectCommand(conn, aWheres, aSorts, aGroups, aColumns);
                using (DbDataReader _Reader = mDal.ExecuteReader(com))
                {
                    if (_Reader != null)
                    {
                        while (_Reader.Read())
                        {
                            MReportAccount _Model = new MReportAccount();
                            // The same aColumns used in the select drive the mapping, so the model
                            // only receives the columns that were actually queried.
                            ReaderToModel(_Reader, _Model, aColumns);
                            _ModelList.Add(_Model);
                        }
                    }
                }
                return _ModelList;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 按查询条件查询, 只返回首行首列的值
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aWheres"></param>
        /// <param name="aSorts"></param>
        /// <param name="aGroups"></param>
        /// <param name="aColumns"></param>
        /// <returns></returns>
        public static object GetScalar(DBKey aKey, List<SqlWhere> aWheres,
            List<SqlSort> aSorts, List<SqlGroup> aGroups, params SqlColumn[] aColumns)
        {
            try
            {
                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetSelectCommand(conn, aWheres, aSorts, aGroups, aColumns);
                // Returns the first column of the first row, so aSorts decides which row's value
                // comes back. Null is returned after a logged exception.
                return mDal.ExecuteScalar(com);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        #endregion

        #region 数据阅读器回调以 reader 读取

        /// <summary>
        /// 按查询条件查询, 在回调函数里使用 DataReader
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aWheres"></param>
        /// <param name="aSorts"></param>
        /// <param name="aGroups"></param>
        /// <param name="aCallback"></param>
        /// <param name="aColumns"></param>
        public static void GetDataReader(DBKey aKey, List<SqlWhere> aWheres,
            List<SqlSort> aSorts, List<SqlGroup> aGroups, IDbDataReaderCallBack aCallback, params SqlColumn[] aColumns)
        {
            // The callback gets the open reader and must finish with it inside Invoke, because the
            // using block disposes it right after Invoke returns. Exceptions thrown by the
            // callback, including a null aCallback, are caught and logged here, and the caller
            // gets no signal.
            try
            {
                DbConnection conn = GetCon(aKey);
                DbCommand com = mDal.GetSelectCommand(conn, aWheres, aSorts, aGroups, aColumns);
                using (DbDataReader _Reader = mDal.ExecuteReader(com))
                {
                    if (_Reader != null)
                    {
                        // Skipped when ExecuteReader returns null, so in that case the callback is
                        // never invoked.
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
        /// 按查询条件查询, 在回调函数里使用 DataReader
        /// </summary>
        /// <param name="_Comm"></param>
        /// <param name="aCallback"></param>
        public static void GetDataReader(DbCommand _Comm, IDbDataReaderCallBack aCallback)
        {
            try
            {
                // Runs a command the caller has already built. Only the reader is disposed here,
                // not _Comm or its connection.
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
        #endregion

        #region 实体转换 从DataReader 转为Model
        /// <summary>
        /// With no aColumns, all seven fields are read by name, so the query must have returned
        /// every one of those columns or the indexer throws. When that happens the exception is
        /// logged and the model is left partly filled. With aColumns, only the listed names are
        /// read. Raw reader values go to the Set methods, and any conversion happens inside those
        /// methods.
        /// </summary>
        public static void ReaderToModel(DbDataReader aReader, MReportAccount aTargetModel, params SqlColumn[] aColumns)
        {
            try
            {
                // A null target returns before the reader is touched.
                if (aTargetModel == null)
                    return;

                if (aColumns == null || aColumns.Length == 0)
                {
                    aTargetModel.SetCrmAdwordsID(aReader["CrmAdwordsID"]);
                    aTargetModel.SetCompanyName(aReader["CompanyName"]);
                    aTargetModel.SetIsSendSms(aReader["IsSendSms"]);
                    aTargetModel.SetEmailTemplate(aReader["EmailTemplate"]);
                    aTargetModel.SetIsIgnore(aReader["IsIgnore"]);
                    aTargetModel.SetStatus(aReader["Status"]);
                    aTargetModel.SetRemark(aReader["Remark"]);
                }
                else
                {
                    foreach (SqlColumn _Col in aColumns)
                    {
                        object _Value = null;
                        // The value is read before the name is matched, so a listed column missing
                        // from the result throws even if its name matches none of the cases.
                        _Value = aReader[_Col.ColumnName];
                        // Names are compared exactly and case-sensitively. A column name with no
                        // matching case is read but ignored.
                        switch (_Col.ColumnName)
                        {
                            case "CrmAdwordsID":
                                aTargetModel.SetCrmAdwordsID(_Value);
                                break;
                            case "CompanyName":
                                aTargetModel.SetCompanyName(_Value);
                                break;
                            case "IsSendSms":
                                aTargetModel.SetIsSendSms(_Value);
                                break;
                            case "EmailTemplate":
                                aTargetModel.SetEmailTemplate(_Value);
                                break;
                            case "IsIgnore":
                                aTargetModel.SetIsIgnore(_Value);
                                break;
                            case "Status":
                                aTargetModel.SetStatus(_Value);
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

        #endregion

        #region 增改删
        //UI层调用这部分, Add/UpDate/Restore/Delete

        /// <summary>
        /// 增加时, 对默认值的初始化
        /// </summary>
        /// <param name="aKey"></param>
        public static void SetAddDefault(DBKey aKey, MReportAccount aSource)
        {
            try
            {
                // A null aSource is ignored. Otherwise every field is overwritten: strings become
                // empty, IsSendSms becomes true and Status becomes 0.
                if (aSource != null)
                {
                    aSource.CrmAdwordsID = String.Empty;
                    aSource.CompanyName = String.Empty;
                    aSource.IsSendSms = true;
                    aSource.EmailTemplate = String.Empty;
                    aSource.IsIgnore = String.Empty;
                    aSource.Status = 0;
                    aSource.Remark = String.Empty;
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="aSource">更改旧值</param>
        /// <param name="aValue">值</param>
        /// <param name="aValueColumns"></param>
        public static void Edit(MReportAccount aSource, MReportAccount aValue, params string[] aValueColumns)
        {
            try
            {
                // Nothing is copied unless both models are non-null.
                if ((aSource != null) && (aValue != null))
                {
                    // Copies only the fields named in aValueColumns from aValue onto aSource,
                    // leaving every other field unchanged. Unknown or wrongly cased names are
                    // skipped, a repeated name just copies the same value again, and an empty list
                    // changes nothing.
                    foreach (string _aValueColumn in aValueColumns)
                    {
                        switch (_aValueColumn)
                        {
                            case "CrmAdwordsID":
                                aSource.CrmAdwordsID = aValue.CrmAdwordsID;
                                break;
                            case "CompanyName":
                                aSource.CompanyName = aValue.CompanyName;
                                break;
                            case "IsSendSms":
                                aSource.IsSendSms = aValue.IsSendSms;
                                break;
                            case "EmailTemplate":
                                aSource.EmailTemplate = aValue.EmailTemplate;
                                break;
                            case "IsIgnore":
                                aSource.IsIgnore = aValue.IsIgnore;
                                break;
                            case "Status":
                                aSource.Status = aValue.Status;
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

        /// <summary>
        /// 更改之前先备份一份, 用于数据的还原
        /// </summary>
        /// <param name="aSource"></param>
        public static void UpdateBak(MReportAccount aSource)
        {
            try
            {
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 还原
        /// </summary>
        /// <param name="aSource"></param>
        public static void RestoreBak(MReportAccount aSource)
        {
            try
            {
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
        #endregion
    }
}
