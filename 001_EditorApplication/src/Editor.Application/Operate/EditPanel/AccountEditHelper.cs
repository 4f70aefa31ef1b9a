/*
 * Drives the account edit panel: it fills the panel's fields for one account and handles the
 * panel's buttons. ToLoadData turns a DBKey into an account through AccountManager and reads the
 * stored record through BAccount, using a placeholder with Balance -1 when no record exists. It
 * keeps the key and record in fKey and fData, then writes the values to the control on the UI
 * thread through InvokeHelper. The budget and excluded-sites buttons open modal dialogs and send a
 * changed value to EditCommand.Account_Edit, while restore, refresh and domain act on the same
 * fKey and fData. Each button handler does nothing until ToLoadData has set both fields, and
 * ToClear resets them.
 */
using Pro.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Pro.ServicesAPI.Model.Data;
using Editor.Application.Manager;
using Editor.Application.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.BLL.EditorDB;
using Pro.ExControls.Windows;
using Editor.Application.Command;
using Editor.Application.Selector;
using Editor.Application.Operate.Advanced;
using Editor.BLL.Factory;

namespace Editor.Application.Operate.EditPanel {
    /// <summary>
    /// 账户编辑帮助器
    /// </summary>
    public class AccountEditHelper {
        /// <summary>
        /// UI控件
        /// </summary>
        private AccountEdit fControl = null;

        /// <summary>
        /// 记录
        /// </summary>
        private DBKey fKey = null;

        /// <summary>
        /// 当前数据
        /// </summary>
        private MAccount fData = null;

        /// <summary>
        /// 锁对象
        /// </summary>
        private object fLockObject = null;

        public AccountEditHelper(AccountEdit aControl) {
            // This is the helper's own lock target. ToLoadData, ToSetStatus and ToClear all take
            // it, so loading, status updates and clearing of fKey and fData do not interleave with
            // each other.
            fLockObject = MyTools.NewGuid();
            fControl = aControl;
            // Button handlers are attached once here, for the helper's lifetime; nothing in this
            // class detaches them.
            RegisterControl();
        }


        /// <summary>
        /// 注册控件
        /// </summary>
        private void RegisterControl() {
            try {
                fControl.Button_Budget.Click += Button_Budget_Click;
                fControl.Button_ExcludeIps.Click += Button_ExcludeIps_Click;
                fControl.button_Refresh.Click += Button_Refresh_Click;
                fControl.button_Restore.Click += Button_Restore_Click;
                fControl.Button_Domain.Click += button_Domain_Click;
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        private void button_Domain_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //校验参数
                if (fKey == null || fData == null)
                {
                    return;
                }

                // Domain and MobileDomain hold JSON string lists. A field that deserializes to
                // null is skipped and the union is de-duplicated, so ["a.com","b.com"] plus
                // ["b.com"] gives two entries, the same count ToLoadData puts on this button.
                var domain_list = JsonHelper.Deserialize<List<string>>(fData.Domain);
                var mobileDomain_list = JsonHelper.Deserialize<List<string>>(fData.MobileDomain);
                List<string> domain = new List<string>();
                if (domain_list != null)
                    domain.AddRange(domain_list);
                if (mobileDomain_list != null)
                    domain.AddRange(mobileDomain_list);
                domain = domain.Distinct().ToList();

                // The merged list is only shown in a modal dialog centred on the main window;
                // nothing is written back.
                new AccountCheckDomain(domain)
                {
                    Owner = System.Windows.Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.ShowDialog();

            }
            catch (Exception eError)
            {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        /// <summary>
        /// 账户还原
        /// </summary>
        private void Button_Restore_Click(object sender, RoutedEventArgs e) {
            try {
                //校验参数
                if (fKey == null || fData == null) {
                    return;
                }

                // Restoring needs Yes in the confirmation dialog; any other answer leaves the
                // account untouched.
                if (MessageDialog.Show(langx.SHI_FOU_HUI_FU_FENG_WU_QIAN_SHU_ZHI, langx.WEN_XIN_TI_SHI, MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                    RestoreCommand.Restore(fKey);
                }
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        /// <summary>
        /// 账户刷新
        /// </summary>
        private void Button_Refresh_Click(object sender, RoutedEventArgs e) {
            try {
                //校验参数
                if (fKey == null || fData == null) {
                    return;
                }

                // fData.ID is the platform account ID that ToLoadData copies from the view model,
                // not the DBKey's key; the true argument is passed through to AccountInfoManager
                // unchanged.
                AccountInfoManager.ToGetInfo(fData.ID, true);
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        /// <summary>
        /// 账户排除网站
        /// </summary>
        private void Button_ExcludeIps_Click(object sender, RoutedEventArgs e) {
            try {
                //校验参数
                if (fKey == null || fData == null) {
                    return;
                }

                //显示界面
                AccountExcludeIP vControl = new AccountExcludeIP(fKey, fData.ExcludeIps);
                vControl.Owner = System.Windows.Application.Current.MainWindow;
                vControl.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                vControl.ShowDialog();

                //是否操作
                if (!vControl.ReturnResult) {
                    return;
                }

                string tData = vControl.ReturnData;

                // An identical string is not sent, so confirming the dialog without changes
                // creates no edit command.
                if (fData.ExcludeIps == tData) {
                    return;
                }

                // The field is named by string and receives the dialog's string result as is.
                EditCommand.Account_Edit(fKey, "ExcludeIps", tData);
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        /// <summary>
        /// 账户预算
        /// </summary>
        private void Button_Budget_Click(object sender, RoutedEventArgs e) {
            try {
                //校验参数
                if (fKey == null || fData == null) {
                    return;
                }

                //显示界面
                AccountBudget vControl = new AccountBudget(fKey, fData.Budget);
                vControl.Owner = System.Windows.Application.Current.MainWindow;
                vControl.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                vControl.ShowDialog();

                //是否操作
                if (!vControl.ReturnResult) {
                    return;
                }

                double tData = vControl.ReturnData;

                // This is an exact double comparison, so only a value that differs at all triggers
                // Account_Edit.
                if (fData.Budget == tData) {
                    return;
                }

                EditCommand.Account_Edit(fKey, "Budget", tData);
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void ToLoadData(DBKey aKey) {
            try {
                lock (fLockObject) {

                    //校验参数
                    if (aKey == null) {
                        return;
                    }

                    // fKey is replaced and fData cleared before the account is looked up. If the
                    // account is missing, fKey holds the new key but fData stays null, so every
                    // button handler returns early.
                    fKey = aKey;
                    fData = null;
                    long tID = aKey.Key.ToLong();

                    //校验
                    AccountViewModel tModel = AccountManager.GetAccountByID(tID);
                    if (tModel == null) {
                        return;
                    }

                    // When no stored record exists, a blank MAccount is used, with Balance -1 as
                    // the marker the UI turns into the unknown text.
                    fData = BAccount.GetByAccountID(aKey, tID);
                    if (fData == null) {
                        fData = new MAccount();
                        fData.Balance = -1;
                    }
                    // ID and Name always come from the view model and override whatever the stored
                    // record held.
                    fData.ID = tModel.PlatformAccountID;
                    fData.Name = tModel.AccountName;

                    //设置UI [加载数据]
                    InvokeHelper.Invoke(fControl, () => {
                        fControl.TextBox_ID.Text = fData.ID.ToString();
                        fControl.TextBox_Name.Text = fData.Name;

                        //状态
                        if (fData.OnlineStatus == EOnlineStatus.OFFLINE || fData.OnlineStatus == EOnlineStatus.NoDefined) {
                            fControl.TextBox_Status.Text = "";
                        }
                        else {
                            fControl.TextBox_Status.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ff0000");
                            fControl.TextBox_Status.Text = fData.OnlineStatus.GetAttachBinderData();
                        }

                        //余额
                        if (fData.Balance == -1) {
                            fControl.TextBox_Balance.Text = "未知";
                        }
                        else {
                            // Format "0" drops the fraction by rounding, so 1234.6 shows as 1235.
                            fControl.TextBox_Balance.Text = fData.Balance.ToString("0");
                        }

                        //余额
                        if (fData.Balance == -1) {
                            fControl.TextBox_Balance.Text = "未知";
                        }
                        else {
                            fControl.TextBox_Balance.Text = fData.Balance.ToString("0");
                        }

                        //剩余额度
                        long tQuota = QuotaManager.GetQuota(fData.ID);
                        // A quota of -1 shows the unknown text; any other value, 0 included, is
                        // shown as a number.
                        if (tQuota == -1) {
                            fControl.TextBox_QuotaRemain.Text = "未知";
                        }
                        else {
                            fControl.TextBox_QuotaRemain.Text = tQuota.ToString();
                        }

                        //账户预算
                        if (fData.Budget == 0) {
                            fControl.Button_Budget.Content = "未设置";
                        }
                        else {
                            fControl.Button_Budget.Content = fData.Budget.ToString("0.00");
                        }

                        //排除网站
                        var excludeips = JsonHelper.Deserialize<List<string>>(fData.ExcludeIps);
                        // A null or empty exclude list shows the not-set text. Otherwise the count
                        // is shown over the fixed 200, so three entries give 3/200.
                        if (excludeips == null || excludeips.Count == 0) {
                            fControl.Button_ExcludeIps.Content = "未设置";
                        }
                        else {
                            var btnContent = $"{excludeips.Count}/200";
                            fControl.Button_ExcludeIps.Content = btnContent;
                        }

                        //受限网址
                        var domain_list = JsonHelper.Deserialize<List<string>>(fData.Domain);
                        var mobileDomain_list = JsonHelper.Deserialize<List<string>>(fData.MobileDomain);
                        List<string> domain = new List<string>();
                        if (domain_list != null)
                            domain.AddRange(domain_list);
                        if (mobileDomain_list != null)
                            domain.AddRange(mobileDomain_list);
                        domain = domain.Distinct().ToList();
                        // The content is the count itself, 0 when both fields are empty or
                        // deserialize to null.
                        fControl.Button_Domain.Content = domain.Count;
                    });
                }
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        public void ToSetStatus(DBKey aKey, EOnlineStatus aStatus) {
            try {
                lock (fLockObject) {

                    //校验参数
                    if (aKey == null) {
                        return;
                    }

                    // aKey is used only to check that the account exists. It is not compared with
                    // fKey, and fData.OnlineStatus is not updated, so the next ToLoadData shows
                    // the stored status again.
                    long tID = aKey.Key.ToLong();

                    //校验
                    AccountViewModel tModel = AccountManager.GetAccountByID(tID);
                    if (tModel == null) {
                        return;
                    }

                    //设置UI [加载数据]
                    InvokeHelper.Invoke(fControl, () => {
                        if (aStatus == EOnlineStatus.OFFLINE || aStatus == EOnlineStatus.NoDefined) {
                            fControl.TextBox_Status.Text = "";
                        }
                        else {
                            fControl.TextBox_Status.Foreground = (Brush)(new BrushConverter()).ConvertFromString("#ff0000");
                            fControl.TextBox_Status.Text = aStatus.GetAttachBinderData();
                        }
                    });
                }
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        /// <summary>
        /// 清理控件
        /// </summary>
        public void ToClear() {
            // Clearing state under the lock makes later button clicks return early. The control is
            // then reset outside the lock.
            lock (fLockObject) {
                fKey = null;
                fData = null;
            }

            ClearControlData();
        }

        /// <summary>
        /// 启用或禁用控件
        /// </summary>
        public void EnableControl(bool value) {
            try {
                InvokeHelper.Invoke(fControl, () => {
                    // In WPF, IsEnabled on fControl also applies to its child buttons.
                    fControl.IsEnabled = value;
                });
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }

        /// <summary>
        /// 清理控件数据
        /// </summary>
        public void ClearControlData() {
            try {
                // This resets every field ToLoadData fills. All three buttons get the not-set
                // text, the domain button included, although ToLoadData gives that button a
                // number.
                InvokeHelper.Invoke(fControl, () => {
                    fControl.TextBox_ID.Text = "";
                    fControl.TextBox_Name.Text = "";
                    fControl.TextBox_Status.Text = "";
                    fControl.TextBox_Balance.Text = "";
                    fControl.TextBox_QuotaRemain.Text = "";
                    fControl.Button_Budget.Content = "未设置";
                    fControl.Button_ExcludeIps.Content = "未设置";
                    fControl.Button_Domain.Content = "未设置";
                });
            }
            catch (Exception eError) {
                LogHelper.Instance().Print.Error(eError);
            }
        }


    }
}
