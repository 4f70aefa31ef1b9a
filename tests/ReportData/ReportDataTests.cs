using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Threading;
using Report.DataInterface.Basic;
using Report.DataInterface.Manager;
using Report.DataInterface.ReportDB.Basic;
using Report.DataInterface.ReportDB.Common;
using Report.DataInterface.ReportDB.Local;
using Report.DataSqlite.Manager;
using Report.DataSqlite.ReportDB.Base;
using Report.DataSqlite.ReportDB.Common;
using Report.DataSqlite.ReportDB.Local;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.MAccount;
using Report.Model.MGroup;
using Report.Model.MHitline;
using Report.Model.MIdea;
using Report.Model.MInvalidClick;
using Report.Model.MKeyword;
using Report.Model.MPlan;
using Report.Model.MRegion;
using Report.Model.MReportClient;
using Report.Model.ReportDB.Base;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Xunit;

namespace QH360Enterprise.Tests.ReportData
{
    /// <summary>
    /// the report data layer as BLLFactory joins it: DBConnManager + the D* classes on a temporary data folder
    /// </summary>
    public class ReportDataTests : IDisposable
    {
        private readonly IDBConnManager mDbCon = new DBConnManager();
        private readonly List<DBKey> mKeys = new List<DBKey>();
        private static readonly DateTime Day = new DateTime(2024, 3, 10);

        public ReportDataTests()
        {
            TestSettings.NewDataFolder();
        }

        public void Dispose()
        {
            foreach (DBKey aKey in mKeys) mDbCon.CloseConn(aKey);
        }

        private DbConnection Conn(EDBType aType, string aAccount = "1001")
        {
            DBKey aKey = new DBKey { DBType = aType, Key = aAccount };
            mKeys.Add(aKey);
            return mDbCon.GetConn(aKey);
        }

        private static List<T> Read<T>(IBasic aDal, DbCommand aComm, Func<DbDataReader, T> aRow)
        {
            List<T> aList = new List<T>();
            using (DbDataReader aReader = aDal.ExecuteReader(aComm))
            {
                while (aReader.Read()) aList.Add(aRow(aReader));
            }
            return aList;
        }

        private static MGroup Group(long aGroupId, DateTime aDate, DeviceType aType, double aCost, long aClick)
        {
            return new MGroup { PlanID = 1, PlanName = "计划", GroupID = aGroupId, GroupName = "组" + aGroupId, RDate = aDate, RType = (short)aType, RCost = aCost, RClick = aClick };
        }

        private static void Save(IGroup aDal, DbConnection aConn, params MGroup[] aRows)
        {
            DbCommand aCmd = aDal.GetReplaceCommand(aConn);
            foreach (MGroup aRow in aRows)
            {
                aDal.SetParameter(aCmd, aRow);
                aDal.ExecuteNonQuery(aCmd);
            }
        }

        #region jobs

        [Fact]
        public void FirstOpenCreatesTheShippedSchemaInOneFilePerKey()
        {
            DBKey aKey = new DBKey { DBType = EDBType.ReportClient, Key = "1001" };
            mKeys.Add(aKey);
            DbConnection aConn = mDbCon.GetConn(aKey);

            Assert.True(File.Exists(DBFileManager.GetDatabasePath(aKey)));
            Assert.Same(aConn, mDbCon.GetConn(new DBKey { DBType = EDBType.ReportClient, Key = "1001" }));
            Assert.NotSame(aConn, Conn(EDBType.ReportClient, "1002"));
            List<string> aTables = Read(new DDBVersion(), ((IBasic)new DDBVersion()).GetCustomCommand(aConn, "SELECT name FROM sqlite_master WHERE type='table' ORDER BY name"), r => r.GetString(0));
            Assert.Equal(new[] { "AccountHitline", "AccountRegion", "AccountRpt", "CityReport", "DBVersion", "GroupRpt", "IdeaRpt", "InvalidClick", "Quality",
                "ReportAccount", "ReportDay", "ReportFile", "ReportTask", "keyword", "plan", "queryword" }, aTables);
            Assert.Equal("1.0.0.0", new DDBVersion().ExecuteScalar(aConn, "SELECT DataBaseVer FROM [DBVersion];"));

            // a reopened database keeps its rows and is not created again
            new DReportDay().ExecuteNonQuery(aConn, "INSERT INTO ReportDay (RType, RDateTime) VALUES (1, '2024-03-10 00:00:00');");
            mDbCon.CloseConn(aKey);
            DbConnection aAgain = mDbCon.GetConn(aKey);
            Assert.Equal(1L, new DReportDay().ExecuteScalar(aAgain, "SELECT COUNT(*) FROM ReportDay;"));
            Assert.Equal(1L, new DReportDay().ExecuteScalar(aAgain, "SELECT COUNT(*) FROM DBVersion;"));
        }

        [Fact]
        public void GroupReportIsReplacedAndReadWithWhereGroupAndSort()
        {
            // GroupReportDownload.SaveGroup: REPLACE in a transaction; the same group/day/device is overwritten
            IGroup aDal = new DGroup();
            DbConnection aConn = Conn(EDBType.Group);
            using (DbTransaction aTran = aConn.BeginTransaction())
            {
                Save(aDal, aConn, Group(11, Day, DeviceType.PC, 1.5, 3), Group(11, Day, DeviceType.PC, 2.5, 5), Group(11, Day.AddDays(1), DeviceType.Mobile, 4, 7),
                    Group(12, Day, DeviceType.PC, 10, 1), Group(13, Day.AddDays(2), DeviceType.PC, 99, 9));
                aTran.Commit();
            }

            List<SqlWhere> aWhere = new List<SqlWhere> {
                aDal.GetWhereContain(ESqlConnectionSign.None, "GroupID", new List<long> { 11, 12, 13 }),
                aDal.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", Day, Day.AddDays(1)) };
            DbCommand aComm = aDal.GetSelectCommand(aConn, aWhere, new List<SqlSort> { aDal.GetSort("GroupID", ESqlOrder.DESC) }, new List<SqlGroup> { aDal.GetGroup("GroupID") },
                new SqlColumn { ColumnName = "GroupID" }, new SqlColumn { ColumnName = "SUM(RCost)" }, new SqlColumn { ColumnName = "SUM(RClick)" });

            List<string> aRows = Read(aDal, aComm, r => r.GetInt64(0) + ":" + r.GetDouble(1) + ":" + r.GetInt64(2));
            Assert.Equal(new[] { "12:10:1", "11:6.5:12" }, aRows);
        }

        [Fact]
        public void ReportDaysAreFoundByDateRangeAsReportHelperAsksForThem()
        {
            // the downloaders mark each downloaded day per device; ReportHelper looks the marks up by RDateTime between two dates
            IReportDay aDal = new DReportDay();
            DbConnection aConn = Conn(EDBType.InvalidClick);
            DbCommand aCmd = aDal.GetReplaceCommand(aConn);
            foreach (DateTime aDate in new[] { Day.AddDays(-1), Day, Day.AddDays(1), Day.AddDays(2), Day })
            {
                aDal.SetParameter(aCmd, new MReportDay { RDateTime = aDate, RType = (long)DeviceType.PC });
                aCmd.ExecuteNonQuery();
            }

            SqlWhere aWhere = aDal.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDateTime", Day.AddHours(15), Day.AddDays(1).AddHours(1));
            List<DateTime> aDays = Read(aDal, aDal.GetSelectCommand(aConn, new List<SqlWhere> { aWhere }, new List<SqlSort> { aDal.GetSort("RDateTime", ESqlOrder.ASC) }, null),
                r => (DateTime)r["RDateTime"]);
            Assert.Equal(new[] { Day, Day.AddDays(1) }, aDays);
        }

        [Fact]
        public void InvalidClickReplaceKeepsEveryColumnAndClearDataEmptiesTheTable()
        {
            // InvalidClickReportDownload.SaveInvalidClick / ClearData, through the interface BLLFactory hands out
            IInvalidClick aDal = new DInvalidClick();
            DbConnection aConn = Conn(EDBType.InvalidClick);
            DbCommand aCmd = aDal.GetReplaceCommand(aConn);
            aDal.SetParameter(aCmd, new MInvalidClick { PlanID = 1, PlanName = "计划", GroupID = 5, GroupName = "组", RDate = Day, RType = (short)DeviceType.Mobile, Clicks = 40, InvalidClicks = 10, InvalidCost = 3.5, InvalidCtr = 2500 });
            aDal.ExecuteNonQuery(aCmd);

            Assert.Equal(2500L, aDal.ExecuteScalar(aConn, "SELECT InvalidCtr FROM InvalidClick WHERE GroupID = 5;"));
            Assert.Equal(1, aDal.ExecuteNonQuery(aDal.GetDeleteCommand(aConn)));
            Assert.Equal(0L, aDal.ExecuteScalar(aConn, "SELECT COUNT(*) FROM InvalidClick;"));
        }

        [Fact]
        public void PlanTopRawSqlReadsThePlanTable()
        {
            // PlanTop.LoadChartData: GetCustomCommand(conn, sql) on [plan], RDate between the day strings the chart builds
            IPlan aDal = new DPlan();
            DbConnection aConn = Conn(EDBType.Plan);
            DbCommand aCmd = aDal.GetReplaceCommand(aConn);
            foreach (MPlan aRow in new[] { new MPlan { PlanID = 1, PlanName = "甲", RDate = Day, RType = 2, RCost = 5 }, new MPlan { PlanID = 1, PlanName = "甲", RDate = Day.AddDays(1), RType = 2, RCost = 6 },
                new MPlan { PlanID = 2, PlanName = "乙", RDate = Day, RType = 2, RCost = 8 }, new MPlan { PlanID = 3, PlanName = "丙", RDate = Day.AddDays(5), RType = 2, RCost = 100 } })
            {
                aDal.SetParameter(aCmd, aRow);
                aDal.ExecuteNonQuery(aCmd);
            }

            DbCommand aComm = aDal.GetCustomCommand(aConn, "select planname,sum(rcost) RCost ,rtype from [plan] where rdate between '2024-03-10 00:00:00' and '2024-03-11 23:59:59' group by planid order by RCost desc limit 10");
            Assert.Equal(new[] { "甲:11", "乙:8" }, Read(aDal, aComm, r => r.GetString(0) + ":" + r.GetDouble(1)));
        }

        [Fact]
        public void WriterLockIsPerDatabase()
        {
            // the downloaders hold BLLFactory.DBManager.DBLock's writer lock of their database while they save
            IDBLockManager aLock = new DBLockManager();
            Func<EDBType, bool> aTryOnOtherThread = aType =>
            {
                bool aGot = false;
                Thread aThread = new Thread(() =>
                {
                    DBKey aOther = new DBKey { DBType = aType, Key = "1001" };
                    aGot = aLock.AcquireWriter(aOther, 50);
                    if (aGot) aLock.ReleaseWriter(aOther);
                });
                aThread.Start();
                aThread.Join();
                return aGot;
            };
            DBKey aKey = new DBKey { DBType = EDBType.Group, Key = "1001" };
            aLock.AcquireWriter(aKey);
            Assert.False(aTryOnOtherThread(EDBType.Group));
            Assert.True(aTryOnOtherThread(EDBType.Region));
            aLock.ReleaseWriter(aKey);
            Assert.True(aTryOnOtherThread(EDBType.Group));
        }

        #endregion

        #region rules the jobs rest on

        public static IEnumerable<object[]> EveryTable()
        {
            yield return new object[] { new DPlan(), new MPlan { PlanID = 1, RDate = Day } };
            yield return new object[] { new DGroup(), Group(1, Day, DeviceType.PC, 1, 1) };
            yield return new object[] { new DKeyword(), new MKeyword { KeywordID = 1, RDate = Day, RAvgPosition = 1.5 } };
            yield return new object[] { new DIdeaRpt(), new MIdeaRpt { IdeaID = 1, IdeaTitle = "标题", RDate = Day } };
            yield return new object[] { new DCityReport(), new MCityReport { CityID = 1, ProvinceName = "北京", RDate = Day } };
            yield return new object[] { new DAccountRegion(), new MAccountRegion { RegionID = 1, RegionName = "华北", RDate = Day } };
            yield return new object[] { new DAccountRpt(), new MAccountRpt { AccountID = 1, RDate = Day, RType = DeviceType.Mobile } };
            yield return new object[] { new DQuality(), new MQuality { KeywordID = 1, Quality = 3, UpdateTime = Day } };
            yield return new object[] { new DAccountHitline(), new MAccountHitline { AccountID = 1, Quota = 100, Time = Day } };
            yield return new object[] { new DInvalidClick(), new MInvalidClick { GroupID = 1, RDate = Day } };
            yield return new object[] { new DReportDay(), new MReportDay { RType = 1, RDateTime = Day } };
            yield return new object[] { new DDBVersion(), new MDBVersion { DatabaseID = "x", DataBaseVer = "1.0.0.0" } };
            yield return new object[] { new DReportAccount(), new MReportAccount { CrmAdwordsID = "c1", IsSendSms = true, IsIgnore = "" } };
            yield return new object[] { new DReportFile(), new MReportFile { FileUuid = "f1", FileCreateTime = Day } };
            yield return new object[] { new DReportTask(), new MReportTask { TaskUuid = "t1", TaskCreateTime = Day } };
        }

        [Theory]
        [MemberData(nameof(EveryTable))]
        public void EveryDalInsertsReplacesAndSelectsItsTable(IBasic aDal, object aModel)
        {
            DbConnection aConn = Conn(EDBType.Account);
            dynamic aD = aDal;
            foreach (DbCommand aCmd in new DbCommand[] { aD.GetInsertCommand(aConn), aD.GetReplaceCommand(aConn) })
            {
                aD.SetParameter(aCmd, (dynamic)aModel);
                Assert.Equal(1, aDal.ExecuteNonQuery(aCmd));
            }
            int aRows = Read(aDal, (DbCommand)aD.GetSelectCommand(aConn, null, null, null), r => r).Count;
            Assert.Equal(aDal is DDBVersion ? 2 : 1, aRows);
        }

        public static IEnumerable<object[]> Ranges()
        {
            IGroup aDal = new DGroup();
            yield return new object[] { aDal.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RClick", 4L, 6L) };
            yield return new object[] { aDal.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RClick", 4, 6) };
            yield return new object[] { aDal.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RCost", 3.5, 6.0) };
            yield return new object[] { aDal.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", Day.AddDays(1), Day.AddDays(1)) };
        }

        [Theory]
        [MemberData(nameof(Ranges))]
        public void RangeFiltersOfEveryTypeSelectTheRowsInside(SqlWhere aRange)
        {
            IGroup aDal = new DGroup();
            DbConnection aConn = Conn(EDBType.Group);
            Save(aDal, aConn, Group(1, Day, DeviceType.PC, 1, 1), Group(2, Day.AddDays(1), DeviceType.PC, 5, 5), Group(3, Day.AddDays(2), DeviceType.PC, 9, 9));

            Assert.Equal(new[] { 2L }, Read(aDal, aDal.GetSelectCommand(aConn, new List<SqlWhere> { aRange }, null, null, aDal.GetColumns("GroupID")), r => r.GetInt64(0)));
        }

        [Fact]
        public void RestoreAndTheFullSearchWithExtraConditionsAreValidSql()
        {
            IGroup aGroup = new DGroup();
            DbConnection aConn = Conn(EDBType.ReportClient);
            Save(aGroup, aConn, Group(1, Day, DeviceType.PC, 1, 1));
            Assert.Equal(1, aGroup.ExecuteNonQuery(aGroup.GetRestoreCommand(aConn, new List<SqlWhere> { aGroup.GetWhereEqual(ESqlConnectionSign.None, "GroupID", 1L) })));
            Assert.Equal(1.0, aGroup.ExecuteScalar(aConn, "SELECT RCost FROM GroupRpt;"));

            IReportFile aDal = new DReportFile();
            DbCommand aCmd = aDal.GetInsertCommand(aConn);
            foreach (string aUuid in new[] { "a", "b" })
            {
                aDal.SetParameter(aCmd, new MReportFile { FileUuid = aUuid, DeviceType = (int)DeviceType.PC, FileName = aUuid, FileCreateTime = Day });
                aDal.ExecuteNonQuery(aCmd);
            }
            DbCommand aFull = aDal.GetSelectFullCommand(aConn, DeviceType.PC, ReportCatagory.Basic, Day, Day,
                new List<SqlWhere> { aDal.GetWhereEqual(ESqlConnectionSign.None, "FileName", "b"), aDal.GetWhereNotEqual(ESqlConnectionSign.OR, "FileName", "b") },
                new List<SqlSort> { aDal.GetSort("FileName", ESqlOrder.DESC) }, null);
            Assert.Equal(new[] { "b", "a" }, Read(aDal, aFull, r => (string)r["FileName"]));
        }

        [Fact]
        public void RegisteredCollationsOrderAsWritten()
        {
            // DBRegist's collations, registered before DBConnManager opens a database
            DbConnection aConn = Conn(EDBType.Keyword);
            IBasic aDal = new DKeyword();
            aDal.ExecuteNonQuery(aConn, "CREATE TEMP TABLE c (v TEXT); INSERT INTO c VALUES ('10'), ('9'), ('3000000000'), ('abc'), ('Abd'), ('中文'), ('x');");
            Func<string, string> aOrder = aCollation => string.Join(",", Read(aDal, aDal.GetCustomCommand(aConn, "SELECT v FROM c ORDER BY v COLLATE " + aCollation + ", v"), r => r.GetString(0)));

            Assert.Equal("Abd,abc,x,中文,9,10,3000000000", aOrder("Number"));
            Assert.Equal("9,x,10,Abd,abc,中文,3000000000", aOrder("Length"));
            Assert.Equal("10,3000000000,9,abc,Abd,x,中文", aOrder("PinYin"));
        }

        #endregion
    }
}
