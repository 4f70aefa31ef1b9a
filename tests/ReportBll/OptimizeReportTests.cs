using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using Pro.QH360API;
using Pro.QH360API.Model.Response.ReportResponse;
using Report.Bll.BCommons;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.Bll.ReportDownload.Report;
using Report.Model;
using Report.Model.Common;
using Xunit;

namespace QH360Enterprise.Tests.ReportBll
{
    /// <summary>
    /// the account optimisation report: the 360 data downloaded as the report module does it, then written into the
    /// template through the PowerPoint stand-in
    /// </summary>
    public class OptimizeReportTests : ReportBllTestBase
    {
        private static readonly DateTime Start = DateTime.Now.Date.AddDays(-7);
        private static readonly DateTime End = DateTime.Now.Date.AddDays(-1);

        /// <summary>
        /// the last 7 days: computer 10 a day (1000 views, 50 clicks), mobile 30 a day (2000 views, 100 clicks);
        /// the 7 days before: half of that. Plans P1..P3, keywords K1..K12, search words.
        /// </summary>
        private void SeedAccount(double aBudget)
        {
            List<DateTime> aDays = Enumerable.Range(0, 14).Select(i => Start.AddDays(i - 7)).ToList();
            Seed("account", aDays.SelectMany(d => new[]
            {
                Row(d, "computer", d < Start ? 5 : 10, 1000, 50),
                Row(d, "mobile", d < Start ? 15 : 30, 2000, 100)
            }));
            Seed("campaign", aDays.SelectMany(d => Enumerable.Range(1, 3).Select(p => new ReportItem { date = d, type = "computer", campaignId = p, campaignName = "P" + p, totalCost = p, views = 100, clicks = p })));
            Seed("keyword", Enumerable.Range(1, 12).Select(k => new ReportItem { date = End, type = "mobile", campaignId = 1, campaignName = "P1", groupId = 1, groupName = "G1", keywordId = k, keyword = "K" + k, totalCost = k, views = 100, clicks = 5 }));
            Seed("queryword", new[] { ("鲜花", 30L), ("花店", 50L) }.Select(q => new ReportItem { date = End, type = "computer", queryword = q.Item1, clicks = q.Item2 }));
            QH360Store aStore = QH360Store.Load(Account);
            aStore.Account = new Pro.QH360API.Model.Response.AccountResponse.InfoType { userName = "花店账户", companyName = "某花店", email = "a@b.cn", status = "正常", budget = aBudget, balance = 700 };
            aStore.Save(Account);
        }

        /// <summary>
        /// as ReportFileCreate.DownLoadReport: the four report downloads, for the report's period and the one before
        /// </summary>
        private void Download(OptimizeReportConfig aConfig)
        {
            TaskCommand aComm = Command();
            foreach ((DateTime, DateTime) aRange in new[] { (aConfig.CurrentStartDate, aConfig.CurrentEndDate), (aConfig.RelativeStartDate, aConfig.RelativeEndDate) })
            {
                Parallel.Invoke(
                    () => new AccountReportManager(aComm).StartMission(aRange.Item1, aRange.Item2),
                    () => new PlanReportManager(aComm).StartMission(aRange.Item1, aRange.Item2),
                    () => new KeywordReportManager(aComm).StartMission(aRange.Item1, aRange.Item2),
                    () => new QuerywordReportManager(aComm).StartMission(aRange.Item1, aRange.Item2));
            }
        }

        private OptimizeReportConfig Config(FileExtension aExtension)
        {
            return new OptimizeReportConfig
            {
                FileName = "优化报告" + Account, Extension = aExtension, DeviceType = DeviceType.All,
                CurrentStartDate = Start, CurrentEndDate = End, RelativeStartDate = Start.AddDays(-7), RelativeEndDate = Start.AddDays(-1),
                IsTotalView = true, IsCircleDate = true, IsBudget = true, IsCost = true, IsCostView = true, IsTopData = true, IsTopSearchword = true
            };
        }

        private TaskMate Mate(OptimizeReportConfig aConfig)
        {
            return new TaskMate { TaskUuid = "t1", TaskAccountID = long.Parse(Account), TaskReportConfig = aConfig };
        }

        private static string Cell(Presentation aPresentation, int aSlide, int aShape, int aRow, int aColumn)
        {
            return aPresentation.Slides[aSlide].Shapes[aShape].Table.Cell(aRow, aColumn).Shape.TextFrame.TextRange.Text;
        }

        [Fact]
        public void PptReportCarriesTheFiguresOfTheSeededData()
        {
            SeedAccount(100);
            OptimizeReportConfig aConfig = Config(FileExtension.PPTX);
            Download(aConfig);

            ActionResult aResult = OptimizeReportPPT.CreateReportWork(Mate(aConfig), aConfig, out string aPath);

            Assert.Equal(ResultStatus.OK, aResult.Status);
            Assert.Equal(Path.Combine(BGlobalConfig.ReportFileFolder, aConfig.FileName + ".pptx"), aPath);
            Presentation aReport = new Application().Presentations.Open(aPath);
            Assert.Equal(13, aReport.Slides.Count);
            Assert.Contains("某花店", aReport.Slides[1].Shapes[3].TextFrame.TextRange.Text);
            // account: budget, balance, 7-day average cost (40) and the days the balance lasts
            Assert.Equal(new[] { "花店账户", "正常", "100/天", "700", "40", "17天" }, Enumerable.Range(1, 6).Select(c => Cell(aReport, 3, 4, 2, c)));
            // computer, mobile and total cost; total click rate 1050 / 21000; cost against the period before: +100%
            Assert.Equal(new[] { "70", "210", "280" }, Enumerable.Range(2, 3).Select(r => Cell(aReport, 3, 5, r, 2)));
            Assert.Equal(("5%", "+100%"), (Cell(aReport, 3, 5, 4, 6), Cell(aReport, 3, 5, 5, 2)));
            // budget used 280 / (7 × 100), on no day reached; computer share of the cost 70 / 280
            Assert.Equal(("40%", "0", "25%"), (Cell(aReport, 4, 6, 2, 3), Cell(aReport, 4, 6, 2, 4), Cell(aReport, 5, 6, 2, 3)));
            Shape aTrend = aReport.Slides[6].Shapes[7];
            Assert.Equal(("Sheet1!A1:D8", End.ToString("yyyy-MM-dd"), "40"), (aTrend.ChartSource, aTrend.ChartCells["A8"], aTrend.ChartCells["D8"]));
            Assert.Equal(("P3", "21", "7.5%"), (Cell(aReport, 9, 7, 2, 2), Cell(aReport, 9, 7, 2, 3), Cell(aReport, 9, 7, 2, 4)));
            Assert.Equal(("K12", "K2"), (Cell(aReport, 10, 7, 2, 4), Cell(aReport, 11, 5, 2, 4)));
            Assert.Equal(("花店", "50"), (aReport.Slides[12].Shapes[8].ChartCells["A2"], aReport.Slides[12].Shapes[8].ChartCells["B2"]));

            // a budget of 40 is reached on each of the period's 7 days
            QH360Store aStore = QH360Store.Load(Account);
            aStore.Account.budget = 40;
            aStore.Save(Account);
            OptimizeReportPPT.CreateReportWork(Mate(aConfig), aConfig, out aPath);
            Assert.Equal("7", Cell(new Application().Presentations.Open(aPath), 4, 6, 2, 4));
        }

        [Fact]
        public void PdfReportIsSavedBesideTheTemplateCopy()
        {
            SeedAccount(20);
            OptimizeReportConfig aConfig = Config(FileExtension.PDF);
            Download(aConfig);

            ActionResult aResult = OptimizeReportPDF.CreateReportWork(Mate(aConfig), aConfig, out string aPath);

            Assert.Equal((ResultStatus.OK, Path.Combine(BGlobalConfig.ReportFileFolder, aConfig.FileName + ".pdf")), (aResult.Status, aPath));
            Presentation aReport = new Application().Presentations.Open(aPath);
            // both periods spend at least the budget of 20 on each of their 7 days
            Assert.Equal((nameof(PpSaveAsFileType.ppSaveAsPDF), "280", "7"), (aReport.Format, Cell(aReport, 3, 5, 4, 2), Cell(aReport, 4, 6, 2, 4)));
        }

        [Fact]
        public void PagesSwitchedOffAreLeftOutAndNoBudgetGivesNoBrokenRatio()
        {
            SeedAccount(0);
            OptimizeReportConfig aConfig = Config(FileExtension.PPTX);
            aConfig.IsCircleDate = false;
            aConfig.IsCost = false;
            aConfig.IsTopSearchword = false;
            Download(aConfig);

            ActionResult aResult = OptimizeReportPPT.CreateReportWork(Mate(aConfig), aConfig, out string aPath);

            Assert.Equal(ResultStatus.OK, aResult.Status);
            Presentation aReport = new Application().Presentations.Open(aPath);
            Assert.Equal(11, aReport.Slides.Count);
            Assert.Equal(4, aReport.Slides[3].Shapes[5].Table.Rows.Count);
            Assert.Equal(("0", "0%"), (Cell(aReport, 4, 6, 2, 2), Cell(aReport, 4, 6, 2, 3)));
            Assert.Equal("消费走势", aReport.Slides[5].Shapes[1].Text);
        }

        [Fact]
        public void CancelledTaskGivesNoReport()
        {
            OptimizeReportConfig aConfig = Config(FileExtension.PPTX);
            TaskMate aMate = Mate(aConfig);
            aMate.TaskCancel = true;

            ActionResult aResult = OptimizeReportPPT.CreateReportWork(aMate, aConfig, out string aPath);

            Assert.Equal((ResultStatus.Exception, ""), (aResult.Status, aPath));
            Assert.False(Directory.Exists(BGlobalConfig.ReportFileFolder));
        }
    }
}
