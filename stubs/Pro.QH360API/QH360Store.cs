// STAND-IN for the 360 advertising platform: one store per account, <data folder>\QH360API\<accountID>.json, holding
// what the platform would hold for the account (see README: stubs/Pro.QH360API). Every API call goes through Call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Pro.Common;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Online;
using Pro.QH360API.Model.Response.AccountResponse;
using Pro.QH360API.Model.Response.ReportResponse;
using Report.Model;

namespace Pro.QH360API
{
    public class QH360Store
    {
        /// <summary>
        /// 新账户的调用配额(每次调用用去1)
        /// </summary>
        public const int DefaultQuota = 10000;

        /// <summary>
        /// 结果码(各有 Error.resx 的消息, 不与本地校验码重合): 配额用完 / 请求出错
        /// </summary>
        public const int QuotaCode = 80002, RequestErrorCode = 80001;

        /// <summary>
        /// 结果码: 对象(或其上级)不存在 / 内容为空 / 同一上级下重复; 账户授权过期 / 访问令牌失效
        /// </summary>
        public const int NotExistCode = 80003, EmptyCode = 80010, RepeatCode = 80011, ExpiredCode = 80101, TokenCode = 80102;

        private static readonly object mLock = new object();

        public int QuotaRemain { get; set; } = DefaultQuota;

        public InfoType Account { get; set; } = new InfoType();

        /// <summary>
        /// 日报告行, 按报告名: account, campaign, group, keyword, queryword, invalidClick, region
        /// </summary>
        public Dictionary<string, List<ReportItem>> Reports { get; set; } = new Dictionary<string, List<ReportItem>>();

        /// <summary>
        /// 账户授权已过期(每次调用答 80101)
        /// </summary>
        public bool Expired { get; set; }

        /// <summary>
        /// 账户的访问令牌; 不为空时, 调用的令牌与之不同答 80102
        /// </summary>
        public string AccessToken { get; set; }

        #region 线上对象(ID 在账户内各类对象中唯一)

        public long LastId { get; set; }

        public List<CampaignInfo> Campaigns { get; set; } = new List<CampaignInfo>();

        public List<GroupInfo> Groups { get; set; } = new List<GroupInfo>();

        public List<KeywordInfo> Keywords { get; set; } = new List<KeywordInfo>();

        public List<CreativeInfo> Creatives { get; set; } = new List<CreativeInfo>();

        public List<SublinkInfo> Sublinks { get; set; } = new List<SublinkInfo>();

        public List<PhoneInfo> Phones { get; set; } = new List<PhoneInfo>();

        public List<FengWuInfo> FengWus { get; set; } = new List<FengWuInfo>();

        /// <summary>
        /// 新对象的ID: 大于账户内已有的全部ID
        /// </summary>
        internal long NewId()
        {
            LastId = new[] { LastId }.Concat(Campaigns.Select(aItem => aItem.id)).Concat(Groups.Select(aItem => aItem.id)).Concat(Keywords.Select(aItem => aItem.id))
                .Concat(Creatives.Select(aItem => aItem.id)).Concat(Sublinks.Select(aItem => aItem.id)).Concat(Phones.Select(aItem => aItem.id))
                .Concat(FengWus.Select(aItem => aItem.id)).Max() + 1;
            return LastId;
        }

        /// <summary>
        /// 删除对象及其下的全部对象
        /// </summary>
        internal void Remove(long aId)
        {
            Sweep(Campaigns, aId);
            Sweep(Groups, aId);
            Sweep(Keywords, aId);
            Sweep(Creatives, aId);
            Sweep(Sublinks, aId);
            Sweep(Phones, aId);
            Sweep(FengWus, aId);
        }

        private static void Sweep<T>(List<T> aList, long aId) where T : OnlineItem
        {
            aList.RemoveAll(aItem => aItem.id == aId || aItem.campaignId == aId || aItem.groupId == aId);
        }

        #endregion

        public static string GetPath(string aAccountID)
        {
            return Path.Combine(MyTools.DataFolder, "QH360API", aAccountID + ".json");
        }

        /// <summary>
        /// 读取账户存储; 没有文件时是一个空账户
        /// </summary>
        public static QH360Store Load(string aAccountID)
        {
            lock (mLock)
            {
                string aPath = GetPath(aAccountID);
                return File.Exists(aPath) ? JsonConvert.DeserializeObject<QH360Store>(File.ReadAllText(aPath)) : new QH360Store();
            }
        }

        public void Save(string aAccountID)
        {
            lock (mLock)
            {
                string aPath = GetPath(aAccountID);
                Directory.CreateDirectory(Path.GetDirectoryName(aPath));
                File.WriteAllText(aPath, JsonConvert.SerializeObject(this, Formatting.Indented));
            }
        }

        /// <summary>
        /// 一次API调用: 用去1个配额, 执行, 结果给出剩余配额与结果码(APICommon.APIResultEvent 报告每次结果)
        /// </summary>
        internal static APIResult Call(APIAuthHeader aAuth, Action<QH360Store> aWork)
        {
            APIResult aResult = new APIResult { Auth = aAuth, Status = ResultStatus.OK };
            lock (mLock)
            {
                QH360Store aStore = Load(aAuth.accountID);
                try
                {
                    if (aStore.Expired)
                    {
                        Fail(aResult, ExpiredCode, "授权过期", "账户授权已过期");
                    }
                    else if (!string.IsNullOrEmpty(aStore.AccessToken) && aStore.AccessToken != aAuth.accessToken)
                    {
                        Fail(aResult, TokenCode, "令牌失效", "账户访问令牌已失效");
                    }
                    else if (aStore.QuotaRemain <= 0)
                    {
                        Fail(aResult, QuotaCode, "配额不足", "API调用配额已用完");
                    }
                    else
                    {
                        aStore.QuotaRemain--;
                        aWork(aStore);
                    }
                }
                catch (APIFailure ex)
                {
                    Fail(aResult, ex.Code, "请求被拒绝", ex.Message);
                }
                catch (Exception ex)
                {
                    Fail(aResult, RequestErrorCode, "请求错误", ex.Message);
                }
                aStore.Save(aAuth.accountID);
                aResult.QuotaRemain = aStore.QuotaRemain;
            }
            APICommon.OnAPIResult(aResult);
            return aResult;
        }

        private static void Fail(APIResult aResult, int aCode, string aDesc, string aMessage)
        {
            aResult.Status = ResultStatus.Exception;
            aResult.ResultCode = aCode;
            aResult.Failures.Add(new Failure { code = aCode, desc = aDesc, message = aMessage });
        }
    }

    /// <summary>
    /// 平台拒绝一次请求: 结果码与信息
    /// </summary>
    internal class APIFailure : Exception
    {
        public APIFailure(int aCode, string aMessage) : base(aMessage)
        {
            Code = aCode;
        }

        public int Code { get; private set; }
    }
}
