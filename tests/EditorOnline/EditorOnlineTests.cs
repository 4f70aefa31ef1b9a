using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.BLL.Online.Download.DownloadData;
using Editor.BLL.Online.Download.DownloadQuality;
using Editor.BLL.Online.Upload;
using Editor.BLL.Report;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common;
using Pro.GardeLio;
using Editor.Domain.Common.Download;
using Editor.Domain.Common.StringCache;
using Editor.Domain.Common.Upload;
using Editor.Domain.EditorDB;
using Editor.Domain.EditorReport;
using Pro.QH360API;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Online;
using Pro.QH360API.Model.Response.AccountResponse;
using Pro.QH360API.Model.Response.ReportResponse;
using Pro.ServicesAPI.Model.Data;
using Xunit;

namespace QH360Enterprise.Tests.EditorOnline
{
    /// <summary>
    /// 编辑器在线: 下载账户, 上传检查与上传, 账户信息、过期与配额, 编辑器报告;
    /// 经360 API替身的账户存储(测试写入)与外壳挂上的账户(测试挂上)
    /// </summary>
    public class EditorOnlineTests : IDisposable
    {
        private static long mLastAccount = DateTime.Now.Ticks % 1000000000 + 3000000000;

        private readonly long mID = Interlocked.Increment(ref mLastAccount);
        private readonly string mOutId;
        private readonly DBKey mKey;
        private readonly List<APIResult> mResults = new List<APIResult>();

        public EditorOnlineTests()
        {
            TestSettings.NewDataFolder();
            mOutId = mID.ToString();
            mKey = new DBKey() { DBType = EDBType.Account, Key = mID.ToString() };
            AccountManager.GetAccountByID = aId => aId == mID ? new AccountViewModel() { PlatformAccountID = mID, OutId = mOutId, AccessToken = "token", AccountName = "测试账户" } : null;
            APICommon.APIResultEvent += OnAPIResult;
        }

        public void Dispose()
        {
            APICommon.APIResultEvent -= OnAPIResult;
            AccountManager.GetAccountByID = null;
            DalFactory.DBManager.DBConn.CloseConn(mKey);
        }

        #region 准备

        private void OnAPIResult(APIResult aResult)
        {
            if (aResult.Auth.accountID == mOutId) mResults.Add(aResult);
        }

        private QH360Store Online
        {
            get { return QH360Store.Load(mOutId); }
        }

        private void Seed(Action<QH360Store> aSeed)
        {
            QH360Store _store = QH360Store.Load(mOutId);
            aSeed(_store);
            _store.Save(mOutId);
        }

        /// <summary>
        /// 线上: 计划一(推广组一: 鲜花, 玫瑰, 一条创意, 子链, 电话, 凤舞链接), 计划二(推广组二: 蛋糕)
        /// </summary>
        private void SeedAccount()
        {
            Seed(s =>
            {
                s.Account = new InfoType() { userName = "测试账户", status = "有效", budget = 500, balance = 1200, excludeIp = new List<string>() { "1.2.3.4" } };
                s.Campaigns.Add(new CampaignInfo() { id = 1, name = "计划一", budget = 100, negativeWords = { "免费" }, status = 1, startDate = DateTime.Today, endDate = new DateTime(2099, 12, 31) });
                s.Campaigns.Add(new CampaignInfo() { id = 2, name = "计划二", budget = 200, status = 1, startDate = DateTime.Today, endDate = new DateTime(2099, 12, 31) });
                s.Groups.Add(new GroupInfo() { id = 11, campaignId = 1, name = "推广组一", price = 1.5, status = 1 });
                s.Groups.Add(new GroupInfo() { id = 12, campaignId = 2, name = "推广组二", price = 2, status = 1 });
                s.Keywords.Add(new KeywordInfo() { id = 21, campaignId = 1, groupId = 11, word = "鲜花", price = 2, matchType = 1, quality = 3, status = 1 });
                s.Keywords.Add(new KeywordInfo() { id = 22, campaignId = 1, groupId = 11, word = "玫瑰", price = 3, status = 1 });
                s.Keywords.Add(new KeywordInfo() { id = 23, campaignId = 2, groupId = 12, word = "蛋糕", price = 1, status = 1 });
                s.Creatives.Add(new CreativeInfo() { id = 31, campaignId = 1, groupId = 11, title = "送花上门", description1 = "当天送达", destinationUrl = "http://www.example.com", displayUrl = "www.example.com", status = 1 });
                s.Sublinks.Add(new SublinkInfo() { id = 41, campaignId = 1, groupId = 11, text = "订花", url = "http://www.example.com/a", device = 1, status = 1 });
                s.Phones.Add(new PhoneInfo() { id = 51, campaignId = 1, groupId = 11, phone = "4001234567", status = 1 });
                s.FengWus.Add(new FengWuInfo() { id = 61, campaignId = 1, groupId = 11, name = "链接", type = 3, content = "[{\"text\":\"订花\",\"url\":\"http://www.example.com\"}]", status = 1 });
            });
        }

        /// <summary>
        /// 下载(DownloadWork 的工作方法)
        /// </summary>
        private bool? Download(bool aAll, bool aFengWu, bool aClearOther, params long[] aPlanIDs)
        {
            DownloadSelectInfo _select = new DownloadSelectInfo() { Type = DownloadType.AllPlan, IsAllAccount = aAll, IsDownloadFengWu = aFengWu, ClearOther = aClearOther, PlanIDs = aPlanIDs.ToList() };
            return new DownloadData(new TaskCommand(mKey, "账户下载", null, ETaskType.广告下载, true), _select).Download();
        }

        private long Uuid<T>(List<T> aRows, long aID) where T : MBase
        {
            return aRows.Single(r => r.ID == aID).UUID;
        }

        /// <summary>
        /// 上传检查(UploadCheck 的工作方法), 各类数据的结果计数: "类型:通过(False)/失败(True)/忽略()"
        /// </summary>
        private UploadCheckResult Check(Dictionary<string, int> aCounts)
        {
            TaskCommand _task = new TaskCommand(mKey, "上传数据检查任务", null, ETaskType.UploadCheck, true);
            _task.ReportValueEvent += (t, v, m, d) =>
            {
                UploadCheckProgressItem _item = (UploadCheckProgressItem)d;
                string _key = _item.DataType + ":" + _item.isError;
                aCounts[_key] = aCounts.TryGetValue(_key, out int _count) ? _count + 1 : 1;
            };
            return new UploadCheckData(_task, new StringReference(), new UploadSelectResult() { DataType = EDataType.Account }).Check();
        }

        /// <summary>
        /// 上传(UploadWindow 的工作方法), 报告的每一项
        /// </summary>
        private bool? Upload(UploadCheckResult aCheck, List<UploadWorkProgressItem> aItems)
        {
            TaskCommand _task = new TaskCommand(mKey, "上传", null, ETaskType.MainExecute, false);
            _task.ReportValueEvent += (t, v, m, d) => aItems.Add((UploadWorkProgressItem)d);
            return new UploadWorkHelper(_task, mKey, aCheck, new StringReference()).Upload();
        }

        #endregion

        #region 下载

        [Fact]
        public void Download_WritesThePlansAndAllUnderThem()
        {
            SeedAccount();
            string _message = "";
            List<MPlan> _online = BPlan.GetOnlinePlansInfo(mKey, ref _message);
            Assert.Equal(new[] { "计划一", "计划二" }, _online.Select(p => p.Name));

            Assert.True(Download(true, true, true));

            MPlan _plan = BPlan.GetList(mKey, null).Single(p => p.ID == 1);
            Assert.Equal(("计划一", 100d, EEditStatus.None), (_plan.Name, _plan.Budget, _plan.EditStatus));
            Assert.Equal("免费", NegativeWordFactory.GetNegativeWord(mKey, JsonHelper.Deserialize<List<long>>(_plan.Negative).Single()));
            MGroup _group = BGroup.GetList(mKey, null).Single(g => g.ID == 11);
            Assert.Equal((_plan.UUID, 1.5), (_group.PlanUUID, _group.Price));
            List<MKeyword> _keywords = BKeyword.GetList(mKey, null);
            Assert.Equal(3, _keywords.Count);
            MKeyword _flower = _keywords.Single(k => k.ID == 21);
            Assert.Equal((_plan.UUID, _group.UUID, "鲜花", EMatchType.MatchPhrase, 3, EOnlineStatus.Effective),
                (_flower.PlanUUID, _flower.GroupUUID, _flower.Word, _flower.MatchType, _flower.Quality, _flower.OnlineStatus));
            Assert.Equal(("送花上门", _group.UUID), (BIdea.GetList(mKey, null).Single().Title, BIdea.GetList(mKey, null).Single().GroupUUID));
            Assert.Equal("订花", BSublink.GetList(mKey, null).Single().Desc);
            Assert.Equal("4001234567", BPhone.GetList(mKey, null).Single().Num);
            Assert.Equal(EFWType.Links, BFengWu.GetList(mKey, null).Single().FWType);
            MAccount _account = BAccount.GetByAccountID(mKey, mID);
            Assert.Equal((1200d, 500d, "[\"1.2.3.4\"]", EOnlineStatus.Effective), (_account.Balance, _account.Budget, _account.ExcludeIps, _account.OnlineStatus));
        }

        [Fact]
        public void DownloadQuality_UpdatesOnlyTheDownloadedPlans()
        {
            SeedAccount();
            Assert.True(Download(false, false, false, 1));
            Assert.Equal(new long[] { 1 }, BPlan.GetList(mKey, null).Select(p => p.ID));
            Assert.Empty(BFengWu.GetList(mKey, null));
            long _flower = Uuid(BKeyword.GetList(mKey, null), 21);
            Assert.True(BKeyword.EditWord(null, mKey, new List<long>() { _flower }, "鲜花速递"));
            Seed(s =>
            {
                s.Campaigns[0].status = 4;
                s.Campaigns[0].name = "线上改名";
                s.Keywords[0].quality = 5;
            });

            DownloadSelectInfo _select = new DownloadSelectInfo() { Type = DownloadType.Plan, PlanIDs = new List<long>() { 1 } };
            Assert.True(new DownloadQuality(new TaskCommand(mKey, "账户下载", null, ETaskType.广告下载, true), _select).Download());

            MPlan _plan = BPlan.GetList(mKey, null).Single();
            Assert.Equal((1L, EOnlineStatus.Refused, "计划一"), (_plan.ID, _plan.OnlineStatus, _plan.Name));
            MKeyword _keyword = BKeyword.GetByIndex(mKey, _flower);
            Assert.Equal((5, "鲜花速递", EEditStatus.Edit), (_keyword.Quality, _keyword.Word, _keyword.EditStatus));
        }

        [Fact]
        public void Download_RemovesWhatIsGoneOnline_AndClearOtherRemovesLocalData()
        {
            SeedAccount();
            Assert.True(Download(true, true, false));
            MPlan _local = new MPlan();
            BPlan.SetAddDefault(mKey, _local);
            _local.Name = "本地计划";
            BPlan.Add(null, mKey, new List<MPlan>() { _local });
            Seed(s =>
            {
                s.Campaigns.RemoveAll(c => c.id == 2);
                s.Groups.RemoveAll(g => g.campaignId == 2);
                s.Keywords.RemoveAll(k => k.campaignId == 2);
            });

            Assert.True(Download(true, true, false));
            Assert.Equal(new[] { "本地计划", "计划一" }, BPlan.GetList(mKey, null).Select(p => p.Name).OrderBy(n => n));
            Assert.Equal(new long[] { 21, 22 }, BKeyword.GetList(mKey, null).Select(k => k.ID).OrderBy(i => i));

            Assert.True(Download(true, true, true));
            Assert.Equal(new[] { "计划一" }, BPlan.GetList(mKey, null).Select(p => p.Name));
        }

        #endregion

        #region 上传

        [Fact]
        public void Upload_SendsTheChangesAndClearsTheMarks()
        {
            SeedAccount();
            Assert.True(Download(true, true, true));
            long _group1 = Uuid(BGroup.GetList(mKey, null), 11);
            Assert.True(BKeyword.EditPrice(null, mKey, new List<long>() { Uuid(BKeyword.GetList(mKey, null), 21) }, 5));
            BKeyword.Add(null, mKey, new List<long>() { _group1 }, new List<MKeyword>() { new MKeyword() { Word = "百合", Price = 2 } });
            BIdea.Delete(null, mKey, new List<long>() { Uuid(BIdea.GetList(mKey, null), 31) });
            BPlan.Delete(null, mKey, new List<long>() { Uuid(BPlan.GetList(mKey, null), 2) });
            MPlan _plan = new MPlan();
            BPlan.SetAddDefault(mKey, _plan);
            _plan.Name = "新计划";
            long _newPlan = BPlan.Add(null, mKey, new List<MPlan>() { _plan }).Single();
            long _newGroup = BGroup.Add(null, mKey, new List<long>() { _newPlan }, new List<MGroup>() { new MGroup() { Name = "新推广组", Price = 1 } }).Single();
            BKeyword.Add(null, mKey, new List<long>() { _newGroup }, new List<MKeyword>() { new MKeyword() { Word = "康乃馨", Price = 1 } });

            // 计划二的删除连同其下(推广组二, 蛋糕), 下级的删除忽略
            Dictionary<string, int> _counts = new Dictionary<string, int>();
            UploadCheckResult _check = Check(_counts);
            Assert.Equal(new Dictionary<string, int>() { { "Plan:False", 2 }, { "Group:False", 1 }, { "Group:", 1 }, { "Keyword:False", 3 }, { "Keyword:", 1 }, { "Idea:False", 1 } }, _counts);

            List<UploadWorkProgressItem> _items = new List<UploadWorkProgressItem>();
            Assert.True(Upload(_check, _items));
            Assert.Equal(7, _items.Count(i => i.isError == false));

            QH360Store _store = Online;
            Assert.Equal(5d, _store.Keywords.Single(k => k.id == 21).price);
            Assert.Contains(_store.Keywords, k => k.word == "百合" && k.groupId == 11);
            Assert.Empty(_store.Creatives);
            Assert.Equal(new long[] { 1 }, _store.Campaigns.Where(c => c.name != "新计划").Select(c => c.id));
            Assert.DoesNotContain(_store.Keywords, k => k.id == 23);
            CampaignInfo _new = _store.Campaigns.Single(c => c.name == "新计划");
            GroupInfo _newOnline = _store.Groups.Single(g => g.campaignId == _new.id);
            Assert.Contains(_store.Keywords, k => k.word == "康乃馨" && k.groupId == _newOnline.id);

            Assert.Equal(_new.id, BPlan.GetByIndex(mKey, _newPlan).ID);
            Assert.Empty(BIdea.GetList(mKey, null));
            Assert.Equal(2, BPlan.GetList(mKey, null).Count);
            Assert.All(BPlan.GetList(mKey, null).Cast<MItem>().Concat(BGroup.GetList(mKey, null)).Concat(BKeyword.GetList(mKey, null)),
                r => Assert.Equal((EEditStatus.None, ""), (r.EditStatus, r.LocalStatus)));
            Assert.DoesNotContain(BKeyword.GetList(mKey, null), k => k.ID == 0);
        }

        [Fact]
        public void Upload_Rejected_KeepsTheMarkAndMessage_AndIgnoresWhatIsUnderIt()
        {
            SeedAccount();
            Assert.True(Download(true, true, true));
            // 下载之后, 线上另有人加了同样的关键词和推广组
            Seed(s =>
            {
                s.Keywords.Add(new KeywordInfo() { id = 99, campaignId = 1, groupId = 11, word = "百合", price = 1, status = 1 });
                s.Groups.Add(new GroupInfo() { id = 98, campaignId = 1, name = "推广组三", price = 1, status = 1 });
            });
            long _lily = BKeyword.Add(null, mKey, new List<long>() { Uuid(BGroup.GetList(mKey, null), 11) }, new List<MKeyword>() { new MKeyword() { Word = "百合", Price = 2 } }).Single();
            long _group = BGroup.Add(null, mKey, new List<long>() { Uuid(BPlan.GetList(mKey, null), 1) }, new List<MGroup>() { new MGroup() { Name = "推广组三", Price = 1 } }).Single();
            long _tulip = BKeyword.Add(null, mKey, new List<long>() { _group }, new List<MKeyword>() { new MKeyword() { Word = "郁金香", Price = 1 } }).Single();
            UploadCheckResult _check = Check(new Dictionary<string, int>());

            List<UploadWorkProgressItem> _items = new List<UploadWorkProgressItem>();
            Assert.False(Upload(_check, _items));

            Assert.Equal(new[] { (EUploadDataType.Group, QH360Store.RepeatCode), (EUploadDataType.Keyword, QH360Store.RepeatCode) },
                _items.Where(i => i.isError == true).Select(i => (i.DataType, (int)i.ErrorData.ErrorCode)));
            Assert.Contains("百合", _items.Single(i => i.isError == true && i.DataType == EUploadDataType.Keyword).ErrorData.Message);
            Assert.Single(_items, i => i.isError == null);
            MKeyword _row = BKeyword.GetByIndex(mKey, _lily);
            LocalStatusModel _status = JsonHelper.Deserialize<List<LocalStatusModel>>(_row.LocalStatus).Single();
            Assert.Equal((EEditStatus.Add, 0L, QH360Store.RepeatCode), (_row.EditStatus, _row.ID, (int)_status.ErrorCode));
            Assert.Contains("百合", _status.Message);
            //编辑面板: 平台拒绝的结果码有自己的消息
            Assert.Equal("360平台上同一上级下已有相同的内容", ErrorManager.GetValidationResult(_status.ErrorCode).Message);
            Assert.Equal((EEditStatus.Add, ""), (BKeyword.GetByIndex(mKey, _tulip).EditStatus, BKeyword.GetByIndex(mKey, _tulip).LocalStatus));
            Assert.Equal((1, 0), (Online.Keywords.Count(k => k.word == "百合"), Online.Keywords.Count(k => k.word == "郁金香")));
        }

        #endregion

        #region 账户信息, 过期与配额

        [Fact]
        public void ExpiredAccount_IsReportedAndMarkedDisconnect()
        {
            SeedAccount();
            Assert.True(AccountInfoManager.ToGetInfo(mID, true));
            Seed(s => s.Expired = true);
            Assert.False(AccountInfoManager.ToGetInfo(mID, true));
            Assert.Equal(QH360Store.ExpiredCode, mResults.Last().ResultCode);
            Assert.Equal(EOnlineStatus.Disconnect, BAccount.GetByAccountID(mKey, mID).OnlineStatus);

            // 令牌已失效
            Seed(s =>
            {
                s.Expired = false;
                s.AccessToken = "another-token";
            });
            Assert.True(AccountInfoManager.ToGetInfo(mID, false)); // 已有信息, 不再读取
            Assert.False(AccountInfoManager.ToGetInfo(mID, true));
            Assert.Equal(QH360Store.TokenCode, mResults.Last().ResultCode);
        }

        [Fact]
        public void QuotaLeft_IsWhatTheLastCallReported()
        {
            SeedAccount();
            Seed(s => s.QuotaRemain = 3);
            string _message = "";
            BPlan.GetOnlinePlansInfo(mKey, ref _message);
            AccountInfoManager.ToGetInfo(mID, true);
            Assert.Equal((1, 1), (mResults.Last().QuotaRemain, Online.QuotaRemain));

            BPlan.GetOnlinePlansInfo(mKey, ref _message);
            Assert.Null(BPlan.GetOnlinePlansInfo(mKey, ref _message));
            Assert.Equal((QH360Store.QuotaCode, 0), (mResults.Last().ResultCode, mResults.Last().QuotaRemain));
            Assert.False(string.IsNullOrEmpty(_message));
        }

        #endregion

        #region 报告

        [Fact]
        public void AccountReport_FillsTheReportTablesForTheRange()
        {
            DateTime _day1 = new DateTime(2024, 3, 1), _day2 = _day1.AddDays(1), _day3 = _day1.AddDays(2);
            Seed(s =>
            {
                s.Reports["keyword"] = new List<ReportItem>()
                {
                    new ReportItem() { date = _day1, type = "computer", keywordId = 21, keyword = "鲜花", campaignName = "计划一", groupName = "推广组一", totalCost = 5, views = 100, clicks = 2 },
                    new ReportItem() { date = _day1, type = "mobile", keywordId = 21, keyword = "鲜花", totalCost = 1, views = 10, clicks = 1 },
                    new ReportItem() { date = _day2, type = "computer", keywordId = 22, keyword = "玫瑰", totalCost = 2, views = 50, clicks = 1 },
                    new ReportItem() { date = _day3, type = "computer", keywordId = 22, keyword = "玫瑰", totalCost = 2, views = 50, clicks = 1 }
                };
                s.Reports["queryword"] = new List<ReportItem>() { new ReportItem() { date = _day1, type = "computer", queryword = "送花", totalCost = 3, clicks = 1 } };
                s.Reports["region"] = new List<ReportItem>() { new ReportItem() { date = _day2, type = "mobile", regionId = 31, totalCost = 4, clicks = 2 } };
            });

            Assert.True(new BAccountReport(new TaskCommand(mKey, "strAccountReportCallBack", null, ETaskType.Write, true)).Download(_day1, _day2));

            DbConnection _conn = DalFactory.DBManager.DBConn.GetConn(mKey);
            List<MReportCache> _keywords = DalFactory.EditorReport.KeywordRpt.Select(_conn, null);
            Assert.Equal(new[] { (_day1, EDeviceType.PC, "鲜花", 5d), (_day1, EDeviceType.Mobile, "鲜花", 1d), (_day2, EDeviceType.PC, "玫瑰", 2d) },
                _keywords.OrderBy(r => r.DataDate).ThenBy(r => r.DeviceType).Select(r => (r.DataDate, r.DeviceType, r.Word, r.Cost)));
            Assert.Equal(("送花", 3d, EDeviceType.PC), DalFactory.EditorReport.QuerywordRpt.Select(_conn, null).Select(r => (r.Queryword, r.Cost, r.LastDeviceType)).Single());
            Assert.Equal((31L, 4d, EDeviceType.Mobile), DalFactory.EditorReport.RegionRpt.Select(_conn, null).Select(r => (r.RegionID, r.Cost, r.DeviceType)).Single());

            // 已有数据的天不再下载, 强制时重新下载
            Seed(s => s.Reports["keyword"][0].totalCost = 9);
            Assert.True(new BEditorReport(new TaskCommand(mKey, "strEditorReportCallBack", null, ETaskType.Write, true)).Download(_day1, _day2, false));
            Assert.Equal(5d, DalFactory.EditorReport.KeywordRpt.Select(_conn, null).Max(r => r.Cost));
            Assert.True(new BEditorReport(new TaskCommand(mKey, "strEditorReportCallBack", null, ETaskType.Write, true)).Download(_day1, _day2, true));
            Assert.Equal(9d, DalFactory.EditorReport.KeywordRpt.Select(_conn, null).Max(r => r.Cost));
        }

        #endregion
    }
}
