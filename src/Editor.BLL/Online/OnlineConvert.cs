using System.Collections.Generic;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.EditorDB;
using Pro.QH360API.Model.Online;

namespace Editor.BLL.Online
{
    /// <summary>
    /// 本地数据与360线上对象的对应: 线上ID即本地的 ID, 枚举按值对应, 否定词本地存UUID(NegativeWordFactory)、线上为词
    /// </summary>
    internal static class OnlineConvert
    {
        #region 线上 → 本地

        public static MPlan ToLocal(DBKey aKey, CampaignInfo aInfo)
        {
            return Base(new MPlan()
            {
                Name = aInfo.name ?? "",
                Budget = aInfo.budget,
                PriceRatio = aInfo.mobilePriceRate,
                DevicePriceRatio = aInfo.devicePriceRate,
                Negative = ToUuids(aKey, aInfo.negativeWords),
                ExactNegative = ToUuids(aKey, aInfo.exactNegativeWords),
                Schedule = aInfo.schedule ?? "",
                Regions = aInfo.region ?? "",
                ExtendAdType = aInfo.extendAdType ?? "",
                StartDate = aInfo.startDate,
                EndDate = aInfo.endDate,
                Precise = (EPrecise)aInfo.precise,
                SearchIntention = (ESearchIntention)aInfo.searchIntention,
                DeviceType = (EDeviceType)aInfo.device
            }, aInfo);
        }

        public static MGroup ToLocal(DBKey aKey, GroupInfo aInfo)
        {
            return Base(new MGroup()
            {
                Name = aInfo.name ?? "",
                Price = aInfo.price,
                Negative = ToUuids(aKey, aInfo.negativeWords),
                ExactNegative = ToUuids(aKey, aInfo.exactNegativeWords)
            }, aInfo);
        }

        public static MKeyword ToLocal(DBKey aKey, KeywordInfo aInfo)
        {
            return Base(new MKeyword()
            {
                Word = aInfo.word ?? "",
                Price = aInfo.price,
                MatchType = (EMatchType)aInfo.matchType,
                VisitUrl = aInfo.url ?? "",
                MobileVisitUrl = aInfo.mobileUrl ?? "",
                PCLowestPrice = aInfo.pcLowestPrice,
                MobileLowestPrice = aInfo.mobileLowestPrice,
                Tag = aInfo.useGroupPrice ? ETagType.Group : ETagType.None,
                MobileOnlineStatus = (EOnlineStatus)aInfo.mobileStatus,
                Quality = aInfo.quality,
                MobileQuality = aInfo.mobileQuality
            }, aInfo);
        }

        public static MIdea ToLocal(DBKey aKey, CreativeInfo aInfo)
        {
            return Base(new MIdea()
            {
                Title = aInfo.title ?? "",
                Desc1 = aInfo.description1 ?? "",
                Desc2 = aInfo.description2 ?? "",
                VisitUrl = aInfo.destinationUrl ?? "",
                ShowUrl = aInfo.displayUrl ?? "",
                MobileVisitUrl = aInfo.mobileDestinationUrl ?? "",
                MobileShowUrl = aInfo.mobileDisplayUrl ?? "",
                MobileOnlineStatus = (EOnlineStatus)aInfo.mobileStatus,
                Quality = aInfo.quality
            }, aInfo);
        }

        public static MSublink ToLocal(DBKey aKey, SublinkInfo aInfo)
        {
            return Base(new MSublink() { Desc = aInfo.text ?? "", DescUrl = aInfo.url ?? "", DeviceType = (EDeviceType)aInfo.device }, aInfo);
        }

        public static MPhone ToLocal(DBKey aKey, PhoneInfo aInfo)
        {
            return Base(new MPhone() { Num = aInfo.phone ?? "" }, aInfo);
        }

        public static MFengWu ToLocal(DBKey aKey, FengWuInfo aInfo)
        {
            return Base(new MFengWu() { Name = aInfo.name ?? "", FWType = (EFWType)aInfo.type, Content = aInfo.content ?? "", HasDesc = aInfo.hasDesc }, aInfo);
        }

        private static T Base<T>(T aRow, OnlineItem aInfo) where T : MItem
        {
            aRow.ID = aInfo.id;
            aRow.Pause = aInfo.pause ? EPause.Pause : EPause.Normal;
            aRow.OnlineStatus = (EOnlineStatus)aInfo.status;
            return aRow;
        }

        #endregion

        #region 本地 → 线上

        public static CampaignInfo ToOnline(DBKey aKey, MPlan aRow)
        {
            return Base(new CampaignInfo()
            {
                name = aRow.Name,
                budget = aRow.Budget,
                mobilePriceRate = aRow.PriceRatio,
                devicePriceRate = aRow.DevicePriceRatio,
                negativeWords = ToWords(aKey, aRow.Negative),
                exactNegativeWords = ToWords(aKey, aRow.ExactNegative),
                schedule = aRow.Schedule,
                region = aRow.Regions,
                extendAdType = aRow.ExtendAdType,
                startDate = aRow.StartDate,
                endDate = aRow.EndDate,
                precise = (int)aRow.Precise,
                searchIntention = (int)aRow.SearchIntention,
                device = (int)aRow.DeviceType
            }, aRow);
        }

        public static GroupInfo ToOnline(DBKey aKey, MGroup aRow)
        {
            return Base(new GroupInfo()
            {
                name = aRow.Name,
                price = aRow.Price,
                negativeWords = ToWords(aKey, aRow.Negative),
                exactNegativeWords = ToWords(aKey, aRow.ExactNegative)
            }, aRow);
        }

        public static KeywordInfo ToOnline(DBKey aKey, MKeyword aRow)
        {
            return Base(new KeywordInfo()
            {
                word = aRow.Word,
                price = aRow.Price,
                matchType = (int)aRow.MatchType,
                url = aRow.VisitUrl,
                mobileUrl = aRow.MobileVisitUrl,
                pcLowestPrice = aRow.PCLowestPrice,
                mobileLowestPrice = aRow.MobileLowestPrice,
                useGroupPrice = aRow.Tag == ETagType.Group,
                mobileStatus = (int)aRow.MobileOnlineStatus,
                quality = aRow.Quality,
                mobileQuality = aRow.MobileQuality
            }, aRow);
        }

        public static CreativeInfo ToOnline(DBKey aKey, MIdea aRow)
        {
            return Base(new CreativeInfo()
            {
                title = aRow.Title,
                description1 = aRow.Desc1,
                description2 = aRow.Desc2,
                destinationUrl = aRow.VisitUrl,
                displayUrl = aRow.ShowUrl,
                mobileDestinationUrl = aRow.MobileVisitUrl,
                mobileDisplayUrl = aRow.MobileShowUrl,
                mobileStatus = (int)aRow.MobileOnlineStatus,
                quality = aRow.Quality
            }, aRow);
        }

        public static SublinkInfo ToOnline(DBKey aKey, MSublink aRow)
        {
            return Base(new SublinkInfo() { text = aRow.Desc, url = aRow.DescUrl, device = (int)aRow.DeviceType }, aRow);
        }

        public static PhoneInfo ToOnline(DBKey aKey, MPhone aRow)
        {
            return Base(new PhoneInfo() { phone = aRow.Num }, aRow);
        }

        public static FengWuInfo ToOnline(DBKey aKey, MFengWu aRow)
        {
            return Base(new FengWuInfo() { name = aRow.Name, type = (int)aRow.FWType, content = aRow.Content, hasDesc = aRow.HasDesc }, aRow);
        }

        private static T Base<T>(T aInfo, MItem aRow) where T : OnlineItem
        {
            aInfo.id = aRow.ID;
            aInfo.pause = aRow.Pause == EPause.Pause;
            return aInfo;
        }

        #endregion

        #region 列表

        /// <summary>
        /// 文字列表的 JSON(空为 "")
        /// </summary>
        public static string ToJson<TValue>(List<TValue> aList)
        {
            return aList == null || aList.Count == 0 ? "" : JsonHelper.SerializeObject(aList);
        }

        /// <summary>
        /// 否定词 → 本地存的UUID列表(JSON)
        /// </summary>
        private static string ToUuids(DBKey aKey, List<string> aWords)
        {
            return ToJson(aWords == null ? null : aWords.Select(w => NegativeWordFactory.GetNegativeUUID(aKey, w)).Where(u => u != 0).ToList());
        }

        /// <summary>
        /// 本地存的UUID列表(JSON) → 否定词
        /// </summary>
        private static List<string> ToWords(DBKey aKey, string aUuids)
        {
            return (JsonHelper.Deserialize<List<long>>(aUuids) ?? new List<long>()).Select(u => NegativeWordFactory.GetNegativeWord(aKey, u)).Where(w => w.Length > 0).ToList();
        }

        #endregion
    }
}
