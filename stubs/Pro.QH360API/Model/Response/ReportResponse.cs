// STAND-IN for the 360 API report responses (see README: stubs/Pro.QH360API).
using System;
using System.Collections.Generic;

namespace Pro.QH360API.Model.Response.ReportResponse
{
    /// <summary>
    /// 报告总数
    /// </summary>
    public class ReportCountType
    {
        public int totalNumber { get; set; }

        public int totalPage { get; set; }
    }

    /// <summary>
    /// 一行日报告(账户存储中的行): 日期, 设备 computer/mobile, 所属对象, 消费/展现/点击
    /// </summary>
    public class ReportItem
    {
        public DateTime date { get; set; }

        public string type { get; set; }

        public long campaignId { get; set; }

        public string campaignName { get; set; }

        public long groupId { get; set; }

        public string groupName { get; set; }

        public long keywordId { get; set; }

        public string keyword { get; set; }

        public long regionId { get; set; }

        public string queryword { get; set; }

        public double totalCost { get; set; }

        public long views { get; set; }

        public long clicks { get; set; }

        public long invalidClicks { get; set; }

        public double invalidCost { get; set; }
    }

    public class AccountItem : ReportItem { }

    public class CampaignItem : ReportItem { }

    public class GroupItem : ReportItem { }

    public class KeywordItem : ReportItem { }

    public class QuerywordItem : ReportItem { }

    public class InvalidClickItem : ReportItem { }

    public class RegionItem : ReportItem { }

    public class AccountType
    {
        public List<AccountItem> accountList { get; set; }
    }

    public class CampaignType
    {
        public List<CampaignItem> campaignList { get; set; }
    }

    public class GroupType
    {
        public List<GroupItem> groupList { get; set; }
    }

    public class KeywordType
    {
        public List<KeywordItem> keywordList { get; set; }
    }

    public class QuerywordType
    {
        public List<QuerywordItem> querywordList { get; set; }
    }

    public class InvalidClickType
    {
        public List<InvalidClickItem> invalidClickList { get; set; }
    }

    public class RegionType
    {
        public List<RegionItem> regionList { get; set; }
    }
}
