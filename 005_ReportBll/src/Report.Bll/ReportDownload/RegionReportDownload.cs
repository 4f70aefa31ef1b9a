/*
 * Downloads one account's group-level region report from the QH360 report service into the region
 * database within one transaction. Download(DateTime, DateTime) gets date ranges from
 * ReportHelper.GetDownloadDate. Download(Dictionary) holds the account's write lock, opens the
 * connection and transaction, and runs the PC and mobile fetchers together for each range. Each
 * fetcher reads the page count, fetches the pages in parallel and passes non-empty pages to
 * SaveRegion, which writes under a lock on the shared connection. Failures set the shared
 * mDownloadFailed flag; a set flag, a cancellation or a completed task rolls everything back, and
 * otherwise the transaction commits.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using Pro.Common;
using Pro.QH360API.Common;
using Pro.QH360API.Services;
using Report.Bll.BCommons;
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.MRegion;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.SQL.Model;
using ReportRequest = Pro.QH360API.Model.Request.ReportRequest;
using ReportResponse = Pro.QH360API.Model.Response.ReportResponse;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// Parallel fetches started from Download share these fields, so the connection, the counters
    /// and the failure flag belong to the Download call currently running.
    /// </summary>
    public class RegionReportDownload
    {
        /// <summary>
        /// When this is null, both region fetchers return before any service call, yet each still
        /// reports a progress step.
        /// </summary>
        private APIAuthHeader mAuthHeader;
        private TaskCommand mComm;
        /// <summary>
        /// Opened by Download(Dictionary) and reused by SaveRegion and ClearData, which depend on
        /// it being set first.
        /// </summary>
        private DbConnection mConn;
        /// <summary>
        /// Keys both the write lock and the connection lookup for the account's region database.
        /// </summary>
        private DBKey mReportKey;
        /// <summary>
        /// Set to two per date range, one for PC and one for mobile.
        /// </summary>
        private int mTaskTotalCount = 0;
        /// <summary>
        /// Both fetchers increment this from their finally blocks on separate threads, which is why
        /// Interlocked is used.
        /// </summary>
        private int mTaskCurrentCount = 0;
        /// <summary>
        /// Written by page workers on pool threads and read by Download after every range is done,
        /// hence volatile. It is reset to false at the start of each Download(Dictionary) and only
        /// ever set to true during a run.
        /// </summary>
        private volatile bool mDownloadFailed = false;

        /// <summary>
        /// Any exception is swallowed. If GetAuthHeaderByID throws, mAuthHeader and mReportKey stay
        /// null and the fetchers skip all service calls.
        /// </summary>
        public RegionReportDownload(TaskCommand aCommand)
        {
            try
            {
                mComm = aCommand;
                mAuthHeader = Bll.BLLManager.AuthHeaderFactory.GetAuthHeaderByID(aCommand.Key.Key);
                mReportKey = new DBKey();
                mReportKey.DBType = EDBType.Region;
                mReportKey.Key = aCommand.Key.Key;
            }
            catch (Exception) { }
        }

        public void Download(DateTime aStartdate, DateTime aEnddate)
        {
            try
            {
                // Each dictionary entry is one range, start mapped to end. Download(Dictionary)
                // walks them in enumeration order.
                Dictionary<DateTime, DateTime> mDicDate =
                    ReportHelper.GetDownloadDate(mReportKey, aStartdate, aEnddate, 0);
                // A null or empty range set ends here without taking the lock or opening a
                // transaction.
                if (mDicDate != null && mDicDate.Count > 0)
                {
                    Download(mDicDate);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        public void Download(Dictionary<DateTime, DateTime> aDicDate)
        {
            // This early exit comes before the write lock, so a cancelled or completed task leaves
            // the database untouched.
            if (mComm.IsCancel || mComm.IsComplate)
            {
                return;
            }

            if (aDicDate == null || aDicDate.Count == 0)
            {
                return;
            }

            //加写锁，防止正在下载时其他请求来操作数据库，例如：更新现覆盖账户操作就是请求数据库
            BLLManager.BLLFactory.DBManager.DBLock.AcquireWriter(mReportKey);

            // Reset for this call. From here on, every path, including the cancellation return,
            // reaches the finally block that releases the write lock taken just above.
            mDownloadFailed = false;
            DbTransaction mTrans = null;
            try
            {
                //获取连接，开启事务，保证下载数据的完整性
                mConn = BLLManager.BLLFactory.DBManager.DbCon.GetConn(mReportKey);
                // A single transaction covers every range, so one failure anywhere discards the
                // data of all ranges in this call.
                mTrans = mConn.BeginTransaction();
                // For example, two ranges give four progress steps, since every range runs one PC
                // fetch and one mobile fetch.
                mTaskTotalCount = 2 * aDicDate.Count;
                mTaskCurrentCount = 0;

                foreach (System.Collections.Generic.KeyValuePair<System.DateTime, System.DateTime> mItem in aDicDate)
                {
                    DateTime _StartDate = mItem.Key;
                    DateTime _EndDate = mItem.Value;

                    // Both fetchers must finish before Parallel.Invoke returns, so the day rows
                    // below follow the range's region data. Fetcher errors are caught inside them
                    // and surface only through mDownloadFailed.
                    Parallel.Invoke(
                        () =>
                        {
                            DownloadRegion_PC(_StartDate, _EndDate);
                        },
                        () =>
                        {
                            DownloadRegion_Mobile(_StartDate, _EndDate);
                        }
                    );

                    //保存有数据的日期
                    DbCommand mCmdReportDay = BLLManager.BLLFactory.ReportDay.GetReplaceCommand(mConn);
                    // For each calendar day of the range, one PC and one mobile day row is
                    // replaced, regardless of whether any region data came back. For example, a
                    // two-day range writes four rows through the same command.
                    for (DateTime mDate = _StartDate.Date; mDate <= _EndDate.Date; mDate = mDate.AddDays(1D))
                    {
                        List<MReportDay> mListReportDay = new List<MReportDay>{
                                    new MReportDay{ RDateTime = mDate, RType = (long)DeviceType.PC },
                                    new MReportDay{ RDateTime = mDate, RType = (long)DeviceType.Mobile }
                            };
                        foreach (MReportDay mReportDay in mListReportDay)
                        {
                            BLLManager.BLLFactory.ReportDay.SetParameter(mCmdReportDay, mReportDay);
                            // Executes on mConn without lock(mConn). No SaveRegion call is running
                            // at this point, because both fetchers for the range have returned.
                            mCmdReportDay.ExecuteNonQuery();
                        }
                    }
                }

                // Any failed request, failed save or cancellation during the run causes a rollback
                // here instead of a commit.
                if (mComm.IsCancel || mComm.IsComplate || mDownloadFailed)
                {
                    mTrans.Rollback();
                    return;
                }

                mTrans.Commit();
            }
            catch (Exception ex)
            {
                // When opening the connection or the transaction threw, mTrans is null and only
                // the error is logged.
                if (mTrans != null)
                {
                    mTrans.Rollback();
                }
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                BLLManager.BLLFactory.DBManager.DBLock.ReleaseWriter(mReportKey);
            }
        }

        /// <summary>
        /// Fetches one range's PC region rows: a count request first, then each page in parallel.
        /// The finally block counts one progress step regardless of early return or error.
        /// </summary>
        public void DownloadRegion_PC(DateTime aStartDate, DateTime aEndDate)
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

                // All page workers below call this one ReportService instance.
                ReportService mReportService = new ReportService(mAuthHeader);

                // Start  统计地域报告
                ReportRequest.RegionCountType mRequestCount = new ReportRequest.RegionCountType();
                mRequestCount.startDate = aStartDate.ToString("yyyy-MM-dd");
                mRequestCount.endDate = aEndDate.ToString("yyyy-MM-dd");
                mRequestCount.type = ReportDeviceType.pc.ToString();
                // The count request and every page request both ask for group level, so the page
                // numbers refer to the same listing.
                mRequestCount.level = ReportLevel.group.ToString();
                ReportResponse.ReportCountType mResponseCount;
                // A non-OK count result fails the whole download. A totalPage of zero means there
                // are no rows and no page requests are made.
                if (mReportService.regionCount(mRequestCount, out mResponseCount).Status != ResultStatus.OK)
                {
                    mDownloadFailed = true;
                }
                else if (mResponseCount.totalPage > 0)
                {
                    List<int> mListPage = new List<int>();
                    // Builds the 1-based page numbers. For example, totalPage 4 gives pages 1 to
                    // 4, processed concurrently in any order.
                    for (int ipage = 1; ipage <= mResponseCount.totalPage; ipage++)
                    {
                        mListPage.Add(ipage);
                    }
                    Parallel.ForEach(mListPage, (_page) =>
                    {
                        try
                        {
                            //请求数据
                            ReportRequest.RegionType mRequest = new ReportRequest.RegionType();
                            mRequest.startDate = aStartDate.ToString("yyyy-MM-dd");
                            mRequest.endDate = aEndDate.ToString("yyyy-MM-dd");
                            mRequest.type = ReportDeviceType.pc.ToString();
                            mRequest.level = ReportLevel.group.ToString();
                            mRequest.page = _page;

                            ReportResponse.RegionType mResponse;
                            // A failed page only sets the flag, and the remaining pages still run.
                            // Their saved rows are undone by the rollback in Download.
                            if (mReportService.region(mRequest, out mResponse).Status != ResultStatus.OK)
                            {
                                mDownloadFailed = true;
                            }
                            else if (mResponse != null && mResponse.regionList != null && mResponse.regionList.Count > 0)
                            {
                                //保存数据到数据库中
                                SaveRegion(DeviceType.PC, mResponse.regionList);
                            }
                        }
                        catch (Exception ex)
                        {
                            mDownloadFailed = true;
                            BllLog.Bll.Print.Error(ex);
                        }
                    });

                }//End 统计地域报告

            }
            catch (Exception ex)
            {
                // Exceptions thrown outside the page loop are logged here. The failure flag is set
                // by the status checks and the page workers.
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref mTaskCurrentCount);
                // Reports the cumulative step count across all fetchers so far, for example 2 of 4
                // once the first range's PC and mobile fetches have ended.
                mComm.ReportValue(mTaskCurrentCount, mTaskTotalCount);
            }
        }


        /// <summary>
        /// Mirrors DownloadRegion_PC, but every request asks for the mobile type and pages are
        /// saved with DeviceType.Mobile.
        /// </summary>
        public void DownloadRegion_Mobile(DateTime aStartDate, DateTime aEndDate)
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

                ReportService mReportService = new ReportService(mAuthHeader);
                // Start  统计地域报告
                ReportRequest.RegionCountType mRequestCount = new ReportRequest.RegionCountType();
                mRequestCount.startDate = aStartDate.ToString("yyyy-MM-dd");
                mRequestCount.endDate = aEndDate.ToString("yyyy-MM-dd");
                mRequestCount.type = ReportDeviceType.mobile.ToString();
                mRequestCount.level = ReportLevel.group.ToString();
                ReportResponse.ReportCountType mResponseCount;
                if (mReportService.regionCount(mRequestCount, out mResponseCount).Status != ResultStatus.OK)
                {
                    mDownloadFailed = true;
                }
                else if (mResponseCount.totalPage > 0)
                {
                    List<int> mListPage = new List<int>();
                    for (int ipage = 1; ipage <= mResponseCount.totalPage; ipage++)
                    {
                        mListPage.Add(ipage);
                    }
                    Parallel.ForEach(mListPage, (_page) =>
                    {
                        try
                        {
                            //请求数据
                            ReportRequest.RegionType mRequest = new ReportRequest.RegionType();
                            mRequest.startDate = aStartDate.ToString("yyyy-MM-dd");
                            mRequest.endDate = aEndDate.ToString("yyyy-MM-dd");
                            mRequest.type = ReportDeviceType.mobile.ToString();
                            mRequest.level = ReportLevel.group.ToString();
                            mRequest.page = _page;

                            ReportResponse.RegionType mResponse;
                            if (mReportService.region(mRequest, out mResponse).Status != ResultStatus.OK)
                            {
                                mDownloadFailed = true;
                            }
                            else if (mResponse != null && mResponse.regionList != null && mResponse.regionList.Count > 0)
                            {
                                //保存数据到数据库中
                                SaveRegion(DeviceType.Mobile, mResponse.regionList);
                            }
                        }
                        catch (Exception ex)
                        {
                            mDownloadFailed = true;
                            BllLog.Bll.Print.Error(ex);
                        }
                    });

                }//End 统计地域报告
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref mTaskCurrentCount);
                mComm.ReportValue(mTaskCurrentCount, mTaskTotalCount);
            }
        }


        #region 保存数据到数据库中

        /// <summary>
        /// Saves one page of region items through a replace command. The loop runs under
        /// lock(mConn) because PC and mobile page workers call this at the same time on one
        /// connection and transaction.
        /// </summary>
        private void SaveRegion(DeviceType aDeviceType, List<ReportResponse.RegionItem> aData)
        {
            try
            {
                if (mComm.IsCancel || mComm.IsComplate)
                {
                    return;
                }

                // The command is built outside the lock, but it is executed only while the lock is
                // held.
                DbCommand mCmd = Bll.BLLManager.BLLFactory.AccountRegion.GetReplaceCommand(mConn);
                lock (mConn)
                foreach (ReportResponse.RegionItem mItem in aData)
                {
                    // Checked per item, so a cancel can stop partway through a page. The rollback
                    // in Download discards what was already written.
                    if (mComm.IsCancel || mComm.IsComplate)
                    {
                        return;
                    }

                    MAccountRegion mModel = GetRegionModel(aDeviceType,mItem);
                    // A null model means conversion failed. That item is skipped and the download
                    // is not marked failed.
                    if (mModel != null)
                    {
                        BLLManager.BLLFactory.AccountRegion.SetParameter(mCmd, mModel);
                        BLLManager.BLLFactory.AccountRegion.ExecuteNonQuery(mCmd);
                    }
                }
            }
            catch (Exception ex)
            {
                // A database error here fails the download, so Download rolls back instead of
                // committing.
                mDownloadFailed = true;
                BllLog.Bll.Print.Error(ex);
            }
        }


        #endregion
        #region 将实体类转换为数据实体
        /// <summary>
        /// 将实体类转换为数据实体
        /// </summary>
        /// <param name="aData"></param>
        /// <returns></returns>
        private MAccountRegion GetRegionModel(DeviceType aDeviceType,ReportResponse.RegionItem aData)
        {
            try
            {
                if (aData == null)
                {
                    return null;
                }

                // RegionName is stored empty, and RType comes from the item's own type through
                // BCommon.ConvertToDeviceType, so aDeviceType does not affect the row. RCpc is
                // cost over clicks, for example 12.5 over 5 clicks is 2.5. RCtr is clicks over
                // views times MyTools.CtrMultiples, truncated to Int64; for example, 30 clicks
                // over 1000 views gives 0.03 times CtrMultiples. Zero clicks or zero views yields
                // 0.
                MAccountRegion mModel = new MAccountRegion
                {
                    RegionID = aData.regionId,//long	是	地域ID
                    RegionName = "",//	String	是	地域名称
                    PlanID = aData.campaignId,//long	是	计划ID
                    PlanName = aData.campaignName,//	String	是	计划名称
                    GroupID = aData.groupId,//	long	是	推广组ID
                    GroupName = aData.groupName,// String	是	推广组名称
                    RDate = aData.date,//	Date	是	点击时间
                    RType = (Int16)Bll.BCommons.BCommon.ConvertToDeviceType(aData.type),//要数据库里面定义的一致 ePCType.mobile pc 1 0
                    RCost = aData.totalCost,//	Double	是	消费
                    RImpression = aData.views,//	Int64	是	展现量
                    RClick = aData.clicks,//	Int64	是	点击量
                    RCpc = aData.clicks == 0 ? 0D : aData.totalCost / aData.clicks,
                    RCtr = aData.views == 0 ? 0L : (Int64)((aData.clicks / (decimal)aData.views) * MyTools.CtrMultiples)
                };
                return mModel;
            }
            catch (Exception ex)
            {
                // The error is logged and null is returned, which SaveRegion skips.
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
        #endregion

        #region 清除数据
        /// <summary>
        /// Runs the region delete command on mConn and ignores any error. It needs mConn to have
        /// been opened by Download.
        /// </summary>
        private void ClearData()
        {
            try
            {
                DbCommand _cmd = Bll.BLLManager.BLLFactory.AccountRegion.GetDeleteCommand(mConn);
                BLLManager.BLLFactory.AccountRegion.ExecuteNonQuery(_cmd);
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
