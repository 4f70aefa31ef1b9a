using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.Common.FWEdit;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.GardeLio;
using Pro.QH360API.Model.Request.FengWuRequest;
using Xunit;

namespace QH360Enterprise.Tests.EditorEdits
{
    /// <summary>
    /// 编辑器的编辑: 字段编辑(EditCommand 的业务调用)、批量文字 / URL / 出价 / 图片编辑、否定词、校验
    /// 每个调用都照命令的方式: (任务, 账户库, 所选UUID, 值)
    /// </summary>
    public class EditorEditsTests
    {
        private static long mLastAccount = DateTime.Now.Ticks % 1000000000 + 500000000;

        #region 准备

        private static DBKey NewAccount()
        {
            TestSettings.NewDataFolder();
            long _id = Interlocked.Increment(ref mLastAccount);
            DBKey _key = new DBKey() { DBType = EDBType.Account, Key = _id.ToString() };
            Assert.True(BAccount.InitAccountData(_key, _id, "测试账户"));
            return _key;
        }

        /// <summary>
        /// 命令的任务, 记下它报告的消息
        /// </summary>
        private static TaskCommand NewTask(List<object> aMessages)
        {
            TaskCommand _task = new TaskCommand(null, "编辑", null, ETaskType.NetEdit);
            _task.ReportMessageEvent += (t, m) => aMessages.Add(m);
            return _task;
        }

        /// <summary>
        /// 当作已下载的线上数据: 有线上ID, 未修改
        /// </summary>
        private static void MakeOnline<T>(DBKey aKey, Editor.DalSQLite.DTable<T> aDal, params long[] aUuids) where T : MBase, new()
        {
            DbConnection _conn = DalFactory.DBManager.DBConn.GetConn(aKey);
            List<T> _rows = aDal.Select(_conn, new List<SqlWhere>() { aDal.GetWhereContain(ESqlConnectionSign.And, "UUID", aUuids) });
            foreach (T _row in _rows)
            {
                _row.ID = _row.UUID + 1000;
                _row.EditStatus = EEditStatus.None;
                _row.Bak = JsonHelper.SerializeObject(_row);
            }
            aDal.Update(_conn, _rows);
        }

        private static List<long> AddPlans(DBKey aKey, params string[] aNames)
        {
            return aNames.Select(n =>
            {
                MPlan _plan = new MPlan();
                BPlan.SetAddDefault(aKey, _plan);
                _plan.Name = n;
                return BPlan.Add(null, aKey, new List<MPlan>() { _plan }).Single();
            }).ToList();
        }

        private static long AddGroup(DBKey aKey)
        {
            long _plan = AddPlans(aKey, "计划").Single();
            return BGroup.Add(null, aKey, new List<long>() { _plan }, new List<MGroup>() { new MGroup() { Name = "推广组", Price = 1.5 } }).Single();
        }

        private static List<long> AddIdeas(DBKey aKey, long aGroup, params string[] aTitles)
        {
            return BIdea.Add(null, aKey, new List<long>() { aGroup }, aTitles.Select(t => new MIdea()
            {
                Title = t, Desc1 = "正品行货", Desc2 = "全国包邮", VisitUrl = "http://www.example.com/a?from=360", ShowUrl = "www.example.com"
            }).ToList());
        }

        private static List<long> AddKeywords(DBKey aKey, long aGroup, params string[] aWords)
        {
            return BKeyword.Add(null, aKey, new List<long>() { aGroup }, aWords.Select(w => new MKeyword()
            {
                Word = w, Price = 2, VisitUrl = "http://www.example.com/k?kw=1&src=360"
            }).ToList());
        }

        private static List<long> Words(DBKey aKey, params string[] aWords)
        {
            return aWords.Select(w => NegativeWordFactory.GetNegativeUUID(aKey, w)).ToList();
        }

        #endregion

        #region 字段编辑

        [Fact]
        public void AccountBudgetAndExcludedIpsAreStoredAndMarkedForUpload()
        {
            DBKey _key = NewAccount();
            long _id = long.Parse(_key.Key);

            Assert.True(BAccount.EditBudget(NewTask(new List<object>()), _key, 500));
            Assert.True(BAccount.EditExcludeIps(null, _key, "[\"1.2.3.4\",\"5.6.7.0/24\"]"));

            MAccount _account = BAccount.GetByAccountID(_key, _id);
            Assert.Equal(500, _account.Budget);
            Assert.Equal("[\"1.2.3.4\",\"5.6.7.0/24\"]", _account.ExcludeIps);
            Assert.Equal(EEditStatus.Edit, _account.EditStatus);
        }

        [Fact]
        public void PlanFieldEditsChangeOneOrSeveralRowsAndMarkOnlineRowsEdited()
        {
            DBKey _key = NewAccount();
            List<long> _plans = AddPlans(_key, "计划一", "计划二", "计划三");
            MakeOnline(_key, DalFactory.EditorDB.Plan, _plans[0], _plans[1]);
            TaskCommand _task = NewTask(new List<object>());

            //多行(编辑面板的 BudgetFlag 等): 所选的都改
            Assert.True(BPlan.EditBudget(_task, _key, _plans, 300));
            Assert.True(BPlan.EditPause(_task, _key, _plans, EPause.Pause));
            Assert.True(BPlan.EditEndDate(_task, _key, _plans, new DateTime(2030, 1, 1)));
            //一行
            Assert.True(BPlan.EditName(_task, _key, new List<long>() { _plans[0] }, "改名计划"));
            Assert.True(BPlan.EditRegions(_task, _key, new List<long>() { _plans[0] }, "[1000,2000]"));

            List<MPlan> _rows = _plans.Select(u => BPlan.GetByIndex(_key, u)).ToList();
            Assert.All(_rows, p => Assert.Equal(300, p.Budget));
            Assert.All(_rows, p => Assert.Equal(EPause.Pause, p.Pause));
            Assert.All(_rows, p => Assert.Equal(new DateTime(2030, 1, 1), p.EndDate));
            Assert.Equal(new[] { "改名计划", "计划二", "计划三" }, _rows.Select(p => p.Name));
            Assert.Equal("[1000,2000]", _rows[0].Regions);
            Assert.Equal("all", _rows[1].Regions);
            //线上的标记为修改, 本地新增的仍为新增
            Assert.Equal(new[] { EEditStatus.Edit, EEditStatus.Edit, EEditStatus.Add }, _rows.Select(p => p.EditStatus));
            Assert.Equal("改名计划", _rows[0].RepeatKey);
        }

        [Fact]
        public void IdeaKeywordSublinkPhoneAndGroupFieldEditsAreStored()
        {
            DBKey _key = NewAccount();
            long _group = AddGroup(_key);
            List<long> _ideas = AddIdeas(_key, _group, "创意一", "创意二");
            List<long> _words = AddKeywords(_key, _group, "手机", "平板");
            MakeOnline(_key, DalFactory.EditorDB.Idea, _ideas.ToArray());

            Assert.True(BIdea.EditTitle(null, _key, _ideas, "新标题"));
            Assert.True(BIdea.EditMobileVisitUrl(null, _key, _ideas, "http://m.example.com"));
            Assert.True(BKeyword.EditPrice(null, _key, _words, 0));
            Assert.True(BKeyword.EditMatchType(null, _key, new List<long>() { _words[0] }, EMatchType.MatchBroad));
            Assert.True(BGroup.EditPrice(null, _key, new List<long>() { _group }, 3.5));
            long _sublink = BSublink.Add(null, _key, new List<long>() { _group }, new List<MSublink>() { new MSublink() { Desc = "官网", DescUrl = "http://www.example.com" } }).Single();
            Assert.True(BSublink.EditDesc(null, _key, new List<long>() { _sublink }, "旗舰店"));
            long _phone = BPhone.Add(null, _key, new List<long>() { _group }, new List<MPhone>() { new MPhone() { Num = "010-12345678" } }).Single();
            Assert.True(BPhone.EditNum(null, _key, new List<long>() { _phone }, "400-800-8000"));

            Assert.All(_ideas, u => Assert.Equal("新标题", BIdea.GetByIndex(_key, u).Title));
            Assert.All(_ideas, u => Assert.Equal(EEditStatus.Edit, BIdea.GetByIndex(_key, u).EditStatus));
            Assert.All(_words, u => Assert.Equal(ETagType.Group, BKeyword.GetByIndex(_key, u).Tag));
            Assert.Equal(EMatchType.MatchBroad, BKeyword.GetByIndex(_key, _words[0]).MatchType);
            Assert.Equal(3.5, BGroup.GetByIndex(_key, _group).Price);
            Assert.Equal("旗舰店", BSublink.GetByIndex(_key, _sublink).Desc);
            Assert.Equal("400-800-8000", BPhone.GetByIndex(_key, _phone).Num);
        }

        [Fact]
        public void NegativeWordsAreReplacedThenChangedOnEverySelectedPlan()
        {
            DBKey _key = NewAccount();
            List<long> _plans = AddPlans(_key, "计划一", "计划二");
            List<long> _words = Words(_key, "免费", "二手", "维修", "回收");

            NegativeWordModel _replace = new NegativeWordModel() { EditType = NegativeWordEditType.Replace, ReplaceNegative = _words.Take(2).ToList(), ReplaceExactNegative = _words.Skip(2).Take(1).ToList() };
            Assert.True(BPlan.EditNegativeWord(null, _key, _plans, _replace));
            //增删: 去掉"免费", 加上"回收"
            NegativeWordModel _change = new NegativeWordModel() { EditType = NegativeWordEditType.Change, CommonNegativeDelete = _words.Take(1).ToList(), CommonNegativeAdd = _words.Skip(3).ToList() };
            Assert.True(BPlan.EditNegativeWord(null, _key, _plans, _change));

            List<long> _negative, _exact;
            BPlan.GetSameNegativeWord(_key, _plans, out _negative, out _exact);
            Assert.Equal(new[] { "二手", "回收" }, _negative.Select(u => NegativeWordFactory.GetNegativeWord(_key, u)));
            Assert.Equal(new[] { "维修" }, _exact.Select(u => NegativeWordFactory.GetNegativeWord(_key, u)));
        }

        [Fact]
        public void FengWuContentEditIsValidatedByItsType()
        {
            DBKey _key = NewAccount();
            long _group = AddGroup(_key);
            long _fengwu = BFengWu.Add(null, _key, new List<long>() { _group }, new List<MFengWu>() { new MFengWu() { FWType = EFWType.Lists } }).Single();
            List<ListsType> _lists = Enumerable.Range(1, 4).Select(i => new ListsType() { title = "商品" + i, description = "描述" + i, text = "热销", clicktitle = "热销", url = "http://www.example.com/" + i }).ToList();

            Assert.True(BFengWu.EditLists(null, _key, new List<long>() { _fengwu }, _lists, true));
            MFengWu _row = BFengWu.GetByIndex(_key, _fengwu);
            Assert.True(_row.HasDesc);
            Assert.Equal("描述4", JsonHelper.Deserialize<List<ListsType>>(_row.Content)[3].description);

            //3项的列表不够: 不改
            List<object> _messages = new List<object>();
            Assert.False(BFengWu.EditLists(NewTask(_messages), _key, new List<long>() { _fengwu }, _lists.Take(3).ToList(), false));
            Assert.Equal(ErrorManager.GetErrorMessage(13001), _messages.Single());
            Assert.Equal(4, JsonHelper.Deserialize<List<ListsType>>(BFengWu.GetByIndex(_key, _fengwu).Content).Count);
        }

        #endregion

        #region 不通过的值

        [Fact]
        public void RejectedValuesGiveTheirCodeAndMessageAndLeaveTheRowsUnchanged()
        {
            DBKey _key = NewAccount();
            long _group = AddGroup(_key);
            long _idea = AddIdeas(_key, _group, "原标题").Single();
            List<long> _plans = AddPlans(_key, "计划");
            List<object> _messages = new List<object>();
            TaskCommand _task = NewTask(_messages);

            //标题超过50个字符(汉字为2个)
            string _title = new string('长', 26);
            MIdea _model = BIdea.GetByIndex(_key, _idea);
            _model.Title = _title;
            ValidResult _error = BIdea.ToValid(_key, _model, null, false).Single();
            Assert.Equal(1061, _error.ErrorCode);
            Assert.Equal("Title", _error.ColumnName);
            Assert.Equal("创意标题长度不能超过50个字符", _error.Message);
            Assert.False(BIdea.EditTitle(_task, _key, new List<long>() { _idea }, _title));
            Assert.Equal("原标题", BIdea.GetByIndex(_key, _idea).Title);

            //否定词超过40个字符; 第201个否定词
            NegativeWordModel _long = new NegativeWordModel() { EditType = NegativeWordEditType.Replace, ReplaceNegative = Words(_key, new string('否', 21)) };
            Assert.False(BPlan.EditNegativeWord(_task, _key, _plans, _long));
            NegativeWordModel _many = new NegativeWordModel() { EditType = NegativeWordEditType.Change, CommonNegativeAdd = Words(_key, Enumerable.Range(1, 201).Select(i => "词" + i).ToArray()) };
            Assert.False(BPlan.EditNegativeWord(_task, _key, _plans, _many));
            //同一词既是否定又是精确否定
            NegativeWordModel _both = new NegativeWordModel() { EditType = NegativeWordEditType.Replace, ReplaceNegative = Words(_key, "免费"), ReplaceExactNegative = Words(_key, "免费") };
            Assert.False(BPlan.EditNegativeWord(_task, _key, _plans, _both));
            //结束日期早于开始日期; 账户预算低于30
            Assert.False(BPlan.EditEndDate(_task, _key, _plans, DateTime.Today.AddDays(-1)));
            Assert.False(BAccount.EditBudget(_task, _key, 10));

            Assert.Equal(new[] { 1061L, 1025, 40405, 1029, 1023, 1001 }.Select(c => (object)ErrorManager.GetErrorMessage(c)), _messages);
            MPlan _plan = BPlan.GetByIndex(_key, _plans[0]);
            Assert.Equal("", _plan.Negative);
            Assert.NotEqual(DateTime.Today.AddDays(-1), _plan.EndDate);
            Assert.Equal(EEditStatus.None, BAccount.GetByAccountID(_key, long.Parse(_key.Key)).EditStatus);
        }

        [Fact]
        public void ValidatorsOfTheAddDialogsFindTheFirstFault()
        {
            Assert.False(KeywordWordValidate.Validate("手机").IsError);
            Assert.Equal(1051, KeywordWordValidate.Validate(" ").ErrorCode);
            Assert.Equal(1052, KeywordWordValidate.Validate(new string('词', 21)).ErrorCode);

            //添加关键词时只查 URL(不查出价)
            MKeyword _keyword = new MKeyword() { Word = "手机", Price = 5000, VisitUrl = "www.example.com" };
            Assert.Equal(new long[] { 1054 }, BKeyword.ToValid(null, _keyword, new List<string>() { "VisitUrl", "MobileVisitUrl", "Pause" }, false).Select(r => r.ErrorCode));
            Assert.Equal(new long[] { 1053, 1054 }, BKeyword.ToValid(null, _keyword).Select(r => r.ErrorCode));
            List<ValidResult> _sublink = BSublink.ToValid(null, new MSublink() { Desc = "官网", DescUrl = "" });
            Assert.Equal(DDSublink.DescriptionURL, _sublink.Single().ColumnName);

            List<WindowsType> _windows = Enumerable.Range(1, 3).Select(i => new WindowsType() { title = "商品", description = "描述", url = "http://www.example.com", image = "1.png" }).ToList();
            Assert.False(FengWuWindowsValidate.Validate(null, _windows).IsError);
            _windows[2].image = "";
            Assert.Equal(13004, FengWuWindowsValidate.Validate(null, _windows).ErrorCode);
            List<GuidesType> _guides = Enumerable.Range(1, 3).Select(i => new GuidesType() { title = "导航", links = new List<LinksType>() { new LinksType() { text = "链接", url = "ftp://x" } } }).ToList();
            Assert.Equal(13003, FengWuGuidesValidate.Validate(null, _guides).ErrorCode);
            Assert.Equal(13002, FengWuLinksValidate.Validate(null, new List<LinksType>() { new LinksType() { text = "", url = "http://www.example.com" } }).ErrorCode);
        }

        #endregion

        #region 批量编辑

        [Fact]
        public void WordReplaceInsertAndDeleteOverKeywordsAndIdeas()
        {
            DBKey _key = NewAccount();
            long _group = AddGroup(_key);
            List<long> _words = AddKeywords(_key, _group, "苹果手机", "APPLE手机", "平板");
            List<long> _ideas = AddIdeas(_key, _group, "苹果手机特价", "苹果手机大促");

            //替换(不区分大小写), 只改到的计入成功
            AdvEditResult _result = BKeyword.WordReplace(null, _key, _words, new WordReplaceEditModel() { FindString = "apple", ReplaceString = "苹果", ROpt = EWordReplaceOpt.NoMatch });
            Assert.True(_result.Result);
            Assert.Equal(1, _result.SuccessCount);
            //区分大小写时不匹配
            Assert.Equal(0, BKeyword.WordReplace(null, _key, _words, new WordReplaceEditModel() { FindString = "PHONE", ReplaceString = "x", ROpt = EWordReplaceOpt.MatchCase }).SuccessCount);
            BKeyword.WordInsert(null, _key, _words, new WordInsertEditModel() { InsertString = "正品", Post = EWordInsertPost.AT_START });
            BKeyword.WordDelete(null, _key, _words, new WordDeleteEditModel() { DeleteString = "手机" });
            Assert.Equal(new[] { "正品苹果", "正品苹果", "正品平板" }, _words.Select(u => BKeyword.GetByIndex(_key, u).Word));

            //创意: 给出的列; 超长的一行不改, 计入失败
            _result = BIdea.WordInsert(null, _key, _ideas, new WordInsertEditModel() { Coloums = new List<string>() { "Title" }, InsertString = new string('长', 20), Post = EWordInsertPost.AT_END });
            Assert.Equal(0, _result.SuccessCount);
            Assert.Equal(2, _result.FailCount);
            Assert.False(_result.Result);
            Assert.Equal(ErrorManager.GetErrorMessage(1061), _result.Message);
            _result = BIdea.WordReplace(null, _key, _ideas, new WordReplaceEditModel() { Coloums = new List<string>() { "Title", "Desc1" }, FindString = "苹果", ReplaceString = "iPhone", ROpt = EWordReplaceOpt.NoMatch });
            Assert.Equal(2, _result.SuccessCount);
            Assert.Equal(new[] { "iPhone手机特价", "iPhone手机大促" }, _ideas.Select(u => BIdea.GetByIndex(_key, u).Title));

            //备份: 原创意不变, 改后的作为新增
            _result = BIdea.WordDelete(null, _key, new List<long>() { _ideas[0] }, new WordDeleteEditModel() { Coloums = new List<string>() { "Title" }, DeleteString = "特价", NeedBackup = true });
            Assert.Equal(1, _result.SuccessCount);
            Assert.Equal("iPhone手机特价", BIdea.GetByIndex(_key, _ideas[0]).Title);
            Assert.Contains(BIdea.GetList(_key, null), i => i.Title == "iPhone手机" && i.EditStatus == EEditStatus.Add && i.GroupUUID == _group);
        }

        [Fact]
        public void UrlEditReplacesAppendsSetsAndRemovesParameters()
        {
            DBKey _key = NewAccount();
            long _group = AddGroup(_key);
            List<long> _words = AddKeywords(_key, _group, "手机", "平板");
            MakeOnline(_key, DalFactory.EditorDB.Keyword, _words.ToArray());

            BKeyword.URLEdit(null, _key, _words, new URLEditModel() { Coloums = new List<string>() { "VisitUrl" }, URLOpt = EURLEditOpt.ERepuceMMEValue, URLString = "src=baidu&plan=7" });
            Assert.Equal("http://www.example.com/k?kw=1&src=baidu&plan=7", BKeyword.GetByIndex(_key, _words[0]).VisitUrl);
            BKeyword.URLEdit(null, _key, _words, new URLEditModel() { URLOpt = EURLEditOpt.ERemove, URLString = "kw" });
            BKeyword.URLEdit(null, _key, _words, new URLEditModel() { URLOpt = EURLEditOpt.Append, URLString = "?t=1" });
            MKeyword _keyword = BKeyword.GetByIndex(_key, _words[1]);
            Assert.Equal("http://www.example.com/k?src=baidu&plan=7&t=1", _keyword.VisitUrl);
            Assert.Equal("", _keyword.MobileVisitUrl);
            Assert.Equal(EEditStatus.Edit, _keyword.EditStatus);

            //替换为错误的URL: 不改
            AdvEditResult _result = BKeyword.URLEdit(null, _key, _words, new URLEditModel() { Coloums = new List<string>() { "VisitUrl" }, URLOpt = EURLEditOpt.URLReplce, URLString = "example" });
            Assert.False(_result.Result);
            Assert.Equal("http://www.example.com/k?src=baidu&plan=7&t=1", BKeyword.GetByIndex(_key, _words[0]).VisitUrl);
        }

        [Fact]
        public void PriceEditSetsOnePriceOrTheGroupPrice()
        {
            DBKey _key = NewAccount();
            long _group = AddGroup(_key);
            List<long> _words = AddKeywords(_key, _group, "手机", "平板");

            Assert.Equal(2, BKeyword.PriceEdit(null, _key, _words, new PriceEditModel() { Price = 1.2 }).SuccessCount);
            Assert.All(_words, u => Assert.Equal(1.2, BKeyword.GetByIndex(_key, u).Price));
            BKeyword.PriceEdit(null, _key, _words, new PriceEditModel() { UseGroupPrice = true });
            Assert.All(_words, u => Assert.Equal(ETagType.Group, BKeyword.GetByIndex(_key, u).Tag));
            Assert.False(BGroup.PriceEdit(null, _key, new List<long>() { _group }, new PriceEditModel() { Price = 0.1 }).Result);
            Assert.Equal(1.5, BGroup.GetByIndex(_key, _group).Price);
        }

        [Fact]
        public void FengWuWordUrlAndImageEditsChangeTheChosenItemsAndColumn()
        {
            DBKey _key = NewAccount();
            long _group = AddGroup(_key);
            List<WindowsType> _windows = Enumerable.Range(1, 4).Select(i => new WindowsType() { title = "商品" + i, description = "热卖", url = "http://www.example.com/" + i, image = i + ".png" }).ToList();
            List<long> _fengwu = BFengWu.Add(null, _key, new List<long>() { _group }, new List<MFengWu>()
            {
                new MFengWu() { FWType = EFWType.Windows, Content = JsonHelper.SerializeObject(_windows) },
                new MFengWu() { FWType = EFWType.Links, Content = JsonHelper.SerializeObject(new List<LinksType>() { new LinksType() { text = "商品1", url = "http://www.example.com" } }) }
            });

            //第1、2个商品的图片; 全部商品的标题; 只改橱窗
            Assert.Equal(1, BFengWu.ImageEdit(null, _key, _fengwu, new FWImageEditModel() { FWType = EFWType.Windows, FWRange = new List<int>() { 0, 1 }, FWColoum = 3, ImagePath = "new.png" }).SuccessCount);
            Assert.Equal(1, BFengWu.WordReplace(null, _key, _fengwu, new FWReplaceEditModel() { FWType = EFWType.Windows, FWColoum = 0, FindString = "商品", ReplaceString = "好货", ROpt = EWordReplaceOpt.NoMatch }).SuccessCount);
            BFengWu.URLEdit(null, _key, _fengwu, new FWURLEditModel() { FWType = EFWType.Windows, FWRange = new List<int>() { 3 }, FWColoum = 2, URLOpt = EURLEditOpt.Append, URLString = "from=fw" });
            //删除(清空)标题: 标题不能为空, 不改
            Assert.Equal(1, BFengWu.WordDelete(null, _key, _fengwu, new FWDeleteEditModel() { FWType = EFWType.Windows, FWColoum = 0 }).FailCount);

            List<WindowsType> _saved = JsonHelper.Deserialize<List<WindowsType>>(BFengWu.GetByIndex(_key, _fengwu[0]).Content);
            Assert.Equal(new[] { "new.png", "new.png", "3.png", "4.png" }, _saved.Select(w => w.image));
            Assert.Equal(new[] { "好货1", "好货2", "好货3", "好货4" }, _saved.Select(w => w.title));
            Assert.Equal("http://www.example.com/4?from=fw", _saved[3].url);
            Assert.Contains("商品1", BFengWu.GetByIndex(_key, _fengwu[1]).Content);
        }

        #endregion
    }
}
