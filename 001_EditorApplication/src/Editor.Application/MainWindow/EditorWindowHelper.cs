/*
 * Coordinates the main editor window by wrapping its child controls in per-panel helpers and
 * forwarding calls from the rest of the application to them. Account switching is queued:
 * ToLoadAccountData packs the account and selected indexes into a state for mLoadAccountData. Its
 * callback, OnLoadAccountTask, clears every panel. LoadAccount then opens the account database,
 * preloads its cache and fills the title, tree, grid, report, info and back-task views. The
 * account-loading, setup and clearing methods log exceptions through AppRuntime and return, while
 * the many pass-through methods let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.Common.TaskQueue;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Application.Manager;

using Pro.ServicesAPI.Model.Data;

using Editor.Application.Common;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 主窗口控制器
    /// </summary>
    public class EditorWindowHelper
    {
        /// <summary>
        /// 主编辑器控件
        /// </summary>
        private EditorWindow mEditorControl;
        /// <summary>
        /// 编辑器标题控制器
        /// </summary>
        private AccountTitleHelper mAccountTitleHelper;
        /// <summary>
        /// 后台任务栏控制器
        /// </summary>
        private BackTaskBar.BackTaskBarHelper mBackTaskBarHelper;
        /// <summary>
        /// 编辑器Center面板控制器
        /// </summary>
        private CenterGridHelper mCenterGridHelper;
        /// <summary>
        /// 编辑器左边树形菜单控制器
        /// </summary>
        private NavigateTreeHelper mNavigateTreeHelper;
        /// <summary>
        /// 编辑器右侧快捷操作控制器
        /// </summary>
        private Operate.ActionPanel.QuickActionHelper mQuickActionHelper;
        /// <summary>
        /// 编辑器导航栏(账户 › 计划 › 推广组)控制器
        /// </summary>
        private NavigateBarHelper mNavigateBarHelper;

        /// <summary>
        /// Task timer created in InitComponent with OnLoadAccountTask as its callback; account
        /// switches are added to it as LIFOTaskState objects instead of being loaded directly.
        /// </summary>
        private LIFOTaskTimer mLoadAccountData;

        /// <summary>
        /// 加载账户数据任务
        /// </summary>
        /// <param name="aUser">当前用户信息</param>
        /// <param name="aSelectIndex">唯一索引</param>
        public void ToLoadAccountData(AccountViewModel aUser = null, List<Int64> aSelectIndex = null)
        {
            try
            {
                // With a user, the state carries a two-element array (the user at index 0, the
                // selection indexes at index 1), which OnLoadAccountTask unpacks by the same
                // positions; aSelectIndex may be null.
                if (aUser != null)
                {
                    //使用View模型
                    LIFOTaskState aState = new LIFOTaskState(new object[] { aUser, aSelectIndex });
                    mLoadAccountData.AddTask(aState);
                }
                else
                {
                    // A null user still queues a task, with a null parameter, so the callback
                    // clears the panels and loads nothing; calling with no arguments therefore
                    // empties the editor.
                    LIFOTaskState aState = new LIFOTaskState(null);
                    mLoadAccountData.AddTask(aState);
                }
            }
            catch (Exception exp)
            {
                // Errors while queueing are logged and swallowed, so the caller gets no signal.
                AppRuntime.GetInstance().Print.Error(exp);
            }
        }

        /// <summary>
        /// Loads one account into every panel; a null account leaves the already cleared panels
        /// empty.
        /// </summary>
        private void LoadAccount(AccountViewModel a, List<Int64> aIndexs)
        {
            try
            {
                if (a == null)
                {
                    return;
                }

                // The database key comes from the platform ID: PlatformAccountID 12345 gives
                // DBType Account and Key "12345", and that same key is passed to every later step.
                DBKey mKey = new DBKey();
                mKey.DBType = EDBType.Account;
                mKey.Key = a.PlatformAccountID.ToString();

                //首先加载账户数据库
                BAccount.InitAccountData(mKey, a.PlatformAccountID, a.AccountName);
                //加载账户缓存
                CacheManager.PreloadCache(mKey);
                //清理粘贴板数据
                CopyCutPasteHelper.Clear();
                //更新账户名称
                this.mAccountTitleHelper.ToSetTile(a.AccountName);
                //加载树形菜单
                this.mNavigateTreeHelper.ToLoad(mKey, aIndexs);
                //加载材料列表
                this.mCenterGridHelper.ToDisplayCenter(mKey, false);
                //加载账户报告
                AccountReportManager.ToBackgroundDownload(mKey);
                //加载账户信息
                AccountInfoManager.ToGetInfo(mKey, false);
                //查看是否有后台任务
                TaskCommand aComm = CommandManager.GetCommand(mKey);
                // A command found for this key is handed to MainManager.ReturenBackTask; with
                // none, loading simply ends.
                if (aComm != null)
                {
                    MainManager.ReturenBackTask(aComm);
                }
            }
            catch (Exception exp)
            {
                // If any step throws, the steps after it are skipped and the error is only logged.
                AppRuntime.GetInstance().Print.Error(exp);
            }
        }

        /// <summary>
        /// Callback that mLoadAccountData calls with a queued state.
        /// </summary>
        private void OnLoadAccountTask(LIFOTaskState aState)
        {
            try
            {
                if (aState == null)
                {
                    return;
                }

                // A cancelled state is dropped before anything is cleared, so the current account
                // stays on screen.
                if (aState.TaskCancel)
                {
                    return;
                }

                // Panels are cleared before loading so nothing from the previous account remains
                // beside the new one; a state with a null parameter stops after this step.
                this.ToClearControl();

                if (aState.TaskParam != null)
                {
                    // The casts rely on the two-element array built in ToLoadAccountData; "as"
                    // turns an element of the wrong type into null rather than throwing, and
                    // LoadAccount then returns early for a null user.
                    AccountViewModel aUser = ((object[])aState.TaskParam)[0] as AccountViewModel;
                    List<Int64> aIndexs = ((object[])aState.TaskParam)[1] as List<Int64>;
                    this.LoadAccount(aUser, aIndexs);
                }
            }
            catch (Exception exp)
            {
                AppRuntime.GetInstance().Print.Error(exp);
            }
        }

        /// <summary>
        /// Keeps the window reference and builds the panel helpers through InitComponent.
        /// </summary>
        public EditorWindowHelper(EditorWindow aControl)
        {
            try
            {
                this.mEditorControl = aControl;
                this.InitComponent();
            }
            catch (Exception exp)
            {
                AppRuntime.GetInstance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitComponent()
        {
            try
            {
                // Each helper wraps one named child control of the window; if one of these
                // constructors throws, the fields assigned after it stay null and the error is
                // logged.
                this.mNavigateTreeHelper = new NavigateTreeHelper(this.mEditorControl.MyNavigationTree);
                this.mAccountTitleHelper = new AccountTitleHelper(this.mEditorControl.MyAccountTitle);
                this.mCenterGridHelper = new CenterGridHelper(this.mEditorControl.MyCenterGrid);
                this.mQuickActionHelper = new Operate.ActionPanel.QuickActionHelper(this.mEditorControl.MyQuickAction);
                this.mBackTaskBarHelper = new BackTaskBar.BackTaskBarHelper(this.mEditorControl.MyBackTaskBar);
                // The load timer is created here, so ToLoadAccountData can only queue work once
                // construction has reached this line.
                this.mLoadAccountData = new LIFOTaskTimer(OnLoadAccountTask);
                // The navigation bar control sits inside the center grid control, not directly in
                // the window.
                this.mNavigateBarHelper = new NavigateBarHelper(this.mEditorControl.MyCenterGrid.MyNavigateBar);
            }
            catch (Exception exp)
            {
                AppRuntime.GetInstance().Print.Error(exp);
            }
        }

        /// <summary>
        /// 设置指定类型需要更新数据
        /// </summary>
        public void SetNeedReload(EDataType aType)
        {
            // Reload flags are kept by the center grid helper; this class stores none of its own.
            this.mCenterGridHelper.SetNeedReload(aType);
        }

        /// <summary>
        /// 设置全部需要更新数据
        /// </summary>
        public void SetNeedReloadAll()
        {
            this.mCenterGridHelper.SetNeedReloadAll();
        }


        #region 重置

        /// <summary>
        /// 清理控件数据
        /// </summary>
        public void ToClearControl()
        {
            try
            {
                // Clearing runs in the order center grid, tree, title, navigation bar; an
                // exception stops the remaining clears and is logged.
                this.mCenterGridHelper.ToClearCenter();
                this.mNavigateTreeHelper.ToClearTree();
                this.mAccountTitleHelper.ToClear();
                this.mNavigateBarHelper.ToClear();
            }
            catch (Exception exp)
            {
                AppRuntime.GetInstance().Print.Error(exp);
            }
        }

        public void ToDisplayCenter(DBKey aKey)
        {
            // The grid is shown first, then the navigation bar is rebuilt from the tree's current
            // selection.
            this.mCenterGridHelper.ToDisplayCenter(aKey, false);
            this.ToSetNavigateBar();
        }

        /// <summary>
        /// 导航栏: 树中选中的账户、计划、推广组
        /// </summary>
        private void ToSetNavigateBar()
        {
            // The account node is looked up with index -1; when it is found, -1 is also passed on
            // as its ID, otherwise an empty name and 0 are used.
            CustomControls.CustomTreeView.TreeViewNode account = this.GetTreeNodeByIndex(-1);
            List<long> plans = this.GetTreeSelectPlanIndex(), groups = this.GetTreeSelectGroupIndex();
            // A plan or group name is shown only when exactly one is selected: selecting plans 7
            // and 9 gives a count of 2, so the plan slot gets an empty name and ID 0; a null list
            // is treated the same way.
            CustomControls.CustomTreeView.TreeViewNode plan = plans != null && plans.Count == 1 ? this.GetTreeNodeByIndex(plans[0]) : null;
            CustomControls.CustomTreeView.TreeViewNode group = groups != null && groups.Count == 1 ? this.GetTreeNodeByIndex(groups[0]) : null;
            this.mNavigateBarHelper.ToSetNavigateBar(account == null ? "" : account.Data.Name, account == null ? 0 : -1,
                plan == null ? "" : plan.Data.Name, plan == null ? 0 : plan.Data.UUID, group == null ? "" : group.Data.Name, group == null ? 0 : group.Data.UUID);
        }

        #endregion

        #region 消息控制器

        /// <summary>
        /// 加载账户编辑数据
        /// </summary>
        internal void ToAccountLoadEditData(DBKey a)
        {
            // Methods in this region forward unchanged to the grid or tree helper and, unlike the
            // loading methods, do not catch exceptions.
            this.mCenterGridHelper.ToAccountLoadEditData(a);
        }

        /// <summary>
        /// 加载账户报告数据
        /// </summary>
        internal void ToAccountLoadReportData(DBKey a, bool b = false)
        {
            this.mCenterGridHelper.ToAccountLoadReportData(a, b);
        }

        /// <summary>
        /// 设置账户状态
        /// </summary>
        internal void ToAccountSetStatus(DBKey a, EOnlineStatus b)
        {
            this.mCenterGridHelper.ToAccountSetStatus(a, b);
        }

        /// <summary>
        /// 立即刷新树，
        /// </summary>
        internal void ToUpdateTreeDisplay()
        {
            this.mNavigateTreeHelper.ToUpdateDisplay();
        }
        /// <summary>
        /// 得到打对应的树下方计划的组节点
        /// </summary>
        public List<CustomControls.CustomTreeView.TreeViewNode> GetGroupNodes(Int64 planIndex)
        {
            return mNavigateTreeHelper.GetGroupNodes(planIndex);
        }
        /// <summary>
        /// 得到账户下面的计划节点
        /// </summary>
        public List<CustomControls.CustomTreeView.TreeViewNode> GetPlanNodes()
        {
            return mNavigateTreeHelper.GetPlanNodes();
        }
        /// <summary>
        /// 得到Tree的选中的组节点
        /// </summary>
        public List<long> GetTreeSelectGroupIndex()
        {
            return mNavigateTreeHelper.GetSelectGroupIndex();
        }
        /// <summary>
        /// 得到Tree的选中的计划节点，返回树节点的唯一标识
        /// </summary>
        public List<long> GetTreeSelectPlanIndex()
        {
            return mNavigateTreeHelper.GetSelectPlanIndex();
        }

        internal CustomControls.CustomTreeView.TreeViewNode GetTreeNodeByIndex(long a)
        {
            return mNavigateTreeHelper.GetTreeNodeByIndex(a);
        }

        internal void ToBringIntoView(Int64 a)
        {
            this.mNavigateTreeHelper.ToBringIntotem(a);
        }
        /// <summary>
        /// 选择指定的树节点
        /// </summary>
        internal void ToSelectTreeItem(long a)
        {
            this.mNavigateTreeHelper.ToSelectTreeItem(a);
        }
        /// <summary>
        /// 选择指定的树节点
        /// </summary>
        internal void ToSelectTreeItems(List<long> aIndexs)
        {
            // Uses the list overload of the tree helper's ToSelectTreeItem to select several nodes
            // in one call.
            this.mNavigateTreeHelper.ToSelectTreeItem(aIndexs);
        }

        /// <summary>
        /// 更改Tree节点的名称
        /// </summary>
        internal void ToUpdateTreeName(TreeUpdateNameModel a)
        {
            this.mNavigateTreeHelper.ToUpdateName(a.Index, a.Name);
        }

        /// <summary>
        /// 刷新Tree最新的数据，执行Pause数据更新
        /// </summary>
        internal void ToUpdateTreePause(TreeUpdatePauseModel a)
        {
            this.mNavigateTreeHelper.ToUpdatePause(a.Index, a.Pause);
        }


        /// <summary>
        /// 添加一个新节点
        /// </summary>
        internal void ToAddTreeNode(TreeFactoryAddModel a)
        {
            // Pause is converted to int before it reaches the tree helper, and the model's fields
            // are passed in the order the helper expects.
            this.mNavigateTreeHelper.ToAddNode(a.ParentIndex, a.ItemType, a.UUID, a.Name, (int)a.Pause, a.ID);
        }

        /// <summary>
        /// 移除一个节点
        /// </summary>
        internal void ToRemoveTreeNode(Int64 a)
        {
            this.mNavigateTreeHelper.ToRemoveNode(a);
        }

        /// <summary>
        /// ToReloadItems and ToRefreshItems differ only in the fourth argument: reload passes null
        /// explicitly, while refresh leaves that parameter at its default.
        /// </summary>
        internal void ToReloadItems(DBKey a, EDataType b, List<Int64> aUuids)
        {
            this.mCenterGridHelper.ToBindItemsSource(a, b, aUuids, null);
        }

        internal void ToRefreshItems(DBKey a, EDataType b, List<Int64> aUuids)
        {
            this.mCenterGridHelper.ToBindItemsSource(a, b, aUuids);
        }
        #endregion

        #region HeaderSearch

        /// <summary>
        /// 设置HeaderSearch控件的Desc部分
        /// </summary>
        public void SetHeaderSearchDesc(EDataType aDataType, string aIndexFlag, string aDesc)
        {
            // The header, template and text search setters all route by data type to the center
            // grid helper.
            this.mCenterGridHelper.SetHeaderSearchDesc(aDataType, aIndexFlag, aDesc);
        }

        /// <summary>
        /// 设置HeaderSearch的可见性
        /// </summary>
        public void SetHeaderSearchVisibility(EDataType aDataType, string aIndexFlag, Visibility aVisibility)
        {
            this.mCenterGridHelper.SetHeaderSearchVisibility(aDataType, aIndexFlag, aVisibility);
        }

        #endregion

        #region TemplateSearch

        /// <summary>
        /// 设置TemplateSearch控件的Desc部分
        /// </summary>
        public void SetTemplateSearchDesc(EDataType aDataType, MTemplateSearch aTemplateSearch)
        {
            this.mCenterGridHelper.SetTemplateSearchDesc(aDataType, aTemplateSearch);
        }

        /// <summary>
        /// 设置TemplateSearch的可见性
        /// </summary>
        public void SetTemplateSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            this.mCenterGridHelper.SetTemplateSearchVisibility(aDataType, aVisibility);
        }

        #endregion

        #region TextSearch

        /// <summary>
        /// 设置TextSearch控件的Desc部分
        /// </summary>
        public void SetTextSearchDesc(EDataType aDataType, MTextSearch aTextSearch)
        {
            this.mCenterGridHelper.SetTextSearchDesc(aDataType, aTextSearch);
        }

        /// <summary>
        /// 设置TextSearch的可见性
        /// </summary>
        public void SetTextSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            this.mCenterGridHelper.SetTextSearchVisibility(aDataType, aVisibility);
        }

        #endregion

        #region BackTask

        /// <summary>
        /// 新增后台任务
        /// </summary>
        public void AddBackTask(TaskCommand aComm)
        {
            // Back-task bar calls go straight to mBackTaskBarHelper; LoadAccount reaches
            // ReturenBackTask through MainManager, not by calling this method directly.
            this.mBackTaskBarHelper.AddBackTask(aComm);
        }

        public void RemoveBackTask(TaskCommand aComm)
        {
            this.mBackTaskBarHelper.RemoveBackTask(aComm);
        }

        public void ReturenBackTask(TaskCommand aComm)
        {
            this.mBackTaskBarHelper.ReturenBackTask(aComm);
        }

        #endregion

    }
}
