/*
 * Acts as a static facade that ties the main report window to account state and startup work. The
 * host shell pushes account changes through F_Editor_AddAccount and F_Editor_DeleteAccount, which
 * update BGlobalConfig and forward to the D_Report_* delegates. ToLoadControlData reselects the
 * last used account and then runs a database upgrade inside a modal progress dialog. CurrentUser
 * and ReportMainControl are shared static state. ToInitControl must store the window before the
 * back-task methods or the upgrade's failure path use ReportMainControl.
 */
using Pro.Common;
using Pro.ServicesAPI.Model.Data;
using Report.Bll.BCommons;
using BLLManager = Report.Bll.BLLManager;
using Report.Bll.UpdateDB;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Report.MainReport.Log;
using Report.ExControls.Windows;

namespace Report.MainReport.Manage
{
    public class MainManager
    {
        #region 窗体管理

        /// <summary>
        /// Set by ToInitControl. It is the dispatcher target for UI work from LoadControlDataFun
        /// and the receiver of every back-task call.
        /// </summary>
        public static ReportMain ReportMainControl;

        #endregion 窗体管理

        #region 账户管理 来自壳子

        /// <summary>
        /// 账户管理委托
        /// </summary>
        internal static Action<AccountViewModel> D_Report_AddAccount;
        /// <summary>
        /// Optional callback that stays null until assigned elsewhere; each call site checks for
        /// null before invoking.
        /// </summary>
        internal static Action<long> D_Report_DelAccount;

        #region 客户端与 B/S 交互

        /// <summary>
        /// 刷新账户配置信息
        /// </summary>
        public static bool F_Editor_DeleteAccount(long arg)
        {
            // RemoveUser is skipped when the global list is null or empty, but the delegate is
            // still invoked and the method returns true in every case.
            if (BGlobalConfig.CurrentAccList != null && BGlobalConfig.CurrentAccList.Count > 0)
            {
                BGlobalConfig.RemoveUser(arg);
            }
            if (D_Report_DelAccount != null)
            {
                D_Report_DelAccount(arg);
            }
            return true;
        }
        public static void F_Editor_AddAccount(AccountViewModel obj)
        {
            // A null account is ignored entirely, so neither BGlobalConfig nor the delegate sees
            // it.
            if (obj != null)
            {
                BGlobalConfig.AddUser(obj);
                if (D_Report_AddAccount != null)
                {
                    D_Report_AddAccount(obj);
                }
            }
        }

        #endregion 客户端与 B/S 交互

        #endregion 账户管理 来自壳子

        #region 初始化管理

        /// <summary>
        /// 加载配置文件
        /// </summary>
        /// <returns></returns>
        public static bool ToLoadConfig(string aUserIndex)
        {
            // Wires BGlobalConfig.GetAccountByOID to the account manager's lookup delegate.
            try
            {
                //加载用户数据
                BGlobalConfig.GetAccountByOID = BLLManager.AccountManager.D_GetAccountByOID;
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 初始化控件,并选中一个默认账户
        /// </summary>
        /// <returns></returns>
        public static bool ToInitControl(ReportMain aReportWindow)
        {
            try
            {
                // AddBackTask, RemoveBackTask and ReturenBackTask dereference this field, so it
                // must be set before any of them is called.
                ReportMainControl = aReportWindow;
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// SetCurrentUser mirrors a selected user into BGlobalConfig.CurrentUser as well.
        /// </summary>
        public static AccountViewModel CurrentUser { get; set; }

        /// <summary>
        /// 获取在线账户列表
        /// </summary>
        /// <returns></returns>
        public static List<AccountViewModel> GetOnlineAccountList()
        {
            try
            {
                List<AccountViewModel> accList = null;
                // Returns null when the shell has not supplied D_GetAccountList or when the
                // delegate throws; in that case only a fixed message is logged.
                if (BLLManager.AccountManager.D_GetAccountList != null)
                {
                    accList = BLLManager.AccountManager.D_GetAccountList();
                }
                return accList;
            }
            catch (Exception)
            {
                ReportLog.Report.Print.Error("获取壳子账户列表失败");
                return null;
            }
        }

        private static void SetCurrentUser(AccountViewModel aUser)
        {
            
            try
            {
                if (aUser != null)
                {
                    // Persists the selection so GetLastSelectedUser can restore it later.
                    SettingManager.SaveIsSelectSetting(aUser.PlatformAccountID);
                    CurrentUser = aUser;
                    BGlobalConfig.CurrentUser = aUser;
                }
                else
                {
                    // -1 is the value GetLastSelectedUser treats as having no saved selection.
                    SettingManager.SaveIsSelectSetting(-1);
                    CurrentUser = null;
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取得上次选中的用户
        /// </summary>
        /// <returns></returns>
        private static AccountViewModel GetLastSelectedUser()
        {
            try
            {
                AccountViewModel user = null;
                List<AccountViewModel> userList = GetOnlineAccountList();
                if (userList != null && userList.Count > 0)
                {
                    //选中用户
                    long _IsSelect = SettingManager.LoadIsSelectSetting();
                    // The saved ID wins only if that account is still in the online list;
                    // otherwise the code falls through to the alphabetical default.
                    if (_IsSelect != -1)
                    {
                        user = userList.Find(u => u.PlatformAccountID == _IsSelect);
                        if (user != null)
                        {
                            return user;
                        }
                    }
                    // Sorts the returned list in place by AccountName using string.Compare and
                    // takes the first entry. For example, with no saved match among accounts named
                    // "b" and "a", "a" is chosen.
                    userList.Sort((x, y) => string.Compare(x.AccountName, y.AccountName));
                    user = userList[0];
                    return user;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 选中账户
        /// </summary>
        /// <param name="aID"></param>
        public static void ToSelectAccount(long? aID, List<long> aSelectIndex = null)
        {
            try
            {
                if (aID.HasValue)
                {
                    // A null ID, or an ID the lookup cannot resolve, leaves the current user
                    // unchanged.
                    AccountViewModel acc = BLLManager.AccountManager.D_GetAccountByOID(aID.Value);
                    if (acc != null)
                    {
                        SetCurrentUser(acc);
                    }
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 第一次加载控件数据
        /// </summary>
        public static bool ToLoadControlData()
        {
            try
            {
                //获取账户列表
                AccountViewModel user = GetLastSelectedUser();
                // Reselection goes through ToSelectAccount, so the account is looked up again by
                // ID. The database check then runs as an uncancelable TaskCommand with a null key,
                // which keeps it out of CommandManager, and ShowDialog blocks until the dialog
                // closes.
                if (user != null)
                    ToSelectAccount(user.PlatformAccountID);
                //检测数据库是否需要升级
                new CustomProgressBar.TaskProgressBar(new TaskCommand(null, "数据库升级...", LoadControlDataFun, ETaskType.UnCancel, true), false, false).ShowDialog(); ;
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }

        private static void LoadControlDataFun(TaskCommand comm, params object[] Params)
        {
            try
            {
                // The upgrade receives the full account list from the shell, and a false result
                // ends the process.
                if(!UpdateDBHelper.ToUpdateDB(BLLManager.AccountManager.D_GetAccountList()))
                {
                    // InvokeHelper marshals the message box onto ReportMainControl's dispatcher;
                    // after MessageDialog.Show returns, the process exits with code 1.
                    InvokeHelper.Invoke(ReportMainControl, () =>
                    {
                        MessageDialog.Show("数据库升级失败,请卸载后重新安装"); System.Environment.Exit(1);
                    }, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            finally
            {
                // The command is marked complete with true whether the upgrade succeeded, returned
                // false or threw.
                comm.Complate(true);
            }
        }


        #endregion 初始化管理

        #region 后台任务公共管理

        /// <summary>
        /// 添加任务
        /// </summary>
        /// <param name="command"></param>
        public static void AddBackTask(TaskCommand command)
        {
            // Only forwards to the window, so ReportMainControl must already be set by
            // ToInitControl; the same holds for the two methods below.
            ReportMainControl.AddBackTask(command);
        }

        /// <summary>
        /// 移除任务
        /// </summary>
        /// <param name="aComm"></param>
        public static void RemoveBackTask(TaskCommand aComm)
        {
            ReportMainControl.RemoveBackTask(aComm);
        }

        /// <summary>
        /// 恢复任务
        /// </summary>
        /// <param name="aComm"></param>
        public static void ReturenBackTask(TaskCommand aComm)
        {
            ReportMainControl.ReturenBackTask(aComm);
        }

        #endregion 后台任务公共管理
    }
}
