/*
 * Builds an account optimisation report by filling a copied PowerPoint template with account,
 * budget, device-split, trend and top-list figures, then saving it as a PDF. CreateReportWork
 * copies the template and loads the report data for the account. It then totals the daily rows for
 * the current and reference periods and walks the template slide by slide, writing table cells and
 * chart sheets through one BPPTHelper. Each optional section either fills its slide or deletes it,
 * and a running slide number is adjusted so later sections still address the right slide. Failures
 * come back as an ActionResult instead of being thrown, and GetDividedNum guards every ratio
 * against a zero divisor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Report.Model;
using Report.DataSqlite;
using Report.Bll.BCommons;
using Pro.Common;
using Report.Model.MAccount;
using Report.Model.MQueryword;
using Report.Bll.Log;
using Report.Model.Common;
using Report.Model.MPlan;
using Report.Model.MKeyword;

namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// Holds only static members; all working state lives in locals of a single CreateReportWork
    /// call.
    /// </summary>
    public class OptimizeReportPDF
    {
        /// <summary>
        /// Produces one PDF report for the account in aTaskMate using the options in aReportInfo.
        /// It returns OK with aSavePath set to the PDF path, or Exception with a message and
        /// aSavePath left empty. Slides are addressed by a running number that follows the
        /// template's slide order, so sections must stay in template order for each one to land on
        /// its slide.
        /// </summary>
        public static ActionResult CreateReportWork(TaskMate aTaskMate, OptimizeReportConfig aReportInfo, out String aSavePath)
        {
            // Declared outside the try so the finally block can close it on every exit, including
            // the early cancellation returns.
            BPPTHelper pptHelper = null;
            OptimizeReportData ordata = null;
            int Slidernum = 0;
            // Report data is read from the account-type database keyed by the task's account ID.
            DBKey dbkey = new DBKey() { Key = aTaskMate.TaskAccountID.ToString(), DBType = Model.CommEnum.EDBType.Account };

            // Set before any return so the out parameter is empty on every failure path.
            aSavePath = "";

            // Checked before any file work, so a task cancelled up front creates nothing.
            if (aTaskMate.TaskCancel)
            {
                return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
            }

            try
            {
                #region 准备数据
                //计算总天数
                TimeSpan aPeried = aReportInfo.CurrentEndDate - aReportInfo.CurrentStartDate;
                // Both end dates count, so a start and end six days apart give 7 days. This count
                // sizes the trend chart ranges and multiplies the daily budget.
                int Alldays = aPeried.Days + 1;
                string sourceFile = BGlobalConfig.AccountAnalysisReportPPT;

                //获取文件路径
                String filepath = "";
                // Copies the template to a new file named after the requested file name with the
                // PPTX extension; filepath receives the copy's location, and all edits go to that
                // copy.
                if (!BCommon.InitReportFile(sourceFile, aReportInfo.FileName, Model.FileExtension.PPTX.GetAttachBinderData(), out filepath))
                {
                    return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "模板初始化失败" };
                }
                // The helper opens this path next, so a missing copy is reported here as its own
                // failure rather than surfacing as an exception later.
                if (!File.Exists(filepath))
                {
                    return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "文件创建失败" };
                }
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                }
                // From here on the finally block is responsible for closing this helper.
                pptHelper = new BPPTHelper(filepath);
                ordata = new OptimizeReportData();
                // A single call fills every list used below: daily account rows per device and for
                // the reference period, plan, keyword and query-word rows, and the account
                // summary.
                if (!OptimizeReportCommon.GetOptimizeReportData(dbkey, aReportInfo, out ordata))
                {
                    return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "数据获取失败" };
                }
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                }
                //时间
                StringBuilder DateStr = new StringBuilder();
                // This two-line range text is reused as the header cell of several tables.
                DateStr.AppendLine("开始时间:" + aReportInfo.CurrentStartDate.ToString("yyyy-MM-dd"));
                DateStr.Append("结束时间:" + aReportInfo.CurrentEndDate.ToString("yyyy-MM-dd"));
                string Str_DateRange = DateStr.ToString();
                //账户数据
                MAccountRpt accobjpc = new MAccountRpt();
                // Six accumulators hold PC, mobile and all-device totals for the current period
                // and the same three for the reference period. A list that is null or empty leaves
                // its accumulator at default values, so the slides then show zeros.
                MAccountRpt accobjmobile = new MAccountRpt();
                MAccountRpt accobjall = new MAccountRpt();
                MAccountRpt refaccobjpc = new MAccountRpt();
                MAccountRpt refaccobjmobile = new MAccountRpt();
                MAccountRpt refaccobjall = new MAccountRpt();

                // Daily rows are summed into period totals, and CTR and CPC are recomputed from
                // the sums instead of averaging daily ratios. For example, 50 clicks on 2000
                // impressions at cost 100 give CTR 0.025 and CPC 2. A period with no clicks gets
                // CPC 0 through GetDividedNum.
                if (ordata.List_AccountRpt != null && ordata.List_AccountRpt.Count > 0)
                {
                    double acccost = ordata.List_AccountRpt.Sum(acc => acc.RCost);
                    accobjall.RCost = acccost;
                    long accimpress = ordata.List_AccountRpt.Sum(acc => acc.RImpression);
                    accobjall.RImpression = accimpress;
                    long accclick = ordata.List_AccountRpt.Sum(acc => acc.RClick);
                    accobjall.RClick = accclick;
                    accobjall.RCtr = GetDividedNum(accobjall.RClick, accobjall.RImpression);
                    accobjall.RCpc = GetDividedNum(accobjall.RCost, accobjall.RClick);
                }

                // The PC and mobile blocks repeat the total block on their own lists; each of the
                // three totals comes from its own list.
                if (ordata.List_AccountRpt_PC != null && ordata.List_AccountRpt_PC.Count > 0)
                {
                    double acccost = ordata.List_AccountRpt_PC.Sum(acc => acc.RCost);
                    accobjpc.RCost = acccost;
                    long accimpress = ordata.List_AccountRpt_PC.Sum(acc => acc.RImpression);
                    accobjpc.RImpression = accimpress;
                    long accclick = ordata.List_AccountRpt_PC.Sum(acc => acc.RClick);
                    accobjpc.RClick = accclick;
                    accobjpc.RCtr = GetDividedNum(accobjpc.RClick, accobjpc.RImpression);
                    accobjpc.RCpc = GetDividedNum(accobjpc.RCost, accobjpc.RClick);
                }

                if (ordata.List_AccountRpt_Mobile != null && ordata.List_AccountRpt_Mobile.Count > 0)
                {
                    double acccost = ordata.List_AccountRpt_Mobile.Sum(acc => acc.RCost);
                    accobjmobile.RCost = acccost;
                    long accimpress = ordata.List_AccountRpt_Mobile.Sum(acc => acc.RImpression);
                    accobjmobile.RImpression = accimpress;
                    long accclick = ordata.List_AccountRpt_Mobile.Sum(acc => acc.RClick);
                    accobjmobile.RClick = accclick;
                    accobjmobile.RCtr = GetDividedNum(accobjmobile.RClick, accobjmobile.RImpression);
                    accobjmobile.RCpc = GetDividedNum(accobjmobile.RCost, accobjmobile.RClick);
                }

                // The reference-period blocks repeat the same aggregation so the comparison cells
                // below divide like with like.
                if (ordata.RefList_AccountRpt != null && ordata.RefList_AccountRpt.Count > 0)
                {
                    double acccost = ordata.RefList_AccountRpt.Sum(acc => acc.RCost);
                    refaccobjall.RCost = acccost;
                    long accimpress = ordata.RefList_AccountRpt.Sum(acc => acc.RImpression);
                    refaccobjall.RImpression = accimpress;
                    long accclick = ordata.RefList_AccountRpt.Sum(acc => acc.RClick);
                    refaccobjall.RClick = accclick;
                    refaccobjall.RCtr = GetDividedNum(refaccobjall.RClick, refaccobjall.RImpression);
                    refaccobjall.RCpc = GetDividedNum(refaccobjall.RCost, refaccobjall.RClick);
                }

                if (ordata.RefList_AccountRpt_PC != null && ordata.RefList_AccountRpt_PC.Count > 0)
                {
                    double acccost = ordata.RefList_AccountRpt_PC.Sum(acc => acc.RCost);
                    refaccobjpc.RCost = acccost;
                    long accimpress = ordata.RefList_AccountRpt_PC.Sum(acc => acc.RImpression);
                    refaccobjpc.RImpression = accimpress;
                    long accclick = ordata.RefList_AccountRpt_PC.Sum(acc => acc.RClick);
                    refaccobjpc.RClick = accclick;
                    refaccobjpc.RCtr = GetDividedNum(refaccobjpc.RClick, refaccobjpc.RImpression);
                    refaccobjpc.RCpc = GetDividedNum(refaccobjpc.RCost, refaccobjpc.RClick);
                }

                if (ordata.RefList_AccountRpt_Mobile != null && ordata.RefList_AccountRpt_Mobile.Count > 0)
                {
                    double acccost = ordata.RefList_AccountRpt_Mobile.Sum(acc => acc.RCost);
                    refaccobjmobile.RCost = acccost;
                    long accimpress = ordata.RefList_AccountRpt_Mobile.Sum(acc => acc.RImpression);
                    refaccobjmobile.RImpression = accimpress;
                    long accclick = ordata.RefList_AccountRpt_Mobile.Sum(acc => acc.RClick);
                    refaccobjmobile.RClick = accclick;
                    refaccobjmobile.RCtr = GetDividedNum(refaccobjmobile.RClick, refaccobjmobile.RImpression);
                    refaccobjmobile.RCpc = GetDividedNum(refaccobjmobile.RCost, refaccobjmobile.RClick);
                }
                // Share of cost spent on PC, rounded to four places, with the mobile share taken
                // as the rest. A PC cost of 300 out of 1000 gives 0.3 and 0.7. When total cost is
                // 0, the PC share is 0 and the mobile share becomes 1.
                double dPcPer = BCommon.GetDoubleValue(GetDividedNum(accobjpc.RCost, accobjall.RCost), 4);
                double dMobilePer = 1 - dPcPer;
                // CTRs are rounded to four places here, and these rounded values feed both the
                // displayed cells and the period comparisons.
                double accobjpc_ctr = BCommon.GetDoubleValue(accobjpc.RCtr, 4);
                double accobjmobile_ctr = BCommon.GetDoubleValue(accobjmobile.RCtr, 4);
                double accobjall_ctr = BCommon.GetDoubleValue(accobjall.RCtr, 4);

                double rp_dPcPer = BCommon.GetDoubleValue(GetDividedNum(refaccobjpc.RCost, refaccobjall.RCost), 4);
                double rp_dMobilePer = 1 - rp_dPcPer;
                double rp_accobjpc_ctr = BCommon.GetDoubleValue(refaccobjpc.RCtr, 4);
                double rp_accobjmobile_ctr = BCommon.GetDoubleValue(refaccobjmobile.RCtr, 4);
                double rp_accobjall_ctr = BCommon.GetDoubleValue(refaccobjall.RCtr, 4);

                double dMaxBudgetSum = 0;
                double dMaxBudgetPer = 0;
                double dMaxBudgetAvg = 0;
                double dMaxBudgetDays = 0;
                double accTotalCost = accobjall.RCost;
                // Budget capacity for the period is the daily budget times the day count: a 200
                // budget over 7 days gives 1400, and a total cost of 700 then gives a usage ratio
                // of 0.5.
                dMaxBudgetSum = Alldays * ordata.AccountSevenRpt.Budget;

                dMaxBudgetAvg = BCommon.GetDoubleValue(ordata.AccountSevenRpt.Budget, 2);
                dMaxBudgetPer = BCommon.GetDoubleValue(GetDividedNum(accTotalCost, dMaxBudgetSum), 4);
                // Counts the current-period all-device days whose cost reached the rounded daily
                // budget; with no positive budget the count is 0.
                dMaxBudgetDays = dMaxBudgetAvg > 0 ? ordata.List_AccountRpt.Count(c => c.RCost >= dMaxBudgetAvg) : 0;

                double rp_dMaxBudgetSum = 0;
                double rp_dMaxBudgetPer = 0;
                double rp_dMaxBudgetAvg = 0;
                double rp_dMaxBudgetDays = 0;
                double rp_accTotalCost = refaccobjall.RCost;
                // The reference capacity uses the same day count and the same budget from the
                // account summary.
                rp_dMaxBudgetSum = Alldays * ordata.AccountSevenRpt.Budget;

                rp_dMaxBudgetAvg = BCommon.GetDoubleValue(ordata.AccountSevenRpt.Budget, 2);
                rp_dMaxBudgetPer = BCommon.GetDoubleValue(GetDividedNum(rp_accTotalCost, rp_dMaxBudgetSum), 4);
                // Counts budget-reaching days in the reference list against the same rounded
                // budget.
                rp_dMaxBudgetDays = rp_dMaxBudgetAvg > 0 ? ordata.RefList_AccountRpt.Count(c => c.RCost >= rp_dMaxBudgetAvg) : 0;

                // Daily rows are indexed by date so the trend slides can fill every day of the
                // range, including days with no row. A second row for the same date replaces the
                // first. Lookups below use midnight dates, so an RDate is found only when it
                // carries no time of day.
                Dictionary<DateTime, MAccountRpt> ValueDicPCCostInfo = new Dictionary<DateTime, MAccountRpt>();
                Dictionary<DateTime, MAccountRpt> ValueDicMobileCostInfo = new Dictionary<DateTime, MAccountRpt>();
                ordata.List_AccountRpt_PC.ForEach(c =>
                {
                    ValueDicPCCostInfo[c.RDate] = c;
                });
                ordata.List_AccountRpt_Mobile.ForEach(c =>
                {
                    ValueDicMobileCostInfo[c.RDate] = c;
                });
                #endregion

                //一、开始第一页
                Slidernum = 0;
                // Slide 1 is the cover: shape 4 gets the title and shape 3 the block with company,
                // range, account name and email.
                Slidernum++;
                int Sliderindex = 0;
                string strAccName="";
                string strAccEmail="";
                string strCompanyName="";
                // Without an account summary the cover still renders, with empty company, name and
                // email.
                if(ordata.AccountSevenRpt!=null)
                {
                    strCompanyName = ordata.AccountSevenRpt.CompanyName;
                    strAccEmail = ordata.AccountSevenRpt.AccEmail;
                    strAccName = ordata.AccountSevenRpt.AccName;
                }
                
                string Inner = "360点睛账户优化报告";
                StringBuilder CusName = new StringBuilder();
                CusName.AppendLine("公司名称:" + strCompanyName);
                CusName.AppendLine("时间范围:" + aReportInfo.CurrentStartDate.ToString("yyyy-MM-dd") + "到" + aReportInfo.CurrentEndDate.ToString("yyyy-MM-dd"));
                CusName.AppendLine("账户名称:" + strAccName);
                CusName.Append("电子邮箱:" + strAccEmail);
                string Linkman = CusName.ToString();
                // Shape indexes refer to the template's shapes on that slide, so reordering shapes
                // in the template needs matching changes here.
                Sliderindex = 4;
                pptHelper.SetTextValue(Slidernum, Sliderindex, Inner);
                Sliderindex = 3;
                pptHelper.SetTextValue(Slidernum, Sliderindex, Linkman);

                //Page1
                Slidernum++;
                // The number moves from 1 to 3, so slide 2 of the template is left untouched and
                // the overview section writes slide 3.
                Slidernum++;
                // Overview section: shape 4 is the account status table, and shape 5 is the PC,
                // mobile and total metric table with an optional comparison row 5.
                if (aReportInfo.IsTotalView)
                {
                    Sliderindex = 0;
                    string AccName = ordata.AccountSevenRpt.AccName;
                    string AccStatus = ordata.AccountSevenRpt.AccStatus;
                    string Budget = "";
                    // The budget is shown without decimals and with a per-day suffix; the balance
                    // and seven-day average use two decimals.
                    Budget = BCommon.GetDoubleString(ordata.AccountSevenRpt.Budget, 0) + "/天";
                    string balance = BCommon.GetDoubleString(ordata.AccountSevenRpt.Blance, 2);
                    string SevenCostAvg = BCommon.GetDoubleString(ordata.AccountSevenRpt.SevenCostAvg, 2);
                    string LeftDaysString = ordata.AccountSevenRpt.LeftDaysString;
                    Sliderindex = 4;
                    // This heading is relative to the current clock, not to the report range: it
                    // spans from seven days before today through yesterday.
                    string StrSevenCostAvg = "最近7天日均消耗\n(" + DateTime.Now.Date.AddDays(-7).ToString("MM-dd") + "/" + DateTime.Now.Date.AddDays(-1).ToString("MM-dd") + ")";
                    // Row 1, column 5 of the status table is the header cell for the seven-day
                    // column; row 2 holds the values in columns 1 to 6.
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 1, 5, StrSevenCostAvg);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 1, AccName);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 2, AccStatus);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 3, Budget);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 4, balance);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 5, SevenCostAvg);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 6, LeftDaysString);

                    Sliderindex = 5;
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 1, 1, Str_DateRange);
                    // Rows 2, 3 and 4 of table 5 hold the PC, mobile and total figures; columns 2
                    // to 6 are cost, impressions, clicks, CPC and CTR.
                    string PCCost = BCommon.GetDoubleString(accobjpc.RCost, 2);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 2, PCCost);
                    string PCImpression = accobjpc.RImpression.ToString();
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 3, PCImpression);
                    string PCClick = accobjpc.RClick.ToString();
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 4, PCClick);
                    string PCCPC = BCommon.GetDoubleString(accobjpc.RCpc, 2);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 5, PCCPC);
                    string PCCTR = BCommon.GetRatioString(accobjpc_ctr);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 2, 6, PCCTR);

                    string MobileCost = BCommon.GetDoubleString(accobjmobile.RCost, 2);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 3, 2, MobileCost);
                    string MobileImpression = accobjmobile.RImpression.ToString();
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 3, 3, MobileImpression);
                    string MobileClick = accobjmobile.RClick.ToString();
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 3, 4, MobileClick);
                    string MobileCPC = BCommon.GetDoubleString(accobjmobile.RCpc, 2);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 3, 5, MobileCPC);
                    string MobileCTR = BCommon.GetRatioString(accobjmobile_ctr);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 3, 6, MobileCTR);

                    string totalCost = BCommon.GetDoubleString(accobjall.RCost, 2);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 4, 2, totalCost);
                    string totalImpression = accobjall.RImpression.ToString();
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 4, 3, totalImpression);
                    string totalClick = accobjall.RClick.ToString();
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 4, 4, totalClick);
                    string totalCPC = BCommon.GetDoubleString(accobjall.RCpc, 2);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 4, 5, totalCPC);
                    string totalCTR = BCommon.GetRatioString(accobjall_ctr);
                    pptHelper.SetTableValue(Slidernum, Sliderindex, 4, 6, totalCTR);

                    // Each comparison cell is (current − reference) / reference, passed on as a
                    // relative change, and a zero reference gives 0. For instance, a cost of 1200
                    // against 1000 gives 0.2.
                    if (aReportInfo.IsCircleDate)
                    {
                        double val = accobjall.RCost - refaccobjall.RCost;
                        string zb = BCommon.GetRelativeCircleString(refaccobjall.RCost == 0 ? 0 : val / refaccobjall.RCost);
                        pptHelper.SetTableValue(Slidernum, Sliderindex, 5, 2, zb);
                        val = accobjall.RImpression - refaccobjall.RImpression;
                        zb = BCommon.GetRelativeCircleString(refaccobjall.RImpression == 0 ? 0 : val / refaccobjall.RImpression);
                        pptHelper.SetTableValue(Slidernum, Sliderindex, 5, 3, zb);
                        val = accobjall.RClick - refaccobjall.RClick;
                        zb = BCommon.GetRelativeCircleString(refaccobjall.RClick == 0 ? 0 : val / refaccobjall.RClick);
                        pptHelper.SetTableValue(Slidernum, Sliderindex, 5, 4, zb);
                        val = accobjall.RCpc - refaccobjall.RCpc;
                        zb = BCommon.GetRelativeCircleString(refaccobjall.RCpc == 0 ? 0 : val / refaccobjall.RCpc);
                        pptHelper.SetTableValue(Slidernum, Sliderindex, 5, 5, zb);
                        val = accobjall_ctr - rp_accobjall_ctr;
                        zb = BCommon.GetRelativeCircleString(rp_accobjall_ctr == 0 ? 0 : val / rp_accobjall_ctr);
                        pptHelper.SetTableValue(Slidernum, Sliderindex, 5, 6, zb);
                    }
                    else
                    {
                        // Without a comparison period the comparison row is removed rather than
                        // left blank.
                        pptHelper.DeleteRow(Slidernum, Sliderindex, 5);
                    }
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    // Deleting a slide moves each later template slide up one position, so the
                    // number is stepped back. The next section's increment then lands on the slide
                    // that now sits at this position.
                    Slidernum = Slidernum - 1;
                }

                //Page2 预算比例
                Slidernum++;
                // Budget section: table 6 gets the average daily budget, the usage ratio and the
                // count of days at or over budget. Chart 7 gets a two-slice chart of used versus
                // remaining share.
                if (aReportInfo.IsBudget)
                {
                    int DocTableIndex = 0;
                    DocTableIndex = 6;
                    pptHelper.SetTableValue(Slidernum, DocTableIndex, 1, 1, Str_DateRange);
                    string totalCost = "";
                    totalCost = BCommon.GetDoubleString(dMaxBudgetAvg, 2);
                    pptHelper.SetTableValue(Slidernum, DocTableIndex, 2, 2, totalCost);
                    totalCost = BCommon.GetRatioString(dMaxBudgetPer);
                    pptHelper.SetTableValue(Slidernum, DocTableIndex, 2, 3, totalCost);
                    totalCost = dMaxBudgetDays.ToString();
                    pptHelper.SetTableValue(Slidernum, DocTableIndex, 2, 4, totalCost);

                    if (aReportInfo.IsCircleDate)
                    {
                        // Both periods take their average budget from the same summary value, so
                        // this first difference is 0 and the cell works out to 0.
                        double val = dMaxBudgetAvg - rp_dMaxBudgetAvg;
                        totalCost = BCommon.GetRelativeCircleString(rp_dMaxBudgetAvg == 0 ? 0 : val / rp_dMaxBudgetAvg);
                        pptHelper.SetTableValue(Slidernum, DocTableIndex, 3, 2, totalCost);
                        val = dMaxBudgetPer - rp_dMaxBudgetPer;
                        totalCost = BCommon.GetRelativeCircleString(rp_dMaxBudgetPer == 0 ? 0 : val / rp_dMaxBudgetPer);
                        pptHelper.SetTableValue(Slidernum, DocTableIndex, 3, 3, totalCost);
                        val = dMaxBudgetDays - rp_dMaxBudgetDays;
                        totalCost = BCommon.GetRelativeCircleString(rp_dMaxBudgetDays == 0 ? 0 : val / rp_dMaxBudgetDays);
                        pptHelper.SetTableValue(Slidernum, DocTableIndex, 3, 4, totalCost);
                    }
                    else
                    {
                        // Row 3 is this table's comparison row.
                        pptHelper.DeleteRow(Slidernum, DocTableIndex, 3);
                    }


                    DocTableIndex = 7;
                    // The chart's data sheet spans A1:B3, a header row plus two value rows. Values
                    // are set between InitChart and CommitChartValue, and a usage of 0.5 writes
                    // 0.5 to both B2 and B3.
                    pptHelper.InitChart(Slidernum, DocTableIndex, "A1", "B3");
                    pptHelper.SetChartValue("B2", BCommon.GetRatioString(dMaxBudgetPer));
                    pptHelper.SetChartValue("B3", BCommon.GetRatioString(1 - dMaxBudgetPer));
                    pptHelper.CommitChartValue();
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }


                //Page3 PC移动比例
                Slidernum++;
                // Device-split section: table 6 gets total cost and the PC and mobile shares, and
                // chart 7 gets a two-slice PC/mobile chart.
                if (aReportInfo.IsCost)
                {
                    int DocTableIndex = 0;
                    DocTableIndex = 6;
                    pptHelper.SetTableValue(Slidernum, DocTableIndex, 1, 1, Str_DateRange);
                    string totalCost = BCommon.GetDoubleString(accobjall.RCost, 2);
                    pptHelper.SetTableValue(Slidernum, DocTableIndex, 2, 2, totalCost);
                    totalCost = BCommon.GetRatioString(dPcPer);
                    pptHelper.SetTableValue(Slidernum, DocTableIndex, 2, 3, totalCost);
                    totalCost = BCommon.GetRatioString(dMobilePer);
                    pptHelper.SetTableValue(Slidernum, DocTableIndex, 2, 4, totalCost);

                    if (aReportInfo.IsCircleDate)
                    {
                        double val = accobjall.RCost - refaccobjall.RCost;
                        totalCost = BCommon.GetRelativeCircleString(refaccobjall.RCost == 0 ? 0 : val / refaccobjall.RCost);
                        pptHelper.SetTableValue(Slidernum, DocTableIndex, 3, 2, totalCost);
                        // Share changes are relative changes of the shares themselves: a PC share
                        // of 0.3 against 0.25 gives 0.2.
                        val = dPcPer - rp_dPcPer;
                        totalCost = BCommon.GetRelativeCircleString(rp_dPcPer == 0 ? 0 : val / rp_dPcPer);
                        pptHelper.SetTableValue(Slidernum, DocTableIndex, 3, 3, totalCost);
                        val = dMobilePer - rp_dMobilePer;
                        totalCost = BCommon.GetRelativeCircleString(rp_dMobilePer == 0 ? 0 : val / rp_dMobilePer);
                        pptHelper.SetTableValue(Slidernum, DocTableIndex, 3, 4, totalCost);
                    }
                    else
                    {
                        pptHelper.DeleteRow(Slidernum, DocTableIndex, 3);
                    }


                    DocTableIndex = 7;
                    pptHelper.InitChart(Slidernum, DocTableIndex, "A1", "B3");
                    pptHelper.SetChartValue("B2", BCommon.GetRatioString(dPcPer));
                    pptHelper.SetChartValue("B3", BCommon.GetRatioString(1 - dPcPer));
                    pptHelper.CommitChartValue();
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }


                //Page4 时间对比(PC移动)消耗
                Slidernum++;
                // Daily cost trend: one chart row per day of the range, with PC, mobile and
                // combined cost.
                if (aReportInfo.IsCostView)
                {
                    int DocLineChartIndex = 0;
                    DocLineChartIndex = 7;

                    // The sheet range is a header row plus one row per day, so 7 days give A1:D8
                    // with data in rows 2 to 8.
                    pptHelper.InitChart(Slidernum, DocLineChartIndex, "A1", "D" + (Alldays + 1));
                    int DocLineChartRowsindex = 2;
                    // The loop steps one calendar day at a time, so the row count equals Alldays
                    // and fills exactly the range set above.
                    for (DateTime dstart = aReportInfo.CurrentStartDate.Date; dstart <= aReportInfo.CurrentEndDate.Date; dstart = dstart.AddDays(1))
                    {
                        string Rdate = dstart.ToString("yyyy-MM-dd");
                        double dcost = 0;
                        double dcost_mobile = 0;
                        double dcost_all = 0;
                        DateTime d = dstart.Date;
                        // A day without a row contributes 0, so gaps appear as zero points and
                        // every date still gets a row.
                        if (ValueDicPCCostInfo.ContainsKey(d))
                        {
                            dcost = ValueDicPCCostInfo[d].RCost;
                        }
                        if (ValueDicMobileCostInfo.ContainsKey(d))
                        {
                            dcost_mobile = ValueDicMobileCostInfo[d].RCost;
                        }
                        dcost_all = dcost + dcost_mobile;

                        string Rcost = BCommon.GetDoubleString(dcost, 2);
                        string Rcost_mobile = BCommon.GetDoubleString(dcost_mobile, 2);
                        string Rcost_all = BCommon.GetDoubleString(dcost_all, 2);
                        pptHelper.SetChartValue("A" + DocLineChartRowsindex, Rdate);
                        pptHelper.SetChartValue("B" + DocLineChartRowsindex, Rcost);
                        pptHelper.SetChartValue("C" + DocLineChartRowsindex, Rcost_mobile);
                        pptHelper.SetChartValue("D" + DocLineChartRowsindex, Rcost_all);
                        DocLineChartRowsindex++;
                    }
                    // One commit after the loop writes all the daily rows set above.
                    pptHelper.CommitChartValue();
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }


                //Page5 PC端时间对比消耗走势
                Slidernum++;
                // This slide and the next use the same cost-view flag as the previous slide, so
                // all three are kept or deleted together.
                if (aReportInfo.IsCostView)
                {
                    int DocLineChartIndex = 0;
                    DocLineChartIndex = 7;

                    // Columns are date, PC cost and PC CTR, over A1:C(days+1).
                    pptHelper.InitChart(Slidernum, DocLineChartIndex, "A1", "C" + (Alldays + 1));
                    int DocLineChartRowsindex = 2;
                    for (DateTime dstart = aReportInfo.CurrentStartDate.Date; dstart <= aReportInfo.CurrentEndDate.Date; dstart = dstart.AddDays(1))
                    {
                        string Rdate = dstart.ToString("yyyy-MM-dd");
                        double dcost = 0;
                        long dclick = 0;
                        long dimpress = 0;
                        double dctr = 0;
                        DateTime d = dstart.Date;
                        if (ValueDicPCCostInfo.ContainsKey(d))
                        {
                            dcost = ValueDicPCCostInfo[d].RCost;
                            dclick = ValueDicPCCostInfo[d].RClick;
                            dimpress = ValueDicPCCostInfo[d].RImpression;
                        }
                        // A day with no clicks or no impressions gets CTR 0; otherwise, for
                        // example, 30 clicks on 1200 impressions give 0.025.
                        if (dclick == 0 || dimpress == 0)
                        {
                            dctr = 0;
                        }
                        else
                        {
                            dctr = BCommon.GetDoubleValue(GetDividedNum(dclick, dimpress), 4);
                        }

                        string Rcost = BCommon.GetDoubleString(dcost, 2);
                        string Rctr = BCommon.GetRatioString(dctr);
                        pptHelper.SetChartValue("A" + DocLineChartRowsindex, Rdate);
                        pptHelper.SetChartValue("B" + DocLineChartRowsindex, Rcost);
                        pptHelper.SetChartValue("C" + DocLineChartRowsindex, Rctr);
                        DocLineChartRowsindex++;
                    }
                    pptHelper.CommitChartValue();
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }

                //Page6 移动端时间对比点击率走势
                Slidernum++;
                if (aReportInfo.IsCostView)
                {
                    int DocLineChartIndex = 0;
                    DocLineChartIndex = 7;

                    pptHelper.InitChart(Slidernum, DocLineChartIndex, "A1", "C" + (Alldays + 1));
                    int DocLineChartRowsindex = 2;
                    for (DateTime dstart = aReportInfo.CurrentStartDate.Date; dstart <= aReportInfo.CurrentEndDate.Date; dstart = dstart.AddDays(1))
                    {
                        string Rdate = dstart.ToString("yyyy-MM-dd");
                        double dcost = 0;
                        long dclick = 0;
                        long dimpress = 0;
                        double dctr = 0;
                        DateTime d = dstart.Date;
                        // Same layout as the PC slide, filled from the mobile rows.
                        if (ValueDicMobileCostInfo.ContainsKey(d))
                        {
                            dcost = ValueDicMobileCostInfo[d].RCost;
                            dclick = ValueDicMobileCostInfo[d].RClick;
                            dimpress = ValueDicMobileCostInfo[d].RImpression;
                        }
                        if (dclick == 0 || dimpress == 0)
                        {
                            dctr = 0;
                        }
                        else
                        {
                            dctr = BCommon.GetDoubleValue(GetDividedNum(dclick, dimpress), 4);
                        }

                        string Rcost = BCommon.GetDoubleString(dcost, 2);
                        string Rctr = BCommon.GetRatioString(dctr);
                        pptHelper.SetChartValue("A" + DocLineChartRowsindex, Rdate);
                        pptHelper.SetChartValue("B" + DocLineChartRowsindex, Rcost);
                        pptHelper.SetChartValue("C" + DocLineChartRowsindex, Rctr);
                        DocLineChartRowsindex++;
                    }
                    pptHelper.CommitChartValue();
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }

                //Page7 占总消耗比例TOP10计划
                Slidernum++;
                // Top plans section: chart 8 gets each plan's share of total cost, and table 7
                // gets a ranked row per plan. With no plan rows the slide is kept with its
                // template contents.
                if (aReportInfo.IsTopData)
                {
                    int DocBarChartIndex = 0;
                    DocBarChartIndex = 8;
                    if (ordata.List_PlanRpt != null && ordata.List_PlanRpt.Count > 0)
                    {
                        // The sheet range covers a header and ten rows, and rows are written from
                        // row 2 in list order.
                        pptHelper.InitChart(Slidernum, DocBarChartIndex, "A1", "B11");
                        int DocBarChartRowsindex = 2;
                        foreach (MPlan item in ordata.List_PlanRpt)
                        {
                            // Shares divide by the current-period all-device total cost; with zero
                            // total cost every share is 0.
                            string cost = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RCost, accTotalCost), 4));
                            pptHelper.SetChartValue("A" + DocBarChartRowsindex, item.PlanName);
                            pptHelper.SetChartValue("B" + DocBarChartRowsindex, cost);
                            DocBarChartRowsindex++;
                        }
                        pptHelper.CommitChartValue();

                        // Table rows start at 2 below the header, and column 1 holds the 1-based
                        // rank, so the third plan lands in row 4 with rank 3.
                        int DocTableRowsindex = 1;
                        DocBarChartIndex = 7;
                        foreach (MPlan item in ordata.List_PlanRpt)
                        {
                            string cost = BCommon.GetDoubleString(item.RCost, 2);
                            string click = item.RClick.ToString();
                            string impress = item.RImpression.ToString();
                            string costper = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RCost, accTotalCost), 4));
                            string ctrper = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RClick, item.RImpression), 4));
                            pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocTableRowsindex + 1, 1, DocTableRowsindex.ToString());
                            pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocTableRowsindex + 1, 2, item.PlanName);
                            pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocTableRowsindex + 1, 3, cost);
                            pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocTableRowsindex + 1, 4, costper);
                            pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocTableRowsindex + 1, 5, click);
                            pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocTableRowsindex + 1, 6, ctrper);
                            pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocTableRowsindex + 1, 7, impress);
                            DocTableRowsindex++;
                        }
                    }
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }

                //Page8 占总消耗比例TOP10关键词
                Slidernum++;
                // Top keywords section: table 7 lists the first ten keywords, and chart 8 plots
                // each one's cost share against the rest.
                if (aReportInfo.IsTopData)
                {
                    int DocBarChartIndex = 0;
                    DocBarChartIndex = 7;
                    // The chart and its two header cells are set up before the keyword list is
                    // checked.
                    pptHelper.InitChart(Slidernum, 8, "A1", "D11");
                    pptHelper.SetChartValue("B1", "占总消耗比例");
                    pptHelper.SetChartValue("C1", "剩余比例");
                    if (ordata.List_KeywordRpt != null && ordata.List_KeywordRpt.Count > 0)
                    {
                        int DocBarChartRowsindex = 1;
                        foreach (MKeyword item in ordata.List_KeywordRpt)
                        {
                            // Only the first ten keywords are written here; the loop still runs
                            // over the rest without writing them.
                            if (DocBarChartRowsindex <= 10)
                            {
                                string cost = BCommon.GetDoubleString(item.RCost, 2);
                                string click = item.RClick.ToString();
                                string impress = item.RImpression.ToString();
                                double num = BCommon.GetDoubleValue(GetDividedNum(item.RCost, accTotalCost), 4);
                                string costper = BCommon.GetRatioString(num);
                                string costper2 = BCommon.GetRatioString(1 - num);
                                string ctrper = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RClick, item.RImpression), 4));
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 1, DocBarChartRowsindex.ToString());
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 2, item.PlanName);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 3, item.GroupName);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 4, item.KeywordName);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 5, impress);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 6, click);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 7, ctrper);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 8, cost);
                                // Chart rows are written bottom-up: keyword 1 goes to row 11 and
                                // keyword 10 to row 2. Column C holds 1 minus the share, so a
                                // share of 0.12 pairs with 0.88; columns B and D both receive the
                                // share.
                                pptHelper.SetChartValue("A" + (12 - DocBarChartRowsindex), item.KeywordName);
                                pptHelper.SetChartValue("B" + (12 - DocBarChartRowsindex), costper);
                                pptHelper.SetChartValue("C" + (12 - DocBarChartRowsindex), costper2);
                                pptHelper.SetChartValue("D" + (12 - DocBarChartRowsindex), costper);
                                DocBarChartRowsindex++;
                            }
                        }
                        pptHelper.CommitChartValue();
                    }
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }

                //Page9 占总消耗比例TOP10关键词-分页
                Slidernum++;
                // Overflow keyword slide: it is filled only when there are more than ten keywords,
                // starting from the eleventh; otherwise it is deleted just like a disabled
                // section.
                if (aReportInfo.IsTopData)
                {
                    int DocBarChartIndex = 0;
                    DocBarChartIndex = 5;
                    int other = 0;
                    if (ordata.List_KeywordRpt != null && ordata.List_KeywordRpt.Count > 10)
                    {
                        int DocBarChartRowsindex = 1;
                        // On this slide the table is shape 5 and the chart is shape 6.
                        pptHelper.InitChart(Slidernum, (8 - 2), "A1", "D11");
                        pptHelper.SetChartValue("B1", "占总消耗比例");
                        pptHelper.SetChartValue("C1", "剩余比例");
                        foreach (MKeyword item in ordata.List_KeywordRpt)
                        {
                            // other counts every keyword seen, so the first ten pass without
                            // writing. The eleventh goes to table row 2 and chart row 11, the
                            // twelfth to row 3 and chart row 10. Column 1 of the table is not
                            // written on this slide.
                            other++;
                            if (other > 10)
                            {
                                string cost = BCommon.GetDoubleString(item.RCost, 2);
                                string click = item.RClick.ToString();
                                string impress = item.RImpression.ToString();
                                double num = BCommon.GetDoubleValue(GetDividedNum(item.RCost, accTotalCost), 4);
                                string costper = BCommon.GetRatioString(num);

                                string costper2 = BCommon.GetRatioString(1 - num);
                                string ctrper = BCommon.GetRatioString(BCommon.GetDoubleValue(GetDividedNum(item.RClick, item.RImpression), 4));

                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 2, item.PlanName);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 3, item.GroupName);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 4, item.KeywordName);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 5, impress);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 6, click);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 7, ctrper);
                                pptHelper.SetTableValue(Slidernum, DocBarChartIndex, DocBarChartRowsindex + 1, 8, cost);

                                pptHelper.SetChartValue("A" + (12 - DocBarChartRowsindex), item.KeywordName);
                                pptHelper.SetChartValue("B" + (12 - DocBarChartRowsindex), costper);
                                pptHelper.SetChartValue("C" + (12 - DocBarChartRowsindex), costper2);
                                pptHelper.SetChartValue("D" + (12 - DocBarChartRowsindex), costper);
                                DocBarChartRowsindex++;
                            }
                        }
                        pptHelper.CommitChartValue();
                    }
                    else
                    {
                        //删除一页
                        pptHelper.DeletePage(Slidernum);
                        Slidernum = Slidernum - 1;
                    }
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }

                //Page10 展现量TOP10搜索词
                Slidernum++;
                // Top query-word section: chart 8 receives one row per query word with its click
                // count, starting at row 2; with no query words the slide is deleted.
                if (aReportInfo.IsTopSearchword)
                {
                    int DocBarChartIndex = 0;
                    DocBarChartIndex = 8;
                    if (ordata.List_QuerywordRpt != null && ordata.List_QuerywordRpt.Count > 0)
                    {
                        // The sheet range reserves a header and twenty rows.
                        pptHelper.InitChart(Slidernum, DocBarChartIndex, "A1", "B21");
                        int DocBarChartRowsindex = 2;
                        foreach (MQueryword item in ordata.List_QuerywordRpt)
                        {
                            pptHelper.SetChartValue("A" + DocBarChartRowsindex, item.Queryword);
                            pptHelper.SetChartValue("B" + DocBarChartRowsindex, item.RClick.ToString());
                            DocBarChartRowsindex++;
                        }
                        pptHelper.CommitChartValue();
                    }
                    else
                    {
                        //删除一页
                        pptHelper.DeletePage(Slidernum);
                        Slidernum = Slidernum - 1;
                    }
                }
                else
                {
                    //删除一页
                    pptHelper.DeletePage(Slidernum);
                    Slidernum = Slidernum - 1;
                }
                Slidernum++;

                // Last cancellation check before the export.
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                }
                // The assignment inside the argument swaps the extension to PDF, so filepath then
                // holds the exported file's path.
                pptHelper.SaveAsPDF(filepath = Path.ChangeExtension(filepath, Model.FileExtension.PDF.GetAttachBinderData()));
                // A cancel that arrives during export still returns the cancellation result, with
                // aSavePath left empty.
                if (aTaskMate.TaskCancel)
                {
                    return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = "取消操作" };
                }
                aSavePath = filepath;
                return new ActionResult() { Status = ResultStatus.OK, ErrorMessage = "" };
            }
            catch (Exception e)
            {
                // Any exception in the build is logged and its message returned; nothing is
                // rethrown to the caller.
                BllLog.Bll.Print.Error(e);
                return new ActionResult() { Status = ResultStatus.Exception, ErrorMessage = e.Message };
            }
            finally
            {
                // Runs after every return in the try, so the template copy is closed whether the
                // build succeeded, failed or was cancelled.
                if (pptHelper != null)
                {
                    pptHelper.Close();
                }
            }
        }

        /// <summary>
        /// Division used for every ratio in the report: a zero divisor returns 0 instead of
        /// infinity or NaN, so 10 / 0 gives 0 and 10 / 4 gives 2.5. Long arguments such as clicks
        /// and impressions are widened to double at the call.
        /// </summary>
        private static double GetDividedNum(double num1, double num2)
        {
            try
            {
                if (num2 == 0)
                {
                    return 0;
                }
                return num1 / num2;

            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
