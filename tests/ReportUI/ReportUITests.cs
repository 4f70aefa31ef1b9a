using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Office.Interop.PowerPoint;
using Pro.Common;
using Pro.EditorQH360Enterprise.Manager;
using Pro.PlatformQH360;
using Pro.QH360API;
using Pro.QH360API.Model.Response.ReportResponse;
using Pro.ServicesAPI.Model.Data;
using Pro.ServicesAPI.Model.Request;
using Pro.ServicesAPI.ServicesDeploy;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.BReportClient;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.Bll.ReportDB;
using Report.MainReport.Command;
using Report.MainReport.Manage;
using Report.MainReport.Utils;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.MAccount;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Xunit;

namespace QH360Enterprise.Tests.ReportUI
{
    /// <summary>
    /// the report module as the shell joins it: a temporary data folder, one 360 account bound to the stand-in's
    /// contract (its 360 store seeded by the test), the shell's hooks set; each job goes through what its screen calls
    /// </summary>
    public class ReportUITests : IDisposable
    {
        private const string OutId = "360001";
        private static readonly DateTime Day1 = DateTime.Now.Date.AddDays(-3);
        private readonly AccountViewModel mAccount;

        public ReportUITests()
        {
            TestSettings.NewDataFolder();
            UserManager.LoadUserData();
            ServiceManager.BindAccount(UserManager.Product.ContractID, new MBindAccountReq { LoginName = "花店", OutId = OutId });
            UserManager.LoadAccounts();
            ReportModule.SetHooks();
            BGlobalConfig.CurrentAccList.Clear();
            mAccount = UserManager.Accounts[0];
        }

        public void Dispose()
        {
            ContractInterface.PaidReportContract = null;
            foreach (EDBType aType in Enum.GetValues(typeof(EDBType)))
            {
                BLLFactory.DBManager.DbCon.CloseConn(Key(aType));
            }
        }

        /// <summary>
        /// the report module keys every database of an account by its account id (platform account ID = OutId)
        /// </summary>
        private DBKey Key(EDBType aType)
        {
            return new DBKey { DBType = aType, Key = mAccount.PlatformAccountID.ToString() };
        }

        /// <summary>
        /// Day1..Day1+2: computer 10 a day (1000 views, 50 clicks), mobile 30 a day (2000 views, 100 clicks); the three
        /// days before: half the cost; one plan, keyword and search word; budget 100, balance 700
        /// </summary>
        private static void SeedAccount()
        {
            List<DateTime> aDays = Enumerable.Range(-3, 6).Select(i => Day1.AddDays(i)).ToList();
            QH360Store aStore = QH360Store.Load(OutId);
            aStore.Reports["account"] = aDays.SelectMany(d => new[]
            {
                new ReportItem { date = d, type = "computer", totalCost = d < Day1 ? 5 : 10, views = 1000, clicks = 50 },
                new ReportItem { date = d, type = "mobile", totalCost = d < Day1 ? 15 : 30, views = 2000, clicks = 100 }
            }).ToList();
            aStore.Reports["campaign"] = new List<ReportItem> { new ReportItem { date = Day1, type = "computer", campaignId = 1, campaignName = "P1", totalCost = 10, views = 1000, clicks = 50 } };
            aStore.Reports["keyword"] = new List<ReportItem> { new ReportItem { date = Day1, type = "mobile", campaignId = 1, campaignName = "P1", groupId = 2, groupName = "G1", keywordId = 3, keyword = "鲜花", totalCost = 30, views = 2000, clicks = 100 } };
            aStore.Reports["queryword"] = new List<ReportItem> { new ReportItem { date = Day1, type = "computer", queryword = "花店", clicks = 5 } };
            aStore.Account = new Pro.QH360API.Model.Response.AccountResponse.InfoType { userName = "花店", status = "正常", budget = 100, balance = 700 };
            aStore.Save(OutId);
        }

        /// <summary>
        /// "更新数据": the task that ReportCommand.DownLoadOnlineReport starts (its progress bar runs it with the filter,
        /// the banner and the body flags), run to its end
        /// </summary>
        private TaskCommand Update(DateTime aStart, DateTime aEnd)
        {
            MethodInfo aTaskStart = typeof(ReportCommand).GetMethod("TaskStart", BindingFlags.NonPublic | BindingFlags.Static);
            TaskCommand aComm = new TaskCommand(Key(EDBType.Account), "更新报告", (TaskCommand.WorkEventHandler)aTaskStart.CreateDelegate(typeof(TaskCommand.WorkEventHandler)), ETaskType.Downloading, true);
            Run(aComm, new ReportFileFilter { AccountId = mAccount.PlatformAccountID, DeviceType = DeviceType.All, StartDate = aStart, EndDate = aEnd }, true, true);
            return aComm;
        }

        private static void Run(TaskCommand aComm, params object[] aParams)
        {
            ManualResetEventSlim aDone = new ManualResetEventSlim();
            aComm.CompleteEvent += (c, r, m, d) => aDone.Set();
            aComm.AsynExcute(aParams);
            Assert.True(aDone.Wait(TimeSpan.FromSeconds(60)));
        }

        private long Count(EDBType aType, string aTable)
        {
            return (long)BLLFactory.Plan.GetCustomCommand(BLLFactory.DBManager.DbCon.GetConn(Key(aType)), "select count(*) from " + aTable).ExecuteScalar();
        }

        #region 更新数据与报告预览

        [Fact]
        public void UpdateDownloadsTheRangeThenGivesTheOverviewOfIt()
        {
            SeedAccount();

            GaiLanReport aOverview = (GaiLanReport)Update(Day1, Day1.AddDays(2)).Data;

            // the range just downloaded: 3 × (10 + 30), 3 × 150 clicks of 9000 views
            Assert.Equal((120.0, 450L, 0.05), (aOverview.R_Report.RCost, aOverview.R_Report.RClick, aOverview.R_Report.RCtr));
            // the last 7 days hold the 3 days: 120 / 7 a day; the 360 account's budget and balance
            Assert.Equal((17.14, 100.0, 700.0, "40天"), (aOverview.L_Report.SevenCostAvg, aOverview.L_Report.Budget, aOverview.L_Report.Blance, aOverview.L_Report.LeftDaysString));
            Assert.Equal((6L, 1L, 1L, 1L), (Count(EDBType.Account, "AccountRpt"), Count(EDBType.Plan, "[plan]"), Count(EDBType.Keyword, "[keyword]"), Count(EDBType.Queryword, "queryword")));
        }

        [Fact]
        public void ChartsQueryTheSelectedDaysOfEachDevice()
        {
            SeedAccount();
            Update(Day1.AddDays(-3), Day1.AddDays(2));

            // as AccountCost / AccountView / AccountClick load a chart: the account report between two dates
            List<MAccountRpt> aRows = BAccountRpt.GetList(Key(EDBType.Account), new List<SqlWhere>
            {
                BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", Day1.AddDays(-1), Day1.AddDays(1))
            });

            Assert.Equal(new[] { Day1.AddDays(-1), Day1, Day1.AddDays(1) }, aRows.Select(r => r.RDate).Distinct().OrderBy(d => d));
            Assert.Equal(25.0, aRows.Where(r => r.RType == DeviceType.PC).Sum(r => r.RCost));
            Assert.Equal((75.0, 300L), (aRows.Where(r => r.RType == DeviceType.Mobile).Sum(r => r.RCost), aRows.Where(r => r.RType == DeviceType.Mobile).Sum(r => r.RClick)));
        }

        #endregion

        #region 报告管理

        private MReportFile ReportFile(string aUuid, DateTime aCreated, DeviceType aDevice)
        {
            return new MReportFile
            {
                FileUuid = aUuid, AccountID = mAccount.PlatformAccountID, FileName = aUuid, FileExtension = "pptx", FileCreateTime = aCreated,
                DeviceType = (int)aDevice, ReportType = (int)ReportFileType.AccountUpdate, FileStatus = (int)ReportFileState.UnComplete
            };
        }

        [Fact]
        public void ReportFilesOfTheCreateWindowAreFoundByTypeDeviceAndDate_AndDeletedByTheirUuid()
        {
            // CreateReportWindow writes the rows under CompanyDB, the list reads them under Report_File
            BReportFile.Insert(Key(EDBType.ReportClient), new List<MReportFile>
            {
                ReportFile("now", DateTime.Now.AddHours(-1), DeviceType.All), ReportFile("old", DateTime.Now.AddDays(-40), DeviceType.All), ReportFile("pc", DateTime.Now.AddHours(-1), DeviceType.PC)
            });
            List<MReportFile> aFound = null;

            ReportCommand.SearchReport(Key(EDBType.ReportClient), (f, filter) => aFound = f, new ReportFileFilter
            {
                AccountId = mAccount.PlatformAccountID, DeviceType = DeviceType.All, ReportType = ReportCatagory.Basic, StartDate = DateTime.Now.AddDays(-7), EndDate = DateTime.Now
            });
            Assert.Equal("now", Assert.Single(aFound).FileUuid);

            ReportCommand.SearchReport(Key(EDBType.ReportClient), (f, filter) => aFound = f);
            Assert.Equal(3, aFound.Count);

            // 删除, as ReportListManage.DeleteReport keys it: the file's account id
            Assert.True(BReportFile.DeleteByUid(new DBKey { DBType = EDBType.ReportClient, Key = aFound[0].AccountID.ToString() }, "old"));
            ReportCommand.SearchReport(Key(EDBType.ReportClient), (f, filter) => aFound = f);
            Assert.Equal(new[] { "now", "pc" }, aFound.Select(f => f.FileUuid).OrderBy(u => u));
        }

        #endregion

        #region 生成报告

        /// <summary>
        /// as CreateReportWindow.Button_Confirm_Click: the task and file rows, then the background command that runs
        /// ReportFileCreate (DownloadWorkFun); returns the command's result
        /// </summary>
        private bool? CreateReport(TaskMate aMate, List<double[]> aProgress)
        {
            OptimizeReportConfig aConfig = (OptimizeReportConfig)aMate.TaskReportConfig;
            DBKey aKey = Key(EDBType.ReportClient);
            BReportTask.Insert(aKey, new List<MReportTask>
            {
                new MReportTask { TaskUuid = aMate.TaskUuid, AccountID = aMate.TaskAccountID, FileName = aConfig.FileName, FileExtension = "pptx", ReportDetails = MyJson.SerializeObject(aConfig), TaskStatus = (int)ReportTaskState.Create }
            });
            BReportFile.Insert(aKey, new List<MReportFile> { ReportFile(aMate.TaskUuid, DateTime.Now, DeviceType.All) });
            bool? aResult = null;
            TaskCommand aComm = CommandManager.CreateCommand(aKey, "生成报告", (c, p) =>
            {
                aResult = new ReportFileCreate(c).Create((TaskMate)p[1]);
                c.Complate(aResult);
            }, ETaskType.Long, false);
            aComm.ReportValueEvent += (c, v, m, d) => aProgress.Add(new[] { v, m });
            Run(aComm, aKey, aMate);
            return aResult;
        }

        private TaskMate Mate(string aUuid)
        {
            OptimizeReportConfig aConfig = new OptimizeReportConfig
            {
                FileName = "花店_账户优化报告_" + aUuid, Extension = FileExtension.PPTX, DeviceType = DeviceType.All,
                CurrentStartDate = Day1, CurrentEndDate = Day1.AddDays(2), RelativeStartDate = Day1.AddDays(-3), RelativeEndDate = Day1.AddDays(-1),
                IsTotalView = true, IsBudget = true, IsCost = true, IsCostView = true, IsTopData = true, IsTopSearchword = true, IsCircleDate = true
            };
            return new TaskMate { TaskUuid = aUuid, TaskAccountID = mAccount.PlatformAccountID, TaskReportConfig = aConfig };
        }

        private static string TaskRow(DBKey aKey, string aUuid)
        {
            MReportTask aTask = BReportTask.GetList(aKey, null, null, null).Single(t => t.TaskUuid == aUuid);
            return (ReportTaskState)aTask.TaskStatus + " " + aTask.Remark;
        }

        [Fact]
        public void CreateReportRunsFromItsRowsToTheFinishedFile()
        {
            SeedAccount();
            List<double[]> aProgress = new List<double[]>();
            TaskMate aEarlier = Mate("t0");
            aEarlier.TaskCancel = true;
            CreateReport(aEarlier, new List<double[]>());
            TaskMate aMate = Mate("t1");

            Assert.True(CreateReport(aMate, aProgress));

            Assert.Equal(ReportTaskState.Complete, aMate.TaskState);
            string aPath = Path.Combine(BGlobalConfig.ReportFileFolder, ((OptimizeReportConfig)aMate.TaskReportConfig).FileName + ".pptx");
            // the report carries the data its own download brought: total cost of the period, and +100% on the one before
            Presentation aReport = new Application().Presentations.Open(aPath);
            Assert.Equal(("120", "+100%"), (aReport.Slides[3].Shapes[5].Table.Cell(4, 2).Shape.TextFrame.TextRange.Text, aReport.Slides[3].Shapes[5].Table.Cell(5, 2).Shape.TextFrame.TextRange.Text));
            // only this task is marked complete; the list finds the file row the finished task updates
            Assert.Equal(("Complete ", "Exception 取消操作"), (TaskRow(Key(EDBType.ReportClient), "t1"), TaskRow(Key(EDBType.ReportClient), "t0")));
            Assert.NotNull(BReportFile.GetByIndex(Key(EDBType.ReportClient), "t1"));
            // the progress ends full (the list's bar runs to 70); the command has left the registry
            Assert.Equal(new[] { 70.0, 70.0 }, aProgress.Last());
            Assert.Null(CommandManager.GetCommand(Key(EDBType.ReportClient)));
        }

        #endregion

        #region 壳子的钩子

        [Fact]
        public void ShellHooksAnswerTheLoginCheckAndFollowBindAndUnbind()
        {
            long aId = mAccount.PlatformAccountID;
            // both report screens accept the answer for a bound account (Success / AccountNormal)
            Assert.Equal((LoginResultType.AccountNormal, LoginResultType.LoginFailed), (AccountManager.CheckClientLoginStatus(aId, true).ResultType, AccountManager.CheckClientLoginStatus(aId + 1, true).ResultType));

            // 账户管理: a second account bound, the first unbound
            List<AccountViewModel> aBefore = UserManager.Accounts;
            ServiceManager.BindAccount(UserManager.Product.ContractID, new MBindAccountReq { LoginName = "花店2", OutId = "360002" });
            ServiceManager.UnbindAccounts(UserManager.Product.ContractID, new List<int> { (int)aId });
            UserManager.LoadAccounts();
            ReportModule.SyncAccounts(aBefore, UserManager.Accounts);

            Assert.Equal(new[] { "360002" }, BGlobalConfig.CurrentAccList.Select(a => a.OutId));
            Assert.Equal(new[] { "360002" }, AccountManager.D_GetAccountList().Select(a => a.OutId));
        }

        [Fact]
        public void TheSelectedAccountIsKeptForTheNextStart()
        {
            Assert.Equal(-1, SettingManager.LoadIsSelectSetting());

            MainManager.ToSelectAccount(mAccount.PlatformAccountID);
            // an account the contract does not hold changes nothing
            MainManager.ToSelectAccount(mAccount.PlatformAccountID + 1);

            Assert.Equal((mAccount.PlatformAccountID, OutId), (SettingManager.LoadIsSelectSetting(), BGlobalConfig.CurrentUser.OutId));
        }

        [Fact]
        public void ReportPermissionIsTheContractsUnpaidUntilATestSetsAPaidOne()
        {
            ReportContractViewModel aUnpaid = BGlobalConfig.ReportPermission;
            Assert.Equal((false, false, "", ""), (aUnpaid.IsShowManage, aUnpaid.IsShowPreview, aUnpaid.ReportTerm, aUnpaid.ReportFileType));

            ContractInterface.PaidReportContract = new ReportContractViewModel { IsShowManage = true, IsShowPreview = true, ReportTerm = "1,2,3", ReportFileType = "1,2" };
            UserManager.LoadUserData();

            ReportContractViewModel aPaid = BGlobalConfig.ReportPermission;
            Assert.Equal((true, true, "1,2,3", "1,2"), (aPaid.IsShowManage, aPaid.IsShowPreview, aPaid.ReportTerm, aPaid.ReportFileType));
        }

        #endregion
    }
}
