/*
 * Builds an account optimization slide deck from a PPTX template. It copies the template to a
 * report file and loads current-period and reference-period statistics through
 * OptimizeReportCommon.GetOptimizeReportData. It then aggregates them into totals, ratios and
 * period-over-period changes, and writes them into text shapes, tables and chart data on fixed
 * slides. Each optional section is driven by a flag on OptimizeReportConfig; a disabled or empty
 * section has its slide deleted and the running page counter stepped back, so later sections still
 * address the right slide. The TaskMate cancel flag is polled between stages, and the BPPTHelper
 * is closed in a finally block on every exit once it exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Pro.Common;
using Report.Model;
using Report.Model.Common;
using Report.Model.MAccount;
using Report.Model.MPlan;
using Report.Model.MKeyword;
using Report.Model.MQueryword;
using Report.Model.MRegion;
using Report.Bll.BCommons;
using Report.Bll.Log;


namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// Holds one static entry point plus a division helper; all working state lives in locals of
    /// CreateReportWork, so concurrent calls share no state held in this class.
    /// </summary>
    public class OptimizeReportPPT
    {
        /// <summary>
        /// 生成账户优化报表
        /// </summary>
        /// <param name="aTaskMate"></param>
        /// <param name="aReportInfo"></param>
        /// <returns></returns>
        public static ActionResult CreateReportWork(TaskMate aTaskMate, OptimizeReportConfig aReportInfo, out string aSavePath)
        {
            // The out path stays empty on every failure and cancellation path and is set only just
            // before the OK result, so callers should read it only when Status is OK.
            aSavePath = "";

            // Declared outside the try so the finally block can reach it; it stays null if the
            // method returns before the copied file is opened, and then nothing is closed.
            BCommons.BPPTHelper hPPTHelper = null;

            OptimizeReportData hOptimizeReportData = null;
            // 1-based index of the slide currently being filled. Each section advances it, and a
            // deleted slide steps it back, because the slides after a deleted one move up by one
            // place.
            int hPageNumber = 0;

            // Selects the account-level data source, keyed by the task's account id; it is passed
            // unchanged to the data fetch below.
            DBKey hDBKey = new DBKey()
            {
                Key = aTaskMate.TaskAccountID.ToString(),
                DBType = Report.Model.CommEnum.EDBType.Account
            };

            //操作取消
            if (aTaskMate.TaskCancel)
            {
                // Cancellation is checked here before any file work, and again after each costly
                // stage; every cancel returns an Exception status with the same message rather
                // than a distinct cancelled status.
                return new ActionResult()
                {
                    Status = ResultStatus.Exception,
                    ErrorMessage = "取消操作"
                };
            }
            try
            {
                //计算周期长度
                TimeSpan hSpan = aReportInfo.CurrentEndDate - aReportInfo.CurrentStartDate;
                // Inclusive day count. With start and end six days apart, hSpan.Days is 6 and
                // dayCount is 7. This value sizes the daily chart ranges and multiplies the daily
                // budget.
                int dayCount = hSpan.Days + 1;

                //设置文件文件路径
                string hTemplatesFilePath = BGlobalConfig.AccountAnalysisReportPPT;
                string hReportFilePath = "";
                // Copies the template to a new file named from the config with the PPTX extension.
                // The resulting path comes back in hReportFilePath; that file is then opened,
                // edited and saved over at the end.
                if (!BCommon.InitReportFile(hTemplatesFilePath, aReportInfo.FileName, FileExtension.PPTX.GetAttachBinderData(), out hReportFilePath))
                {
                    return new ActionResult()
                    {
                        Status = ResultStatus.Exception,
                        ErrorMessage = "模板初始化失败"
                    };
                }
                // A successful init is not enough on its own: the copied file must also exist
                // before BPPTHelper opens it.
                if (!File.Exists(hReportFilePath))
                {
                    return new ActionResult()
                    {
                        Status = ResultStatus.Exception,
                        ErrorMessage = "文件创建失败"
                    };
                }
                //操作取消
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult()
                    {
                        Status = ResultStatus.Exception,
                        ErrorMessage = "取消操作"
                    };
                }

                //获取PPT对象实体
                hPPTHelper = new BCommons.BPPTHelper(hReportFilePath);

                #region 数据提前获取
                // This empty instance is replaced, because the out argument of the fetch below
                // must assign the variable.
                hOptimizeReportData = new OptimizeReportData();

                // Loads all the data read later in one call: current and reference account rows
                // split by device, plans, keywords, query words and the account summary. No
                // further data is fetched while slides are being written.
                if (!OptimizeReportCommon.GetOptimizeReportData(hDBKey, aReportInfo, out hOptimizeReportData))
                {
                    return new ActionResult()
                    {
                        Status = ResultStatus.Exception,
                        ErrorMessage = "数据获取失败"
                    };
                }

                //操作取消
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult()
                    {
                        Status = ResultStatus.Exception,
                        ErrorMessage = "取消操作"
                    };
                }

                #endregion

                #region 获取图表数据和表格数据
                // Two-line label (start date, then end date, in yyyy-MM-dd) written into cell
                // (1,1) of the overview, budget and cost tables.
                StringBuilder hDateTimeStringBuilder = new StringBuilder();
                hDateTimeStringBuilder.AppendLine("开始时间:" + aReportInfo.CurrentStartDate.ToString("yyyy-MM-dd"));
                hDateTimeStringBuilder.Append("结束时间:" + aReportInfo.CurrentEndDate.ToString("yyyy-MM-dd"));
                string hDateTimeString = hDateTimeStringBuilder.ToString();

                // Six aggregates cover the current and reference periods, each as PC, mobile and
                // overall. A list that is null or empty leaves its aggregate as freshly
                // constructed, so later ratios use whatever those defaults hold.
                MAccountRpt hPCRpt = new MAccountRpt();
                MAccountRpt hMobileRpt = new MAccountRpt();
                MAccountRpt hCurrentRpt = new MAccountRpt();
                MAccountRpt hPCRefRpt = new MAccountRpt();
                MAccountRpt hMobileRefRpt = new MAccountRpt();
                MAccountRpt hRefRpt = new MAccountRpt();

                //当前账户报告
                if (hOptimizeReportData.List_AccountRpt != null && hOptimizeReportData.List_AccountRpt.Count > 0)
                {
                    // Overall current totals are summed across the daily rows of the current list.
                    double hTotalCost = hOptimizeReportData.List_AccountRpt.Select(acc => acc.RCost).Sum();
                    hCurrentRpt.RCost = hTotalCost;
                    long hTotalImpression = hOptimizeReportData.List_AccountRpt.Select(acc => acc.RImpression).Sum();
                    hCurrentRpt.RImpression = hTotalImpression;
                    long hTotalClick = hOptimizeReportData.List_AccountRpt.Select(acc => acc.RClick).Sum();
                    hCurrentRpt.RClick = hTotalClick;
                    // CTR is clicks over impressions and CPC is cost over clicks. For example, 50
                    // clicks on 2000 impressions with a cost of 100 give a CTR of 0.025 and a CPC
                    // of 2. Zero impressions or zero clicks give 0 through GetDividedNum.
                    hCurrentRpt.RCtr = GetDividedNum(hCurrentRpt.RClick, hCurrentRpt.RImpression);
                    hCurrentRpt.RCpc = GetDividedNum(hCurrentRpt.RCost, hCurrentRpt.RClick);
                }
                //当前PC账户报告
                if (hOptimizeReportData.List_AccountRpt_PC != null && hOptimizeReportData.List_AccountRpt_PC.Count > 0)
                {
                    // Same summation over the PC rows only; these totals feed the PC row of the
                    // overview table and the PC share of spend.
                    double hTotalCost = hOptimizeReportData.List_AccountRpt_PC.Select(acc => acc.RCost).Sum();
                    hPCRpt.RCost = hTotalCost;
                    long hTotalImpression = hOptimizeReportData.List_AccountRpt_PC.Select(acc => acc.RImpression).Sum();
                    hPCRpt.RImpression = hTotalImpression;
                    long hTotalClick = hOptimizeReportData.List_AccountRpt_PC.Select(acc => acc.RClick).Sum();
                    hPCRpt.RClick = hTotalClick;
                    hPCRpt.RCtr = GetDividedNum(hPCRpt.RClick, hPCRpt.RImpression);
                    hPCRpt.RCpc = GetDividedNum(hPCRpt.RCost, hPCRpt.RClick);
                }
                //当前Mobile账户报告
                if (hOptimizeReportData.List_AccountRpt_Mobile != null && hOptimizeReportData.List_AccountRpt_Mobile.Count > 0)
                {
                    // Same summation over the mobile rows; these totals feed the mobile row of the
                    // overview table.
                    double hTotalCost = hOptimizeReportData.List_AccountRpt_Mobile.Select(acc => acc.RCost).Sum();
                    hMobileRpt.RCost = hTotalCost;
                    long hTotalImpression = hOptimizeReportData.List_AccountRpt_Mobile.Select(acc => acc.RImpression).Sum();
                    hMobileRpt.RImpression = hTotalImpression;
                    long hTotalClick = hOptimizeReportData.List_AccountRpt_Mobile.Select(acc => acc.RClick).Sum();
                    hMobileRpt.RClick = hTotalClick;
                    hMobileRpt.RCtr = GetDividedNum(hMobileRpt.RClick, hMobileRpt.RImpression);
                    hMobileRpt.RCpc = GetDividedNum(hMobileRpt.RCost, hMobileRpt.RClick);
                }
                //之前账户报告
                if (hOptimizeReportData.RefList_AccountRpt != null && hOptimizeReportData.RefList_AccountRpt.Count > 0)
                {
                    // Reference-period overall totals. They serve as the denominators of the
                    // period-over-period changes on the overview and cost slides, and as the
                    // reference spend for the budget figures.
                    double hTotalCost = hOptimizeReportData.RefList_AccountRpt.Select(acc => acc.RCost).Sum();
                    hRefRpt.RCost = hTotalCost;
                    long hTotalImpression = hOptimizeReportData.RefList_AccountRpt.Select(acc => acc.RImpression).Sum();
                    hRefRpt.RImpression = hTotalImpression;
                    long hTotalClick = hOptimizeReportData.RefList_AccountRpt.Select(acc => acc.RClick).Sum();
                    hRefRpt.RClick = hTotalClick;
                    hRefRpt.RCtr = GetDividedNum(hRefRpt.RClick, hRefRpt.RImpression);
                    hRefRpt.RCpc = GetDividedNum(hRefRpt.RCost, hRefRpt.RClick);
                }
                //之前PC账户报告
                if (hOptimizeReportData.RefList_AccountRpt_PC != null && hOptimizeReportData.RefList_AccountRpt_PC.Count > 0)
                {
                    // Reference-period PC totals, used for the reference PC share of spend in
                    // hPCPreRatio.
                    double hTotalCost = hOptimizeReportData.RefList_AccountRpt_PC.Select(acc => acc.RCost).Sum();
                    hPCRefRpt.RCost = hTotalCost;
                    long hTotalImpression = hOptimizeReportData.RefList_AccountRpt_PC.Select(acc => acc.RImpression).Sum();
                    hPCRefRpt.RImpression = hTotalImpression;
                    long hTotalClick = hOptimizeReportData.RefList_AccountRpt_PC.Select(acc => acc.RClick).Sum();
                    hPCRefRpt.RClick = hTotalClick;
                    hPCRefRpt.RCtr = GetDividedNum(hPCRefRpt.RClick, hPCRefRpt.RImpression);
                    hPCRefRpt.RCpc = GetDividedNum(hPCRefRpt.RCost, hPCRefRpt.RClick);
                }
                //之前Mobile账户报告
                if (hOptimizeReportData.RefList_AccountRpt_Mobile != null && hOptimizeReportData.RefList_AccountRpt_Mobile.Count > 0)
                {
                    // Reference-period mobile totals; only their CTR is carried further, into
                    // hPCPreRatioRefMobile.
                    double hTotalCost = hOptimizeReportData.RefList_AccountRpt_Mobile.Select(acc => acc.RCost).Sum();
                    hMobileRefRpt.RCost = hTotalCost;
                    long hTotalImpression = hOptimizeReportData.RefList_AccountRpt_Mobile.Select(acc => acc.RImpression).Sum();
                    hMobileRefRpt.RImpression = hTotalImpression;
                    long hTotalClick = hOptimizeReportData.RefList_AccountRpt_Mobile.Select(acc => acc.RClick).Sum();
                    hMobileRefRpt.RClick = hTotalClick;
                    hMobileRefRpt.RCtr = GetDividedNum(hMobileRefRpt.RClick, hMobileRefRpt.RImpression);
                    hMobileRefRpt.RCpc = GetDividedNum(hMobileRefRpt.RCost, hMobileRefRpt.RClick);
                }

                //数据初始化
                double hPCRatio = BCommon.GetDoubleValue(GetDividedNum(hPCRpt.RCost, hCurrentRpt.RCost), 4);
                // The mobile share is taken as the complement of the PC share rather than from
                // mobile cost. With PC cost 300 of an overall 1000, the shares are 0.3 and 0.7.
                // When the overall cost is 0, the PC share is 0 and this gives 1.
                double hMobileRation = (1 - hPCRatio);
                // CTRs for PC, mobile and overall are passed through GetDoubleValue with 4 as
                // precision before they are displayed and compared.
                double hPCRatioRef = BCommon.GetDoubleValue(hPCRpt.RCtr, 4);
                double hPCRatioRefMobile = BCommon.GetDoubleValue(hMobileRpt.RCtr, 4);
                double hPCRatioRefCurrent = BCommon.GetDoubleValue(hCurrentRpt.RCtr, 4);

                // Reference-period PC share of spend, with its complement on the next line; both
                // are compared with the current shares on the cost slide.
                double hPCPreRatio = BCommon.GetDoubleValue(GetDividedNum(hPCRefRpt.RCost, hRefRpt.RCost), 4);
                double hPCPreRation = (1 - hPCPreRatio);
                double hPCPreRatioRefPC = BCommon.GetDoubleValue(hPCRefRpt.RCtr, 4);
                double hPCPreRatioRefMobile = BCommon.GetDoubleValue(hMobileRefRpt.RCtr, 4);
                double hPCPreRatioRefCurrent = BCommon.GetDoubleValue(hRefRpt.RCtr, 4);

                // Budget figures for the current period. hDayTotal is the daily budget times the
                // day count, and hDayAvg is actual spend over that total. A budget of 500 over 7
                // days gives 3500, and spend of 2800 then gives 0.8.
                double hDayAvg = 0;
                double hDayTotal = 0;
                double hDayBudget = 0;
                double hDayRatio = 0;
                double hCurrentDayCost = hCurrentRpt.RCost;
                hDayTotal = dayCount * hOptimizeReportData.AccountSevenRpt.Budget;
                hDayBudget = BCommon.GetDoubleValue(hOptimizeReportData.AccountSevenRpt.Budget, 2);
                hDayAvg = BCommon.GetDoubleValue(GetDividedNum(hCurrentDayCost, hDayTotal), 4);
                // Counts days in the current list whose cost reached the daily budget as adjusted
                // to 2 decimals. With a budget of 500 and daily costs of 480, 500 and 620, the
                // count is 2. A zero budget skips the count and yields 0.
                hDayRatio = hDayBudget > 0 ? hOptimizeReportData.List_AccountRpt.Count(c => c.RCost >= hDayBudget) : 0;

                // Same budget figures for the reference period. The budget and the day count are
                // the current ones, so only the reference spend and the reference day rows differ.
                double hDayAvgRef = 0;
                double hDayTotalRef = 0;
                double hDayBudgetRef = 0;
                double hDayRatioRef = 0;
                double hPreDayCost = hRefRpt.RCost;
                hDayTotalRef = dayCount * hOptimizeReportData.AccountSevenRpt.Budget;
                hDayBudgetRef = BCommon.GetDoubleValue(hOptimizeReportData.AccountSevenRpt.Budget, 2);
                hDayAvgRef = BCommon.GetDoubleValue(GetDividedNum(hPreDayCost, hDayTotalRef), 4);
                // Counts reference days at or over the same daily budget; the budget slide
                // compares this count with hDayRatio.
                hDayRatioRef = hDayBudgetRef > 0 ? hOptimizeReportData.RefList_AccountRpt.Count(c => c.RCost >= hDayBudgetRef) : 0;

                //每天数据
                Dictionary<DateTime, MAccountRpt> ValueDicPCCostInfo = new Dictionary<DateTime, MAccountRpt>();
                Dictionary<DateTime, MAccountRpt> ValueDicMobileCostInfo = new Dictionary<DateTime, MAccountRpt>();

                // Lookups below use d.Date, so a row matches only when its RDate equals that date
                // with no time part.
                hOptimizeReportData.List_AccountRpt_PC.ForEach(c =>
                {
                    ValueDicPCCostInfo[c.RDate] = c;
                });
                hOptimizeReportData.List_AccountRpt_Mobile.ForEach(c =>
                {
                    ValueDicMobileCostInfo[c.RDate] = c;
                });
                #endregion

                #region 报告详情
                // Slide 1 is the title slide. Text shape 4 gets the report title, and text shape 3
                // gets lines for company, date range, account name and email.
                hPageNumber = 0;
                hPageNumber++;
                //基础设置
                int hTableIndex = 0;
                string hCompanyName = "";
                string hAccountEmail = "";
                string hAccountName = "";
                // A missing account summary leaves these three fields empty, so the title note is
                // still built.
                if (hOptimizeReportData.AccountSevenRpt != null)
                {
                    hCompanyName = hOptimizeReportData.AccountSevenRpt.CompanyName;
                    hAccountEmail = hOptimizeReportData.AccountSevenRpt.AccEmail;
                    hAccountName = hOptimizeReportData.AccountSevenRpt.AccName;
                }
                string hReportTitle = "360点睛账户优化报告";
                StringBuilder hNoteStringBuilder = new StringBuilder();
                hNoteStringBuilder.AppendLine("公司名称:" + hCompanyName);
                hNoteStringBuilder.AppendLine("时间范围:" + aReportInfo.CurrentStartDate.ToString("yyyy-MM-dd") + "到" + aReportInfo.CurrentEndDate.ToString("yyyy-MM-dd"));
                hNoteStringBuilder.AppendLine("账户名称:" + hAccountName);
                hNoteStringBuilder.Append("电子邮箱:" + hAccountEmail);
                string hReportNote = hNoteStringBuilder.ToString();

                hTableIndex = 4;
                hPPTHelper.SetTextValue(hPageNumber, hTableIndex, hReportTitle);
                hTableIndex = 3;
                hPPTHelper.SetTextValue(hPageNumber, hTableIndex, hReportNote);

                //账户整体情况
                hPageNumber++;
                // The two increments move from slide 1 to slide 3; slide 2 is not touched and
                // keeps its template content.
                hPageNumber++;
                // Account overview slide. Table shape 4 takes the header built below and, in its
                // second row, the account name, status, budget and other AccountSevenRpt fields.
                // Table shape 5 takes PC, mobile and overall rows of cost, impressions, clicks,
                // CPC and CTR, plus an optional change row.
                if (aReportInfo.IsTotalView)
                {
                    hTableIndex = 0;
                    string hName = hOptimizeReportData.AccountSevenRpt.AccName;
                    string hStatus = hOptimizeReportData.AccountSevenRpt.AccStatus;
                    string hDaysCost = "";
                    // The budget is formatted with 0 decimals and a per-day suffix, unlike the 2
                    // decimals used for the other money values.
                    hDaysCost = BCommon.GetDoubleString(hOptimizeReportData.AccountSevenRpt.Budget, 0) + "/天";
                    string hAllCost = BCommon.GetDoubleString(hOptimizeReportData.AccountSevenRpt.Blance, 2);
                    string hSevenCostAvg = BCommon.GetDoubleString(hOptimizeReportData.AccountSevenRpt.SevenCostAvg, 2);
                    string hSurplusDays = hOptimizeReportData.AccountSevenRpt.LeftDaysString;
                    hTableIndex = 4;
                    // The header for the seven-day average is built from the clock, not from the
                    // report range. It spans today minus 7 days to today minus 1 day, in MM-dd
                    // form.
                    string hCostTitle = "最近7天日均消耗\n(" + DateTime.Now.Date.AddDays(-7).ToString("MM-dd") + "/" + DateTime.Now.Date.AddDays(-1).ToString("MM-dd") + ")";
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 1, 5, hCostTitle);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 1, hName);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 2, hStatus);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 3, hDaysCost);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 4, hAllCost);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 5, hSevenCostAvg);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 6, hSurplusDays);

                    hTableIndex = 5;
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 1, 1, hDateTimeString);
                    string hTemp = BCommon.GetDoubleString(hPCRpt.RCost, 2);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 2, hTemp);
                    // Counts are written with plain ToString; money values go through
                    // GetDoubleString with 2 decimals, and CTRs go through GetRatioString.
                    hTemp = hPCRpt.RImpression.ToString();
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 3, hTemp);
                    hTemp = hPCRpt.RClick.ToString();
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 4, hTemp);
                    hTemp = BCommon.GetDoubleString(hPCRpt.RCpc, 2);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 5, hTemp);
                    hTemp = BCommon.GetRatioString(hPCRatioRef);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 2, 6, hTemp);

                    hTemp = BCommon.GetDoubleString(hMobileRpt.RCost, 2);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 3, 2, hTemp);
                    hTemp = hMobileRpt.RImpression.ToString();
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 3, 3, hTemp);
                    hTemp = hMobileRpt.RClick.ToString();
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 3, 4, hTemp);
                    hTemp = BCommon.GetDoubleString(hMobileRpt.RCpc, 2);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 3, 5, hTemp);
                    hTemp = BCommon.GetRatioString(hPCRatioRefMobile);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 3, 6, hTemp);

                    hTemp = BCommon.GetDoubleString(hCurrentRpt.RCost, 2);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 4, 2, hTemp);
                    hTemp = hCurrentRpt.RImpression.ToString();
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 4, 3, hTemp);
                    hTemp = hCurrentRpt.RClick.ToString();
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 4, 4, hTemp);
                    hTemp = BCommon.GetDoubleString(hCurrentRpt.RCpc, 2);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 4, 5, hTemp);
                    hTemp = BCommon.GetRatioString(hPCRatioRefCurrent);
                    hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 4, 6, hTemp);

                    // Row 5 shows the period-over-period change as (current - reference) /
                    // reference; a cost of 1200 against 1000 gives 0.2. A zero reference yields 0
                    // instead of a division. When comparison is off, the row is deleted from the
                    // table.
                    if (aReportInfo.IsCircleDate)
                    {
                        double hSub = hCurrentRpt.RCost - hRefRpt.RCost;
                        hTemp = BCommon.GetRelativeCircleString(hRefRpt.RCost == 0 ? 0 : hSub / hRefRpt.RCost);
                        hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 5, 2, hTemp);
                        hSub = hCurrentRpt.RImpression - hRefRpt.RImpression;
                        hTemp = BCommon.GetRelativeCircleString(hRefRpt.RImpression == 0 ? 0 : hSub / hRefRpt.RImpression);
                        hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 5, 3, hTemp);
                        hSub = hCurrentRpt.RClick - hRefRpt.RClick;
                        hTemp = BCommon.GetRelativeCircleString(hRefRpt.RClick == 0 ? 0 : hSub / hRefRpt.RClick);
                        hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 5, 4, hTemp);
                        hSub = hCurrentRpt.RCpc - hRefRpt.RCpc;
                        hTemp = BCommon.GetRelativeCircleString(hRefRpt.RCpc == 0 ? 0 : hSub / hRefRpt.RCpc);
                        hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 5, 5, hTemp);
                        // The CTR change uses the precision-adjusted CTRs computed earlier, not
                        // the raw aggregates.
                        hSub = hPCRatioRefCurrent - hPCPreRatioRefCurrent;
                        hTemp = BCommon.GetRelativeCircleString(hPCPreRatioRefCurrent == 0 ? 0 : hSub / hPCPreRatioRefCurrent);
                        hPPTHelper.SetTableValue(hPageNumber, hTableIndex, 5, 6, hTemp);
                    }
                    else
                    {
                        hPPTHelper.DeleteRow(hPageNumber, hTableIndex, 5);
                    }
                }
                else
                {
                    // Deleting the slide moves later slides up, so the counter is stepped back and
                    // the next increment lands on the slide that took this one's place. With the
                    // overview off, slide 3 is deleted, the counter returns to 2, and the budget
                    // section then works on the new slide 3.
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //预算使用情况
                hPageNumber++;
                // Budget slide. Table shape 6 gets the daily budget, the spend-to-budget ratio and
                // the count of days at or over budget. Chart shape 7 gets a two-slice split of
                // used and unused budget.
                if (aReportInfo.IsBudget)
                {
                    int hPPTIndex = 0;
                    hPPTIndex = 6;
                    hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 1, 1, hDateTimeString);
                    string hNow = "";
                    hNow = BCommon.GetDoubleString(hDayBudget, 2);
                    hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 2, 2, hNow);
                    hNow = BCommon.GetRatioString(hDayAvg);
                    hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 2, 3, hNow);
                    hNow = hDayRatio.ToString();
                    hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 2, 4, hNow);

                    if (aReportInfo.IsCircleDate)
                    {
                        double hSub = hDayBudget - hDayBudgetRef;
                        // The budget changes use the same zero-guarded relative formula as the
                        // overview change row.
                        hNow = BCommon.GetRelativeCircleString(hDayBudgetRef == 0 ? 0 : hSub / hDayBudgetRef);
                        hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 3, 2, hNow);
                        hSub = hDayAvg - hDayAvgRef;
                        hNow = BCommon.GetRelativeCircleString(hDayAvgRef == 0 ? 0 : hSub / hDayAvgRef);
                        hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 3, 3, hNow);
                        hSub = hDayRatio - hDayRatioRef;
                        hNow = BCommon.GetRelativeCircleString(hDayRatioRef == 0 ? 0 : hSub / hDayRatioRef);
                        hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 3, 4, hNow);
                    }
                    else
                    {
                        hPPTHelper.DeleteRow(hPageNumber, hPPTIndex, 3);
                    }

                    hPPTIndex = 7;
                    // The chart data range A1:B3 keeps row 1 for headers, so B2 receives the used
                    // share and B3 its complement; an hDayAvg of 0.8 writes 0.8 and 0.2. Values
                    // are written between InitChart and CommitChartValue.
                    hPPTHelper.InitChart(hPageNumber, hPPTIndex, "A1", "B3");
                    hPPTHelper.SetChartValue("B2", BCommon.GetRatioString(hDayAvg));
                    hPPTHelper.SetChartValue("B3", BCommon.GetRatioString(1 - hDayAvg));
                    hPPTHelper.CommitChartValue();
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //消耗情况
                hPageNumber++;
                // Cost slide. Table shape 6 gets the overall spend and the PC and mobile shares,
                // and chart shape 7 gets the PC/mobile split.
                if (aReportInfo.IsCost)
                {
                    int hPPTIndex = 0;
                    hPPTIndex = 6;
                    hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 1, 1, hDateTimeString);
                    string hNow = BCommon.GetDoubleString(hCurrentRpt.RCost, 2);
                    hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 2, 2, hNow);
                    hNow = BCommon.GetRatioString(hPCRatio);
                    hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 2, 3, hNow);
                    hNow = BCommon.GetRatioString(hMobileRation);
                    hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 2, 4, hNow);

                    if (aReportInfo.IsCircleDate)
                    {
                        double hSub = hCurrentRpt.RCost - hRefRpt.RCost;
                        hNow = BCommon.GetRelativeCircleString(hRefRpt.RCost == 0 ? 0 : hSub / hRefRpt.RCost);
                        hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 3, 2, hNow);
                        // Share changes are relative changes of the shares themselves; a PC share
                        // that moves from 0.4 to 0.3 gives -0.25.
                        hSub = hPCRatio - hPCPreRatio;
                        hNow = BCommon.GetRelativeCircleString(hPCPreRatio == 0 ? 0 : hSub / hPCPreRatio);
                        hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 3, 3, hNow);
                        hSub = hMobileRation - hPCPreRation;
                        hNow = BCommon.GetRelativeCircleString(hPCPreRation == 0 ? 0 : hSub / hPCPreRation);
                        hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, 3, 4, hNow);
                    }
                    else
                    {
                        hPPTHelper.DeleteRow(hPageNumber, hPPTIndex, 3);
                    }

                    hPPTIndex = 7;
                    hPPTHelper.InitChart(hPageNumber, hPPTIndex, "A1", "B3");
                    hPPTHelper.SetChartValue("B2", BCommon.GetRatioString(hPCRatio));
                    hPPTHelper.SetChartValue("B3", BCommon.GetRatioString(1 - hPCRatio));
                    hPPTHelper.CommitChartValue();
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //消费走势
                hPageNumber++;
                // Daily trend slide, shown only when IsCostView is set. The chart range
                // A1:D(dayCount+1) holds a header row and one row per day; 7 days give A1:D8, with
                // data in rows 2 to 8.
                if (aReportInfo.IsCostView)
                {
                    int hPPTIndex = 0;
                    hPPTIndex = 7;
                    hPPTHelper.InitChart(hPageNumber, hPPTIndex, "A1", "D" + (dayCount + 1));
                    int index = 2;

                    // Walks every calendar day of the range, including days with no rows, which
                    // get 0 for both devices. The total column is the sum of that day's PC and
                    // mobile cost.
                    for (DateTime d = aReportInfo.CurrentStartDate.Date; d <= aReportInfo.CurrentEndDate.Date; d = d.AddDays(1))
                    {
                        string dataFormat = d.ToString("yyyy-MM-dd");
                        double pcValue = 0;
                        double mobileValue = 0;
                        double totalValue = 0;

                        DateTime dateT = d.Date;

                        if (ValueDicPCCostInfo.ContainsKey(dateT))
                        {
                            pcValue = ValueDicPCCostInfo[dateT].RCost;
                        }
                        if (ValueDicMobileCostInfo.ContainsKey(dateT))
                        {
                            mobileValue = ValueDicMobileCostInfo[dateT].RCost;
                        }

                        totalValue = pcValue + mobileValue;

                        string pcString = BCommon.GetDoubleString(pcValue, 2);
                        string mobileString = BCommon.GetDoubleString(mobileValue, 2);
                        string totalString = BCommon.GetDoubleString(totalValue, 2);

                        // index starts at 2 and advances once per day, so each day sits on its own
                        // row below the header.
                        hPPTHelper.SetChartValue("A" + index, dataFormat);
                        hPPTHelper.SetChartValue("B" + index, pcString);
                        hPPTHelper.SetChartValue("C" + index, mobileString);
                        hPPTHelper.SetChartValue("D" + index, totalString);

                        index++;
                    }
                    hPPTHelper.CommitChartValue();
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //CPC
                hPageNumber++;
                // Second daily slide, also gated by IsCostView. Column B gets each day's PC cost
                // and column C the PC click-through ratio. A day with no clicks or no impressions
                // shows a ratio of 0.
                if (aReportInfo.IsCostView)
                {
                    int hPPTIndex = 0;
                    hPPTIndex = 7;
                    hPPTHelper.InitChart(hPageNumber, hPPTIndex, "A1", "C" + (dayCount + 1));
                    int index = 2;

                    for (DateTime d = aReportInfo.CurrentStartDate.Date; d <= aReportInfo.CurrentEndDate.Date; d = d.AddDays(1))
                    {
                        string dataFormat = d.ToString("yyyy-MM-dd");

                        Double costCpc = 0;
                        Int64 costClick = 0;
                        Int64 costImpression = 0;

                        Double dataCtr = 0;

                        DateTime dateT = d.Date;
                        if (ValueDicPCCostInfo.ContainsKey(dateT))
                        {
                            costCpc = ValueDicPCCostInfo[dateT].RCost;
                            costClick = ValueDicPCCostInfo[dateT].RClick;
                            costImpression = ValueDicPCCostInfo[dateT].RImpression;
                        }
                        // This explicit zero check comes before the division. GetDividedNum
                        // already returns 0 for zero impressions, and zero clicks give 0 either
                        // way.
                        if (costClick == 0 || costImpression == 0)
                        {
                            dataCtr = 0;
                        }
                        else
                        {
                            dataCtr = BCommon.GetDoubleValue(GetDividedNum(costClick, costImpression), 4);
                        }

                        string costCpcString = BCommon.GetDoubleString(costCpc, 2);
                        string dataCtrString = BCommon.GetRatioString(dataCtr);

                        hPPTHelper.SetChartValue("A" + index, dataFormat);
                        hPPTHelper.SetChartValue("B" + index, costCpcString);
                        hPPTHelper.SetChartValue("C" + index, dataCtrString);

                        index++;
                    }
                    hPPTHelper.CommitChartValue();
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //CTR
                hPageNumber++;
                // Third daily slide, also gated by IsCostView and built the same way from the
                // mobile rows: column B gets mobile cost and column C the mobile click-through
                // ratio.
                if (aReportInfo.IsCostView)
                {
                    int hPPTIndex = 0;
                    hPPTIndex = 7;
                    hPPTHelper.InitChart(hPageNumber, hPPTIndex, "A1", "C" + (dayCount + 1));
                    int index = 2;

                    for (DateTime d = aReportInfo.CurrentStartDate.Date; d <= aReportInfo.CurrentEndDate.Date; d = d.AddDays(1))
                    {
                        string dataFormat = d.ToString("yyyy-MM-dd");

                        Double costCtr = 0;
                        Int64 costClick = 0;
                        Int64 costImpression = 0;

                        Double dataCtr = 0;

                        DateTime dateT = d.Date;
                        if (ValueDicMobileCostInfo.ContainsKey(dateT))
                        {
                            costCtr = ValueDicMobileCostInfo[dateT].RCost;
                            costClick = ValueDicMobileCostInfo[dateT].RClick;
                            costImpression = ValueDicMobileCostInfo[dateT].RImpression;
                        }
                        if (costClick == 0 || costImpression == 0)
                        {
                            dataCtr = 0;
                        }
                        else
                        {
                            dataCtr = BCommon.GetDoubleValue(GetDividedNum(costClick, costImpression), 4);
                        }

                        string costCtrString = BCommon.GetDoubleString(costCtr, 2);
                        string dataCtrString = BCommon.GetRatioString(dataCtr);

                        hPPTHelper.SetChartValue("A" + index, dataFormat);
                        hPPTHelper.SetChartValue("B" + index, costCtrString);
                        hPPTHelper.SetChartValue("C" + index, dataCtrString);

                        index++;
                    }
                    hPPTHelper.CommitChartValue();
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //计划排名
                hPageNumber++;
                // Plan ranking slide. When plans exist, chart shape 8 gets each plan's name and
                // its share of current overall cost from row 2, and table shape 7 gets one row per
                // plan. A null or empty plan list leaves the slide with its template content.
                if (aReportInfo.IsTopData)
                {
                    int hPPTIndex = 0;

                    hPPTIndex = 8;
                    if (hOptimizeReportData.List_PlanRpt != null && hOptimizeReportData.List_PlanRpt.Count > 0)
                    {
                        // The range ends at row 11, which gives ten data rows below the header
                        // row.
                        hPPTHelper.InitChart(hPageNumber, hPPTIndex, "A1", "B11");
                        int index = 2;
                        foreach (MPlan item in hOptimizeReportData.List_PlanRpt)
                        {
                            // A plan's share is its cost over the current overall cost: 250 of
                            // 1000 gives 0.25. A zero overall cost gives 0.
                            string hRatio = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RCost, hCurrentDayCost), 4));
                            hPPTHelper.SetChartValue("A" + index, item.PlanName);
                            hPPTHelper.SetChartValue("B" + index, hRatio);
                            index++;
                        }
                        hPPTHelper.CommitChartValue();

                        int hTempIndex = 1;
                        hPPTIndex = 7;
                        foreach (MPlan item in hOptimizeReportData.List_PlanRpt)
                        {
                            string hCost = BCommon.GetDoubleString(item.RCost, 2);
                            string hClick = item.RClick.ToString();
                            string hImpression = item.RImpression.ToString();
                            string hRatio = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RCost, hCurrentDayCost), 4));
                            string hCtr = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RClick, item.RImpression), 4));
                            // hTempIndex is advanced before writing. The first plan therefore
                            // lands on table row 2 with rank label 1, and the second on row 3 with
                            // label 2.
                            hTempIndex++;
                            hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, hTempIndex, 1, (hTempIndex - 1).ToString());
                            hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, hTempIndex, 2, item.PlanName);
                            hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, hTempIndex, 3, hCost);
                            hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, hTempIndex, 4, hRatio);
                            hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, hTempIndex, 5, hClick);
                            hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, hTempIndex, 6, hCtr);
                            hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, hTempIndex, 7, hImpression);
                        }
                    }
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //关键词排名
                hPageNumber++;
                // First keyword slide: at most the first ten keywords, in list order, go to table
                // shape 7 and chart shape 8. The chart is initialised and its B1 and C1 headers
                // set even when the keyword list is empty, but values are committed only when the
                // list has entries.
                if (aReportInfo.IsTopData)
                {
                    int hPPTIndex = 0;
                    hPPTIndex = 7;
                    hPPTHelper.InitChart(hPageNumber, 8, "A1", "D11");
                    hPPTHelper.SetChartValue("B1", "占总消耗比例");
                    hPPTHelper.SetChartValue("C1", "剩余比例");
                    if (hOptimizeReportData.List_KeywordRpt != null && hOptimizeReportData.List_KeywordRpt.Count > 0)
                    {
                        int hTempIndex = 1;
                        foreach (var item in hOptimizeReportData.List_KeywordRpt)
                        {
                            // Items after the tenth are still iterated but skipped; the next slide
                            // picks them up.
                            if (hTempIndex <= 10)
                            {
                                string hCost = BCommon.GetDoubleString(item.RCost, 2);
                                string hClick = item.RClick.ToString();
                                string hImpression = item.RImpression.ToString();
                                double hRatioTemp = BCommon.GetDoubleValue(GetDividedNum(item.RCost, hCurrentDayCost), 4);
                                string hRatio = BCommon.GetRatioString(hRatioTemp);
                                string hRatioS = BCommon.GetRatioString(1 - hRatioTemp);
                                string hCtr = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RClick, item.RImpression), 4));
                                int temp = hTempIndex + 1;
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 1, hTempIndex.ToString());
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 2, item.PlanName);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 3, item.GroupName);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 4, item.KeywordName);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 5, hImpression);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 6, hClick);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 7, hCtr);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 8, hCost);
                                // Chart rows are filled bottom-up: keyword 1 goes to row 11 and
                                // keyword 10 to row 2. Columns B and D both get the keyword's
                                // share of overall cost, and C gets the remainder; a share of 0.15
                                // writes 0.15, 0.85 and 0.15.
                                hPPTHelper.SetChartValue("A" + (12 - hTempIndex), item.KeywordName);
                                hPPTHelper.SetChartValue("B" + (12 - hTempIndex), hRatio);
                                hPPTHelper.SetChartValue("C" + (12 - hTempIndex), hRatioS);
                                hPPTHelper.SetChartValue("D" + (12 - hTempIndex), hRatio);
                                hTempIndex++;
                            }
                        }
                        hPPTHelper.CommitChartValue();
                    }
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //关键词排名
                hPageNumber++;
                // Second keyword slide, kept only when there are more than ten keywords; otherwise
                // it is deleted and the counter stepped back, as for a disabled section.
                if (aReportInfo.IsTopData)
                {
                    int hPPTIndex = 0;
                    hPPTIndex = 5;
                    int hIndex = 0;
                    if (hOptimizeReportData.List_KeywordRpt != null && hOptimizeReportData.List_KeywordRpt.Count > 10)
                    {
                        int hTempIndex = 1;

                        hPPTHelper.InitChart(hPageNumber, 6, "A1", "D11");
                        hPPTHelper.SetChartValue("B1", "占总消耗比例");
                        hPPTHelper.SetChartValue("C1", "剩余比例");

                        // hIndex counts every item, so writing starts at the eleventh keyword.
                        // hTempIndex restarts at 1, which puts the eleventh keyword on table row 2
                        // and chart row 11, and the twelfth on row 3 and chart row 10. Here the
                        // table is shape 5, the chart is shape 6, and column 1 is not written.
                        foreach (var item in hOptimizeReportData.List_KeywordRpt)
                        {
                            hIndex++;
                            if (hIndex > 10)
                            {
                                string hCost = BCommon.GetDoubleString(item.RCost, 2);
                                string hClick = item.RClick.ToString();
                                string hImpression = item.RImpression.ToString();
                                double hRatioTemp = BCommon.GetDoubleValue(GetDividedNum(item.RCost, hCurrentDayCost), 4);
                                string hRatio = BCommon.GetRatioString(hRatioTemp);
                                string hRatioS = BCommon.GetRatioString(1 - hRatioTemp);
                                string hCtr = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RClick, item.RImpression), 4));
                                int temp = hTempIndex + 1;
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 2, item.PlanName);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 3, item.GroupName);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 4, item.KeywordName);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 5, hImpression);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 6, hClick);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 7, hCtr);
                                hPPTHelper.SetTableValue(hPageNumber, hPPTIndex, temp, 8, hCost);
                                hPPTHelper.SetChartValue("A" + (12 - hTempIndex), item.KeywordName);
                                hPPTHelper.SetChartValue("B" + (12 - hTempIndex), hRatio);
                                hPPTHelper.SetChartValue("C" + (12 - hTempIndex), hRatioS);
                                hPPTHelper.SetChartValue("D" + (12 - hTempIndex), hRatio);
                                hTempIndex++;
                            }
                        }

                        hPPTHelper.CommitChartValue();
                    }
                    else
                    {
                        hPPTHelper.DeletePage(hPageNumber);
                        hPageNumber--;
                    }
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }

                //搜索词TOP
                hPageNumber++;
                // Search-term slide. When query words exist, chart shape 8 over A1:B21 gets each
                // term and its click count from row 2; a null or empty list deletes the slide.
                if (aReportInfo.IsTopSearchword)
                {
                    int hPPTIndex = 0;

                    hPPTIndex = 8;
                    if (hOptimizeReportData.List_QuerywordRpt != null && hOptimizeReportData.List_QuerywordRpt.Count > 0)
                    {
                        hPPTHelper.InitChart(hPageNumber, hPPTIndex, "A1", "B21");
                        int index = 2;
                        foreach (MQueryword item in hOptimizeReportData.List_QuerywordRpt)
                        {
                            hPPTHelper.SetChartValue("A" + index, item.Queryword);
                            hPPTHelper.SetChartValue("B" + index, item.RClick.ToString());
                            index++;
                        }
                        hPPTHelper.CommitChartValue();
                    }
                    else
                    {
                        hPPTHelper.DeletePage(hPageNumber);
                        hPageNumber--;
                    }
                }
                else
                {
                    hPPTHelper.DeletePage(hPageNumber);
                    hPageNumber--;
                }
                hPageNumber++;

                //操作取消
                if (aTaskMate.TaskCancel)
                {
                    // Cancellation is checked both before and after the save. A cancel seen after
                    // saving still returns an Exception status and leaves aSavePath empty.
                    return new ActionResult()
                    {
                        Status = ResultStatus.Exception,
                        ErrorMessage = "取消操作"
                    };
                }

                //保存文件
                hPPTHelper.SaveAsDefault(hReportFilePath);

                //操作取消
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult()
                    {
                        Status = ResultStatus.Exception,
                        ErrorMessage = "取消操作"
                    };
                }

                // Only at this point, after a save with no cancel, is the path handed back.
                aSavePath = hReportFilePath;
                return new ActionResult()
                {
                    Status = ResultStatus.OK,
                    ErrorMessage = ""
                };
                #endregion

            }
            catch (Exception ex)
            {
                // Any exception from file, data or slide work is logged and its message returned
                // as the error text; the finally block still closes the helper.
                BllLog.Bll.Print.Error(ex);
                return new ActionResult()
                {
                    Status = ResultStatus.Exception,
                    ErrorMessage = ex.Message
                };
            }
            finally
            {
                if (hPPTHelper != null)
                {
                    // Runs on every exit from the try, including the early returns for failures
                    // and cancellation.
                    hPPTHelper.Close();
                }
            }
        }

        /// <summary>
        /// Division helper used for most ratios here: it returns 0 when the divisor is 0, so (150,
        /// 0) gives 0 and (150, 600) gives 0.25. Long counts convert to double when passed in, so
        /// click and impression divisions are not truncated.
        /// </summary>
        private static double GetDividedNum(double num1, double num2)
        {
            try
            {
                // The zero test is exact, so any nonzero divisor, however small, is still divided
                // by.
                return num2 == 0 ? 0 : num1 / num2;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
