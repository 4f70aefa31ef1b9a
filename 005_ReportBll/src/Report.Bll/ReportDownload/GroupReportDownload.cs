/*
 * Fetches per-group report rows for PC and mobile from a remote report service over date ranges
 * and writes them into a local database under one transaction. Download(start, end) asks
 * ReportHelper which date ranges are missing. Download(dictionary) then takes a writer lock on the
 * report key and opens a connection and transaction. For each range it runs the PC and mobile
 * downloads in parallel, and each of those pages through results in parallel, saving rows through
 * SaveGroup on the shared connection. The shared mDownloadFailed flag, together with the command's
 * cancel and complete state, decides whether the transaction is committed or rolled back.
 */
using Pro.Common;
using Pro.QH360API.Services;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Request.ReportRequest;
using Pro.QH360API.Model.Response.ReportResponse;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.DataInterface.Basic;
using Report.Model;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.MGroup;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 单元报告下载
    /// </summary>
    public class GroupReportDownload
    {
        /// <summary>
        /// Resolved from the command's key in the constructor; when null, both device downloads
        /// return at once, though they still count toward progress.
        /// </summary>
        APIAuthHeader mAuthHeader;
        /// <summary>
        /// Supplies the key, the cancel and complete state checked throughout, and ReportValue for
        /// progress.
        /// </summary>
        TaskCommand mComm;

        /// <summary>
        /// Opened in Download(dictionary) and shared by every parallel page save, which is why
        /// SaveGroup locks on it; it is only meaningful while that method is running.
        /// </summary>
        DbConnection mConn;

        /// <summary>
        /// Group-typed key used for the writer lock, the connection lookup and the missing-date
        /// lookup; it stays null if the constructor's auth lookup throws.
        /// </summary>
        DBKey mReportKey;

        /// <summary>
        /// 任务总数量
        /// </summary>
        int mTaskTotalCount = 0;

        /// <summary>
        /// 任务当前数量
        /// </summary>
        int mTaskCurrentCount = 0;

        /// <summary>
        /// 有一页下载或保存失败
        /// </summary>
        volatile bool mDownloadFailed = false;

        /// <summary>
        /// Exceptions here are swallowed, so a failed auth lookup leaves mAuthHeader and mReportKey
        /// unset without any error.
        /// </summary>
        public GroupReportDownload(TaskCommand aCommand)
        {
            try
            {
                mComm = aCommand;
                mAuthHeader = AuthHeaderFactory.GetAuthHeaderByID(aCommand.Key.Key);
                mReportKey = new DBKey();
                mReportKey.DBType = EDBType.Group;
                mReportKey.Key = aCommand.Key.Key;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 下载(根据开始日期，结束日期)
        /// </summary>
        public void Download(DateTime aStartdate, DateTime aEnddate)
        {
            try
            {

                //1.获取缺少的日期段
                Dictionary<DateTime, DateTime> _Date_Dic = ReportHelper.GetDownloadDate(mReportKey, aStartdate, aEnddate);
                // A null or empty set of missing ranges means there is nothing to download, and no
                // lock or connection is taken.
                if (_Date_Dic != null && _Date_Dic.Count > 0)
                {
                    //2.下载
                    Download(_Date_Dic);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 下载(根据日期字典)
        /// </summary>
        public void Download(Dictionary<DateTime, DateTime> aDicDate)
        {
            // Checked before the writer lock is acquired, so a cancelled command never blocks
            // other writers.
            if (mComm.IsCancel || mComm.IsComplate)
            {
                return;
            }

            if (aDicDate == null || aDicDate.Count == 0)
            {
                return;
            }

            //开启写锁
            BLLFactory.DBManager.DBLock.AcquireWriter(mReportKey);

            // Reset for each call so a failure in an earlier call does not force this transaction
            // to roll back.
            mDownloadFailed = false;
            DbTransaction _Tran = null;

            try
            {
                mConn = BLLFactory.DBManager.DbCon.GetConn(mReportKey);
                // A single transaction spans all ranges: one failed page in any range discards the
                // rows saved for every range.
                _Tran = mConn.BeginTransaction();

                //任务总数量
                mTaskTotalCount = 2 * aDicDate.Count;
                // Each range contributes two progress steps, one from the PC download and one from
                // the mobile download; with 3 ranges the total is 6, and each device download's
                // finally block adds 1, reaching 6/6.
                mTaskCurrentCount = 0;

                //1.分开日期下载
                foreach (var itemDate in aDicDate)
                {
                    //2.开始下载
                    DateTime _StartDate = itemDate.Key;
                    DateTime _EndDate = itemDate.Value;

                    //3.下载单元报告数据(并行下载)
                    Parallel.Invoke(() =>
                    {
                        // Parallel.Invoke blocks until both device downloads finish, so the
                        // ReportDay summary below only runs after all pages of this range are
                        // saved.
                        DownloadGroup_PC(_StartDate, _EndDate);
                    }, () =>
                    {
                        DownloadGroup_Mobile(_StartDate, _EndDate);
                    });

                    //4.汇总到ReportDay表
                    DbCommand _Cmd_RD = BLLFactory.ReportDay.GetReplaceCommand(mConn);
                    // Walks each calendar day inclusively; a range from the 1st to the 3rd gives 3
                    // days × 2 device rows = 6 replace executions.
                    for (DateTime beginTime = _StartDate.Date; beginTime <= _EndDate.Date; beginTime = beginTime.AddDays(1))
                    {
                        // Only the date and device type are set on each ReportDay row.
                        List<MReportDay> list = new List<MReportDay>()
                        {
                            new MReportDay(){RDateTime=beginTime,RType=(long)DeviceType.PC}, //PC-单元报告
                            new MReportDay(){RDateTime=beginTime,RType=(long)DeviceType.Mobile}, //移动-单元报告

                        };
                        foreach (var item in list)
                        {
                            BLLFactory.ReportDay.SetParameter(_Cmd_RD, item);
                            // Runs without locking mConn because the parallel page saves for this
                            // range have already completed.
                            _Cmd_RD.ExecuteNonQuery();
                        }
                    }
                }

                // Checked once after all ranges, so cancellation or any page failure during the
                // loop discards everything.
                if (mComm.IsCancel || mComm.IsComplate || mDownloadFailed)
                {
                    //取消
                    _Tran.Rollback();
                    return;
                }
                _Tran.Commit();
            }
            catch (Exception ex)
            {
                //回滚
                _Tran?.Rollback();
                // The rollback above happens before logging; _Tran is still null if getting the
                // connection or beginning the transaction threw.
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                //取消写锁
                BLLFactory.DBManager.DBLock.ReleaseWriter(mReportKey);
            }
        }
        #region 单元报告

        /// <summary>
        /// PC单元报告
        /// </summary>
        public void DownloadGroup_PC(DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                // This early return still passes through the finally block, so progress advances
                // even when nothing is downloaded.
                if (mAuthHeader == null)
                {
                    return;
                }

                if (mComm.IsCancel || mComm.IsComplate)
                {
                    return;
                }

                // One service instance is shared by all the concurrent page requests below.
                ReportService _ReportService = new ReportService(mAuthHeader);

                #region 总数

                GroupCountType _JsonData_GroupCount = new GroupCountType();
                _JsonData_GroupCount.startDate = aStartDate.ToString("yyyy-MM-dd");
                _JsonData_GroupCount.endDate = aEndDate.ToString("yyyy-MM-dd");
                // Dates are sent as yyyy-MM-dd strings, so any time of day in the arguments is
                // dropped.
                _JsonData_GroupCount.type = ReportDeviceType.PC.ToString();

                var _GroupCountResult = _ReportService.groupCount(_JsonData_GroupCount, out ReportCountType _GroupCountType);
                // A failed count request marks the whole download as failed, which later causes
                // the rollback.
                if (_GroupCountResult.Status != ResultStatus.OK)
                {
                    mDownloadFailed = true;
                    return;
                }
                // Zero pages is treated as no data rather than a failure.
                if (_GroupCountType.totalPage <= 0)
                {
                    return;
                }

                #endregion

                #region 分页

                //生成分页循环参数
                List<int> listPage = new List<int>();
                // Pages are numbered from 1; a totalPage of 3 produces [1, 2, 3].
                for (int i = 1; i <= _GroupCountType.totalPage; i++)
                {
                    listPage.Add(i);
                }

                // Pages are requested and saved concurrently, so rows may be written in any page
                // order.
                Parallel.ForEach(listPage, (_page) =>
               {
                   try
                   {

                       Pro.QH360API.Model.Request.ReportRequest.GroupType _JsonData_Group = new Pro.QH360API.Model.Request.ReportRequest.GroupType();
                       _JsonData_Group.startDate = aStartDate.ToString("yyyy-MM-dd");
                       _JsonData_Group.endDate = aEndDate.ToString("yyyy-MM-dd");
                       _JsonData_Group.type = ReportDeviceType.PC.ToString();
                       _JsonData_Group.page = _page;

                       //获取数据
                       var _GroupResult = _ReportService.group(_JsonData_Group, out Pro.QH360API.Model.Response.ReportResponse.GroupType _GroupType);
                       // A single failed page request is enough to make the whole transaction roll
                       // back.
                       if (_GroupResult.Status != ResultStatus.OK)
                       {
                           mDownloadFailed = true;
                           return;
                       }
                       // An empty or missing page is skipped without marking a failure.
                       if (_GroupType == null || _GroupType.groupList == null || _GroupType.groupList.Count == 0)
                       {
                           return;
                       }

                       //保存单元报告
                       SaveGroup(DeviceType.PC, _GroupType.groupList);
                   }
                   catch (Exception ex)
                   {
                       // Errors inside a page are both logged and recorded in the shared flag, so
                       // the transaction will not commit.
                       mDownloadFailed = true;
                       BllLog.Bll.Print.Error(ex);
                   }
               }
              );
                #endregion
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                //通知
                System.Threading.Interlocked.Increment(ref mTaskCurrentCount);
                // Interlocked.Increment is used because the PC and mobile downloads finish
                // concurrently and both update the same counter.
                mComm.ReportValue(mTaskCurrentCount, mTaskTotalCount);
            }
        }

        /// <summary>
        /// 移动 单元报告
        /// </summary>
        public void DownloadGroup_Mobile(DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                if (mAuthHeader == null)
                {
                    return;
                }

                if (mComm.IsCancel || mComm.IsComplate)
                {
                    return;
                }

                // Mirrors DownloadGroup_PC apart from the device type sent to the service and
                // passed to SaveGroup.
                ReportService _ReportService = new ReportService(mAuthHeader);

                #region 总数

                GroupCountType _JsonData_GroupCount = new GroupCountType();
                _JsonData_GroupCount.startDate = aStartDate.ToString("yyyy-MM-dd");
                _JsonData_GroupCount.endDate = aEndDate.ToString("yyyy-MM-dd");
                // MOBILE here, while rows are saved as DeviceType.Mobile; the request enum and the
                // storage enum are separate types.
                _JsonData_GroupCount.type = ReportDeviceType.MOBILE.ToString();

                var _GroupCountResult = _ReportService.groupCount(_JsonData_GroupCount, out ReportCountType _GroupCountType);
                if (_GroupCountResult.Status != ResultStatus.OK)
                {
                    mDownloadFailed = true;
                    return;
                }
                if (_GroupCountType.totalPage <= 0)
                {
                    return;
                }

                #endregion

                #region 分页

                //生成分页循环参数
                List<int> listPage = new List<int>();
                for (int i = 1; i <= _GroupCountType.totalPage; i++)
                {
                    listPage.Add(i);
                }

                // As with PC, pages run concurrently and share one service instance.
                Parallel.ForEach(listPage, (_page) =>
                {
                    try
                    {
                        Pro.QH360API.Model.Request.ReportRequest.GroupType _JsonData_Group = new Pro.QH360API.Model.Request.ReportRequest.GroupType();
                        _JsonData_Group.startDate = aStartDate.ToString("yyyy-MM-dd");
                        _JsonData_Group.endDate = aEndDate.ToString("yyyy-MM-dd");
                        _JsonData_Group.type = ReportDeviceType.MOBILE.ToString();
                        _JsonData_Group.page = _page;

                        //获取数据
                        var _GroupResult = _ReportService.group(_JsonData_Group, out Pro.QH360API.Model.Response.ReportResponse.GroupType _GroupType);
                        if (_GroupResult.Status != ResultStatus.OK)
                        {
                            mDownloadFailed = true;
                            return;
                        }
                        if (_GroupType == null || _GroupType.groupList == null || _GroupType.groupList.Count == 0)
                        {
                            return;
                        }

                        //保存单元报告
                        SaveGroup(DeviceType.Mobile, _GroupType.groupList);
                    }
                    catch (Exception ex)
                    {
                        mDownloadFailed = true;
                        BllLog.Bll.Print.Error(ex);
                    }
                }
               );
                #endregion
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                //通知
                System.Threading.Interlocked.Increment(ref mTaskCurrentCount);
                // Runs on every exit path, giving this range's second progress step.
                mComm.ReportValue(mTaskCurrentCount, mTaskTotalCount);
            }
        }

        /// <summary>
        /// 保存单元报告
        /// </summary>
        /// <param name="aData"></param>
        void SaveGroup(DeviceType aDeviceType, List<GroupItem> aData)
        {
            try
            {
                // Cancellation is checked before building the command and again for each row.
                if (mComm.IsCancel || mComm.IsComplate)
                {
                    return;
                }


                //保存
                DbCommand _Cmd = BLLFactory.Group.GetReplaceCommand(mConn);
                // The lock covers the whole batch, serialising access to the shared connection
                // between concurrent pages and between the PC and mobile downloads.
                lock (mConn)
                foreach (var item in aData)
                {
                    if (mComm.IsCancel || mComm.IsComplate)
                    {
                        // Returning here exits the lock and leaves the rows already written in
                        // this batch inside the open transaction.
                        return;
                    }
                    var _ReportModel = GetGroupModel(aDeviceType, item);
                    // GetGroupModel returns null for a null item or a conversion error, and such
                    // rows are skipped silently.
                    if (_ReportModel != null)
                    {
                        BLLFactory.Group.SetParameter(_Cmd, _ReportModel);
                        ((IBasic)BLLFactory.Group).ExecuteNonQuery(_Cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                // A save error marks the download as failed, so the transaction is rolled back.
                mDownloadFailed = true;
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 从JsonData 转 model
        /// </summary>
        /// <param name="aData"></param>
        /// <returns></returns>
        MGroup GetGroupModel(DeviceType aDeviceType, GroupItem aData)
        {
            try
            {
                // A null item gives no model, and the caller skips it.
                if (aData == null)
                {
                    return null;
                }

                // RCpc is cost per click and falls back to 0 when clicks are 0. RCtr is clicks ÷
                // views computed in decimal, scaled by MyTools.CtrMultiples and truncated to long.
                // For example, 5 clicks over 200 views gives 0.025 × CtrMultiples, and 0 views
                // gives 0.
                MGroup _ReportModel = new MGroup()
                {
                    GroupID = aData.groupId,
                    GroupName = aData.groupName,
                    PlanID = aData.campaignId,
                    PlanName = aData.campaignName,
                    RDate = aData.date,
                    RType = (short)aDeviceType,
                    RCost = aData.totalCost,
                    RImpression = aData.views,
                    RClick = aData.clicks,
                    RCpc = aData.clicks == 0 ? 0 : aData.totalCost / aData.clicks,
                    RCtr = aData.views == 0 ? 0 : (long)(((decimal)aData.clicks / aData.views) * MyTools.CtrMultiples)

                };
                return _ReportModel;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                // Returning null, rather than rethrowing, lets one bad item be skipped while the
                // rest of the page is still saved.
                return null;
            }
        }

        /// <summary>
        /// Runs the Group delete command on mConn with a null second argument to GetDeleteCommand;
        /// any exception is discarded.
        /// </summary>
        void ClearData()
        {
            try
            {
                DbCommand _Cmd_Delete = BLLFactory.Group.GetDeleteCommand(mConn, null);
                ((IBasic)BLLFactory.Group).ExecuteNonQuery(_Cmd_Delete);
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}
