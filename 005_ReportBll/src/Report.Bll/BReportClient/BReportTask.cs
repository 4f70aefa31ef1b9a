/*
 * Business-layer wrapper over the report-task table's data-access object. Each public operation
 * resolves a DbConnection for the given DBKey from the shared connection manager, asks the DAL for
 * an insert, replace, update, delete or select command, binds parameters and executes it.
 * Row-changing methods return the summed affected-row count, or -1 after logging a caught
 * exception, and queries map rows into MReportTask through ReaderToModel and return null on
 * failure. Every key-based update or lookup targets the TaskUuid column, while Edit and
 * SetAddDefault work only on in-memory models.
 */
using Report.Bll;
using Report.Bll.Log;
using Report.Bll.BLLManager;
using Report.Model.SQL.Model;
using Report.Model;
using Report.Model.Common;
using Report.Model.MReportClient;
using SqlDal = Report.DataInterface.ReportDB.Local.IReportTask;
using System;
using System.Collections.Generic;
using Report.Bll.BCommons;
using System.Data.Common;

namespace Report.Bll.BReportClient
{
    /// <summary>
    /// 报表任务表(ReportTask) 业务逻辑数据层
    /// </summary>
    public class BReportTask
    {
        /// <summary>
        /// Captured once when the class is first touched; later reassignment of
        /// BLLFactory.ReportTask is not seen here.
        /// </summary>
        static SqlDal mDal = BLLFactory.ReportTask;
        #region 执行命令

        /// <summary>
        ///  从连接池获取数据库连接
        /// </summary>
        /// <param name="akey">数据库连接来源</param>
        /// <returns></returns>
        static DbConnection GetCon(DBKey akey)
        {
            // The only route to a connection for the methods below; the DBKey picks which
            // connection source each command runs against.
            return BLLFactory.DBManager.DbCon.GetConn(akey);
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="aKey">标示来源</param>
        /// <param name="aList">插入数据</param>
        /// <returns>结果 -1错误 =0成功</returns>
        public static int Insert(DBKey aKey, List<MReportTask> aList)
        {
            try
            {
                int val = 0;
                DbConnection Con = GetCon(aKey);
                // One command is built up front and reused: each loop pass overwrites its
                // parameters with the next item's values before executing.
                System.Data.Common.DbCommand Comm = mDal.GetInsertCommand(Con);
                // An empty list returns 0 without executing anything; a null list throws in
                // foreach and ends as -1. No transaction is opened here, so nothing rolls back
                // items already executed when a later one fails, even though the result is then
                // -1.
                foreach (MReportTask sr in aList)
                {
                    mDal.SetParameter(Comm, sr);
                    int k = mDal.ExecuteNonQuery(Comm);
                    val += k;
                }
                // Sum of affected-row counts, e.g. three items each affecting one row give 3.
                return val;
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown; -1 lets callers tell a failure apart from zero
                // affected rows.
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 插入或更新
        /// </summary>
        /// <param name="aKey">标示来源</param>
        /// <param name="aList">插入或更新数据</param>
        /// <returns>结果 -1错误 =0成功</returns>
        public static int Replace(DBKey aKey, List<MReportTask> aList)
        {
            try
            {
                int val = 0;
                DbConnection Con = GetCon(aKey);
                // Same per-item command reuse and summing as Insert, only with the replace
                // command; the same empty-list, null-list and partial-failure cases apply.
                System.Data.Common.DbCommand Comm = mDal.GetReplaceCommand(Con);
                foreach (MReportTask sr in aList)
                {
                    mDal.SetParameter(Comm, sr);
                    int k = mDal.ExecuteNonQuery(Comm);
                    val += k;
                }
                return val;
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
        /// <param name="aKey">标示来源</param>
        /// <param name="aWheres">条件</param>
        /// <returns>结果 -1错误 =0成功</returns>
        public static int Delete(DBKey aKey, List<SqlWhere> aWheres)
        {
            try
            {
                DbConnection Con = GetCon(aKey);
                // All filtering comes from aWheres; the result is the affected-row count of this
                // single execution.
                System.Data.Common.DbCommand Comm = mDal.GetDeleteCommand(Con, aWheres);
                return mDal.ExecuteNonQuery(Comm);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 更新数据(更新指定参数)
        /// </summary>
        /// <param name="aKey">数据库连接来源</param>
        /// <param name="model">更新新值的模型</param>
        /// <param name="aValueColumns">要更新的列</param>
        /// <returns>返回执行状态</returns>
        public static int Update(DBKey aKey, MReportTask model, params string[] aValueColumns)
        {
            try
            {
                int val = 0;
                DbConnection Con = GetCon(aKey);


                // The condition is always TaskUuid equal to the model's own TaskUuid, so the model
                // must carry the key of the row to change; a key matching no row gives 0.
                List<SqlWhere> wheres = new List<SqlWhere>();
                SqlWhere w1 = new SqlWhere();
                w1.ColumnName = "TaskUuid";
                w1.Connection = Model.SQL.Enum.ESqlConnectionSign.AND;
                w1.Search = Model.SQL.Enum.ESqlSearchSign.Equal;
                w1.Value = model.TaskUuid;
                wheres.Add(w1);


                System.Data.Common.DbCommand Comm = mDal.GetUpdateCommand(Con, wheres, aValueColumns);
                // Only the columns in aValueColumns are bound, matching the update command built
                // just above; other model fields are ignored.
                mDal.SetParameter(Comm, model, aValueColumns);
                int k = mDal.ExecuteNonQuery(Comm);
                val += k;
                return val;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 更新数据(新值和索引值相同的只有一个会更新)
        /// </summary>
        /// <param name="aKey">数据库连接来源</param>
        /// <param name="aWheres">更新的条件,sql中where后面的数据</param>
        /// <param name="aValueList">更新新值</param>
        /// <param name="aValueColumns">要更新的列</param>
        /// <returns>返回执行状态</returns>
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, List<MReportTask> aValueList, params string[] aValueColumns)
        {
            try
            {
                int val = 0;
                DbConnection Con = GetCon(aKey);
                // The same conditions apply to every item, so each execution hits the same rows:
                // with two items and a condition matching 5 rows the result is 10, and the last
                // item's values are the ones that remain.
                System.Data.Common.DbCommand Comm = mDal.GetUpdateCommand(Con, aWheres, aValueColumns);
                foreach (MReportTask sr in aValueList)
                {
                    mDal.SetParameter(Comm, sr, aValueColumns);
                    int k = mDal.ExecuteNonQuery(Comm);
                    val += k;
                }
                return val;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 更新一列数据
        /// </summary>
        /// <param name="aKey">数据库连接来源(DBKey)</param>
        /// <param name="aWheres">sql中where后面的数据</param>
        /// <param name="aValue">更新的值</param>
        /// <param name="aValueColumn">更新的列</param>
        /// <returns>返回执行状态</returns>
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, object aValue, string aValueColumn)
        {
            try
            {
                DbConnection Con = GetCon(aKey);
                // A one-element column array limits the update to aValueColumn, whose value is
                // bound by column name rather than taken from a model.
                System.Data.Common.DbCommand Comm = mDal.GetUpdateCommand(Con, aWheres, new string[] { aValueColumn });
                mDal.SetParameter(Comm, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(Comm);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 更新一列数据(批量)
        /// </summary>
        /// <param name="aKey">数据库连接来源(DBKey)</param>
        /// <param name="aIndexs">索引值</param>
        /// <param name="aValue">新的值</param>
        /// <param name="aValueColumn">索引列名</param>
        /// <returns></returns>
        public static int Update(DBKey aKey, List<string> aIndexs, object aValue, string aValueColumn)
        {
            try
            {
                List<SqlWhere> wheres = new List<SqlWhere>();

                // aValueColumn is the column written; the key column is always TaskUuid. One id
                // becomes an equality condition and several become one contain condition, e.g.
                // ["a"] gives TaskUuid equal "a" while ["a","b"] gives a single contain condition
                // over both.
                if (aIndexs != null && aIndexs.Count > 0)
                {
                    if (aIndexs.Count == 1)
                    {
                        SqlWhere w1 =mDal.GetWhereEqual( Model.SQL.Enum.ESqlConnectionSign.AND, "TaskUuid", aIndexs[0]);
                        wheres.Add(w1);
                    }
                    else
                    {
                        SqlWhere w1 = mDal.GetWhereContain(Model.SQL.Enum.ESqlConnectionSign.AND, "TaskUuid", aIndexs);
                        wheres.Add(w1);
                    }
                }

                // With a null or empty aIndexs neither branch above runs, and an empty condition
                // list reaches GetUpdateCommand.
                DbConnection Con = GetCon(aKey);
                System.Data.Common.DbCommand Comm = mDal.GetUpdateCommand(Con, wheres, new string[] { aValueColumn });
                mDal.SetParameter(Comm, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(Comm);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 更新一列数据(单个)
        /// </summary>
        /// <param name="aKey">数据库连接来源(DBKey)</param>
        /// <param name="aIndex">索引值</param>
        /// <param name="aValue">新的值</param>
        /// <param name="aValueColumn">索引列名</param>
        /// <returns></returns>
        public static int Update(DBKey aKey, string aIndex,
            object aValue, string aValueColumn)
        {
            try
            {
                List<SqlWhere> wheres = new List<SqlWhere>();
                // Single-id form of the batch overload above: always one equality condition on
                // TaskUuid.
                SqlWhere w1 = mDal.GetWhereEqual( Model.SQL.Enum.ESqlConnectionSign.AND, "TaskUuid", aIndex);
                wheres.Add(w1);

                DbConnection Con = GetCon(aKey);
                System.Data.Common.DbCommand Comm = mDal.GetUpdateCommand(Con, wheres, new string[] { aValueColumn });
                mDal.SetParameter(Comm, aValueColumn, aValue);
                return mDal.ExecuteNonQuery(Comm);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// GetByIndex
        /// </summary>
        /// <param name="aKey">数据来源</param>
        /// <param name="aTaskUuid"></param>
        /// <param name="aColumns">返回的列，为null时返回所有列数据</param>
        /// <returns>没有数据时返回null</returns>
        public static MReportTask GetByIndex(DBKey aKey,
                string aTaskUuid,
            params SqlColumn[] aColumns)
        {
            try
            {
                List<SqlWhere> whe = new List<SqlWhere>();
                SqlWhere w1 = mDal.GetWhereEqual(Model.SQL.Enum.ESqlConnectionSign.AND, "TaskUuid",aTaskUuid);
                whe.Add(w1);

                List<MReportTask> vals = new List<MReportTask>();
                DbConnection Con = GetCon(aKey);
                // No sort or group is used; aColumns goes both to the select command and to
                // ReaderToModel, so only the selected columns are read back.
                System.Data.Common.DbCommand Comm = mDal.GetSelectCommand(Con, whe, null, null, aColumns);
                using (System.Data.Common.DbDataReader DbReader = mDal.ExecuteReader(Comm))
                {
                    if (DbReader != null)
                    {
                        while (DbReader.Read())
                        {
                            MReportTask model = new MReportTask();
                            ReaderToModel(DbReader, model, aColumns);

                            vals.Add(model);
                            // Only the first row is mapped; any further rows with the same
                            // TaskUuid are ignored.
                            break;
                        }
                    }
                }
                // Null means either no matching row or a caught exception; the caller cannot tell
                // the two apart.
                if (vals.Count != 0)
                    return vals[0];
                return null;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="aKey">数据库连接来源</param>
        /// <param name="aWheres">条件，sql中where后面的数据</param>
        /// <param name="aSorts">排序，依次排序</param>
        /// <param name="aGroups">分组，依次排序</param>
        /// <param name="aColumns">返回的列，为null时返回所有列数据</param>
        /// <returns>没有数据时返回null</returns>
        public static List<MReportTask> GetList(DBKey aKey,
            List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups,
            params SqlColumn[] aColumns)
        {
            try
            {
                List<MReportTask> vals = new List<MReportTask>();
                DbConnection Con = GetCon(aKey);
                System.Data.Common.DbCommand Comm = mDal.GetSelectCommand(Con, aWheres, aSorts, aGroups, aColumns);
                using (System.Data.Common.DbDataReader DbReader = mDal.ExecuteReader(Comm))
                {
                    if (DbReader != null)
                    {
                        while (DbReader.Read())
                        {
                            MReportTask model = new MReportTask();
                            // Each row gets a fresh model, mapped with the same column list used
                            // to build the select command.
                            ReaderToModel(DbReader, model, aColumns);

                            vals.Add(model);
                        }
                    }
                }
                // No rows give an empty list; null comes back only from the catch below, so
                // callers can separate nothing found from failure.
                return vals;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 得到一个对象实体,select时用到的方法
        /// </summary>
        /// <param name="aKey">数据库连接来源</param>
        /// <param name="aWheres">条件，sql中where后面的数据</param>
        /// <param name="aSorts">排序，依次排序</param>
        /// <param name="aGroups">分组，依次排序</param>
        /// <param name="aColumns">返回的列，为null时返回所有列数据</param>
        /// <returns>结果集返回第一行第一列(datareader.read()=datareader[0]),没有数据时返回null</returns>
        public static object GetScalar(DBKey aKey,
            List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups,
            params SqlColumn[] aColumns)
        {
            try
            {
                DbConnection Con = GetCon(aKey);
                System.Data.Common.DbCommand Comm = mDal.GetSelectCommand(Con, aWheres, aSorts, aGroups, aColumns);
                // The DAL's scalar result is returned as is; null also stands for a caught
                // exception.
                return mDal.ExecuteScalar(Comm);
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// GetDataReadern(需要设置IDbDataReaderCallBack 的实现来处理)
        /// </summary>
        /// <param name="aKey">数据库连接来源</param>
        /// <param name="aWheres">条件，sql中where后面的数据</param>
        /// <param name="aSorts">排序，依次排序</param>
        /// <param name="aGroups">分组，依次排序</param>
        /// <param name="aCallback">回调</param>
        /// <param name="aColumns">返回的列，为null时返回所有列数据</param>
        public static void GetDataReader(DBKey aKey,
            List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups,
            IDbDataReaderCallBack aCallback,
            params SqlColumn[] aColumns)
        {
            try
            {
                DbConnection Con = GetCon(aKey);
                System.Data.Common.DbCommand Comm = mDal.GetSelectCommand(Con, aWheres, aSorts, aGroups, aColumns);

                // The reader lives only for the callback: it is disposed when this using block
                // ends, so the callback must finish reading and keep no reference to it.
                // Exceptions thrown inside the callback are caught and logged here as well.
                using (System.Data.Common.DbDataReader DbReader = mDal.ExecuteReader(Comm))
                {
                    if (DbReader != null)
                        aCallback.Invoke(DbReader);
                }
            }
            catch (Exception ex)
            {
                // Nothing is returned, so a failure shows only in the log and in the callback not
                // having run or having stopped early.
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// GetDataReader(需要设置IDbDataReaderCallBack 的实现来处理)
        /// </summary>
        /// <param name="_Comm">指定的Command</param>
        /// <param name="aCallback">回调</param>
        public static void GetDataReader(System.Data.Common.DbCommand _Comm, IDbDataReaderCallBack aCallback)
        {
            try
            {
                // Runs a caller-built command, so no DBKey lookup happens and the connection is
                // whatever _Comm already carries.
                using (System.Data.Common.DbDataReader DbReader = mDal.ExecuteReader(_Comm))
                {
                    if (DbReader != null)
                        aCallback.Invoke(DbReader);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        #endregion

        #region 数据转换

        /// <summary>
        /// 读到模型
        /// </summary>
        /// <param name="aReader">读取器</param>
        /// <param name="aTargetModel">目标模型</param>
        /// <param name="aColumns">sql查询返回的列,为空时填充全部属性</param>
        public static void ReaderToModel(System.Data.Common.DbDataReader aReader, MReportTask aTargetModel,
            params SqlColumn[] aColumns)
        {
            try
            {
                // A null target is ignored quietly rather than throwing.
                if (aTargetModel == null)
                    return;

                // Without a column list all eleven columns are read by name, so the reader must
                // contain every one of them; otherwise the indexer throws, the catch logs it and
                // the model is left partly filled.
                if (aColumns == null || aColumns.Length == 0)
                {
                    aTargetModel.SetTaskUuid(aReader["TaskUuid"]  );
                    aTargetModel.SetAccountID(aReader["AccountID"]  );
                    aTargetModel.SetReportType(aReader["ReportType"]  );
                    aTargetModel.SetReportStartDate(aReader["ReportStartDate"]  );
                    aTargetModel.SetReportEndDate(aReader["ReportEndDate"]  );
                    aTargetModel.SetReportDetails(aReader["ReportDetails"]  );
                    aTargetModel.SetFileName(aReader["FileName"]  );
                    aTargetModel.SetFileExtension(aReader["FileExtension"]  );
                    aTargetModel.SetTaskCreateTime(aReader["TaskCreateTime"]  );
                    aTargetModel.SetTaskStatus(aReader["TaskStatus"]  );
                    aTargetModel.SetRemark(aReader["Remark"]  );
                }
                else
                {
                    // Only the listed columns are mapped, in list order.
                    foreach (var item in aColumns)
                    {
                        object val = null;
                        // The reader is indexed before the switch, so a name absent from the
                        // result set throws even though the default case would have skipped it; a
                        // name present but not among the eleven cases is read and dropped.
                        val = aReader[item.ColumnName];
                        switch (item.ColumnName)
                        {
                            case "TaskUuid":
                                aTargetModel.SetTaskUuid(val);
                                break;
                            case "AccountID":
                                aTargetModel.SetAccountID(val);
                                break;
                            case "ReportType":
                                aTargetModel.SetReportType(val);
                                break;
                            case "ReportStartDate":
                                aTargetModel.SetReportStartDate(val);
                                break;
                            case "ReportEndDate":
                                aTargetModel.SetReportEndDate(val);
                                break;
                            case "ReportDetails":
                                aTargetModel.SetReportDetails(val);
                                break;
                            case "FileName":
                                aTargetModel.SetFileName(val);
                                break;
                            case "FileExtension":
                                aTargetModel.SetFileExtension(val);
                                break;
                            case "TaskCreateTime":
                                aTargetModel.SetTaskCreateTime(val);
                                break;
                            case "TaskStatus":
                                aTargetModel.SetTaskStatus(val);
                                break;
                            case "Remark":
                                aTargetModel.SetRemark(val);
                                break;

                            default:
                                break;
                        }
                    }
                }      //end else
            }
            catch (Exception ex)
            {
                // Mapping errors are swallowed here, so GetList and GetByIndex still add and
                // return the partly filled model.
                BllLog.Bll.Print.Error(ex);
            }
        }
        #endregion

        #region 业务逻辑
        /// <summary>
        /// 设置为插入时的数据
        /// </summary>
        /// <param name="aSource"></param>
        public static void SetAddDefault(DBKey aKey, MReportTask aSource)
        {
            try
            {
                if (aSource != null)
                {

                    // Every field is overwritten with a default, whatever the model held before.
                    aSource.TaskUuid = String.Empty;
                    aSource.AccountID = 0;
                    aSource.ReportType = 0;
                    // Each DateTime.Now read is separate, so start, end and creation times can
                    // differ by a few ticks.
                    aSource.ReportStartDate = DateTime.Now;
                    aSource.ReportEndDate = DateTime.Now;
                    aSource.ReportDetails = String.Empty;
                    aSource.FileName = String.Empty;
                    aSource.FileExtension = String.Empty;
                    aSource.TaskCreateTime = DateTime.Now;
                    aSource.TaskStatus = 0;
                    aSource.Remark = String.Empty;


                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 赋值函数
        /// </summary>
        /// <param name="aSource"></param>
        /// <param name="aValue"></param>
        /// <param name="aValueColumns">要赋值的项例如：
        /// ColumnName.TASKUUID,
        /// ColumnName.ACCOUNTID,
        /// ColumnName.REPORTTYPE,
        /// ColumnName.REPORTSTARTDATE,
        /// ColumnName.REPORTENDDATE,
        /// ColumnName.REPORTDETAILS,
        /// ColumnName.FILENAME,
        /// ColumnName.FILEEXTENSION,
        /// ColumnName.TASKCREATETIME,
        /// ColumnName.TASKSTATUS,
        /// ColumnName.REMARK,
        /// </param>
        public static void Edit(MReportTask aSource, MReportTask aValue,
            params string[] aValueColumns)
        {
            try
            {
                // Copies only the named fields from aValue into aSource. Matching is exact and
                // case-sensitive on names like "TaskUuid", and any other name falls to the default
                // case and is skipped. A null model on either side does nothing, while an
                // explicitly null aValueColumns throws in foreach and is logged.
                if (aSource != null && aValue != null)
                    foreach (var item in aValueColumns)
                    {
                        switch (item)
                        {
                            case "TaskUuid":
                                aSource.TaskUuid = aValue.TaskUuid;
                                break;
                            case "AccountID":
                                aSource.AccountID = aValue.AccountID;
                                break;
                            case "ReportType":
                                aSource.ReportType = aValue.ReportType;
                                break;
                            case "ReportStartDate":
                                aSource.ReportStartDate = aValue.ReportStartDate;
                                break;
                            case "ReportEndDate":
                                aSource.ReportEndDate = aValue.ReportEndDate;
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
                            case "TaskCreateTime":
                                aSource.TaskCreateTime = aValue.TaskCreateTime;
                                break;
                            case "TaskStatus":
                                aSource.TaskStatus = aValue.TaskStatus;
                                break;
                            case "Remark":
                                aSource.Remark = aValue.Remark;
                                break;

                            default:
                                break;
                        }
                    }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
        /// <summary>
        /// 备份目标
        /// </summary>
        /// <param name="aSource"></param>
        public static void UpdateBak(MReportTask aSource)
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
        /// 还原为备份
        /// </summary>
        /// <param name="aSource"></param>
        public static void RestoreBak(MReportTask aSource)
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
