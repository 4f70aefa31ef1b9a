using System;
using System.Collections.Generic;
using System.Linq;
using Pro.QH360API;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Response.ReportResponse;
using Report.Bll.ReportDownload;
using Report.Bll.ReportDownload.Report;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Xunit;

namespace QH360Enterprise.Tests.ReportBll
{
    /// <summary>
    /// report downloads from the 360 API stand-in into the account's SQLite files
    /// </summary>
    public class ReportDownloadTests : ReportBllTestBase
    {
        private static readonly DateTime Day1 = new DateTime(2024, 3, 1);

        [Fact]
        public void GroupInvalidClickAndRegionReportsAreDownloadedAndReadBack()
        {
            // 130 computer groups on day 1 (two pages of the API), 3 mobile groups on each day
            List<ReportItem> aGroups = Enumerable.Range(1, 130).Select(i => new ReportItem { date = Day1, type = "computer", campaignId = 1, campaignName = "计划1", groupId = i, groupName = "单元" + i, totalCost = i, views = 200, clicks = 10 }).ToList();
            aGroups.AddRange(Enumerable.Range(1, 3).SelectMany(i => new[] { Day1, Day1.AddDays(1) }.Select(d => new ReportItem { date = d, type = "mobile", campaignId = 1, campaignName = "计划1", groupId = i, groupName = "单元" + i, totalCost = 2, views = 40, clicks = 4 })));
            Seed("group", aGroups);
            Seed("invalidClick", new[] { new ReportItem { date = Day1, type = "computer", campaignId = 1, campaignName = "计划1", groupId = 7, groupName = "单元7", clicks = 50, invalidClicks = 5, invalidCost = 1.5 } });
            Seed("region", new[] { new ReportItem { date = Day1.AddDays(1), type = "mobile", regionId = 31, campaignId = 1, campaignName = "计划1", groupId = 7, groupName = "单元7", totalCost = 8, views = 400, clicks = 20 } });
            TaskCommand aComm = Command();
            double aLastValue = 0, aLastMax = 0;
            aComm.ReportValueEvent += (c, v, m, d) => { aLastValue = v; aLastMax = m; };

            new GroupReportDownload(aComm).Download(Day1, Day1.AddDays(1));
            new InvalidClickReportDownload(aComm).Download(Day1, Day1.AddDays(1));
            new RegionReportDownload(aComm).Download(Day1, Day1.AddDays(1));

            Assert.Equal(136L, Query(EDBType.Group, "select count(*) from GroupRpt")[0][0]);
            object[] aGroup = Query(EDBType.Group, "select RType, RCost, RCtr, RCpc from GroupRpt where GroupID = 130")[0];
            Assert.Equal(new object[] { (long)DeviceType.PC, 130.0, 500L, 13.0 }, aGroup);
            Assert.Equal(2L, Query(EDBType.Group, "select count(*) from GroupRpt where RType = 1 and GroupID = 3")[0][0]);
            Assert.Equal(new object[] { 50L, 5L, 1.5, 1000L }, Query(EDBType.InvalidClick, "select Clicks, InvalidClicks, InvalidCost, InvalidCtr from InvalidClick")[0]);
            Assert.Equal(new object[] { 31L, (long)DeviceType.Mobile, 8.0, 500L }, Query(EDBType.Region, "select RegionID, RType, RCost, RCtr from AccountRegion")[0]);
            Assert.Equal(4L, Query(EDBType.Region, "select count(*) from ReportDay")[0][0]);
            // one range, two devices: the progress ends at 2 of 2
            Assert.Equal((2.0, 2.0), (aLastValue, aLastMax));
        }

        [Fact]
        public void OnlyMissingDaysAreFetchedAgain()
        {
            Seed("account", Enumerable.Range(0, 3).Select(i => Row(Day1.AddDays(i), "computer", 1, 100, 10)));
            new AccountReportManager(Command()).StartMission(Day1, Day1.AddDays(1));

            // the platform's figures change; day 1 and 2 are already local, day 3 is missing
            Seed("account", Enumerable.Range(0, 3).Select(i => Row(Day1.AddDays(i), "computer", 100, 100, 10)));
            new AccountReportManager(Command()).StartMission(Day1, Day1.AddDays(2));

            List<object[]> aRows = Query(EDBType.Account, "select RCost from AccountRpt order by RDate");
            Assert.Equal(new[] { 1.0, 1.0, 100.0 }, aRows.Select(r => (double)r[0]));
            Assert.Equal(6L, Query(EDBType.Account, "select count(*) from ReportDay")[0][0]);
        }

        [Fact]
        public void FailedApiCallLeavesTheDaysMissingAndIsReported()
        {
            Seed("campaign", new[] { new ReportItem { date = Day1, type = "mobile", campaignId = 5, campaignName = "计划5", totalCost = 3, views = 30, clicks = 3 } });
            QH360Store aStore = QH360Store.Load(Account);
            aStore.QuotaRemain = 0;
            aStore.Save(Account);
            List<(APIResult, DeviceType, ReportOrCount)> aFailures = new List<(APIResult, DeviceType, ReportOrCount)>();
            PlanReportManager aManager = new PlanReportManager(Command());
            aManager.APIFailureCallBack += (r, d, k) => aFailures.Add((r, d, k));

            aManager.StartMission(Day1, Day1);

            (APIResult aResult, DeviceType aDevice, ReportOrCount aCall) = Assert.Single(aFailures);
            Assert.Equal((ResultStatus.Exception, QH360Store.QuotaCode, 0, DeviceType.PC, ReportOrCount.Count), (aResult.Status, aResult.ResultCode, aResult.QuotaRemain, aDevice, aCall));
            Assert.Empty(Query(EDBType.Plan, "select * from ReportDay"));
            // the group, invalid-click and region downloads leave the days missing too, so that they are fetched again
            new GroupReportDownload(Command()).Download(Day1, Day1);
            new InvalidClickReportDownload(Command()).Download(Day1, Day1);
            new RegionReportDownload(Command()).Download(Day1, Day1);
            Assert.All(new[] { EDBType.Group, EDBType.InvalidClick, EDBType.Region }, t => Assert.Empty(Query(t, "select * from ReportDay")));

            aStore.QuotaRemain = 10;
            aStore.Save(Account);
            new PlanReportManager(Command()).StartMission(Day1, Day1);
            Assert.Equal(new object[] { "计划5", (long)DeviceType.Mobile, 3.0 }, Query(EDBType.Plan, "select PlanName, RType, RCost from [plan]")[0]);
            // count and page for the computer (no rows: count only) and the mobile device
            Assert.Equal(7, QH360Store.Load(Account).QuotaRemain);
        }
    }
}
