using System.Data.Common;
using Pro.Common;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Request.ReportRequest;
using Pro.QH360API.Model.Response.ReportResponse;
using Pro.QH360API.Services;
using Report.Bll.BLLManager;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.MAccount;
using Report.Model.MKeyword;
using Report.Model.MPlan;
using Request = Pro.QH360API.Model.Request.ReportRequest;
using Response = Pro.QH360API.Model.Response.ReportResponse;

namespace Report.Bll.ReportDownload.Report
{
    /// <summary>
    /// 账户报告下载(AccountRpt, 账户数据库)
    /// </summary>
    public class AccountReportManager : ReportManagerBase
    {
        public AccountReportManager(TaskCommand aCommand) : base(aCommand, EDBType.Account) { }

        protected override APIResult Count(ReportService aService, string aStartDate, string aEndDate, string aType, out ReportCountType aCount)
        {
            return aService.accountCount(Request<AccountCountType>(aStartDate, aEndDate, aType), out aCount);
        }

        protected override APIResult Page(ReportService aService, string aStartDate, string aEndDate, string aType, int aPage, DbConnection aConn, DeviceType aDevice)
        {
            Response.AccountType aResponse;
            APIResult aResult = aService.account(Request<Request.AccountType>(aStartDate, aEndDate, aType, aPage), out aResponse);
            if (aResult.Status == ResultStatus.OK && aResponse.accountList != null)
            {
                DbCommand aCmd = BLLFactory.AccountRpt.GetReplaceCommand(aConn);
                foreach (AccountItem aItem in aResponse.accountList)
                {
                    BLLFactory.AccountRpt.SetParameter(aCmd, new MAccountRpt
                    {
                        AccountID = MyConvert.ToLong(mReportKey.Key), RDate = aItem.date.Date, RType = aDevice,
                        RCost = aItem.totalCost, RImpression = aItem.views, RClick = aItem.clicks, RCpc = Cpc(aItem), RCtr = Ctr(aItem)
                    });
                    BLLFactory.AccountRpt.ExecuteNonQuery(aCmd);
                }
            }
            return aResult;
        }
    }

    /// <summary>
    /// 计划报告下载([plan], 计划数据库)
    /// </summary>
    public class PlanReportManager : ReportManagerBase
    {
        public PlanReportManager(TaskCommand aCommand) : base(aCommand, EDBType.Plan) { }

        protected override APIResult Count(ReportService aService, string aStartDate, string aEndDate, string aType, out ReportCountType aCount)
        {
            return aService.campaignCount(Request<CampaignCountType>(aStartDate, aEndDate, aType), out aCount);
        }

        protected override APIResult Page(ReportService aService, string aStartDate, string aEndDate, string aType, int aPage, DbConnection aConn, DeviceType aDevice)
        {
            Response.CampaignType aResponse;
            APIResult aResult = aService.campaign(Request<Request.CampaignType>(aStartDate, aEndDate, aType, aPage), out aResponse);
            if (aResult.Status == ResultStatus.OK && aResponse.campaignList != null)
            {
                DbCommand aCmd = BLLFactory.Plan.GetReplaceCommand(aConn);
                foreach (CampaignItem aItem in aResponse.campaignList)
                {
                    BLLFactory.Plan.SetParameter(aCmd, new MPlan
                    {
                        PlanID = aItem.campaignId, PlanName = aItem.campaignName, RDate = aItem.date.Date, RType = (short)aDevice,
                        RCost = aItem.totalCost, RImpression = aItem.views, RClick = aItem.clicks, RCpc = Cpc(aItem), RCtr = Ctr(aItem)
                    });
                    BLLFactory.Plan.ExecuteNonQuery(aCmd);
                }
            }
            return aResult;
        }
    }

    /// <summary>
    /// 关键词报告下载([keyword], 关键词数据库)
    /// </summary>
    public class KeywordReportManager : ReportManagerBase
    {
        public KeywordReportManager(TaskCommand aCommand) : base(aCommand, EDBType.Keyword) { }

        protected override APIResult Count(ReportService aService, string aStartDate, string aEndDate, string aType, out ReportCountType aCount)
        {
            return aService.keywordCount(Request<KeywordCountType>(aStartDate, aEndDate, aType), out aCount);
        }

        protected override APIResult Page(ReportService aService, string aStartDate, string aEndDate, string aType, int aPage, DbConnection aConn, DeviceType aDevice)
        {
            Response.KeywordType aResponse;
            APIResult aResult = aService.keyword(Request<Request.KeywordType>(aStartDate, aEndDate, aType, aPage), out aResponse);
            if (aResult.Status == ResultStatus.OK && aResponse.keywordList != null)
            {
                DbCommand aCmd = BLLFactory.Keyword.GetReplaceCommand(aConn);
                foreach (KeywordItem aItem in aResponse.keywordList)
                {
                    BLLFactory.Keyword.SetParameter(aCmd, new MKeyword
                    {
                        PlanID = aItem.campaignId, PlanName = aItem.campaignName, GroupID = aItem.groupId, GroupName = aItem.groupName,
                        KeywordID = aItem.keywordId, KeywordName = aItem.keyword, RDate = aItem.date.Date, RType = (short)aDevice,
                        RCost = aItem.totalCost, RImpression = aItem.views, RClick = aItem.clicks, RCpc = Cpc(aItem), RCtr = Ctr(aItem)
                    });
                    BLLFactory.Keyword.ExecuteNonQuery(aCmd);
                }
            }
            return aResult;
        }
    }

    /// <summary>
    /// 搜索词报告下载(queryword, 搜索词数据库; 一行一词一天一设备)
    /// </summary>
    public class QuerywordReportManager : ReportManagerBase
    {
        public QuerywordReportManager(TaskCommand aCommand) : base(aCommand, EDBType.Queryword) { }

        protected override APIResult Count(ReportService aService, string aStartDate, string aEndDate, string aType, out ReportCountType aCount)
        {
            return aService.querywordCount(Request<QuerywordCountType>(aStartDate, aEndDate, aType), out aCount);
        }

        protected override APIResult Page(ReportService aService, string aStartDate, string aEndDate, string aType, int aPage, DbConnection aConn, DeviceType aDevice)
        {
            Response.QuerywordType aResponse;
            APIResult aResult = aService.queryword(Request<Request.QuerywordType>(aStartDate, aEndDate, aType, aPage), out aResponse);
            if (aResult.Status == ResultStatus.OK && aResponse.querywordList != null)
            {
                DbCommand aCmd = BLLFactory.Queryword.GetCustomCommand(aConn,
                    "REPLACE INTO [queryword] (Queryword, RStartDate, REndDate, RType, RClick) VALUES (@Queryword, @RDate, @RDate, @RType, @RClick);");
                foreach (QuerywordItem aItem in aResponse.querywordList)
                {
                    BLLFactory.Queryword.SetParameter(aCmd, "@Queryword", aItem.queryword);
                    BLLFactory.Queryword.SetParameter(aCmd, "@RDate", aItem.date.Date);
                    BLLFactory.Queryword.SetParameter(aCmd, "@RType", (short)aDevice);
                    BLLFactory.Queryword.SetParameter(aCmd, "@RClick", aItem.clicks);
                    BLLFactory.Queryword.ExecuteNonQuery(aCmd);
                }
            }
            return aResult;
        }
    }
}
