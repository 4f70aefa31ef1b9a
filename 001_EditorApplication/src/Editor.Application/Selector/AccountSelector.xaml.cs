/*
 * Shows a popup list of accounts where the user can filter by agent and by text, mark accounts as
 * common, set remarks, and return one chosen account ID to the caller. The constructor wires every
 * handler. When the window has loaded, ToLoadData fetches the accounts, merges the saved common
 * flags and remarks into them, and passes them to UpdateData. UpdateData fills the grid-bound
 * Accounts collection and adds agent names to the search-type combo. Typing restarts a
 * DispatcherTimer, so UpdateResult installs AccountFilter only after a pause, while a combo change
 * applies it at once. Choosing a row sets ReturnData and ReturnResult, then hides the window so
 * the caller can read them.
 */
using Editor.Domain.Common;
using Editor.Domain.Setting;
using LiveCharts;
using Pro.Common;
using Pro.ExControls.Windows;
using Pro.ServicesAPI.Model.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Editor.Application.Selector
{
    /// <summary>
    /// AccountSelector.xaml 的交互逻辑
    /// </summary>
    public partial class AccountSelector : PopupWindow
    {
        /// <summary>
        /// Set to true only by the select button or a double-click on a row; the caller reads it
        /// together with ReturnData after the window hides.
        /// </summary>
        public bool ReturnResult;
        /// <summary>
        /// Holds the chosen row's account ID, or 0 when a choice was attempted but the selected
        /// item was not a SelectAccountWindowModel.
        /// </summary>
        public long ReturnData;        

        /// <summary>
        /// Keyed by lower-cased agent name; whether a key already exists decides if UpdateData adds
        /// a new combo entry, so each agent name appears in the combo once.
        /// </summary>
        ConcurrentDictionary<string, List<long>> AgentAccounts = new ConcurrentDictionary<string, List<long>>();
        /// <summary>
        /// Items source of the search-type combo; the Text values of these two fixed entries are
        /// compared literally in AccountFilter, so changing either text here means changing it
        /// there too. UpdateData appends agent names after them.
        /// </summary>
        ObservableCollection<CommonControlItem> SearchTypes = new ObservableCollection<CommonControlItem> { 
            new CommonControlItem()
            {
                Text = "所有用户"
            },
            new CommonControlItem()
            {
                Text = "无所属代理"
            }            
        };

        /// <summary>
        /// Indexes the rows by account ID so that UpdateData adds each ID to Accounts only once,
        /// even across repeated loads.
        /// </summary>
        ConcurrentDictionary<long, SelectAccountWindowModel> AccountDict = new ConcurrentDictionary<long, SelectAccountWindowModel>();
        /// <summary>
        /// Bound as the grid's ItemsSource; its default collection view carries both the filter set
        /// in UpdateResult and the sort descriptions added in GridViewSort.
        /// </summary>
        public ObservableCollection<SelectAccountWindowModel> Accounts = new ObservableCollection<SelectAccountWindowModel>();
        /// <summary>
        /// UpdateResult copies the combo text and the trimmed search text into this object, and
        /// AccountFilter reads it for every row.
        /// </summary>
        public AccountWindowSearchModel searchParam = new AccountWindowSearchModel();
        /// <summary>
        /// Sort member path of the last column the user sorted; while it is empty, GridViewSort
        /// falls back to common-first, then ascending ID.
        /// </summary>
        private string currentSortChildField = "";
        /// <summary>
        /// Direction paired with currentSortChildField; GridViewSort reads it only when that field
        /// is non-empty.
        /// </summary>
        private ListSortDirection? currentSortDirection;

        /// <summary>
        /// Debounce timer for the search box, created in ConfigInitial, restarted on each text
        /// change, and stopped by its own tick handler after one run.
        /// </summary>
        DispatcherTimer _FilterTimer = null;

        public AccountSelector()
        {
            // Named controls exist only after InitializeComponent, so it must run before
            // ConfigInitial attaches handlers to them.
            InitializeComponent();
            this.ConfigInitial();
        }

        private void ConfigInitial()
        {
            // Wiring happens only on the UI thread; a call from any other thread returns without
            // attaching handlers.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    this.Loaded += new RoutedEventHandler(RequestAccount_Window_Loaded);
                    this.Button_Close.Click += new RoutedEventHandler(Button_Close_Click);                    
                    this.Button_Select.Click += new RoutedEventHandler(Button_Select_Click);
                    this.Button_SetCommon.Click += new RoutedEventHandler(Button_SetCommon_Click);
                    this.Button_Remark.Click += new RoutedEventHandler(Button_Remark_Click);
                    this.Button_NotCommon.Click += new RoutedEventHandler(Button_NotCommon_Click);

                    this.comboBox_SearchType.SelectionChanged += new SelectionChangedEventHandler(comboBox_SearchType_SelectionChanged);
                    // Single selection means SelectedItems in the common and not-common handlers
                    // holds at most one row.
                    this.ListView_Account.SelectionMode = DataGridSelectionMode.Single;
                    
                    // The collection is bound before any data arrives, so rows that UpdateData
                    // adds later appear without rebinding.
                    this.ListView_Account.ItemsSource = Accounts;

                    this.ListView_Account.Sorting += new DataGridSortingEventHandler(mailDataGrid_Sorting);
                    //绑定类型检索框
                    this.comboBox_SearchType.IsSynchronizedWithCurrentItem = true;
                    this.comboBox_SearchType.SelectedValuePath = GlobalUtils.OID;
                    this.comboBox_SearchType.DisplayMemberPath = GlobalUtils.Text;
                    this.comboBox_SearchType.ItemsSource = SearchTypes;
                    // Setting the index fires the SelectionChanged handler attached above; at that
                    // point Accounts is still empty, so UpdateResult only records the first
                    // entry's text and installs no filter yet.
                    this.comboBox_SearchType.SelectedIndex = 0;

                    this.ListView_Account.MouseDoubleClick += new MouseButtonEventHandler(ListView_Account_MouseDoubleClick);

                    this._FilterTimer = new DispatcherTimer();
                    // The interval is read in milliseconds from EditorConfig.TextSearchDelay; with
                    // a value of 500, the filter runs 500 ms after the last keystroke.
                    this._FilterTimer.Interval = new TimeSpan(0, 0, 0, 0, Editor.Domain.Config.EditorConfig.TextSearchDelay);
                    this._FilterTimer.Tick += new EventHandler(aTimer_Tick);
                    this.TextBox_Search.TextChanged += new TextChangedEventHandler(TextBox_Search_TextChanged);

                }
                catch (Exception ex)
                {
                    GlobalUtils.DefaultFactory().Print.Error(ex);
                }
            }
        }
        /// <summary>
        /// Runs the filter once per pause in typing; the timer is stopped in the finally block so
        /// it does not keep ticking, even when UpdateResult throws.
        /// </summary>
        private void aTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                UpdateResult();
            }
            catch (Exception ex)
            {
                GlobalUtils.DefaultFactory().Print.Error(ex);
            }
            finally
            {
                _FilterTimer.Stop();
            }
        }

        /// <summary>
        /// Stopping and restarting resets the countdown, so typing "abc" quickly produces a single
        /// UpdateResult call one interval after the "c".
        /// </summary>
        private void TextBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (_FilterTimer.IsEnabled)
                {
                    _FilterTimer.Stop();
                }
                _FilterTimer.Start();
            }
            catch (Exception ex)
            {
                GlobalUtils.DefaultFactory().Print.Error(ex);
            }
        }

        /// <summary>
        /// Called from the Loaded handler; it reads the account list and both saved settings, then
        /// builds one row model per account.
        /// </summary>
        public void ToLoadData()
        {
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    //调用服务端接口 获取账号列表
                    List<AccountViewModel> AccountViews = BLL.Factory.AccountManager.GetAccountList();

                    //初始化
                    var allIsCommons = Editor.Application.Manager.SettingManager.LoadIsCommonSetting();
                    var remarkSettings = Editor.Application.Manager.SettingManager.LoadRemarkSetting();                    

                    if (AccountViews != null && AccountViews.Count > 0)
                    {
                        List <SelectAccountWindowModel> ADatas = new List<SelectAccountWindowModel>();
                        foreach (var account in AccountViews)
                        {
                            var accountModel = new SelectAccountWindowModel()
                            {
                                VAccountID = MyConvert.ToLong(account.OutId),
                                VAccountName = account.AccountName,
                                LoginName = account.LoginName
                            };

                            // IsCommon is assigned only when a non-empty common list was saved;
                            // otherwise each model keeps its default value.
                            if (allIsCommons != null && allIsCommons.Count > 0)
                            {
                                if (allIsCommons.Contains(accountModel.VAccountID))
                                {
                                    accountModel.IsCommon = Domain.CommEnum.EUserCommonStatus.YES;
                                }
                                else
                                {
                                    accountModel.IsCommon = Domain.CommEnum.EUserCommonStatus.NO;
                                }
                            }

                            // Each account searches the remark list linearly for a matching
                            // AccountID, and only a found remark overwrites VRemark.
                            if (remarkSettings != null && remarkSettings.Count > 0)
                            {
                                var remark = remarkSettings.Find(r => r.AccountID == accountModel.VAccountID);
                                if (remark != null)
                                {
                                    accountModel.VRemark = remark.Remark;
                                }
                            }
                            ADatas.Add(accountModel);
                        }
                        // When the service returns null or an empty list, this call is skipped and
                        // the grid keeps whatever rows it already had.
                        UpdateData(ADatas);
                    }
                }
                catch (Exception ex)
                {
                    GlobalUtils.DefaultFactory().Print.Error(ex);
                }
            }
        }        

        /// <summary>
        /// Has the same effect as the select button; Hide, unlike Close in Button_Close_Click,
        /// leaves the window available for reuse after the caller reads the result.
        /// </summary>
        private void ListView_Account_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
        {
            try
            {              
                SelectAccountWindowModel account = null;
                account = this.ListView_Account.SelectedItem as SelectAccountWindowModel;
                if (account != null)
                {
                    this.ReturnData = account.VAccountID;
                    this.ReturnResult = true;
                    this.Hide();
                }
                else
                {
                    this.ReturnResult = false;
                    this.ReturnData = 0;
                }              
            }
            catch (Exception ex)
            {
                GlobalUtils.DefaultFactory().Print.Error(ex);
            }
        }
        /// <summary>
        /// Closes without touching ReturnResult or ReturnData, so the caller sees their previous
        /// values, which start as false and 0.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RequestAccount_Window_Loaded(object sender, RoutedEventArgs e)
        {
            ToLoadData();
        }

        //不常用账号
        private void Button_NotCommon_Click(object sender, RoutedEventArgs e)
        {
            // Marks the selected row as not common, rebuilds the list of IDs still marked common
            // from the grid's Items, and saves that whole list through SettingManager.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    if (this.ListView_Account.SelectedItem != null)
                    {
                        foreach (SelectAccountWindowModel account in this.ListView_Account.SelectedItems)
                        {
                            account.IsCommon = Domain.CommEnum.EUserCommonStatus.NO;
                            // Clears the displayed label so it matches the IsCommon value just
                            // set.
                            account.VIsCommon = "";
                        }

                        List<long> userCommons = new List<long>();
                        foreach (SelectAccountWindowModel account in this.ListView_Account.Items)
                        {
                            if (account.IsCommon == Domain.CommEnum.EUserCommonStatus.YES)
                            {
                                userCommons.Add(account.VAccountID);
                            }
                        }

                        Editor.Application.Manager.SettingManager.SaveIsCommonSetting(userCommons);
                        // Sorts again so that a changed IsCommon value can move the row under the
                        // default ordering.
                        GridViewSort();
                    }
                }
                catch (Exception ex)
                {
                    GlobalUtils.DefaultFactory().Print.Error(ex);
                }
            }
        }

        //设置备注 
        private void Button_Remark_Click(object sender, RoutedEventArgs e)
        {
            // Opens AccountSetRemark as a modal dialog, centred on the main window and seeded with
            // the current remark, then saves the remarks of all grid items.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    if (this.ListView_Account.SelectedItem != null)
                    {
                        #region  设置备注
                        var account = this.ListView_Account.SelectedItem as SelectAccountWindowModel;
                        AccountSetRemark _Window = new AccountSetRemark(account.VRemark);
                        _Window.Owner = System.Windows.Application.Current.MainWindow;
                        _Window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        _Window.ShowDialog();
                        // The row's remark changes only when the dialog reports success; the save
                        // below still runs after a cancel and writes the unchanged set.
                        if (_Window.ReturnResult)
                        {
                            account.VRemark = _Window.ReturnData;
                        }

                        List<RemarkSetting> remarks = new List<RemarkSetting>();
                        foreach (SelectAccountWindowModel item in this.ListView_Account.Items)
                        {
                            // Rows with an empty remark are left out, so clearing a remark drops
                            // that account's entry from the saved settings.
                            if (!string.IsNullOrEmpty(item.VRemark))
                            {
                                RemarkSetting remark = new RemarkSetting();
                                remark.AccountID = item.VAccountID;
                                remark.Remark = item.VRemark;
                                remarks.Add(remark);
                            }
                        }
                        Editor.Application.Manager.SettingManager.SaveRemarkSetting(remarks);
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    GlobalUtils.DefaultFactory().Print.Error(ex);
                }
            }
        }

        //请求
        private void Button_Select_Click(object sender, RoutedEventArgs e)
        {            
            try
            {
                // With no selection, the user sees a message and ReturnResult is not touched, so
                // the window stays open.
                if (this.ListView_Account.SelectedItem != null)
                {
                    SelectAccountWindowModel account = null;
                    account = this.ListView_Account.SelectedItem as SelectAccountWindowModel;
                    if (account != null)
                    {
                        this.ReturnData = account.VAccountID;
                        this.ReturnResult = true;
                        this.Hide();
                    }
                    else
                    {
                        this.ReturnResult = false;
                        this.ReturnData = 0;
                    }
                }
                else
                {
                    Pro.ExControls.Windows.MessageDialog.Show("请选择请求的账户！");
                }
            }
            catch (Exception ex)
            {
                GlobalUtils.DefaultFactory().Print.Error(ex);
            }

        }

        //常用账号
        private void Button_SetCommon_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors Button_NotCommon_Click: marks the selected row common, sets its display
            // label, saves all IDs currently marked common, and sorts again.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    if (this.ListView_Account.SelectedItem != null)
                    {
                        foreach (SelectAccountWindowModel account in this.ListView_Account.SelectedItems)
                        {
                            account.IsCommon = Domain.CommEnum.EUserCommonStatus.YES;
                            account.VIsCommon = "常用账号";
                        }

                        List<long> userCommons = new List<long>();
                        foreach (SelectAccountWindowModel account in this.ListView_Account.Items)
                        {
                            if (account.IsCommon == Domain.CommEnum.EUserCommonStatus.YES)
                            {
                                userCommons.Add(account.VAccountID);
                            }
                        }

                        Editor.Application.Manager.SettingManager.SaveIsCommonSetting(userCommons);
                        GridViewSort();
                    }
                }
                catch (Exception ex)
                {
                    GlobalUtils.DefaultFactory().Print.Error(ex);
                }
            }
        }

        /// <summary>
        /// The search type filters at once, without going through the debounce timer used for typed
        /// text.
        /// </summary>
        private void comboBox_SearchType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                UpdateResult();
            }
            catch (Exception ex)
            {
                GlobalUtils.DefaultFactory().Print.Error(ex);
            }
        }

        /// <summary>
        /// Records the clicked column's SortMemberPath and SortDirection so that GridViewSort can
        /// apply that ordering again after rows are added or flags change.
        /// </summary>
        void mailDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            try
            {
                if (e.Column != null)
                {
                    this.currentSortChildField = e.Column.SortMemberPath;
                    this.currentSortDirection = e.Column.SortDirection;
                }
            }
            catch (Exception ex)
            {
                GlobalUtils.DefaultFactory().Print.Error(ex);
            }
        }

        #region 数据过滤
        /// <summary>
        /// Predicate for the default collection view. The text test lower-cases the account name
        /// and checks it for the search text, or checks the decimal ID for it; for example, the
        /// text "12" keeps ID 5123 because "5123" contains "12". An exception is logged and hides
        /// the row.
        /// </summary>
        private Boolean AccountFilter(object item)
        {
            try
            {
                var aItem = (SelectAccountWindowModel)item;
                if (this.searchParam != null)
                {
                    string filterSearchText = "";
                    if (!string.IsNullOrEmpty(searchParam.Text))
                    {
                        filterSearchText = searchParam.Text.ToLower();
                    }

                    // First fixed entry: every row passes the agent test, and only the text test
                    // applies.
                    if (searchParam.Agent == "所有用户")
                    {
                        if (!string.IsNullOrEmpty(searchParam.Text))
                        {
                            if (aItem.VAccountName.ToLower().Contains(filterSearchText) || aItem.VAccountID.ToString().Contains(filterSearchText))
                                return true;
                            else
                                return false;
                        }
                        else return true;
                    }
                    else if (searchParam.Agent == "无所属代理")
                    {
                        // Second fixed entry: only rows with no agent name pass the agent test,
                        // and the text test then applies.
                        if (string.IsNullOrEmpty(aItem.VAgentName))
                        {
                            if (!string.IsNullOrEmpty(searchParam.Text))
                            {
                                if (aItem.VAccountName.ToLower().Contains(filterSearchText) || aItem.VAccountID.ToString().Contains(filterSearchText))
                                    return true;
                                else
                                    return false;
                            }
                            else return true;
                        }
                        else return false;
                    }
                    else
                    {
                        // Any other entry is an agent name added by UpdateData; the match ignores
                        // case, so "AgentA" matches the combo entry "agenta".
                        if (!string.IsNullOrEmpty(aItem.VAgentName) && aItem.VAgentName.ToLower().Equals(searchParam.Agent.ToLower()))
                        {
                            if (!string.IsNullOrEmpty(searchParam.Text))
                            {
                                if (aItem.VAccountName.ToLower().Contains(filterSearchText) || aItem.VAccountID.ToString().Contains(filterSearchText))
                                    return true;
                                else
                                    return false;
                            }
                            else return true;
                        }
                        else return false;
                    }
                }
                // With no search parameters, every row is shown.
                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.GlobalUtils.DefaultFactory().Print.Error(ex);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="aDatas"></param>
        private void UpdateData(List<SelectAccountWindowModel> aDatas)
        {
            // For each incoming row, an unseen ID is queued through InvokeHelper to be added to
            // Accounts and sorted again, then recorded in AccountDict; a non-empty agent name is
            // registered in AgentAccounts and in the combo.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    foreach (var data in aDatas)
                    {
                        if (!AccountDict.ContainsKey(data.VAccountID))
                        {
                            Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
                            {
                                this.Accounts.Add(data);
                                this.GridViewSort();
                            }, DispatcherPriority.Normal);
                            // The dictionary entry is written right after the add is queued, so a
                            // second row with the same ID in the same batch is skipped.
                            AccountDict[data.VAccountID] = data;
                        }

                        if (!string.IsNullOrEmpty(data.VAgentName))
                        {
                            // Lower-casing makes names that differ only in case share one key and
                            // one combo entry.
                            string strAgent = data.VAgentName.ToLower();
                            if (!string.IsNullOrEmpty(strAgent))
                            {
                                if (!AgentAccounts.ContainsKey(strAgent))
                                {
                                    // A new agent name gets a list and a combo item; the else
                                    // branch adds the row's ID to the list for rows with a name
                                    // that is already known, skipping IDs it already holds.
                                    AgentAccounts[strAgent] = new List<long>();

                                    var comboxitem = new CommonControlItem();
                                    comboxitem.Text = strAgent;

                                    Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
                                    {
                                        this.SearchTypes.Add(comboxitem);
                                    }, DispatcherPriority.Normal);
                                }
                                else if (!AgentAccounts[strAgent].Contains(data.VAccountID))
                                {
                                    AgentAccounts[strAgent].Add(data.VAccountID);
                                }
                            }
                        }                       
                    }
                }
                catch (Exception ex)
                {
                    GlobalUtils.DefaultFactory().Print.Error(ex);
                }
            }
            
        }

        /// <summary>
        /// Copies the current combo text and the trimmed search text into searchParam, then assigns
        /// AccountFilter to the default view; assigning Filter makes the view evaluate every row
        /// again, even when the same predicate is already set.
        /// </summary>
        private void UpdateResult()
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
                {
                    if (this.comboBox_SearchType.SelectedItem != null)
                    {
                        this.searchParam.Agent = (this.comboBox_SearchType.SelectedItem as CommonControlItem).Text;
                    }
                    this.searchParam.Text = this.TextBox_Search.Text.Trim();
                    // While Accounts is empty, no filter is assigned and the view keeps its
                    // earlier state.
                    if (this.Accounts != null && Accounts.Count > 0)
                    {
                        System.Windows.Data.CollectionViewSource.GetDefaultView(this.Accounts)
                          .Filter = AccountFilter;
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                GlobalUtils.DefaultFactory().Print.Error(ex);
            }
        }

        /// <summary>
        /// Adds sort descriptions to the grid's default view, the same view that UpdateResult
        /// filters, because both are taken from Accounts.
        /// </summary>
        private void GridViewSort()
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this.ListView_Account, () =>
                {
                    System.ComponentModel.ICollectionView dataView = System.Windows.Data.CollectionViewSource.GetDefaultView(this.ListView_Account.ItemsSource);
                    if (!string.IsNullOrEmpty(currentSortChildField))
                    {
                        // The stored nullable direction is cast here, and is only reached when a
                        // column sort has been recorded.
                        SortDescription sd = new SortDescription(currentSortChildField, (ListSortDirection)currentSortDirection);
                        dataView.SortDescriptions.Add(sd);
                    }
                    else
                    {
                        // Default order: common accounts first, by IsCommon descending, then by
                        // ascending account ID; which flag value ranks first depends on the
                        // numeric values of EUserCommonStatus.
                        var aSD = new SortDescription("IsCommon", System.ComponentModel.ListSortDirection.Descending);
                        dataView.SortDescriptions.Add(aSD);

                        var bSD = new SortDescription("VAccountID", System.ComponentModel.ListSortDirection.Ascending);
                        dataView.SortDescriptions.Add(bSD);
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                GlobalUtils.DefaultFactory().Print.Error(ex);
            }
        }
    }    
}
