/*
 * Shows a popup where the user picks either no limit or a daily budget for the given account, and
 * hands the choice back through public fields. The constructor seeds the radio buttons from the
 * current budget, where 0 means no limit, and checking a radio button shows or hides the budget
 * input and tip text. On confirm, Check validates the typed amount and rounds it down to a
 * multiple of 10 into ReturnData, then ReturnResult is set and the window closes; cancelling
 * closes with ReturnResult left false. The caller reads ReturnResult and ReturnData once the
 * window has closed.
 */
using Editor.Domain.Common;
using Pro.ExControls.Windows;
using System;
using System.Windows;
using System.Windows.Threading;
using Pro.Common;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 账号市场预算设置
    /// </summary>
    public partial class AccountBudget : PopupWindow
    {
        //当前账户
        DBKey mKey;

        /// <summary>
        /// 返回值
        /// </summary>
        public bool ReturnResult = false;

        /// <summary>
        /// 存放预算的值
        /// </summary>
        public double ReturnData = 0;

        /// <summary>
        /// 初始化一个账户预算设置
        /// </summary>
        /// <param name="aKey"></param>
        public AccountBudget(DBKey aKey,double aBudget)
        {
            InitializeComponent();
            mKey = aKey;
            // Runs after InitializeComponent because InitForm touches the named controls and wires
            // their events.
            InitForm(aBudget);
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void InitForm(double aBudget)
        {
            InvokeHelper.Invoke(this, () =>
            {
                // Handlers are attached before the radio buttons are set below, so setting
                // IsChecked there fires the matching Checked handler, which lays out the input
                // fields and tip for the starting state.
                this.Button_Sure.Click += Button_Sure_Click;
                this.Button_Cancle.Click += Button_Cancle_Click;
                this.RadioButton_Day.Checked += RadioButton_Day_Checked;
                this.RadioButton_NoLimit.Checked += RadioButton_NoLimit_Checked;

                // A stored budget of exactly 0 is treated as no limit; any other value, e.g. 150,
                // selects the daily option and pre-fills the text box with "150".
                if (aBudget == 0)
                {
                    this.RadioButton_NoLimit.IsChecked = true;
                    this.TextBox_Budget.Text = "";
                }
                else
                {
                    this.RadioButton_Day.IsChecked = true;
                    this.TextBox_Budget.Text = aBudget.ToString();
                }
            }, DispatcherPriority.Normal);

        }

        /// <summary>
        /// 不限额并清空数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_NoLimit_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.TextBox_Budget.Visibility = Visibility.Hidden;
                this.TextBlock_Tip.Visibility = Visibility.Hidden;
                this.Label_Budget.Visibility = Visibility.Hidden;
                // ShowMessage makes the tip visible again, so after this handler the tip is shown
                // with empty text.
                ShowMessage("");
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置日预算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_Day_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.TextBox_Budget.Visibility = Visibility.Visible;
                // The tip is hidden first and then ShowMessage shows it again with the daily
                // budget rule.
                this.TextBlock_Tip.Visibility = Visibility.Hidden;
                this.Label_Budget.Visibility = Visibility.Visible;
                this.Label_Budget.Content = "预算*";

                ShowMessage("日预算不得低于30元，且最小单位10元。");
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Sure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ReturnResult is set only when validation passes; on failure the window stays
                // open with Check's message showing.
                if (Check())
                {
                    this.ReturnResult = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 验证日预算这框填写是否符合规则：不能小于30或大于1000000，且按10取整
        /// </summary>
        /// <returns></returns>
        private bool Check()
        {
            // Stays false unless the delegate below reaches one of its success paths; it is read
            // after Invoke returns.
            bool resu = false;
            try
            {
                InvokeHelper.Invoke(this, () =>
                {
                    // 判断是否选中日预算
                    if (this.RadioButton_Day.IsChecked == true)
                    {
                        double num1 = 0;
                        // The text is converted with MyConvert and then checked against the 30 to
                        // 1000000 range before any rounding.
                        num1 = MyConvert.ToDouble(this.TextBox_Budget.Text);

                        // 判断填写的日预算是否符合要求
                        if (num1 < 30 || num1 > 1000000)
                        {
                            // An out-of-range amount leaves ReturnData unchanged and reports
                            // failure.
                            ShowMessage("预算金额请填写：30～1000000的数字！");
                            resu = false;
                            return;
                        }

                        // 获得预算余数取整数 
                        double num2 = num1 % 10;
                        // Subtracting the remainder mod 10 rounds the amount down to a multiple of
                        // 10: 125 has remainder 5 and becomes 120, and 37.5 has 7.5 and becomes
                        // 30, so any value of at least 30 still ends at 30 or more.
                        if (num2 != 0)
                        {
                            // 如果有余数，则减去余数
                            num1 = num1 - num2;
                        }
                        this.ReturnData = num1;
                        resu = true;
                        return;
                    }
                    // With the no limit option chosen, the budget is returned as 0, the same value
                    // InitForm reads as no limit.
                    this.ReturnData = 0;
                    resu = true;
                }, DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                // Any exception while validating counts as failure, so the dialog is not
                // confirmed.
                return false;
            }
            return resu;
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="message"></param>
        private void ShowMessage(string message)
        {
            try
            {
                // Uses InvokeOnCheck rather than Invoke; each call replaces the tip text and makes
                // the tip visible.
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.TextBlock_Tip.Visibility = Visibility.Visible;
                    this.TextBlock_Tip.Content = message;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
    }
}
