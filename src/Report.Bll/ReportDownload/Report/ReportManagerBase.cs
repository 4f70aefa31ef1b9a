using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using Pro.Common;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Request.ReportRequest;
using Pro.QH360API.Model.Response.ReportResponse;
using Pro.QH360API.Services;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;

namespace Report.Bll.ReportDownload.Report
{
    /// <summary>
    /// 报告下载: 取本地缺少的日期段, 每段计算机与移动设备各自分页调用360报告接口, 写入账户该报告的数据库,
    /// 整段成功后记入 ReportDay(一段一个事务, 失败的段下次再下载)
    /// </summary>
    public abstract class ReportManagerBase : IReportManager
    {
        protected readonly TaskCommand mComm;
        protected readonly DBKey mReportKey;
        private readonly APIAuthHeader mAuthHeader;
        private int mTaskTotalCount;
        private int mTaskCurrentCount;

        public event Action<APIResult, DeviceType, ReportOrCount> APIFailureCallBack;

        protected ReportManagerBase(TaskCommand aCommand, EDBType aDBType)
        {
            mComm = aCommand;
            mAuthHeader = AuthHeaderFactory.GetAuthHeaderByID(aCommand.Key.Key);
            mReportKey = new DBKey { DBType = aDBType, Key = aCommand.Key.Key };
        }

        public void StartMission(DateTime aStartdate, DateTime aEnddate)
        {
            try
            {
                if (mAuthHeader == null || mComm.IsCancel || mComm.IsComplate)
                {
                    return;
                }
                Dictionary<DateTime, DateTime> aDicDate = ReportHelper.GetDownloadDate(mReportKey, aStartdate, aEnddate);
                if (aDicDate == null || aDicDate.Count == 0)
                {
                    return;
                }
                mTaskTotalCount = aDicDate.Count * 2;
                mTaskCurrentCount = 0;
                ReportService aService = new ReportService(mAuthHeader);

                BLLFactory.DBManager.DBLock.AcquireWriter(mReportKey);
                try
                {
                    DbConnection aConn = BLLFactory.DBManager.DbCon.GetConn(mReportKey);
                    foreach (KeyValuePair<DateTime, DateTime> aItem in aDicDate)
                    {
                        using (DbTransaction aTran = aConn.BeginTransaction())
                        {
                            bool aDone = Download(aService, aConn, DeviceType.PC, aItem.Key, aItem.Value)
                                && Download(aService, aConn, DeviceType.Mobile, aItem.Key, aItem.Value);
                            if (mComm.IsCancel)
                            {
                                aTran.Rollback();
                                return;
                            }
                            if (!aDone)
                            {
                                aTran.Rollback();
                                continue;
                            }
                            SaveReportDay(aConn, aItem.Key, aItem.Value);
                            aTran.Commit();
                        }
                    }
                }
                finally
                {
                    BLLFactory.DBManager.DBLock.ReleaseWriter(mReportKey);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }

        /// <summary>
        /// 一个设备一段日期: 总页数, 再逐页取数据保存
        /// </summary>
        private bool Download(ReportService aService, DbConnection aConn, DeviceType aDevice, DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                string aStart = aStartDate.ToString("yyyy-MM-dd");
                string aEnd = aEndDate.ToString("yyyy-MM-dd");
                string aType = aDevice == DeviceType.PC ? "pc" : "mobile";
                ReportCountType aCount;
                APIResult aResult = Count(aService, aStart, aEnd, aType, out aCount);
                if (aResult.Status != ResultStatus.OK)
                {
                    APIFailureCallBack?.Invoke(aResult, aDevice, ReportOrCount.Count);
                    return false;
                }
                for (int aPage = 1; aPage <= aCount.totalPage; aPage++)
                {
                    if (mComm.IsCancel)
                    {
                        return false;
                    }
                    aResult = Page(aService, aStart, aEnd, aType, aPage, aConn, aDevice);
                    if (aResult.Status != ResultStatus.OK)
                    {
                        APIFailureCallBack?.Invoke(aResult, aDevice, ReportOrCount.Report);
                        return false;
                    }
                }
                return true;
            }
            finally
            {
                mComm.ReportValue(Interlocked.Increment(ref mTaskCurrentCount), mTaskTotalCount);
            }
        }

        private void SaveReportDay(DbConnection aConn, DateTime aStartDate, DateTime aEndDate)
        {
            DbCommand aCmd = BLLFactory.ReportDay.GetReplaceCommand(aConn);
            for (DateTime aDate = aStartDate.Date; aDate <= aEndDate.Date; aDate = aDate.AddDays(1))
            {
                foreach (DeviceType aDevice in new[] { DeviceType.PC, DeviceType.Mobile })
                {
                    BLLFactory.ReportDay.SetParameter(aCmd, new MReportDay { RDateTime = aDate, RType = (long)aDevice });
                    BLLFactory.ReportDay.ExecuteNonQuery(aCmd);
                }
            }
        }

        /// <summary>
        /// 报告总数
        /// </summary>
        protected abstract APIResult Count(ReportService aService, string aStartDate, string aEndDate, string aType, out ReportCountType aCount);

        /// <summary>
        /// 取一页报告并保存
        /// </summary>
        protected abstract APIResult Page(ReportService aService, string aStartDate, string aEndDate, string aType, int aPage, DbConnection aConn, DeviceType aDevice);

        protected static T Request<T>(string aStartDate, string aEndDate, string aType, int aPage = 0) where T : ReportCountRequest, new()
        {
            T aRequest = new T { startDate = aStartDate, endDate = aEndDate, type = aType };
            if (aRequest is ReportPageRequest aPageRequest)
            {
                aPageRequest.page = aPage;
            }
            return aRequest;
        }

        protected static double Cpc(ReportItem aItem)
        {
            return aItem.clicks == 0 ? 0 : aItem.totalCost / aItem.clicks;
        }

        /// <summary>
        /// 点击率(×CtrMultiples)
        /// </summary>
        protected static long Ctr(ReportItem aItem)
        {
            return aItem.views == 0 ? 0 : (long)((decimal)aItem.clicks / aItem.views * MyTools.CtrMultiples);
        }
    }
}
