/*
 * Lets the user pick which online plans to download and then starts the download. When the window
 * loads, a thread-pool worker fetches the online plan list and marks each plan as already local or
 * not by querying JW_Plan. It then binds the rows to DataGrid_Plan and selects them all. Row
 * clicks, the tri-state select-all box and the debounced search filter all keep the `dicPlans`
 * selection set in step with the grid. On confirm, the radio buttons decide how a
 * DownloadSelectInfo is built from that set, and it is passed to DownloadCommand after the window
 * closes.
 */
using Editor.Application.Command;
using Editor.BLL.EditorDB;
using Editor.Domain;
using Editor.Domain.Common;
using Editor.Domain.Common.Download;
using Editor.Domain.Config;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.ExControls.Windows;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Editor.Application.Online.Download
{
    /// <summary>
    /// 文件已下载选择窗口
    /// </summary>
    public partial class DownloadSelect : PopupWindow
    {
        #region 成员变量
        /// <summary>
        /// Database key handed to the plan queries on load and to DownloadCommand on confirm.
        /// </summary>
        private DBKey dbKey;
        /// <summary>
        /// 判断下载是否执行
        /// </summary>
        public bool ReturnResult = false;
        /// <summary>
        /// 返回选择值
        /// </summary>
        public DownloadSelectInfo ReturnData = null;
        /// <summary>
        /// 容器
        /// </summary>
        private ObservableCollection<DownloadViewModel> items = null;
        /// <summary>
        /// 搜索定时器
        /// </summary>
        private DispatcherTimer searchTimer;
        /// <summary>
        /// 可同步账户（选择账户）
        /// </summary>
        private ConcurrentDictionary<long, string> dicPlans = null;
        /// <summary>
        /// 本地已有账户
        /// </summary>
        private ConcurrentDictionary<long, string> dicLocalPlans = null;
        /// <summary>
        /// 选择步骤
        /// </summary>
        private bool IsStep = false;
        /// <summary>
        /// 搜索条件
        /// </summary>
        private DownloadSearchModel downloadSearch = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aKey"></param>
        public DownloadSelect(DBKey aKey)
        {
            // `dicPlans` is the set of selected plan IDs, where only the keys matter. It is
            // created here so that selection handlers never see null. `dicLocalPlans` is created
            // fresh on each load instead.
            items = new ObservableCollection<DownloadViewModel>();
            dicPlans = new ConcurrentDictionary<long, string>();
            downloadSearch = new DownloadSearchModel();
            InitializeComponent();
            dbKey = aKey;
            eInit();
        }

        /// <summary>
        /// Wires all handlers and sets the default states. The defaults are assigned before their
        /// handlers are attached, so none of those handlers run during construction.
        /// </summary>
        private void eInit()
        {
            try
            {
                this.Loaded += Loaded_Event;
                // DataAll is checked before its Checked handler is attached, so
                // RadioButton_DataAll_Event does not run for this default.
                radioButton_DataAll.IsChecked = true;
                checkBox_ClearOther.IsChecked = true;
                Button_Sure.Click += CmdSure_Event;
                Button_Cancel.Click += CmdCancel_Event;
                radioButton_StatusQuality.Checked += RadioButton_StatusQuality_Event;
                radioButton_DataAll.Checked += RadioButton_DataAll_Event;
                radioButton_DataNotFengWu.Checked += RadioButton_DataNotFengWu_Event;
                comboBox_Search.SelectedValuePath = "Value";
                comboBox_Search.DisplayMemberPath = "Text";
                this.comboBox_Search.ItemsSource = CommonDataSource.DownloadSearchSource;
                // Index 0 is chosen before SelectionChanged is attached, so no ToSearch runs while
                // the grid is still empty.
                this.comboBox_Search.SelectedIndex = 0;
                comboBox_Search.SelectionChanged += comboBox_Search_SelectionChanged;
                SelectAllCheck.Checked += SelectAllCheck_Checked;
                SelectAllCheck.Unchecked += SelectAllCheck_Unchecked;
                DataGrid_Plan.MouseLeftButtonUp += DataGrid_Plan_MouseLeftButtonUp;
                // The timer debounces typing in textBox_Search: it fires once after typing pauses,
                // and SearchTimer_Event stops it again.
                searchTimer = new DispatcherTimer();
                // This TimeSpan overload takes days, hours, minutes, seconds and milliseconds, so
                // the interval is TextSearchDelay milliseconds.
                searchTimer.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextSearchDelay);
                searchTimer.Tick += SearchTimer_Event;
                this.textBox_Search.TextChanged += TextBox_Search_TextChanged;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 选择账户
        private void RadioButton_DataNotFengWu_Event(object sender, RoutedEventArgs e)
        {
            try
            {
                // ClearOther is enabled in both all-plan modes because SetAllPlanData copies its
                // state into the result.
                checkBox_ClearOther.IsEnabled = true;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void RadioButton_DataAll_Event(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as the DataNotFengWu mode: the all-plan path reads ClearOther, so the box
                // stays usable.
                checkBox_ClearOther.IsEnabled = true;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 选择账户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_StatusQuality_Event(object sender, RoutedEventArgs e)
        {
            try
            {
                // Disabled because this mode goes through SetStatusQualityData, which never reads
                // ClearOther.
                checkBox_ClearOther.IsEnabled = false;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region 事件

        /// <summary>
        ///  页面已加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Loaded_Event(object sender, EventArgs e)
        {
            // The network fetch and the local query run on a thread-pool thread so the window
            // stays responsive. UI updates from there go through InvokeHelper.
            ThreadPool.QueueUserWorkItem(new WaitCallback(LoadPlans), null);
        }

        /// <summary>
        /// 取消请求
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdCancel_Event(object sender, EventArgs e)
        {
            // Closing here leaves ReturnData null, so no download command is issued.
            Close();
        }

        /// <summary>
        /// 统一确定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdSure_Event(object sender, EventArgs e)
        {
            try
            {
                // ReturnData is assigned before validation, so it stays set even when a warning
                // returns early.
                ReturnData = SetReturnData();
                // A partial all-plan download needs at least one selected ID. When IsAllAccount is
                // true, an empty list passes; for example, 0 loaded items and 0 selected gives 0
                // == 0.
                if (ReturnData.Type == DownloadType.AllPlan && !ReturnData.IsAllAccount)
                {
                    if (ReturnData.PlanIDs == null || ReturnData.PlanIDs.Count == 0)
                    {
                        MessageDialog.Show("请选择需要下载的账户！", "警告", MessageBoxButton.OK);
                        return;
                    }
                }

                if (ReturnData.Type == DownloadType.Plan)
                {
                    // In the local-plans mode, PlanIDs holds only plans that are both selected and
                    // already local, so this also catches selections made up only of non-local
                    // plans.
                    if (ReturnData.PlanIDs == null || ReturnData.PlanIDs.Count == 0)
                    {
                        MessageDialog.Show("请选择需要下载账户，点击账户后面空白区域选择", "警告", MessageBoxButton.OK);
                        return;
                    }
                }

                // The window closes before the download command runs, and its Owner is passed on
                // to the command.
                this.Close();
                switch (ReturnData.Type)
                {
                    case DownloadType.Plan:
                        DownloadCommand.DownloadPlanOrKeyword(dbKey, ReturnData, this.Owner);
                        break;
                    case DownloadType.AllPlan:
                        DownloadCommand.DownloadPlansCommand(dbKey, ReturnData, this.Owner);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Builds the result according to the checked radio button: either all-plan mode leads to
        /// SetAllPlanData, otherwise SetStatusQualityData. If an exception is thrown, an empty
        /// DownloadSelectInfo is returned.
        /// </summary>
        private DownloadSelectInfo SetReturnData()
        {
            DownloadSelectInfo downloadSelect = new DownloadSelectInfo();
            try
            {
                if (this.radioButton_DataAll.IsChecked == true || this.radioButton_DataNotFengWu.IsChecked == true)
                {
                    downloadSelect = SetAllPlanData();
                }
                else
                {
                    downloadSelect = SetStatusQualityData();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }

            return downloadSelect;
        }

        /// <summary>
        /// Builds an AllPlan request from every key in `dicPlans`, plus the FengWu and ClearOther
        /// flags read from the dialog controls.
        /// </summary>
        private DownloadSelectInfo SetAllPlanData()
        {
            try
            {
                DownloadSelectInfo downloadSelect = new DownloadSelectInfo();
                downloadSelect.PlanIDs = new List<long>();
                downloadSelect.Type = DownloadType.AllPlan;
                if (dicPlans != null && dicPlans.Count > 0)
                {
                    downloadSelect.PlanIDs = dicPlans.Keys.ToList();
                }

                // Compares against `items`, the full unfiltered list, not the filtered grid. For
                // example, 10 loaded and 10 selected gives IsAllAccount true, while 10 loaded and
                // 7 selected gives false.
                if (items == null || items.Count == dicPlans.Count)
                {
                    downloadSelect.IsAllAccount = true;
                }
                else
                {
                    downloadSelect.IsAllAccount = false;
                }

                if (radioButton_DataAll.IsChecked == true)
                {
                    // Only DataAll sets IsDownloadFengWu; DataNotFengWu yields false.
                    downloadSelect.IsDownloadFengWu = true;
                }
                else
                {
                    downloadSelect.IsDownloadFengWu = false;
                }

                if (checkBox_ClearOther.IsChecked == true)
                {
                    downloadSelect.ClearOther = true;
                }
                else
                {
                    downloadSelect.ClearOther = false;
                }

                return downloadSelect;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a Plan request containing only rows that are marked Yizaishang and are also in
        /// `dicPlans`. For example, A (local, selected), B (local, unselected) and C (not local,
        /// selected) give [A].
        /// </summary>
        private DownloadSelectInfo SetStatusQualityData()
        {
            try
            {
                DownloadSelectInfo downloadSelect = new DownloadSelectInfo();
                downloadSelect.PlanIDs = new List<long>();
                downloadSelect.Type = DownloadType.Plan;
                if (items != null && items.Count > 0)
                {
                    foreach (DownloadViewModel downloadViewModel in items)
                    {
                        if (downloadViewModel.Local == EPlanDownloadStatus.Yizaishang.GetAttachBinderData() && dicPlans.ContainsKey(downloadViewModel.ID))
                        {
                            downloadSelect.PlanIDs.Add(downloadViewModel.ID);
                        }
                    }
                }

                return downloadSelect;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return null;
            }
        }

        #endregion

        #region 点击选择

        private void comboBox_Search_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ToSearch();
        }

        /// <summary>
        /// A left-button release toggles the grid's SelectedItem and mirrors the change into
        /// `dicPlans` through SelectPlanxx.
        /// </summary>
        private void DataGrid_Plan_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DownloadViewModel downloadViewModel = DataGrid_Plan.SelectedItem as DownloadViewModel;
                if (downloadViewModel != null)
                {
                    if (downloadViewModel.ProSelected == true)
                    {
                        downloadViewModel.ProSelected = false;
                        SelectPlanxx(downloadViewModel.ID, false);
                    }
                    else
                    {
                        downloadViewModel.ProSelected = true;
                        SelectPlanxx(downloadViewModel.ID, true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region 选择账户
        /// <summary>
        /// Adds or removes one plan ID in `dicPlans`, then sets the select-all box to checked,
        /// unchecked or indeterminate by comparing the selection size with the grid's row count.
        /// </summary>
        internal void SelectPlanxx(long planId, bool isSelected)
        {
            try
            {
                int dicPlanCount = 0;
                int countProxx = 0;
                if (isSelected)
                {
                    // The indexer adds or overwrites, so selecting an already selected plan leaves
                    // the count unchanged.
                    dicPlans[planId] = "";
                }
                else
                {
                    if (dicPlans.ContainsKey(planId))
                    {
                        string keyword = "";
                        dicPlans.TryRemove(planId, out keyword);
                    }
                }

                dicPlanCount = dicPlans.Count;
                // DataGrid_Plan.Items reflects the current search filter, so the comparison is
                // with the visible rows only.
                if (this.DataGrid_Plan.Items != null && DataGrid_Plan.Items.Count > 0)
                {
                    countProxx = this.DataGrid_Plan.Items.Count;
                }
                else
                {
                    countProxx = 0;
                }

                // For example, 0 selected gives unchecked, 5 selected of 5 rows gives checked, and
                // 3 of 5 gives null, which shows as indeterminate.
                if (dicPlanCount == 0 || countProxx == 0)
                {
                    SetSelectAllCheck(false);
                }
                else if (dicPlanCount == countProxx)
                {
                    SetSelectAllCheck(true);
                }
                else
                {
                    SetSelectAllCheck(null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 选择全部账户
        /// </summary>
        internal void SelectAll()
        {
            try
            {
                // IsStep is true only while SetSelectAllCheck writes IsChecked. Writing true
                // raises Checked, and this guard stops that echo from running SelectAll again.
                if (IsStep)
                {
                    return;
                }

                if (this.DataGrid_Plan.Items != null && DataGrid_Plan.Items.Count > 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        // Iterates the grid's items, so with a filter active only the visible rows
                        // are selected.
                        foreach (DownloadViewModel downloadViewModel in this.DataGrid_Plan.Items)
                        {
                            downloadViewModel.ProSelected = true;
                            this.dicPlans[downloadViewModel.ID] = downloadViewModel.Name;
                        }
                    });
                }

                // The box is set to checked even when the grid has no rows.
                SetSelectAllCheck(true);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Unticks every row in the grid's current view but clears all of `dicPlans`, including IDs
        /// of rows the filter hides.
        /// </summary>
        internal void SelectNone()
        {
            try
            {
                // Same guard as SelectAll: it ignores the Unchecked event raised by
                // SetSelectAllCheck's own write.
                if (IsStep)
                {
                    return;
                }

                if (this.DataGrid_Plan.Items != null && DataGrid_Plan.Items.Count > 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        foreach (DownloadViewModel downloadViewModel in this.DataGrid_Plan.Items)
                        {
                            downloadViewModel.ProSelected = false;
                        }
                    });
                }

                this.dicPlans.Clear();
                SetSelectAllCheck(false);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Writes the select-all box state on the UI side with IsStep raised, so the Checked and
        /// Unchecked handlers return without changing the selection. A null value leaves the box
        /// indeterminate.
        /// </summary>
        private void SetSelectAllCheck(bool? value)
        {
            try
            {
                InvokeHelper.Invoke(this, () =>
                {
                    this.IsStep = true;
                    this.SelectAllCheck.IsChecked = value;
                    this.IsStep = false;
                });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #region 全选账户
        private void SelectAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            SelectNone();
        }

        private void SelectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            SelectAll();
        }
        #endregion
        #endregion

        #region 搜索账户
        /// <summary>
        /// Thread-pool callback; its state argument is ignored.
        /// </summary>
        private void LoadPlans(object obj)
        {
            GetOnlinePlansInfo(dbKey);
        }

        /// <summary>
        /// Disables search, fetches the online plans, and asks the local database which of those
        /// IDs already exist. It then builds one row per plan, binds the rows, re-enables search
        /// and selects every row.
        /// </summary>
        private void GetOnlinePlansInfo(DBKey aKey)
        {
            try
            {
                EnableSearch(false);
                // Recreated on each load so that local flags from an earlier load cannot carry
                // over.
                this.dicLocalPlans = new ConcurrentDictionary<long, string>();
                string netMessage = "";
                List<MPlan> mPlans = Editor.BLL.EditorDB.BPlan.GetOnlinePlansInfo(aKey, ref netMessage);

                // A null result ends the load with search still disabled. The loading label stays
                // visible, showing netMessage when one was returned.
                if (mPlans == null)
                {
                    if (string.IsNullOrEmpty(netMessage))
                    {
                        return;
                    }
                    else
                    {
                        LoadNetMessage(netMessage);
                    }

                    return;
                }

                List<long> lisPlans = new List<long>();
                foreach (MPlan plan in mPlans)
                {
                    lisPlans.Add(plan.ID);
                }

                // Queries only the ID column of JW_Plan, restricted with Contain to the online
                // plan IDs; OperationData collects each returned ID.
                List<SqlColumn> colList = new List<SqlColumn>();
                colList.Add(new SqlColumn() { ColumnName = JW_Plan.FN_ID });

                List<SqlWhere> whereList = new List<SqlWhere>();
                SqlWhere where = new SqlWhere();
                where.ColumnName = JW_Plan.FN_ID;
                where.Connection = ESqlConnectionSign.And;
                where.Search = ESqlSearchSign.Contain;
                where.TableName = JW_Plan.TableName;
                where.Value = lisPlans.ToArray();
                whereList.Add(where);

                Editor.BLL.EditorDB.BPlan.GetDataReader(aKey, whereList, null, null, OperationData, colList.ToArray());
                // Each row's Local value comes from `dicLocalPlans`, so a plan counts as local
                // only if the query above returned its ID.
                foreach (MPlan item in mPlans)
                {
                    DownloadViewModel model = new DownloadViewModel();
                    model.Name = item.Name;
                    model.ID = item.ID;

                    // Rows start unselected; SelectAll at the end of the load selects them.
                    model.ProSelected = false;
                    model.Local = EPlanDownloadStatus.Weizaishang.GetAttachBinderData();
                    if (dicLocalPlans != null && dicLocalPlans.ContainsKey(item.ID))
                    {
                        model.Local = EPlanDownloadStatus.Yizaishang.GetAttachBinderData();
                    }

                    model.DeviceType = item.DeviceType;
                    model.Pause = item.Pause;
                    // `items` is filled before it is bound to the grid in the step below.
                    items.Add(model);
                }

                // The binding is done through InvokeHelper because this method runs on the worker
                // thread.
                InvokeHelper.Invoke(this.DataGrid_Plan, () =>
                {
                    this.DataGrid_Plan.ItemsSource = items;
                }, DispatcherPriority.Normal);

                EnableSearch(true);
                // Search is enabled first, then every row is ticked and the select-all box is set
                // to checked.
                SelectAll();
                return;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return;
            }
        }

        /// <summary>
        /// 读取本地已有账户
        /// </summary>
        /// <param name="reader"></param>
        private void OperationData(DbDataReader reader)
        {
            // Reader callback for the local query: it stores every returned JW_Plan ID as a key in
            // `dicLocalPlans`.
            while (reader.Read())
            {
                long planId = MyConvert.ToLong(reader[JW_Plan.FN_ID]);
                dicLocalPlans[planId] = "";
            }
        }

        /// <summary>
        /// Toggles the search combo box and text box together, and shows Label_Load only while they
        /// are disabled.
        /// </summary>
        private void EnableSearch(bool enable)
        {
            InvokeHelper.Invoke(this.DataGrid_Plan, () =>
            {
                this.comboBox_Search.IsEnabled = enable;
                this.textBox_Search.IsEnabled = enable;
                if (enable == true)
                {
                    this.Label_Load.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.Label_Load.Visibility = Visibility.Visible;
                }
            });
        }

        /// <summary>
        /// Reuses Label_Load to show the fetch error text in place of the loading indicator.
        /// </summary>
        private void LoadNetMessage(string message)
        {
            try
            {
                InvokeHelper.Invoke(this.DataGrid_Plan, () =>
                {
                    this.Label_Load.Visibility = Visibility.Visible;
                    this.Label_Load.Content = message;
                });

                return;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Runs one search per typing pause. The timer is stopped in finally, so it does not fire
        /// again even if ToSearch throws.
        /// </summary>
        private void SearchTimer_Event(object sender, EventArgs e)
        {
            try
            {
                ToSearch();
                return;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return;
            }
            finally
            {
                searchTimer.Stop();
            }
        }

        private void TextBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Restarting on each keystroke pushes the search back. For example, with a 300 ms
                // delay and keys typed 100 ms apart, the search runs 300 ms after the last key.
                if (searchTimer.IsEnabled)
                {
                    searchTimer.Stop();
                }

                searchTimer.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Clears the selection, captures the search text and mode, applies SearchPlan as the
        /// grid's filter, and then selects every row that passes. After a search, the selection
        /// therefore equals the visible rows.
        /// </summary>
        public void ToSearch()
        {
            try
            {
                this.SelectNone();
                downloadSearch.Text = textBox_Search.Text.Trim();
                // Mode 0 is the name-only filter, used when the combo box has no selection.
                downloadSearch.Type = 0;
                if (comboBox_Search.SelectedItem != null)
                {
                    CommonControlItem item = comboBox_Search.SelectedItem as CommonControlItem;
                    downloadSearch.Type = (int)item.Value;
                }

                if (this.DataGrid_Plan != null)
                {
                    // Assigning Filter re-evaluates the view, and enumerating the view afterwards
                    // yields only the rows SearchPlan accepted.
                    ICollectionView dataView = CollectionViewSource.GetDefaultView(this.DataGrid_Plan.Items);
                    dataView.Filter = SearchPlan;
                    foreach (object item in dataView)
                    {
                        DownloadViewModel viewModel = item as DownloadViewModel;
                        if (viewModel != null)
                        {
                            viewModel.ProSelected = true;
                            // Each call re-evaluates the select-all box, which ends up checked
                            // once all visible rows are selected.
                            this.SelectPlanxx(viewModel.ID, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Row filter: mode 0 matches on name, mode 1 also requires Pause to be Normal, and any
        /// other mode shows every row.
        /// </summary>
        private bool SearchPlan(object o)
        {
            try
            {
                DownloadViewModel downloadViewModel = o as DownloadViewModel;
                if (downloadSearch == null)
                {
                    return true;
                }

                switch (downloadSearch.Type)
                {
                    case 0:
                        if (!string.IsNullOrEmpty(downloadSearch.Text))
                        {
                            // The match is case-insensitive because both sides are lowercased; for
                            // example, the text "abc" matches the name "MyABCplan".
                            return downloadViewModel.Name.ToLower().Contains(downloadSearch.Text.ToLower());
                        }

                        return true;
                    case 1:
                        if (downloadViewModel.Pause == EPause.Normal)
                        {
                            if (!string.IsNullOrEmpty(downloadSearch.Text))
                            {
                                return downloadViewModel.Name.ToLower().Contains(downloadSearch.Text.ToLower());
                            }

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    default:
                        return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception while testing a row hides that row.
                LogHelper.Instance().Print.Error(ex);
                return false;
            }
        }
        #endregion
    }
}
