using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.CustomControls.CustomTreeView;
using Editor.Application.Manager;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.BLL.UpdateDB;
using Editor.DAL;
using Editor.DalSQLite;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.EditorQH360Enterprise.Manager;
using Pro.Common;
using Pro.QH360API;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Response.AccountResponse;
using Pro.QH360API.Model.Response.ReportResponse;
using Pro.ServicesAPI.Model.Data;
using Pro.ServicesAPI.Model.Request;
using Xunit;

namespace QH360Enterprise.Tests.EditorShell
{
    /// <summary>
    /// 编辑器接入壳子: 壳子的账户钩子, 启动时打开的账户, 打开账户(建库、树、后台账户报告), 账户管理后的同步;
    /// 两个账户绑定在替身的合同上(花店, 花店二), 钩子由壳子挂上; 窗口之下的调用照编辑器的方式
    /// </summary>
    public class EditorShellTests : IDisposable
    {
        private readonly AccountViewModel mFlowers;
        private readonly AccountViewModel mSecond;

        public EditorShellTests()
        {
            TestSettings.NewDataFolder();
            UserManager.LoadUserData();
            ServiceManager.BindAccount(UserManager.Product.ContractID, new MBindAccountReq { LoginName = "花店", OutId = "361001" });
            ServiceManager.BindAccount(UserManager.Product.ContractID, new MBindAccountReq { LoginName = "花店二", OutId = "361002" });
            UserManager.LoadAccounts();
            EditorModule.SetHooks(null);
            MainManager.CurrentUser = null;
            mFlowers = UserManager.Accounts.Single(a => a.OutId == "361001");
            mSecond = UserManager.Accounts.Single(a => a.OutId == "361002");
        }

        public void Dispose()
        {
            MainManager.CurrentUser = null;
            ConfigValue.ACCOUNT_REPORT_OLD = true;
            foreach (AccountViewModel aAccount in UserManager.Accounts.Concat(new[] { mFlowers, mSecond }))
            {
                DalFactory.DBManager.DBConn.CloseConn(Key(aAccount));
            }
        }

        /// <summary>
        /// 编辑器打开账户时的库(EditorWindowHelper.LoadAccount 的 DBKey)
        /// </summary>
        private static DBKey Key(AccountViewModel aAccount)
        {
            return new DBKey() { DBType = EDBType.Account, Key = aAccount.PlatformAccountID.ToString() };
        }

        private static long AddPlan(DBKey aKey, string aName)
        {
            MPlan plan = new MPlan();
            BPlan.SetAddDefault(aKey, plan);
            plan.Name = aName;
            return BPlan.Add(null, aKey, new List<MPlan>() { plan }).Single();
        }

        private static AccountViewModel LastOpenAccount()
        {
            return (AccountViewModel)typeof(MainManager).GetMethod("GetLastOpenAccount", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// 树的加载(NavigateTreeHelper 经 TreeViewHelper 交给 TreeViewTask): 根节点与各上级下的节点名称
        /// </summary>
        private static Dictionary<long, List<string>> LoadTree(DBKey aKey, string aSearch)
        {
            Dictionary<long, List<string>> nodes = new Dictionary<long, List<string>>();
            ManualResetEventSlim done = new ManualResetEventSlim();
            TreeViewTask task = new TreeViewTask();
            task.TaskAddRoot = d => { lock (nodes) nodes[0] = new List<string>() { d.Name }; };
            task.TaskAddChilds = (parent, datas) => { lock (nodes) nodes[parent] = datas.Select(d => d.Name).ToList(); };
            task.TaskLoadingComplete = t => done.Set();
            TreeViewSearchTask search = new TreeViewSearchTask() { Key = aKey, SelectIndex = new List<long>() { -1 } };
            if (aSearch != null) search.Search[TreeViewSearchType.Name] = aSearch;
            task.AddTask(search);
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            lock (nodes) return nodes.ToDictionary(n => n.Key, n => n.Value);
        }

        #region 启动

        [Fact]
        public void TheChoosersIdFindsItsAccountThroughTheShellsHook_AndTheStartOpensTheLastOpenedElseTheFirstByName()
        {
            // the account chooser (AccountSelector) gives and saves an account's OutId; the hook finds the account by it
            Assert.Equal("361002", AccountManager.GetAccountByID(MyConvert.ToLong(mSecond.OutId)).OutId);

            // "更新数据库": the accounts' files are brought up to date, then the account to open is chosen
            Assert.True(UpdateDBHelper.ToUpdateDB(AccountManager.GetAccountList()));
            Assert.Equal(mFlowers.PlatformAccountID, LastOpenAccount().PlatformAccountID);
            SettingManager.SaveIsSelectSetting(mSecond.PlatformAccountID);
            Assert.Equal(mSecond.PlatformAccountID, LastOpenAccount().PlatformAccountID);

            // no account bound: nothing to open (the editor shows the notice that leads to account management)
            UserManager.Accounts.Clear();
            Assert.Null(LastOpenAccount());
        }

        #endregion

        #region 打开账户

        [Fact]
        public void OpeningAnAccountCreatesItsDatabase_LoadsItsTree_AndDownloadsItsReportInTheBackground()
        {
            DBKey key = Key(mFlowers);
            Assert.True(BAccount.InitAccountData(key, mFlowers.PlatformAccountID, mFlowers.AccountName));
            CacheManager.PreloadCache(key);
            Assert.True(File.Exists(DBConn.GetDatabasePath(key)));
            long brand = AddPlan(key, "品牌推广");
            long sales = AddPlan(key, "活动");
            BGroup.Add(null, key, new List<long>() { brand }, new List<MGroup>() { new MGroup() { Name = "品牌A", Price = 1 } });
            BGroup.Add(null, key, new List<long>() { sales }, new List<MGroup>() { new MGroup() { Name = "品牌B", Price = 1 }, new MGroup() { Name = "节日", Price = 1 } });

            Dictionary<long, List<string>> tree = LoadTree(key, null);
            Assert.Equal(new[] { "花店" }, tree[0]);
            Assert.Equal(new[] { "品牌推广", "活动" }, tree[-1].OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(new[] { "品牌B", "节日" }, tree[sales].OrderBy(n => n, StringComparer.Ordinal));
            // a search: the plans named so, and the plans holding groups named so, with only those groups
            tree = LoadTree(key, "品牌B");
            Assert.Equal(new[] { "活动" }, tree[-1]);
            Assert.Equal(new[] { "品牌B" }, tree[sales]);

            // the account report of the last 7 days, downloaded as the account opens; the account is free afterwards
            QH360Store store = QH360Store.Load(mFlowers.OutId);
            store.Reports["keyword"] = new List<ReportItem>() { new ReportItem() { date = DateTime.Today.AddDays(-2), type = "computer", keywordId = 3, keyword = "鲜花", totalCost = 5, views = 100, clicks = 2 } };
            store.Save(mFlowers.OutId);
            AccountReportManager.ToBackgroundDownload(key);
            Assert.Null(CommandManager.GetCommand(key));
            Assert.Equal(new[] { "鲜花" }, DalFactory.EditorReport.KeywordRpt.Select(DalFactory.DBManager.DBConn.GetConn(key), null).Select(r => r.Word));
        }

        [Fact]
        public void ASearchTypedWhileTheTreeLoadsItsGroups_StillCompletesTheTree()
        {
            DBKey key = Key(mFlowers);
            BAccount.InitAccountData(key, mFlowers.PlatformAccountID, mFlowers.AccountName);
            CacheManager.PreloadCache(key);
            List<long> plans = Enumerable.Range(0, 40).Select(i => AddPlan(key, "计划" + i)).ToList();
            BGroup.Add(null, key, plans, new List<MGroup>() { new MGroup() { Name = "组", Price = 1 } });

            // the first plan's groups arrive, then a search is typed (NavigateTreeHelper adds a new task): the plans not yet loaded are skipped
            ManualResetEventSlim done = new ManualResetEventSlim();
            TreeViewTask task = new TreeViewTask();
            TreeViewSearchTask search = new TreeViewSearchTask() { Key = key, SelectIndex = new List<long>() { -1 } };
            search.Search[TreeViewSearchType.Name] = "组";
            int typed = 0;
            task.TaskAddChilds = (parent, datas) => { if (parent > 0 && Interlocked.Exchange(ref typed, 1) == 0) task.AddTask(search); };
            task.TaskLoadingComplete = t => { if (t == search) done.Set(); };
            task.AddTask(new TreeViewSearchTask() { Key = key, SelectIndex = new List<long>() { -1 } });

            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void ATaskWhoseFeatureFlagIsOff_StillCompletes_SoItsProgressEndsAndTheAccountIsFree()
        {
            DBKey key = Key(mFlowers);
            BAccount.InitAccountData(key, mFlowers.PlatformAccountID, mFlowers.AccountName);
            ConfigValue.ACCOUNT_REPORT_OLD = false;

            AccountReportManager.ToBackgroundDownload(key);

            Assert.Null(CommandManager.GetCommand(key));
            Assert.Empty(DalFactory.EditorReport.KeywordRpt.Select(DalFactory.DBManager.DBConn.GetConn(key), null));
        }

        [Fact]
        public void AGridPageIsTheIndexRangeFromItsFirstRowForItsLength()
        {
            // the list's rows by position (DataGridHelper.GetIndexByPage, which the paged grid asks for the rows it shows)
            DataGridIndex index = new DataGridIndex();
            foreach (long uuid in new long[] { 11, 12, 13, 14, 15 }) index.AddLast(new DataGridIndexData(Key(mFlowers), uuid, null));
            DataGridHelper grid = (DataGridHelper)RuntimeHelpers.GetUninitializedObject(typeof(DataGridHelper));
            typeof(DataGridHelper).GetField("m_dataGridIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(grid, index);
            MethodInfo page = typeof(DataGridHelper).GetMethod("GetIndexByPage", BindingFlags.NonPublic | BindingFlags.Instance);

            Assert.Equal(new long[] { 12, 13, 14 }, (List<long>)page.Invoke(grid, new object[] { 1, 3 }));
            Assert.Equal(new long[] { 11, 12, 13, 14, 15 }, (List<long>)page.Invoke(grid, new object[] { 0, 5 }));
        }

        [Fact]
        public void AnAPIResultsQuotaIsFiledUnderTheOpenAccount()
        {
            // MainManager.ToLoadConfig's handler of every API result: the quota left (and 账户失效 when expired) under its account id
            APICommon.APIResultEventHandler handler = (APICommon.APIResultEventHandler)typeof(MainManager).GetMethod("APICommon_APIResultEvent", BindingFlags.NonPublic | BindingFlags.Static).CreateDelegate(typeof(APICommon.APIResultEventHandler));
            APICommon.APIResultEvent += handler;
            try
            {
                MainManager.CurrentUser = mFlowers;
                AccountInfoManager.ToGetInfo(mFlowers.PlatformAccountID, true);
                // what the account panel shows (AccountEditHelper)
                Assert.Equal(QH360Store.DefaultQuota - 1, QuotaManager.GetQuota(MainManager.CurrentUser.PlatformAccountID));
            }
            finally
            {
                APICommon.APIResultEvent -= handler;
            }
        }

        #endregion

        #region 账户管理

        [Fact]
        public void AfterAccountManagement_ABoundAccountIsOpenedWithItsInfo_AndAnUnboundOnesDatabaseIsDeleted()
        {
            DBKey flowers = Key(mFlowers);
            BAccount.InitAccountData(flowers, mFlowers.PlatformAccountID, mFlowers.AccountName);
            Assert.True(File.Exists(DBConn.GetDatabasePath(flowers)));
            QH360Store store = QH360Store.Load("361003");
            store.Account = new InfoType() { userName = "鲜花批发", status = "有效", budget = 300, balance = 900 };
            store.Save("361003");

            // 账户管理: 花店 unbound, 鲜花批发 bound
            List<AccountViewModel> before = UserManager.Accounts;
            ServiceManager.UnbindAccounts(UserManager.Product.ContractID, new List<int>() { (int)mFlowers.PlatformAccountID });
            ServiceManager.BindAccount(UserManager.Product.ContractID, new MBindAccountReq { LoginName = "鲜花批发", OutId = "361003" });
            UserManager.LoadAccounts();
            EditorModule.SyncAccounts(before, UserManager.Accounts);

            Assert.False(File.Exists(DBConn.GetDatabasePath(flowers)));
            Assert.True(MainManager.F_Editor_CheckDeleteAccount(mFlowers.PlatformAccountID));
            AccountViewModel added = UserManager.Accounts.Single(a => a.OutId == "361003");
            // no account was open: the new one is opened, and its information read from 360
            Assert.Equal(added.PlatformAccountID, MainManager.CurrentUser.PlatformAccountID);
            MAccount info = BAccount.GetByAccountID(Key(added), added.PlatformAccountID);
            Assert.Equal((900d, EOnlineStatus.Effective), (info.Balance, info.OnlineStatus));
            DalFactory.DBManager.DBConn.CloseConn(Key(added));
        }

        #endregion
    }
}
