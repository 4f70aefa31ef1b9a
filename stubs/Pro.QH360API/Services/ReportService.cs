// STAND-IN for the 360 API report service (see README: stubs/Pro.QH360API): pages through the account store's
// daily report rows of the requested dates and device.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Request.ReportRequest;
using Pro.QH360API.Model.Response.ReportResponse;
using Request = Pro.QH360API.Model.Request.ReportRequest;
using Response = Pro.QH360API.Model.Response.ReportResponse;

namespace Pro.QH360API.Services
{
    public class ReportService
    {
        /// <summary>
        /// 每页行数
        /// </summary>
        public const int PageSize = 100;

        private readonly APIAuthHeader mAuth;

        public ReportService(APIAuthHeader aAuth)
        {
            mAuth = aAuth;
        }

        #region 报告

        public APIResult accountCount(AccountCountType aRequest, out ReportCountType aResponse) { return Count("account", aRequest, out aResponse); }

        public APIResult account(Request.AccountType aRequest, out Response.AccountType aResponse)
        {
            APIResult aResult = Page("account", aRequest, out List<AccountItem> aList);
            aResponse = aList == null ? null : new Response.AccountType { accountList = aList };
            return aResult;
        }

        public APIResult campaignCount(CampaignCountType aRequest, out ReportCountType aResponse) { return Count("campaign", aRequest, out aResponse); }

        public APIResult campaign(Request.CampaignType aRequest, out Response.CampaignType aResponse)
        {
            APIResult aResult = Page("campaign", aRequest, out List<CampaignItem> aList);
            aResponse = aList == null ? null : new Response.CampaignType { campaignList = aList };
            return aResult;
        }

        public APIResult groupCount(GroupCountType aRequest, out ReportCountType aResponse) { return Count("group", aRequest, out aResponse); }

        public APIResult group(Request.GroupType aRequest, out Response.GroupType aResponse)
        {
            APIResult aResult = Page("group", aRequest, out List<GroupItem> aList);
            aResponse = aList == null ? null : new Response.GroupType { groupList = aList };
            return aResult;
        }

        public APIResult keywordCount(KeywordCountType aRequest, out ReportCountType aResponse) { return Count("keyword", aRequest, out aResponse); }

        public APIResult keyword(Request.KeywordType aRequest, out Response.KeywordType aResponse)
        {
            APIResult aResult = Page("keyword", aRequest, out List<KeywordItem> aList);
            aResponse = aList == null ? null : new Response.KeywordType { keywordList = aList };
            return aResult;
        }

        public APIResult querywordCount(QuerywordCountType aRequest, out ReportCountType aResponse) { return Count("queryword", aRequest, out aResponse); }

        public APIResult queryword(Request.QuerywordType aRequest, out Response.QuerywordType aResponse)
        {
            APIResult aResult = Page("queryword", aRequest, out List<QuerywordItem> aList);
            aResponse = aList == null ? null : new Response.QuerywordType { querywordList = aList };
            return aResult;
        }

        public APIResult invalidClickCount(InvalidClickCountType aRequest, out ReportCountType aResponse) { return Count("invalidClick", aRequest, out aResponse); }

        public APIResult invalidClick(Request.InvalidClickType aRequest, out Response.InvalidClickType aResponse)
        {
            APIResult aResult = Page("invalidClick", aRequest, out List<InvalidClickItem> aList);
            aResponse = aList == null ? null : new Response.InvalidClickType { invalidClickList = aList };
            return aResult;
        }

        public APIResult regionCount(RegionCountType aRequest, out ReportCountType aResponse) { return Count("region", aRequest, out aResponse); }

        public APIResult region(Request.RegionType aRequest, out Response.RegionType aResponse)
        {
            APIResult aResult = Page("region", aRequest, out List<RegionItem> aList);
            aResponse = aList == null ? null : new Response.RegionType { regionList = aList };
            return aResult;
        }

        #endregion

        #region 存储中的行

        private APIResult Count(string aReport, ReportCountRequest aRequest, out ReportCountType aResponse)
        {
            ReportCountType aCount = null;
            APIResult aResult = QH360Store.Call(mAuth, aStore =>
            {
                int aNumber = Rows(aStore, aReport, aRequest).Count;
                aCount = new ReportCountType { totalNumber = aNumber, totalPage = (aNumber + PageSize - 1) / PageSize };
            });
            aResponse = aCount;
            return aResult;
        }

        private APIResult Page<T>(string aReport, ReportPageRequest aRequest, out List<T> aList) where T : ReportItem
        {
            List<T> aPage = null;
            APIResult aResult = QH360Store.Call(mAuth, aStore =>
            {
                aPage = Rows(aStore, aReport, aRequest).Skip((aRequest.page - 1) * PageSize).Take(PageSize)
                    .Select(aRow => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(aRow))).ToList();
            });
            aList = aPage;
            return aResult;
        }

        /// <summary>
        /// 日期区间内、该设备(pc = computer, mobile)的行
        /// </summary>
        private static List<ReportItem> Rows(QH360Store aStore, string aReport, ReportCountRequest aRequest)
        {
            DateTime aStart = DateTime.Parse(aRequest.startDate).Date;
            DateTime aEnd = DateTime.Parse(aRequest.endDate).Date;
            string aDevice = string.Equals(aRequest.type, "mobile", StringComparison.OrdinalIgnoreCase) ? "mobile" : "computer";
            List<ReportItem> aRows;
            if (!aStore.Reports.TryGetValue(aReport, out aRows))
            {
                return new List<ReportItem>();
            }
            return aRows.Where(aRow => aRow.date.Date >= aStart && aRow.date.Date <= aEnd
                && string.Equals(aRow.type, aDevice, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        #endregion
    }
}
