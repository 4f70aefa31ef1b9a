/*
 * Fills and clears the text boxes of an account summary panel: report figures (cost, impressions,
 * clicks, CTR, CPC), balance details, status, and the account ID and name. Setters that take an
 * AccountSevenCost or view model return early on null, then write their boxes inside an
 * InvokeHelper.InvokeOnCheck callback. Clear blanks every box in one callback.
 */
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.Report;
using System;
using System.Windows;
using System.Windows.Controls;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Configurations;
using Report.Model.Config;
using System.Windows.Threading;
using Report.Model;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountTotal.xaml 的交互逻辑
    /// </summary>
    public partial class AccountTotal : UserControl
    {

        public AccountTotal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 账户报表数据
        /// </summary>
        /// <param name="aData"></param>
        public void SetAccountReport(AccountSevenCost aData)
        {
            if (aData == null)
            {
                return;
            }
            // Numbers are shown with their default ToString, so formatting follows the current
            // culture and no rounding is applied here.
            InvokeHelper.InvokeOnCheck(this.TextBox_Report_Cost, () =>
            {
                TextBox_Report_Cost.Text = aData.RCost.ToString();
                TextBox_Report_Show.Text = aData.RImpression.ToString();
                TextBox_Report_Click.Text = aData.RClick.ToString();
                TextBox_Report_ctr.Text = aData.RCtr.ToString();
                TextBox_Report_cpc.Text = aData.RCpc.ToString();
            });
        }

        /// <summary>
        /// 账户报表数据
        /// </summary>
        /// <param name="aData"></param>
        internal void SetAccountInfo(AccountSevenCost aData)
        {
            if (aData == null)
            {
                return;
            }
            // TextBox_Report_Cost is handed to InvokeOnCheck even though the callback writes the
            // balance, budget, cost and days boxes.
            InvokeHelper.InvokeOnCheck(this.TextBox_Report_Cost, () =>
            {
                TextBox_Blance.Text = aData.Blance.ToString();
                TextBox_Budget.Text = aData.Budget.ToString();

                // The average-cost box shows SevenCostAvg, and the days box takes LeftDaysString
                // as given, with no formatting here.
                TextBox_Cost.Text = aData.SevenCostAvg.ToString();
                TextBox_Days.Text = aData.LeftDaysString;
            });
        }

        /// <summary>
        /// 账户状态
        /// </summary>
        /// <param name="aData"></param>
        internal void SetAccountStatus(string aData)
        {
            // There is no null check here; the status string is written as given.
            InvokeHelper.InvokeOnCheck(this.TextBox_Status, () =>
            {
                TextBox_Status.Text = aData;
            });
        }

        /// <summary>
        /// 账户基本数据
        /// </summary>
        public void SetAccountTitle(MoudleAccountViewModel aData)
        {
            // Unlike the two AccountSevenCost setters, this one catches and logs exceptions, under
            // the label SetAccountButtonText.
            try
            {
                if (aData == null)
                {
                    return;
                }
                InvokeHelper.InvokeOnCheck(this.TextBox_ID, () =>
                {
                    TextBox_ID.Text = aData.VAccountID.ToString();
                    TextBox_Name.Text = aData.VAccountName;
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("SetAccountButtonText", ex);
            }
        }

        public void Clear()
        {
            try
            {
                // Every box written by the setters above is reset to empty text, including the
                // status, ID and name boxes.
                InvokeHelper.InvokeOnCheck(this.TextBox_Report_Cost, () =>
                {
                    TextBox_Report_Cost.Text = "";
                    TextBox_Report_Show.Text = "";
                    TextBox_Report_Click.Text = "";
                    TextBox_Report_ctr.Text = "";
                    TextBox_Report_cpc.Text = "";
                    TextBox_Blance.Text = "";
                    TextBox_Budget.Text = "";
                    TextBox_Name.Text = "";
                    TextBox_ID.Text = "";
                    TextBox_Status.Text = "";
                    TextBox_Cost.Text = "";
                    TextBox_Days.Text = "";
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("ClearTextBoxData", ex);
            }
        }
    }
}
