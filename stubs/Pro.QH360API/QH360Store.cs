// STAND-IN for the 360 advertising platform: one store per account, <data folder>\QH360API\<accountID>.json, holding
// what the platform would hold for the account (see README: stubs/Pro.QH360API). Every API call goes through Call.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Pro.Common;
using Pro.QH360API.Common;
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
        /// 结果码: 配额用完 / 请求出错
        /// </summary>
        public const int QuotaCode = 1002, RequestErrorCode = 1001;

        private static readonly object mLock = new object();

        public int QuotaRemain { get; set; } = DefaultQuota;

        public InfoType Account { get; set; } = new InfoType();

        /// <summary>
        /// 日报告行, 按报告名: account, campaign, group, keyword, queryword, invalidClick, region
        /// </summary>
        public Dictionary<string, List<ReportItem>> Reports { get; set; } = new Dictionary<string, List<ReportItem>>();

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
        /// 一次API调用: 用去1个配额, 执行, 结果给出剩余配额与结果码
        /// </summary>
        internal static APIResult Call(APIAuthHeader aAuth, Action<QH360Store> aWork)
        {
            APIResult aResult = new APIResult { Auth = aAuth, Status = ResultStatus.SUCCESS };
            lock (mLock)
            {
                QH360Store aStore = Load(aAuth.accountID);
                try
                {
                    if (aStore.QuotaRemain <= 0)
                    {
                        Fail(aResult, QuotaCode, "配额不足", "API调用配额已用完");
                    }
                    else
                    {
                        aStore.QuotaRemain--;
                        aWork(aStore);
                    }
                }
                catch (Exception ex)
                {
                    Fail(aResult, RequestErrorCode, "请求错误", ex.Message);
                }
                aStore.Save(aAuth.accountID);
                aResult.QuotaRemain = aStore.QuotaRemain;
            }
            return aResult;
        }

        private static void Fail(APIResult aResult, int aCode, string aDesc, string aMessage)
        {
            aResult.Status = ResultStatus.Fail;
            aResult.ResultCode = aCode;
            aResult.Failures.Add(new Failure { code = aCode, desc = aDesc, message = aMessage });
        }
    }
}
