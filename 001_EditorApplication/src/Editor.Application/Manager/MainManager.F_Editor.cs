/*
 * Static coordination for the editor window. It wires the BLL factory callbacks and the API result
 * event, binds the window, runs the startup database update and opens an account, and routes
 * account, tree, grid and search-panel requests to one EditorWindowHelper. Startup order matters:
 * ToLoadConfig registers the callbacks, ToInitControl stores the window and creates the helper,
 * and ToLoadControlData then runs UpdateDatabase inside a modal progress dialog. CurrentUser and
 * CurrentDBKey are shared state that SetCurrentUser changes together and persists. Every tree and
 * grid callback compares the incoming key with CurrentDBKey and ignores events for other accounts.
 * Deleting accounts removes each account's command, cache and database, and the open account is
 * handled last, after its controls are cleared.
 */
using System;
using System.Windows;
using Editor.Domain.Common.Filter;
using Editor.BLL.Factory;
using Pro.QH360API.Common;
using Pro.ServicesAPI.Model.Data;
using Pro.Common;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.BLL.UpdateDB;
using System.Collections.Generic;
using System.Threading;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.ExControls.Windows;
using Editor.Application.Selector;
using Editor.Application.MainWindow;
using Editor.Application.CustomControls;
using System.Linq;

namespace Editor.Application.Manager
{
    public partial class MainManager
    {
        /// <summary>
        /// Window bound by ToInitControl; UpdateDatabase passes it to InvokeHelper to show its
        /// failure message and its notice dialog.
        /// </summary>
        public static EditorWindow Main;
        /// <summary>
        /// Open account, or null when none is open; SetCurrentUser changes it together with
        /// CurrentDBKey and the saved selection.
        /// </summary>
        private static AccountViewModel _CurrentUser;
        private static DBKey _CurrentDBKey;
        /// <summary>
        /// Created by ToInitControl from the bound window; most window operations in this class go
        /// through it.
        /// </summary>
        private static EditorWindowHelper _EditorWindowHelper;

        /// <summary>
        /// 外部调用 - 关闭账户
        /// </summary>
        /// <param name="aID"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Boolean F_Editor_DeleteAccount(Int64 aID)
        {
            // Runs the whole synchronous delete path for a one-element list, so the account's
            // command, cache and database are removed before this returns; if it is the open
            // account, another account is selected or the current one is cleared.
            try
            {
                ToDeleteAccount(new List<Int64>() { aID });
                // ToDeleteAccount catches and logs its own exceptions, so true is returned
                // whenever that call comes back; F_Editor_CheckDeleteAccount is the way to learn
                // whether the account's command is gone.
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown; false is the only signal the caller gets.
                LogManager.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 外部调用 - 判断账户是否关闭完成
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Boolean F_Editor_CheckDeleteAccount(Int64 aID)
        {
            // The account counts as deleted once CommandManager holds no command under an Account
            // key built from the ID's decimal string, e.g. ID 1001 gives Key "1001", the same form
            // SetCurrentUser and the delete paths build.
            try
            {
                //判断编辑器账户是否删除完成
                if (CommandManager.GetCommand(new DBKey() { DBType = EDBType.Account, Key = aID.ToString() }) != null)
                {//账户没有删除完
                    return false;
                }
                //对应的账户已经删除完
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                // An exception also reports not deleted, so a caller polling this method keeps
                // waiting rather than assuming success.
                return false;
            }
        }

        /// <summary>
        /// 外部调用 - 添加账户
        /// </summary>
        /// <param name="aUser"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void F_Editor_AddAccount(AccountViewModel aUser)
        {
            // The account is opened only when nothing is open yet; with an account already open
            // the new one is added without switching, and its details are refreshed in both cases.
            try
            {
                if (CurrentUser == null)
                {
                    //没有打开的账户，直接打开此账户
                    ToSelectAccount(aUser.PlatformAccountID);
                }
                //刷新账户详情
                AccountInfoManager.ToGetInfo(aUser.PlatformAccountID, true);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 当前登录账户
        /// </summary>
        public static AccountViewModel CurrentUser
        {
            // Plain wrapper over _CurrentUser; null means no account is open, and the
            // current-account checks below test for that first.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _CurrentUser; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _CurrentUser = value; }
        }

        /// <summary>
        /// Key of the open account: Account type plus the PlatformAccountID as a string.
        /// SetCurrentUser rebuilds it on each account switch and sets it to null on clear, so it
        /// stays null exactly when CurrentUser is null as long as both are changed only through
        /// SetCurrentUser.
        /// </summary>
        public static DBKey CurrentDBKey
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _CurrentDBKey; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _CurrentDBKey = value; }
        }

        #region 载入配置

        /// <summary>
        /// 载入配置
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ToLoadConfig(string aUserIndex)
        {
            // Loads hotkeys for aUserIndex and hands the BLL factories static delegates; each
            // callback checks the event's key against CurrentDBKey before touching the window
            // through _EditorWindowHelper.
            try
            {
                //快捷键
                HotkeyManager.LoadConfig(aUserIndex);
                //设置Quota（API）
                APICommon.APIResultEvent += new APICommon.APIResultEventHandler(APICommon_APIResultEvent);
                //设置数据库增删改Helper（BLL）
                GridIndexFactory.DataGridAddFun = GridIndexFactory_DataGridAddFun;
                // Grid delete notifications end in ToRefreshItems and add notifications in
                // ToReloadItems on the helper.
                GridIndexFactory.DataGridDeleteFun = GridIndexFactory_DataGridDeleteFun;
                TreeNodeFactory.TreeAddFun = TreeNodeFactory_TreeAddFun;
                TreeNodeFactory.TreeRemoveFun = TreeNodeFactory_TreeRemoveFun;
                TreeNodeFactory.TreeUpdateNameFun = TreeNodeFactory_TreeUpdateNameFun;
                TreeNodeFactory.TreeUpdatePauseFun = TreeNodeFactory_TreeUpdatePauseFun;

                // Tree status changes trigger only a full tree display refresh; the two select
                // getters return the window's current plan and group selections.
                TreeEditStatusHelper.TreeUpdateStatusFun = TreeEditStatusHelper_TreeUpdateStatusFun;
                TreeSelectStatusFactory.GetSelectGroupFun = TreeSelectStatusFactory_GetSelectGroupFun;
                TreeSelectStatusFactory.GetSelectPlanFun = TreeSelectStatusFactory_GetSelectPlanFun;

                // Each call adds one more APIResultEvent subscription, while the delegate
                // assignments simply overwrite, so calling this twice would make
                // APICommon_APIResultEvent run twice per result.
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return false;
            }
        }

        #endregion 载入配置

        #region 初始化控件

        /// <summary>
        /// 初始化控件
        /// </summary>
        /// <param name="aEditorWindow"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ToInitControl(EditorWindow aEditorWindow)
        {
            try
            {
                // Main must be set before ToLoadControlData because UpdateDatabase shows its
                // failure message and its notice dialog through InvokeHelper on this window.
                Main = aEditorWindow;
                // Every forwarding method below goes through this helper. Until this line runs
                // they throw a NullReferenceException, which the try-wrapped methods log and the
                // bare pass-throughs let propagate.
                _EditorWindowHelper = new EditorWindowHelper(aEditorWindow);

                return true;
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return false;
            }
        }

        #endregion 初始化控件

        #region 载入控件数据

        /// <summary>
        /// 载入控件数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ToLoadControlData()
        {
            try
            {
                // Wraps UpdateDatabase in a TaskCommand shown by a modal progress bar. Unlike
                // ToAsyncDeleteAccount, the command is built directly, with a null first argument,
                // rather than through CommandManager.CreateCommand. UpdateDatabase signals
                // completion through aComm.Complate in its finally block.
                TaskProgressBar tPro = new TaskProgressBar(new TaskCommand(null, "更新数据库", UpdateDatabase, ETaskType.NotifyTask, true), false, false, true);
                tPro.ShowDialog();

                // true only means the dialog was shown; database and account failures inside
                // UpdateDatabase are handled there and do not change this result.
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 更新数据库 - 主方法
        /// </summary>
        /// <param name="aComm"></param>
        /// <param name="_Param"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void UpdateDatabase(TaskCommand aComm, object[] _Param)
        {
            try
            {
                // All stored accounts go through the database update first; if it reports failure,
                // a message is shown through InvokeHelper on Main and Environment.Exit(1) is
                // called.
                if (!UpdateDBHelper.ToUpdateDB(AccountManager.GetAccountList()))
                {
                    InvokeHelper.Invoke(Main, () => { MessageDialog.Show("更新数据库失败，程序将退出！"); Environment.Exit(1); });
                }

                // Picks the account to open by the priority in GetLastOpenAccount: the saved
                // selection, then the common accounts, then the first account by name.
                AccountViewModel signViewModel = GetLastOpenAccount();
                if (signViewModel != null)
                {
                    //打开账户
                    ToSelectAccount(signViewModel.PlatformAccountID);
                }
                else
                {//没有账户: 提示去账户管理绑定
                    // With no account stored, a modal Notice owned by the application's main
                    // window is shown through InvokeHelper instead.
                    InvokeHelper.Invoke(Main, () => new Notice() { Owner = System.Windows.Application.Current.MainWindow }.ShowDialog());
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
            finally
            {
                // Completing in finally means the progress command is completed on every path,
                // including after a logged exception.
                aComm.Complate();
            }
        }

        #endregion 载入控件数据

        #region 显示账户选择界面 - 返回能否添加

        /// <summary>
        /// 显示账户选择界面
        /// </summary>
        /// <param name="oID"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Boolean ToShowAccountWindow(out Int64 oID)
        {
            // oID is assigned before anything can fail, so the out value is defined on every
            // return: 0 when the dialog is cancelled or an exception occurs before a choice.
            oID = 0;

            try
            {
                AccountSelector accountSelector = new AccountSelector();
                // Owned by and centered on the application's main window; ShowDialog blocks until
                // the selector closes.
                accountSelector.Owner = System.Windows.Application.Current.MainWindow;
                accountSelector.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                accountSelector.ShowDialog();

                // A false ReturnResult means no selection, so the method returns false with oID
                // still 0.
                if (accountSelector.ReturnResult)
                {
                    // If the chosen account is already open, false is returned, but oID keeps the
                    // chosen ID.
                    oID = accountSelector.ReturnData;
                    //判断是否是当前登录账户
                    if (_CurrentUser != null && _CurrentUser.PlatformAccountID == oID)
                    {//如果是当前登录账户，返回不可添加
                        return false;
                    }
                    //打开账户
                    ToSelectAccount(oID);

                    // true means ToSelectAccount was called. That method logs its own failures,
                    // and a missing account only clears the view, so true does not confirm the
                    // account opened.
                    return true;
                }
                else
                {
                    //不打开账户
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return false;
            }
        }

        #endregion 显示账户选择界面 - 返回能否添加

        #region 选中账户

        /// <summary>
        /// 选中账户 - 空则关闭全部账户
        /// </summary>
        /// <param name="aID"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToSelectAccount(Int64? aID, List<Int64> aSelectIndex = null)
        {
            try
            {
                // A null ID calls ToLoadAccountData with no arguments to empty the view;
                // CurrentUser and the saved selection are left as they are.
                if (aID == null)
                {//关闭账户
                    _EditorWindowHelper.ToLoadAccountData();
                    return;
                }
                // The ID is looked up again in the store, so an ID deleted in the meantime falls
                // to the else branch and clears the view without changing CurrentUser.
                AccountViewModel tUser = AccountManager.GetAccountByID(aID.Value);
                if (tUser != null)
                {//账户存在数据库中，直接打开
                    // SetCurrentUser runs first, so CurrentDBKey already holds this account's key
                    // while ToLoadAccountData runs, and any callback checked against it during the
                    // load matches.
                    SetCurrentUser(tUser);
                    //个别操作
                    _EditorWindowHelper.ToLoadAccountData(tUser, aSelectIndex);
                }
                else
                {//账户不存在数据库中，不能打开,- 打开的账户已经删除数据库 - 则是关闭账户
                    _EditorWindowHelper.ToLoadAccountData();
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        #endregion 选中账户

        #region 关闭账户

        /// <summary>
        /// 异步关闭账户
        /// </summary>
        /// <param name="aIDs"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToAsyncDeleteAccount(List<Int64> aIDs)
        {
            try
            {
                // The progress command is created through CommandManager under an Account key with
                // Key "0". AsyncDeleteAccount reads the ID list from _Param[0], which is where the
                // list handed to ShowDialog is expected to arrive.
                TaskProgressBar tPro = new TaskProgressBar(CommandManager.CreateCommand(new DBKey() { DBType = EDBType.Account, Key = "0" }, "关闭账户", AsyncDeleteAccount, ETaskType.NotifyTask, true), false, false, true);
                tPro.ShowDialog(aIDs);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 关闭账户 - 多线程
        /// </summary>
        /// <param name="aComm"></param>
        /// <param name="_Param"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AsyncDeleteAccount(TaskCommand aComm, object[] _Param)
        {
            try
            {
                // A first parameter that is not a List<Int64> gives null here, and the method then
                // only runs GC.Collect and completes the command.
                List<Int64> _AccountIDs = _Param[0] as List<Int64>;
                Boolean _IsCurrentUser = false;
                // One DBKey instance is reused for every non-current ID, and its Key is
                // overwritten before each delete call.
                DBKey _Key = new DBKey();
                _Key.DBType = EDBType.Account;
                //2.关闭账户
                if (_AccountIDs != null && _AccountIDs.Count > 0)
                {
                    // The open account is skipped in the loop and deleted last, after its controls
                    // are cleared. Example: IDs [5, 7, 9] with 7 open deletes 5 and 9 first, then
                    // 7.
                    foreach (Int64 tID in _AccountIDs)
                    {
                        //判断是否是当前账户，在最先关闭
                        if (CurrentUser != null && tID == CurrentUser.PlatformAccountID)
                        {
                            _IsCurrentUser = true;
                            continue;
                        }
                        _Key.Key = tID.ToString();
                        //删除账户
                        AsyncDeleteAccountTask(_Key);
                    }

                    // The current account is deleted through CurrentDBKey rather than _Key.
                    // SetCurrentUser(null) then clears the user and saves -1 as the selection;
                    // unlike ToDeleteAccount, no other account is selected afterwards.
                    if (_IsCurrentUser)
                    {//存在当前账户
                        //清理前账户
                        _EditorWindowHelper.ToClearControl();
                        Thread.Sleep(100);
                        //删除账户
                        AsyncDeleteAccountTask(CurrentDBKey);
                        //清空当前账户
                        SetCurrentUser(null);
                    }
                }

                //促使垃圾回收
                GC.Collect();
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
            finally
            {
                // Complate runs in finally, so the progress bar's command completes even when a
                // delete throws.
                aComm.Complate();
            }
        }

        #endregion 关闭账户

        #region 同步删除账户 - 缓存，命令，数据库

        /// <summary>
        /// 同步删除账户 
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AsyncDeleteAccountTask(DBKey aKey)
        {
            // Deletes one account's command, cache and database in that order, with the same steps
            // as DeleteAccountTask. Only the logged text differs, which lets the log show which
            // path failed.
            try
            {
                //移除全部任务
                CommandManager.RemoveCommand(aKey);
                // Polls every 10 ms until GetCommand returns null, pumping pending UI work with
                // DoEventHelper.DoEvent in between. There is no timeout, so a command that never
                // goes away keeps the caller in this loop.
                while (CommandManager.GetCommand(aKey) != null)
                {
                    Thread.Sleep(10);
                    DoEventHelper.DoEvent();
                }

                //清除缓存
                CacheManager.ClearCache(aKey);

                //清理数据库
                Boolean tIsSuccess = false;
                // If the database file cannot be deleted, ClearDatabase empties its data instead.
                // tIsSuccess is true when either step succeeds, e.g. delete false and clear true
                // still counts as success.
                if (!DalFactory.DBManager.DBConn.DeleteDatabase(aKey))
                {//删除数据库失败，尝试清理掉数据数据
                    tIsSuccess = DalFactory.DBManager.DBConn.ClearDatabase(aKey);
                }
                else
                {
                    tIsSuccess = true;
                }

                // Only the case where both steps fail is logged; nothing is retried and no
                // exception reaches the caller.
                if (!tIsSuccess)
                {//账户删除失败，清理数据数据，数据库文件没有清理掉
                    LogManager.Print.Error(aKey.ToString() + "，删除账户数据库失败 - 生成删除操作");
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        #endregion 同步删除账户 - 缓存，命令，数据库

        #region 删除账户

        /// <summary>
        /// 删除账户
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToDeleteAccount(List<Int64> _AccountIDs)
        {
            try
            {
                // Synchronous counterpart of AsyncDeleteAccount, run on the caller's thread; it
                // differs in that, after removing the open account, it selects another one.
                Boolean _IsCurrentUser = false;
                DBKey _Key = new DBKey();
                _Key.DBType = EDBType.Account;
                //2.关闭账户
                if (_AccountIDs != null && _AccountIDs.Count > 0)
                {
                    // The open account is deferred to the end in the same way as in
                    // AsyncDeleteAccount: its controls are cleared and it is deleted through
                    // CurrentDBKey.
                    foreach (Int64 tID in _AccountIDs)
                    {
                        //判断是否是当前账户，在最先关闭
                        if (CurrentUser != null && tID == CurrentUser.PlatformAccountID)
                        {
                            _IsCurrentUser = true;
                            continue;
                        }
                        _Key.Key = tID.ToString();
                        //删除账户
                        DeleteAccountTask(_Key);
                    }

                    if (_IsCurrentUser)
                    {//存在当前账户
                        //清理前账户
                        _EditorWindowHelper.ToClearControl();
                        Thread.Sleep(100);
                        //删除账户
                        DeleteAccountTask(CurrentDBKey);
                        //自动选中账户
                        List<AccountViewModel> signViewModelList = AccountManager.GetAccountList();
                        // _CurrentUser is still the deleted account here because SetCurrentUser
                        // has not run yet, which is what lets the search below exclude it by
                        // OutId.
                        if (signViewModelList == null)
                        {//没有账户，清空当前账户
                            SetCurrentUser(null);
                        }
                        else
                        {
                            // Takes the first account in the list whose OutId differs from the
                            // deleted one, in the order GetAccountList returns, not the name order
                            // GetLastOpenAccount uses. Example: list [A(OutId 1), B(OutId 2)]
                            // after deleting A selects B.
                            AccountViewModel signViewModel = signViewModelList.Find(u => u.OutId != _CurrentUser.OutId);
                            if (signViewModel == null)
                            {//没有账户，清空当前账户
                                SetCurrentUser(null);
                            }
                            else
                            {
                                // ToSelectAccount then calls SetCurrentUser, which replaces
                                // CurrentUser, CurrentDBKey and the saved selection with the
                                // chosen account.
                                ToSelectAccount(signViewModel.PlatformAccountID);
                            }
                        }
                    }
                }

                //促使垃圾回收
                GC.Collect();
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 删除账户
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DeleteAccountTask(DBKey aKey)
        {
            try
            {
                // Same command-wait, cache-clear and delete-or-clear database sequence as
                // AsyncDeleteAccountTask, with its own log text.
                CommandManager.RemoveCommand(aKey);
                while (CommandManager.GetCommand(aKey) != null)
                {
                    Thread.Sleep(10);
                    DoEventHelper.DoEvent();
                }

                //清除缓存
                CacheManager.ClearCache(aKey);

                //清理数据库
                Boolean tIsSuccess = false;
                if (!DalFactory.DBManager.DBConn.DeleteDatabase(aKey))
                {//删除数据库失败，尝试清理掉数据数据
                    tIsSuccess = DalFactory.DBManager.DBConn.ClearDatabase(aKey);
                }
                else
                {
                    tIsSuccess = true;
                }

                if (!tIsSuccess)
                {//账户删除失败，清理数据数据，数据库文件没有清理掉
                    LogManager.Print.Error(aKey.ToString() + "，删除账户数据库失败 - 直接删除操作");
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        #endregion 删除账户

        #region 获取账户 - 获取当前登录账户
        /// <summary>
        /// Chooses the account to open at startup. It returns the saved selection if that account
        /// is still stored, else the first by name among the saved common accounts, else the first
        /// by name of all accounts; it returns null when none are stored or on error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static AccountViewModel GetLastOpenAccount()
        {
            try
            {
                AccountViewModel result = null;

                //加载账户记录
                List<AccountViewModel> tList = AccountManager.GetAccountList();
                if (tList != null && tList.Count > 0)
                {
                    // -1 is the value SetCurrentUser saves when no account is open, so here it
                    // means no saved selection.
                    Int64 _IsSelect = SettingManager.LoadIsSelectSetting();
                    if (_IsSelect != -1)
                    {//选中账户记录 - 独立的账户设置,非公共
                        // A saved ID that no longer matches a stored account falls through to the
                        // common-account rule rather than returning null.
                        result = tList.Find(u => u.PlatformAccountID == _IsSelect);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                    List<Int64> _Commons = SettingManager.LoadIsCommonSetting();
                    if (_Commons != null && _Commons.Count > 0)
                    {
                        // Example: accounts Beta(2), Alpha(1) and Gamma(3), saved selection 9 not
                        // found, common IDs [3, 2]. The common accounts are Beta and Gamma; sorted
                        // by name, Beta comes first and is returned.
                        List<AccountViewModel> tCommonUsers = tList.FindAll(u => _Commons.Contains(u.PlatformAccountID));
                        if (tCommonUsers != null && tCommonUsers.Count > 0)
                        {//优化属性账户记录
                            // string.Compare does a culture-sensitive comparison of AccountName;
                            // equal names get no guaranteed order because List.Sort is unstable.
                            tCommonUsers.Sort(new Comparison<AccountViewModel>((x, y) => string.Compare(x.AccountName, y.AccountName)));
                            result = tCommonUsers[0];
                            return result;
                        }
                    }
                    //第1个账户登录
                    tList.Sort(new Comparison<AccountViewModel>((x, y) => string.Compare(x.AccountName, y.AccountName)));
                    // With no usable saved setting, the whole list is sorted by name in place and
                    // its first entry returned, e.g. Alpha in the example above.
                    result = tList[0];
                    return result;
                }

                return null;
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 设置当前登录账户
        /// </summary>
        /// <param name="aUser">为空表示清空当前账户</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetCurrentUser(AccountViewModel aUser)
        {
            // Sets CurrentUser and CurrentDBKey together and persists the choice, so
            // GetLastOpenAccount reopens this account at the next startup; null clears both and
            // saves -1.
            try
            {
                if (aUser != null)
                {
                    //设置是否选择账户
                    SettingManager.SaveIsSelectSetting(aUser.PlatformAccountID);

                    //设置
                    CurrentUser = aUser;
                    // A new DBKey is built each time rather than the old one being changed; Key is
                    // the ID's decimal string, the form every callback compares against.
                    CurrentDBKey = new DBKey();
                    CurrentDBKey.DBType = EDBType.Account;
                    CurrentDBKey.Key = CurrentUser.PlatformAccountID.ToString();
                }
                else
                {//设置空

                    //设置是否选择账户
                    SettingManager.SaveIsSelectSetting(-1);

                    //设置
                    CurrentUser = null;
                    CurrentDBKey = null;
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }
        #endregion 获取账户 - 获取当前登录账户

        #region 打开中间模块
        /// <summary>
        /// 选中打开TabControl
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToSelectTabControl()
        {
            // Shows the center area for the open account; with no account, CurrentDBKey is null
            // and the helper receives null.
            ToDisplayCenter(CurrentDBKey);
        }

        /// <summary>
        /// 打开树节点
        /// </summary>
        /// <param name="aIndex"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToSelectTreeItem(Int64 aIndex)
        {
            // No try/catch here: exceptions from the helper, including a null helper before
            // ToInitControl, reach the caller.
            _EditorWindowHelper.ToSelectTreeItem(aIndex);
        }

        /// <summary>
        /// 打开树节点
        /// </summary>
        /// <param name="aIndexs"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToSelectTreeItem(List<Int64> aIndexs)
        {
            _EditorWindowHelper.ToSelectTreeItems(aIndexs);
        }

        /// <summary>
        /// 选中树节点
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToBringIntotem(Int64 aIndex)
        {
            // Acts only when aIndex equals the open account's PlatformAccountID; any other value
            // is ignored without notice.
            try
            {
                //判断是当前账户
                if (CurrentUser != null && CurrentUser.PlatformAccountID == aIndex)
                {
                    _EditorWindowHelper.ToBringIntoView(aIndex);
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 打开账户树
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToDisplayTree(DBKey aKey)
        {
            try
            {
                // Same guard as the BLL callbacks: requests whose key is not the open account's,
                // or is not an Account key, are dropped. Example: CurrentDBKey.Key "1001" and
                // aKey.Key "1002" returns without refreshing.
                if (CurrentDBKey == null || aKey == null)
                {//当前账户为空，或者指定账户为空，忽略打开
                    return;
                }
                if (CurrentDBKey.Key != aKey.Key || aKey.GetDBType() != EDBType.Account)
                {//打开的账户与指定账户不同，忽略打开
                    return;
                }
                _EditorWindowHelper.ToUpdateTreeDisplay();
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 打开中间报表
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToDisplayCenter(DBKey aKey)
        {
            try
            {
                // Unlike ToDisplayTree, no key check is made; the helper receives aKey as it is.
                _EditorWindowHelper.ToDisplayCenter(aKey);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 除了TabControl被选中状态，其他都需要重新加载
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetNeedReloadAll()
        {
            try
            {
                _EditorWindowHelper.SetNeedReloadAll();
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 需要重新加载选中选项
        /// </summary>
        /// <param name="aType"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetNeedReload(EDataType aType)
        {
            try
            {
                _EditorWindowHelper.SetNeedReload(aType);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 账户2级加载 - 编辑数据
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToAccountLoadEditData(DBKey aKey)
        {
            // aKey.Key is converted with MyConvert.ToLong and compared with the open account's ID,
            // so edit data loads only for the open account; a null aKey throws here and is logged.
            try
            {
                //获取账户ID
                Int64 tID = MyConvert.ToLong(aKey.Key);
                //判断是当前账户
                if (CurrentUser != null && CurrentUser.PlatformAccountID == tID)
                {
                    _EditorWindowHelper.ToAccountLoadEditData(aKey);
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 账户2级加载 - 设置账户状态
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToAccountSetStatus(DBKey aKey, EOnlineStatus aStatus)
        {
            // Same open-account filter as ToAccountLoadEditData; APICommon_APIResultEvent uses
            // this to mark an account Disconnect, so that change is ignored for accounts that are
            // not open.
            try
            {
                //获取账户ID
                Int64 tID = MyConvert.ToLong(aKey.Key);
                //判断是当前账户
                if (CurrentUser != null && CurrentUser.PlatformAccountID == tID)
                {
                    _EditorWindowHelper.ToAccountSetStatus(aKey, aStatus);
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 账户2级加载 - 加载报表数据
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ToAccountLoadReportData(DBKey aKey, Boolean aReload = false)
        {
            // aReload is passed through untouched and defaults to false.
            try
            {
                //获取账户ID
                Int64 tID = MyConvert.ToLong(aKey.Key);
                //判断是当前账户
                if (CurrentUser != null && CurrentUser.PlatformAccountID == tID)
                {
                    _EditorWindowHelper.ToAccountLoadReportData(aKey, aReload);
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 账户2级加载 - 搜索面板，是否显示 - 选中项目
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetHeaderSearchVisibility(EDataType aDataType, String aIndexFlag, Visibility aVisibility)
        {
            // These search-panel setters forward with no account check and no try/catch, so they
            // act on whatever the window currently shows and let exceptions propagate.
            _EditorWindowHelper.SetHeaderSearchVisibility(aDataType, aIndexFlag, aVisibility);
        }

        /// <summary>
        /// 账户2级加载 - 搜索面板，描述 - 选中项目
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetHeaderSearchDesc(EDataType aDataType, String aIndexFlag, String aDesc)
        {
            _EditorWindowHelper.SetHeaderSearchDesc(aDataType, aIndexFlag, aDesc);
        }

        /// <summary>
        /// 账户2级加载 - 模板搜索，描述 - 选中项目
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTemplateSearchDesc(EDataType aDataType, MTemplateSearch aTemplateSearch)
        {
            _EditorWindowHelper.SetTemplateSearchDesc(aDataType, aTemplateSearch);
        }

        /// <summary>
        /// 账户2级加载 - 模板搜索，是否显示 - 选中项目
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTemplateSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            _EditorWindowHelper.SetTemplateSearchVisibility(aDataType, aVisibility);
        }

        /// <summary>
        /// 账户2级加载 - 文字搜索，是否显示 - 选中项目
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTextSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            _EditorWindowHelper.SetTextSearchVisibility(aDataType, aVisibility);
        }

        /// <summary>
        /// 账户2级加载 - 文字搜索，描述 - 选中项目
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTextSearchDesc(EDataType aDataType, MTextSearch aTextSearch)
        {
            _EditorWindowHelper.SetTextSearchDesc(aDataType, aTextSearch);
        }
        #endregion 打开中间模块

        #region SettingManager回调方法
        /// <summary>
        /// Returns the tree's selected plan IDs only for a request about the open account. Any
        /// other key, or no open account, gives null, and so does an exception, since it is logged
        /// and null is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<Int64> TreeSelectStatusFactory_GetSelectPlanFun(DBKey key)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return null;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return null;
                }
                return GetTreeSelectPlanIndex();
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Group counterpart of the plan getter above, with the same key guard and the same null
        /// results.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<Int64> TreeSelectStatusFactory_GetSelectGroupFun(DBKey key)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return null;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return null;
                }
                return GetTreeSelectGroupIndex();
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Refreshes the whole tree display when the edit status of the open account's tree
        /// changes; events for other accounts are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void TreeEditStatusHelper_TreeUpdateStatusFun(DBKey key)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return;
                }
                _EditorWindowHelper.ToUpdateTreeDisplay();
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// Renames a node through ToUpdateTreeName, for the open account only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void TreeNodeFactory_TreeUpdateNameFun(DBKey key, TreeUpdateNameModel model)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return;
                }
                _EditorWindowHelper.ToUpdateTreeName(model);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// Applies a pause change to the open account's tree through ToUpdateTreePause.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void TreeNodeFactory_TreeUpdatePauseFun(DBKey key, TreeUpdatePauseModel model)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return;
                }
                _EditorWindowHelper.ToUpdateTreePause(model);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// Removes the node with this index from the open account's tree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void TreeNodeFactory_TreeRemoveFun(DBKey key, Int64 index)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return;
                }
                _EditorWindowHelper.ToRemoveTreeNode(index);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// Adds the node described by model to the open account's tree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void TreeNodeFactory_TreeAddFun(DBKey key, TreeFactoryAddModel model)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return;
                }
                _EditorWindowHelper.ToAddTreeNode(model);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// Grid delete notification: the removed IDs are handled by ToRefreshItems, not by a remove
        /// call, and only for the open account.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GridIndexFactory_DataGridDeleteFun(DBKey key, EDataType type, List<Int64> aData)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return;
                }
                _EditorWindowHelper.ToRefreshItems(key, type, aData);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// Grid add notification: the new IDs go to ToReloadItems with their data type, only for
        /// the open account.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void GridIndexFactory_DataGridAddFun(DBKey key, EDataType type, List<Int64> aData)
        {
            try
            {
                if (CurrentDBKey == null || key == null)
                {
                    return;
                }
                if (CurrentDBKey.Key != key.Key || key.GetDBType() != EDBType.Account)
                {
                    return;
                }
                _EditorWindowHelper.ToReloadItems(key, type, aData);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// Quota改变事件
        /// </summary>
        /// <param name="aResult"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void APICommon_APIResultEvent(APIResult aResult)
        {
            // Runs for each API result: when Auth is present, the remaining quota is stored under
            // the account ID converted from Auth.accountID.
            try
            {
                if (aResult.Auth != null)
                {
                    //保存Quota
                    QuotaManager.SetQuota(MyConvert.ToLong(aResult.Auth.accountID), aResult.QuotaRemain);
                }
                if (aResult != null)
                {
                    // For result codes 80101 and 80102 the account is set to Disconnect through
                    // ToAccountSetStatus, which changes the window only if that account is the
                    // open one.
                    if (aResult.ResultCode == 80101 || aResult.ResultCode == 80102)
                    {//账户过期 - 按原来的方式相同方式处理
                        Int64 tAID = MyConvert.ToLong(aResult.Auth.accountID);
                        ToAccountSetStatus(new DBKey() { DBType = EDBType.Account, Key = tAID.ToString() }, EOnlineStatus.Disconnect);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }
        #endregion SettingManager回调方法

        #region 添加后台正在执行的任务
        /// <summary>
        /// 添加正在后台执行的任务
        /// </summary>
        /// <param name="aComm"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddBackTask(TaskCommand aComm)
        {
            // The back-task list operations are pass-throughs to the helper without exception
            // handling.
            _EditorWindowHelper.AddBackTask(aComm);
        }
        /// <summary>
        /// 删除后台正在执行的任务
        /// </summary>
        /// <param name="aComm"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RemoveBackTask(TaskCommand aComm)
        {
            _EditorWindowHelper.RemoveBackTask(aComm);
        }
        /// <summary>
        /// 打开后台正在执行的任务
        /// </summary>
        /// <param name="aComm"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ReturenBackTask(TaskCommand aComm)
        {
            _EditorWindowHelper.ReturenBackTask(aComm);
        }
        #endregion 添加正在执行的任务

        #region 辅助方法
        /// <summary>
        /// 获取树选中项的所有ID
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Int64> GetTreeSelectAllIndex()
        {
            try
            {
                // Both selections are read from the helper without any open-account check; either
                // may be null or empty.
                List<Int64> groupIDs = _EditorWindowHelper.GetTreeSelectGroupIndex();
                List<Int64> planIDs = _EditorWindowHelper.GetTreeSelectPlanIndex();

                List<Int64> result = new List<Int64>();
                if (planIDs != null && planIDs.Count > 0)
                {
                    result.AddRange(planIDs);
                }
                if (groupIDs != null && groupIDs.Count > 0)
                {
                    result.AddRange(groupIDs);
                }
                // Plan IDs come first and group IDs after them, and Distinct drops repeats while
                // keeping first positions. Example: plans [10, 20] and groups [20, 30] give [10,
                // 20, 30].
                result = result.Distinct().ToList();

                // Empty list when nothing is selected; null only after an exception.
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// 获取树选中项的推广计划ID
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Int64> GetTreeSelectPlanIndex()
        {
            // Also the source for TreeSelectStatusFactory_GetSelectPlanFun, which adds the
            // open-account check in front.
            return _EditorWindowHelper.GetTreeSelectPlanIndex();
        }
        /// <summary>
        /// 获取选中推广计划的推广组ID
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<Int64> GetTreeSelectGroupIndex()
        {
            // Also the source for TreeSelectStatusFactory_GetSelectGroupFun, which adds the same
            // open-account check.
            return _EditorWindowHelper.GetTreeSelectGroupIndex();
        }
        /// <summary>
        /// 根据KEY获取树节点
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static CustomControls.CustomTreeView.TreeViewNode GetTreeNodeByIndex(Int64 index)
        {
            return _EditorWindowHelper.GetTreeNodeByIndex(index);
        }
        /// <summary>
        /// 获取所有树推广计划节点
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<CustomControls.CustomTreeView.TreeViewNode> GetTreePlanNodes()
        {
            // GetTreePlanNodes and GetTreeGroupNodes read tree nodes straight from the helper,
            // with no key check or exception handling.
            return _EditorWindowHelper.GetPlanNodes();
        }
        /// <summary>
        /// 获取某个计划的所有推广组节点
        /// </summary>
        /// <param name="planIndex"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<CustomControls.CustomTreeView.TreeViewNode> GetTreeGroupNodes(Int64 planIndex)
        {
            return _EditorWindowHelper.GetGroupNodes(planIndex);
        }
        #endregion 辅助方法
    }
}
