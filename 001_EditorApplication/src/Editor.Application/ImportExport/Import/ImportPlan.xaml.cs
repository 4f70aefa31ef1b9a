/*
 * Lets the user pick plan rows from another account for import: it lists accounts for one platform
 * type, loads the chosen account's rows into a data grid, filters them by a debounced name search,
 * and tracks selected rows with an editable import name for each. Account changes and search ticks
 * both go through ToDisplayCenter into a task queue whose callback, SearchBool, reloads the grid
 * index or clears it. The grid helper calls back here to build row view models, show selection and
 * update the counters and header checkbox. UUID_ImportName is the state those callbacks share, and
 * ToGetSelectResult reads it to report the choice.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.Manager;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Import;
using Editor.Domain.Common.Report;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.Config;
using Editor.Domain.SQL.Model;
using System;
using Editor.BLL.Factory;
using System.Windows.Input;
using System.Windows.Threading;

namespace Editor.Application.ImportExport.Import
{
    /// <summary>
    /// 推广计划导入
    /// </summary>
    public partial class ImportPlan : UserControl
    {
        //DataGrid的辅助类
        private DataGridHelper MyDataGridHelper;
        //UUID 和 导入名称
        private ConcurrentDictionary<long, string> UUID_ImportName = new ConcurrentDictionary<long, string>();
        //错误队列
        private LIFOTaskQueue lifoQueue;
        //当前账户
        private DBKey mKey = null;
        //查询文本
        private string SearchText = null;
        //当前Window
        public Window mOwnerWindow;
        //过滤计时器
        private DispatcherTimer SearchTimer;
        //选中是否发生改变
        private bool IsSelectChanged = false;
        //刷新命令
        private RoutedCommand CommandGridRefresh = new RoutedCommand();
        //当前账户显示列
        public List<SqlColumn> GridShowColumns = new List<SqlColumn>() { new SqlColumn() { ColumnName = "UUID" }, new SqlColumn() { ColumnName = ImportPlanViewModel.NAME } };
        //索引列
        public List<SqlColumn> IndexColumns = new List<SqlColumn>() { new SqlColumn() { ColumnName = "UUID" }, new SqlColumn() { ColumnName = ImportPlanViewModel.NAME } };

        //构造器
        public ImportPlan()
        {
            this.InitializeComponent();
            // Only the markup is built in the constructor. The helper, queue, timer and event
            // wiring wait for Loaded, so anything that uses lifoQueue, MyDataGridHelper or
            // SearchTimer relies on Loaded having run. Any exception during this setup is only
            // logged.
            this.Loaded += delegate
            {
                try
                {
                    //开启错误队列
                    lifoQueue = new LIFOTaskQueue(SearchBool);

                    //实例化DataGrid辅助对象
                    MyDataGridHelper = new DataGridHelper(this, this.ImportGrid, this.MyScrollBar);
                    // These paths match the Value and Text of the CommonControlItem entries built
                    // by GetAccountItems. The list shows account names, while the selection
                    // handler reads the account id from Value.
                    this.comboBox_Account.SelectedValuePath = "Value";
                    this.comboBox_Account.DisplayMemberPath = "Text";
                    this.comboBox_Account.SelectionChanged += comboBox_Account_SelectionChanged;

                    //开启下方查询任务的定时器
                    this.SearchTimer = new DispatcherTimer();
                    // TextSearchDelay is read as milliseconds. Each text change restarts this
                    // timer, so one search runs that long after typing pauses.
                    this.SearchTimer.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextSearchDelay);
                    this.SearchTimer.Tick += SearchTimer_Tick;

                    //查询条件
                    this.textBox_Search.TextChanged += textBox_Search_TextChanged;
                    //全选按钮
                    this.SelectAllCheck.Checked += SelectAllCheck_Checked;
                    //取消全选
                    this.SelectAllCheck.Unchecked += SelectAllCheck_Unchecked;
                    //DataGrid复制行
                    MyDataGridHelper.GridCopyItem = this.GridCopyItem;
                    //DataGrid加载数据（根据UUID）
                    MyDataGridHelper.GridLoadData = this.GridLoadData;
                    //DataGrid查询选中Index数量改变
                    MyDataGridHelper.GridSelectCountChanged = this.GridSelectCountChanged;
                    //DataGrid根据条件查询索引Index
                    MyDataGridHelper.GridSelectIndexCommand = this.GridSelectIndexCommand;
                    //修改DataGridCheck Change的值
                    MyDataGridHelper.GridSetSelectValue = this.GridSetSelectValue;
                    //修改DataGrid底部统计数据
                    MyDataGridHelper.GridLoadEditData = this.GridLoadEditData;
                    //DataGrid底部状态更新滚动条统计
                    MyDataGridHelper.GridUpdateSrcoll = this.GridUpdateSrcoll;
                    //清空统计信息
                    MyDataGridHelper.GridClearMateInfo = this.GridClearMateInfo;
                    //表格内容按钮命令
                    MyDataGridHelper.GridButtonClick = this.GridButtonClick;
                    //Grid增加Index选中项
                    MyDataGridHelper.GridSelectAdd = this.GridSelectAdd;
                    //Grid清空选中项
                    MyDataGridHelper.GridSelectClear = this.GridSelectClear;
                    //Grid移除选中项
                    MyDataGridHelper.GridSelectRemove = this.GridSelectRemove;
                    //当前账户显示列
                    MyDataGridHelper.GridShowColumns = this.GridShowColumns.ToArray();
                    //索引数据
                    MyDataGridHelper.IndexColumns = this.IndexColumns.ToArray();
                    //数据行所属UUID
                    MyDataGridHelper.UUIDColumn = "UUID";
                    //数据行数据字段
                    MyDataGridHelper.DataColumns = new List<string>() { ImportPlanViewModel.NAME };
                    //初始化控件
                    MyDataGridHelper.InitControl();

                    //初始化热键
                    HotkeyModel tHotkey = null;
                    // The refresh command and its key binding are set up only when a refresh
                    // hotkey is configured; otherwise no key is bound. Executing the command runs
                    // SelectAll.
                    tHotkey = HotkeyManager.GetHotkey(Hotkey.GridRefreshKey);
                    if (tHotkey != null)
                    {
                        this.RefreshData.Command = this.CommandGridRefresh;
                        this.RefreshData.Executed += RefreshData_Executed;
                        this.RefreshHotKey.Key = tHotkey.Key;
                        this.RefreshHotKey.Modifiers = tHotkey.Modifier;
                        this.RefreshHotKey.Command = this.RefreshData.Command;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Instance().Print.Error(ex);
                }
            };
        }

        /// <summary>
        /// Grid全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SelectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            // Checked also fires when UpdateCheckValue sets the header to true; SelectAll then
            // returns at once because IsSelectChanged is raised.
            try
            {
                SelectAll();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Grid全取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SelectAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecked also fires when UpdateCheckValue sets the header to false; UnselectAll
            // then returns at once for the same reason.
            try
            {
                UnselectAll();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 选中全部数据项
        /// </summary>
        private void SelectAll()
        {
            // Replaces the current selection with every index the helper reports for the current
            // filter, then redraws. BindingComplate is read before clearing, so the header shows
            // checked only if loading had already finished, and indeterminate otherwise.
            try
            {
                // This flag is true only while UpdateCheckValue is assigning the header checkbox.
                // It stops the event raised by that assignment from reselecting everything.
                if (IsSelectChanged)
                {
                    return;
                }
                //数据是否已经加载完成
                var tComplete = MyDataGridHelper.BindingComplate;
                //清空选中项
                MyDataGridHelper.ToClearSelect();
                //获取符合条件数据项
                var select_indexs = MyDataGridHelper.ToGetIndexAll();
                if (select_indexs != null && select_indexs.Count > 0)
                {
                    foreach (var item in select_indexs)
                    {
                        MyDataGridHelper.ToSetSelect(item);
                    }
                }
                //更新界面
                MyDataGridHelper.ToBindingDataUpdate(mKey);
                //更新Head选择统计
                if (tComplete)
                {
                    UpdateCheckValue(true);
                }
                else
                {
                    UpdateCheckValue(null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 取消全部选中项
        /// </summary>
        private void UnselectAll()
        {
            // The clear and rebind run only when something is selected, so unchecking with nothing
            // selected triggers no redraw and leaves the header as the click set it.
            try
            {
                if (IsSelectChanged)
                {
                    return;
                }
                //判断当前选中是否已经清零
                if (MyDataGridHelper.ToGetSelectCount() != 0)
                {
                    MyDataGridHelper.ToClearSelect();
                    MyDataGridHelper.ToBindingDataUpdate(mKey);
                    //更新Head选择统计
                    UpdateCheckValue(false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Grid接收刷新命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void RefreshData_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The refresh command reselects every row that matches the current filter. It does not
            // queue a reload of the index.
            try
            {
                //全选
                SelectAll();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 更新DataGrid的Check
        /// </summary>
        /// <param name="value"></param>
        private void UpdateCheckValue(bool? value)
        {
            // Setting IsChecked to true raises Checked, false raises Unchecked, and null shows the
            // indeterminate state. The flag is raised around the assignment so SelectAll and
            // UnselectAll ignore the events it causes.
            InvokeHelper.InvokeOnCheck(this.SelectAllCheck, () =>
            {
                this.IsSelectChanged = true;
                SelectAllCheck.IsChecked = value;
                IsSelectChanged = false;
            });
        }

        #region 委托事件

        /// <summary>
        /// 根据Key显示到某个位置
        /// </summary>
        /// <param name="akey"></param>
        public void ToDisplayCenter(DBKey akey)
        {
            // Neither path loads data here. A null key queues a task with a null parameter, which
            // SearchBool turns into ClearMate. A key queues a task carrying it, which SearchBool
            // turns into an index reload using SearchText as it stands when the task runs.
            try
            {
                if (akey == null)
                {
                    LIFOTaskState i = new LIFOTaskState(null);
                    lifoQueue.AddTask(i);
                    return;
                }
                LIFOTaskState iTaskState = new LIFOTaskState(new object[] { akey });
                lifoQueue.AddTask(iTaskState);

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Grid显示导入名称编辑
        /// </summary>
        /// <param name="Index"></param>
        void GridButtonClick(long Index)
        {
            try
            {
                // Index is the row id the helper passes for the clicked button. The row's first
                // data value goes to the dialog as uuid, and the stored import name goes in as the
                // starting text.
                var current_index = this.MyDataGridHelper.ToGetDataByIndex(Index);
                var uuid = current_index.Datas[0].ToString();
                // The indexer throws when no import name is stored under this index; the catch
                // then logs it and no dialog opens. GridSelectAdd stores an entry when a row is
                // selected.
                var imp_name = this.UUID_ImportName[Index];
                ImportPlanEdit tImportPlanEdit = new ImportPlanEdit(uuid, imp_name);
                tImportPlanEdit.Owner = this.mOwnerWindow;
                tImportPlanEdit.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                tImportPlanEdit.ShowDialog();
                // ReturnResult is checked after the modal dialog closes. Only then is ReturnData
                // saved, so cancelling keeps the old name.
                if (tImportPlanEdit.ReturnResult)
                {
                    UUID_ImportName[Index] = tImportPlanEdit.ReturnData;
                }
                // The grid is rebound whether or not the name changed.
                this.MyDataGridHelper.ToBindingDataUpdate(this.mKey);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Grid清空条件
        /// </summary>
        private void GridClearMateInfo()
        {
            try
            {
                // Resets for the helper: both counters go to zero, the header unchecks, and every
                // stored import name is dropped, including names edited in the dialog.
                this.UpdateTotalCount("0");
                this.UpdateSelectCount("0");
                this.UpdateCheckValue(false);
                this.UUID_ImportName.Clear();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Grid内容复制
        /// </summary>
        /// <param name="taim"></param>
        /// <param name="source"></param>
        private void GridCopyItem(object taim, object source)
        {
            try
            {
                // Both arguments are expected to be ImportPlanViewModel. If taim is of another
                // type, the cast yields null, the Copy call throws, and the error is only logged.
                var tSource = source as ImportPlanViewModel;
                var tImportPlan = taim as ImportPlanViewModel;
                tImportPlan.Copy(tSource);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Grid加载数据
        /// </summary>
        /// <param name="akey"></param>
        /// <param name="aUUIDs"></param>
        /// <param name="gridShowColumns"></param>
        /// <returns></returns>
        private List<object> GridLoadData(DBKey akey, List<long> aUUIDs, SqlColumn[] gridShowColumns)
        {
            // The list is created before the try, so a failure partway still returns the rows
            // built so far rather than null. Null or empty input gives an empty list.
            List<object> tReturnDatas = new List<object>();
            try
            {
                if (aUUIDs == null || aUUIDs.Count == 0)
                {
                    return tReturnDatas;
                }

                foreach (var element in aUUIDs)
                {
                    ImportPlanViewModel tImportPlanViewModel = new ImportPlanViewModel();
                    // Each row's first data value becomes Name, and the helper's Uuid becomes
                    // UUID. A stored import name is attached only if UUID_ImportName has an entry
                    // under that UUID; otherwise ImportName keeps its default.
                    var tIndex = this.MyDataGridHelper.ToGetDataByIndex(element);
                    tImportPlanViewModel.Name = tIndex.Datas[0].ToString();
                    tImportPlanViewModel.UUID = tIndex.Uuid;
                    //赋值UUID和导入名称
                    if (this.UUID_ImportName.ContainsKey(tImportPlanViewModel.UUID))
                    {
                        tImportPlanViewModel.ImportName = this.UUID_ImportName[tImportPlanViewModel.UUID];
                    }
                    tReturnDatas.Add(tImportPlanViewModel);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            return tReturnDatas;
        }

        /// <summary>
        /// Grid 编辑信息
        /// </summary>
        private void GridLoadEditData()
        {
            try
            {
                // Both counters are refreshed from the helper: the total from the index count and
                // the selected number from the selection count.
                this.UpdateTotalCount(this.MyDataGridHelper.ToGetIndexCount().ToString());
                this.UpdateSelectCount(this.MyDataGridHelper.ToGetSelectCount().ToString());
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 增加Index选中项
        /// </summary>
        /// <param name="index"></param>
        private void GridSelectAdd(long index)
        {
            try
            {
                // The row's first data value is stored as its import name only when the map has no
                // entry for this index, so a name edited in the dialog survives later selection
                // changes. GridSelectRemove and GridSelectClear do nothing, so entries stay until
                // GridClearMateInfo runs.
                var current_index = this.MyDataGridHelper.ToGetDataByIndex(index);
                //保存导入名称
                if (!this.UUID_ImportName.ContainsKey(index))
                {
                    this.UUID_ImportName[index] = current_index.Datas[0].ToString();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 清空Index选中项
        /// </summary>
        private void GridSelectClear()
        {
        }

        /// <summary>
        /// Grid选中项更新
        /// </summary>
        /// <param name="selectCount"></param>
        /// <param name="totalCount"></param>
        private void GridSelectCountChanged(int selectCount, int totalCount)
        {
            try
            {
                // The header state is derived from the counts. For example, 0 of 5 or 0 of 0 gives
                // unchecked, 5 of 5 gives checked, and 2 of 5 gives indeterminate. The zero test
                // comes first, so an empty grid never reads as all selected.
                UpdateSelectCount(selectCount.ToString());
                if (totalCount == 0 || selectCount == 0)
                {
                    UpdateCheckValue(false);
                }
                else if (selectCount == totalCount)
                {
                    UpdateCheckValue(true);
                }
                else
                {
                    UpdateCheckValue(null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 实现Grid条件查询命令
        /// </summary>
        /// <param name="aDBKey"></param>
        /// <param name="aWheres"></param>
        /// <param name="aSorts"></param>
        /// <param name="gridShowColumns"></param>
        /// <returns></returns>
        private System.Data.Common.DbCommand GridSelectIndexCommand(DBKey aDBKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn[] gridShowColumns)
        {
            // The filter turns the report part off and fixes the device type to PC. The helper's
            // wheres, sorts and shown columns are passed straight to BPlan, which builds the index
            // query.
            GridReportFilter t3Filter = new GridReportFilter();
            t3Filter.IsShowReport = false;
            t3Filter.DeviceType = EDeviceType.PC;
            return BPlan.GridSelectIndexCommand(aDBKey, t3Filter, aWheres, aSorts, gridShowColumns);
        }

        /// <summary>
        /// 移除Index选中项
        /// </summary>
        /// <param name="index"></param>
        private void GridSelectRemove(long index)
        {
        }

        /// <summary>
        /// 给Index一个Check赋值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        private void GridSetSelectValue(object obj, bool value)
        {
            try
            {
                // obj is expected to be an ImportPlanViewModel. Anything else makes the next line
                // throw, and the error is only logged.
                var tImportPlanViewModel = obj as ImportPlanViewModel;
                tImportPlanViewModel.ProSelected = value;
                if (value)
                {
                    tImportPlanViewModel.SelectStatus = "●";
                    //状态
                    tImportPlanViewModel.ButtonVisibility = Visibility.Visible;
                    //导入名称
                    if (this.UUID_ImportName.ContainsKey(tImportPlanViewModel.UUID))
                    {
                        // An empty stored name falls back to the row's Name. With no entry under
                        // this UUID, ImportName is left as it was.
                        var imp_name = this.UUID_ImportName[tImportPlanViewModel.UUID];
                        if (string.IsNullOrEmpty(imp_name))
                        {
                            tImportPlanViewModel.ImportName = tImportPlanViewModel.Name;
                        }
                        else
                        {
                            tImportPlanViewModel.ImportName = imp_name;
                        }
                    }
                }
                else
                {
                    // Deselecting clears only what the row shows: the marker, the edit button and
                    // the import name text. The entry in UUID_ImportName is not touched.
                    tImportPlanViewModel.SelectStatus = "";
                    tImportPlanViewModel.ButtonVisibility = Visibility.Collapsed;
                    tImportPlanViewModel.ImportName = "";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载完成后执行
        /// </summary>
        private void GridUpdateSrcoll()
        {
            try
            {
                // Only the total is updated here. The selected count is left to
                // GridSelectCountChanged and GridLoadEditData.
                this.UpdateTotalCount(this.MyDataGridHelper.ToGetIndexCount().ToString());
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 底部控件操作

        /// <summary>
        /// 更新名称总数
        /// </summary>
        /// <param name="value"></param>
        internal void UpdateTotalCount(string value)
        {
            try
            {
                // The value goes through int.Parse, so callers pass a count's ToString; a
                // non-numeric string makes the parse throw.
                InvokeHelper.InvokeOnCheck(this.RecordCount, () =>
                {
                    this.RecordCount.Total = int.Parse(value);
                });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 更新选中项总数
        /// </summary>
        /// <param name="value"></param>
        internal void UpdateSelectCount(string value)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.RecordCount, () =>
                {
                    // Follows the same pattern as UpdateTotalCount but sets Number, the selected
                    // count shown beside Total.
                    this.RecordCount.Number = int.Parse(value);
                });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion
        /// <summary>
        /// 搜索定时器命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SearchTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Runs once per pause in typing. The finally stops the timer even if queuing
                // fails, so it does not tick again until the next text change.
                ToDisplayCenter(this.mKey);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            finally
            {
                SearchTimer.Stop();
            }

        }

        /// <summary>
        /// 全文搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void textBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The trimmed text is stored for SearchBool to read when the queued task runs.
                // Stop then Start restarts the interval: if the delay were 500 ms, three
                // keystrokes 200 ms apart would give a single search 500 ms after the last one.
                this.SearchText = textBox_Search.Text.Trim();
                if (this.SearchTimer.IsEnabled)
                {
                    this.SearchTimer.Stop();
                }
                this.SearchTimer.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 切换账户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void comboBox_Account_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Builds a key of type Default whose Key is the account id as text; for example,
                // id 1234 gives "1234". With no selected item the key becomes null, which queues a
                // clear.
                if (this.comboBox_Account.SelectedItem != null)
                {
                    var id = (long)(this.comboBox_Account.SelectedItem as CommonControlItem).Value;
                    DBKey tKey = new DBKey();
                    tKey.DBType = EDBType.Default;
                    tKey.Key = id.ToString();
                    this.mKey = tKey;
                }
                else
                {
                    this.mKey = null;
                }
                ToDisplayCenter(this.mKey);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置所属窗口
        /// </summary>
        /// <param name="aWindow"></param>
        public void SetOwnerWindow(Window aWindow)
        {
            try
            {
                // The window stored here becomes the owner of the import name dialog, so that
                // dialog opens centred over it.
                InvokeHelper.Invoke(this, () =>
                {
                    this.mOwnerWindow = aWindow;
                });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置账户下拉框
        /// </summary>
        /// <param name="aType"></param>
        internal void SetAccountSelectItem(EPlatformType aType)
        {
            try
            {
                // Setting SelectedIndex to 0 raises SelectionChanged, so the first account's rows
                // are loaded at once. With no accounts, ItemsSource is set to null instead and no
                // account is selected.
                InvokeHelper.InvokeOnCheck(comboBox_Account, () =>
                {
                    var tList = GetAccountItems(aType);
                    if (tList != null && tList.Count > 0)
                    {
                        comboBox_Account.ItemsSource = tList;
                        comboBox_Account.SelectedIndex = 0;
                    }
                    else
                    {
                        comboBox_Account.ItemsSource = null;
                    }
                });

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }

        }

        /// <summary>
        /// 清空条件
        /// </summary>
        private void ClearMate()
        {
            try
            {
                // Clearing mKey as well means later search ticks queue a null key and keep the
                // grid empty until another account is chosen.
                this.mKey = null;
                this.MyDataGridHelper.ToBindingDataClear();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 获取账户列表
        /// </summary>
        /// <param name="aType"></param>
        /// <returns></returns>
        private ObservableCollection<CommonControlItem> GetAccountItems(EPlatformType aType)
        {
            try
            {
                // Accounts are listed only for the single platform type checked here. Any other
                // type gives null, and so does a missing or empty account list.
                if (aType != EPlatformType.QH360)
                {
                    return null;
                }
                var tList = AccountManager.GetAccountList();
                if (tList == null || tList.Count == 0)
                {
                    return null;
                }
                ObservableCollection<CommonControlItem> tItems = new ObservableCollection<CommonControlItem>();
                foreach (var element in tList)
                {
                    // The signed-in user's own account is left out. If it is the only account, the
                    // result is an empty collection, which SetAccountSelectItem treats like having
                    // no accounts.
                    if (element.PlatformAccountID != MainManager.CurrentUser.PlatformAccountID)
                    {
                        tItems.Add(new CommonControlItem()
                        {
                            Text = element.AccountName,
                            Value = element.PlatformAccountID
                        });
                    }
                }
                return tItems;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 查询批处理
        /// </summary>
        /// <param name="aTaskState"></param>
        private void SearchBool(LIFOTaskState aTaskState)
        {
            try
            {
                // A task carrying a parameter reloads the index, and one without a parameter
                // clears the grid. A cancelled task does neither.
                if (aTaskState != null && aTaskState.TaskParam != null)
                {
                    if (aTaskState.TaskCancel)
                    {
                        return;
                    }

                    List<SqlWhere> tSqlWheres = new List<SqlWhere>();

                    // An empty search passes null wheres, so the index loads unfiltered. Otherwise
                    // a single LIKE condition on the name column is used; for example, the text
                    // abc becomes %abc%.
                    if (string.IsNullOrEmpty(this.SearchText))
                    {
                        tSqlWheres = null;
                    }
                    else
                    {
                        SqlWhere tSqlWhere = new SqlWhere();
                        tSqlWhere.ColumnName = ImportPlanViewModel.NAME;
                        tSqlWhere.Connection = Domain.SQL.Enum.ESqlConnectionSign.And;
                        tSqlWhere.Search = Domain.SQL.Enum.ESqlSearchSign.Like;
                        tSqlWhere.TableName = ImportPlanViewModel.TableName;
                        tSqlWhere.Value = "%" + this.SearchText + "%";
                        tSqlWheres.Add(tSqlWhere);
                       
                    }

                    //查询处理
                    MyDataGridHelper.ToLoadBindingDataIndex(mKey, tSqlWheres, null);
                }
                else
                {
                    if (aTaskState.TaskCancel)
                    {
                        return;
                    }
                    ClearMate();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 获取当前选中项
        /// </summary>
        /// <returns></returns>
        internal ImportPlanSelectModel ToGetSelectResult()
        {
            // Collects every selected id with its import name: the stored name when present, or
            // else the row's first data value. With nothing selected, the result still carries
            // mKey and an empty dictionary; null is returned only if something throws.
            try
            {
                //保存结果供返回
                ImportPlanSelectModel aImportPlanSelect = new ImportPlanSelectModel();
                aImportPlanSelect.Key = this.mKey;
                aImportPlanSelect.DicSelectPlans = new ConcurrentDictionary<long, string>();
                var tSelected = MyDataGridHelper.ToGetSelected();
                if (tSelected != null && tSelected.Count > 0)
                {
                    foreach (var element in tSelected)
                    {
                        if (this.UUID_ImportName.ContainsKey(element))
                        {
                            aImportPlanSelect.DicSelectPlans[element] = this.UUID_ImportName[element];
                        }
                        else
                        {
                            var current_index = this.MyDataGridHelper.ToGetDataByIndex(element);
                            aImportPlanSelect.DicSelectPlans[element] = current_index.Datas[0].ToString();
                        }
                    }
                }
                return aImportPlanSelect;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return null;
            }
        }
    }
}
