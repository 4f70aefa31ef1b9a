// STAND-IN for the 360 API client's types of an account's online objects (see README: stubs/Pro.QH360API): plans
// (campaigns), groups, keywords, creatives, sublinks, phones and FengWu (凤舞) ads, as the account store holds them.
using System;
using System.Collections.Generic;

namespace Pro.QH360API.Model.Online
{
    /// <summary>
    /// 线上对象的共同部分: ID(账户内各类对象唯一), 所属计划与推广组, 暂停, 平台给出的状态
    /// </summary>
    public abstract class OnlineItem
    {
        public long id { get; set; }

        public long campaignId { get; set; }

        public long groupId { get; set; }

        public bool pause { get; set; }

        /// <summary>
        /// 线上状态: 1 有效, 2 暂停, 3 审核中, 4 审核拒绝, 5 预算不足, 6 不在推广时段, 7 下线(新增或修改后平台按暂停给出 1 或 2)
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 内容文字: 第一项不能为空, 全部相同(同一上级下)为重复
        /// </summary>
        internal abstract string[] Texts();
    }

    public class CampaignInfo : OnlineItem
    {
        public string name { get; set; }

        public double budget { get; set; }

        public double mobilePriceRate { get; set; } = 1;

        public double devicePriceRate { get; set; } = 1;

        public List<string> negativeWords { get; set; } = new List<string>();

        public List<string> exactNegativeWords { get; set; } = new List<string>();

        /// <summary>
        /// 投放时段(JSON), 地域("all" 或地域编码 JSON), 扩展广告类型(JSON)
        /// </summary>
        public string schedule { get; set; }

        public string region { get; set; } = "all";

        public string extendAdType { get; set; }

        public DateTime startDate { get; set; }

        public DateTime endDate { get; set; }

        public int precise { get; set; }

        public int searchIntention { get; set; }

        /// <summary>
        /// 投放设备: 0 全部, 1 计算机, 2 移动设备
        /// </summary>
        public int device { get; set; }

        internal override string[] Texts() { return new[] { name }; }
    }

    public class GroupInfo : OnlineItem
    {
        public string name { get; set; }

        public double price { get; set; }

        public List<string> negativeWords { get; set; } = new List<string>();

        public List<string> exactNegativeWords { get; set; } = new List<string>();

        internal override string[] Texts() { return new[] { name }; }
    }

    public class KeywordInfo : OnlineItem
    {
        public string word { get; set; }

        public double price { get; set; }

        /// <summary>
        /// 匹配方式: 0 精确, 1 短语, 2 广泛
        /// </summary>
        public int matchType { get; set; }

        public string url { get; set; }

        public string mobileUrl { get; set; }

        public double pcLowestPrice { get; set; }

        public double mobileLowestPrice { get; set; }

        public bool useGroupPrice { get; set; }

        public int mobileStatus { get; set; }

        public int quality { get; set; }

        public int mobileQuality { get; set; }

        internal override string[] Texts() { return new[] { word }; }
    }

    public class CreativeInfo : OnlineItem
    {
        public string title { get; set; }

        public string description1 { get; set; }

        public string description2 { get; set; }

        public string destinationUrl { get; set; }

        public string displayUrl { get; set; }

        public string mobileDestinationUrl { get; set; }

        public string mobileDisplayUrl { get; set; }

        public int mobileStatus { get; set; }

        public int quality { get; set; }

        internal override string[] Texts() { return new[] { title, description1, description2 }; }
    }

    public class SublinkInfo : OnlineItem
    {
        public string text { get; set; }

        public string url { get; set; }

        public int device { get; set; }

        internal override string[] Texts() { return new[] { text, url }; }
    }

    public class PhoneInfo : OnlineItem
    {
        public string phone { get; set; }

        internal override string[] Texts() { return new[] { phone }; }
    }

    /// <summary>
    /// 凤舞: type 1 橱窗, 2 导航, 3 链接, 4 列表; content 为 FengWuRequest 类型列表的 JSON
    /// </summary>
    public class FengWuInfo : OnlineItem
    {
        public string name { get; set; }

        public int type { get; set; }

        public string content { get; set; }

        public bool hasDesc { get; set; }

        internal override string[] Texts() { return new[] { content, type.ToString() }; }
    }
}
