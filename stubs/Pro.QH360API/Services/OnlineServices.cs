// STAND-IN for the 360 API services of an account's online objects (see README: stubs/Pro.QH360API): read, add,
// update and delete plans (campaigns), groups, keywords, creatives, sublinks, phones and FengWu ads in the account store.
using System.Collections.Generic;
using System.Linq;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Online;

namespace Pro.QH360API.Services
{
    /// <summary>
    /// 一类线上对象的服务: 每个方法是一次调用(用去1个配额); 被拒绝时结果带结果码与信息
    /// </summary>
    public abstract class OnlineService<T> where T : OnlineItem
    {
        private readonly APIAuthHeader mAuth;

        protected OnlineService(APIAuthHeader aAuth)
        {
            mAuth = aAuth;
        }

        internal abstract List<T> Items(QH360Store aStore);

        /// <summary>
        /// 读取: 计划按计划ID, 推广组按计划ID, 其余按推广组ID; null 为全部
        /// </summary>
        public APIResult getList(List<long> aIds, out List<T> aList)
        {
            List<T> aResult = null;
            APIResult aCall = QH360Store.Call(mAuth, aStore => aResult = Items(aStore)
                .Where(aItem => aIds == null || aIds.Contains(aItem is CampaignInfo ? aItem.id : aItem is GroupInfo ? aItem.campaignId : aItem.groupId)).ToList());
            aList = aResult;
            return aCall;
        }

        /// <summary>
        /// 新增: 平台给出ID与状态
        /// </summary>
        public APIResult add(T aItem, out T aAdded)
        {
            T aResult = null;
            APIResult aCall = QH360Store.Call(mAuth, aStore =>
            {
                Attach(aStore, aItem);
                Check(aStore, aItem);
                aItem.id = aStore.NewId();
                aItem.status = aItem.pause ? 2 : 1;
                Items(aStore).Add(aItem);
                aResult = aItem;
            });
            aAdded = aResult;
            return aCall;
        }

        /// <summary>
        /// 修改(按ID, 所属不变)
        /// </summary>
        public APIResult update(T aItem, out T aUpdated)
        {
            T aResult = null;
            APIResult aCall = QH360Store.Call(mAuth, aStore =>
            {
                List<T> aItems = Items(aStore);
                int aIndex = aItems.FindIndex(aOld => aOld.id == aItem.id);
                if (aIndex < 0) throw new APIFailure(QH360Store.NotExistCode, "对象不存在");
                aItem.campaignId = aItems[aIndex].campaignId;
                aItem.groupId = aItems[aIndex].groupId;
                Check(aStore, aItem);
                aItem.status = aItem.pause ? 2 : 1;
                aItems[aIndex] = aItem;
                aResult = aItem;
            });
            aUpdated = aResult;
            return aCall;
        }

        /// <summary>
        /// 删除(连同其下的对象)
        /// </summary>
        public APIResult deleteById(long aId)
        {
            return QH360Store.Call(mAuth, aStore =>
            {
                if (!Items(aStore).Exists(aItem => aItem.id == aId)) throw new APIFailure(QH360Store.NotExistCode, "对象不存在");
                aStore.Remove(aId);
            });
        }

        /// <summary>
        /// 上级须存在: 推广组在计划下, 其余在推广组下(计划取自推广组)
        /// </summary>
        private static void Attach(QH360Store aStore, T aItem)
        {
            if (aItem is CampaignInfo)
            {
                aItem.campaignId = aItem.groupId = 0;
            }
            else if (aItem is GroupInfo)
            {
                if (!aStore.Campaigns.Exists(aPlan => aPlan.id == aItem.campaignId)) throw new APIFailure(QH360Store.NotExistCode, "计划不存在");
                aItem.groupId = 0;
            }
            else
            {
                GroupInfo aGroup = aStore.Groups.Find(aOne => aOne.id == aItem.groupId);
                if (aGroup == null) throw new APIFailure(QH360Store.NotExistCode, "推广组不存在");
                aItem.campaignId = aGroup.campaignId;
            }
        }

        /// <summary>
        /// 内容不能为空, 同一上级下不能重复
        /// </summary>
        private void Check(QH360Store aStore, T aItem)
        {
            string[] aTexts = aItem.Texts();
            if (string.IsNullOrWhiteSpace(aTexts[0])) throw new APIFailure(QH360Store.EmptyCode, "内容不能为空");
            string aKey = Key(aItem);
            if (Items(aStore).Exists(aOther => aOther.id != aItem.id && aOther.campaignId == aItem.campaignId && aOther.groupId == aItem.groupId && Key(aOther) == aKey))
            {
                throw new APIFailure(QH360Store.RepeatCode, "同一上级下已有相同的内容: " + aTexts[0]);
            }
        }

        private static string Key(T aItem)
        {
            return string.Join("|", aItem.Texts()).Trim().ToLowerInvariant();
        }
    }

    public class CampaignService : OnlineService<CampaignInfo>
    {
        public CampaignService(APIAuthHeader aAuth) : base(aAuth) { }

        internal override List<CampaignInfo> Items(QH360Store aStore) { return aStore.Campaigns; }
    }

    public class GroupService : OnlineService<GroupInfo>
    {
        public GroupService(APIAuthHeader aAuth) : base(aAuth) { }

        internal override List<GroupInfo> Items(QH360Store aStore) { return aStore.Groups; }
    }

    public class KeywordService : OnlineService<KeywordInfo>
    {
        public KeywordService(APIAuthHeader aAuth) : base(aAuth) { }

        internal override List<KeywordInfo> Items(QH360Store aStore) { return aStore.Keywords; }
    }

    public class CreativeService : OnlineService<CreativeInfo>
    {
        public CreativeService(APIAuthHeader aAuth) : base(aAuth) { }

        internal override List<CreativeInfo> Items(QH360Store aStore) { return aStore.Creatives; }
    }

    public class SublinkService : OnlineService<SublinkInfo>
    {
        public SublinkService(APIAuthHeader aAuth) : base(aAuth) { }

        internal override List<SublinkInfo> Items(QH360Store aStore) { return aStore.Sublinks; }
    }

    public class PhoneService : OnlineService<PhoneInfo>
    {
        public PhoneService(APIAuthHeader aAuth) : base(aAuth) { }

        internal override List<PhoneInfo> Items(QH360Store aStore) { return aStore.Phones; }
    }

    public class FengWuService : OnlineService<FengWuInfo>
    {
        public FengWuService(APIAuthHeader aAuth) : base(aAuth) { }

        internal override List<FengWuInfo> Items(QH360Store aStore) { return aStore.FengWus; }
    }
}
