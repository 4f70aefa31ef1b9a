/*
 * Collects export options for an account's plans and groups and hands them back to the caller
 * through public fields; it does not perform the export itself. The constructor wires the events,
 * and Loaded fills the selection tree. Typing in the search box restarts a timer whose tick runs
 * one tree search, so a burst of keystrokes triggers a single search once typing pauses. Save
 * requires at least one selected item and asks for a csv path. It then builds an ExportSelectModel
 * from the radio buttons, the ID checkbox, the tree selection and a copy of the global report
 * filter. Callers check ReturnResult, which stays false unless a path was chosen, before reading
 * ReturnData.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Editor.Application.MainWindow;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Pro.ExControls.Windows;
using Microsoft.Win32;
using Editor.Application.Manager;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.Report;
using Editor.Domain.Config;
using System.Windows.Controls;

namespace Editor.Application.ImportExport.Export
{
    /// <summary>
    /// AccountExportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AccountExportWindow : PopupWindow
    {
        /// <summary>
        /// Debounce timer for the search box; it is stopped after every tick, so it fires once per
        /// pause in typing.
        /// </summary>
        private DispatcherTimer mFilterDelay;
        /// <summary>
        /// Database key supplied by the caller; it is used for loading and searching the tree and
        /// is stamped onto the returned model.
        /// </summary>
        private DBKey mDBKey;
        /// <summary>
        /// Wraps MySelectTree limited to Plan and Group data; loading, searching and the selected
        /// items all go through it.
        /// </summary>
        private EditorSelectTreeHelper mEditorSelectTreeHelper;
        /// <summary>
        /// 返回值
        /// </summary>
        public ExportSelectModel ReturnData;
        /// <summary>
        /// 返回结果
        /// </summary>
        public bool ReturnResult = false;
        /// <summary>
        /// account导出窗口
        /// </summary>
        public AccountExportWindow(DBKey aKey)
        {
            InitializeComponent();
            mDBKey = aKey;
            // Runs after InitializeComponent because it reads the named controls that call
            // creates.
            ThisInit();

        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void ThisInit()
        {
            try
            {
                mEditorSelectTreeHelper = new EditorSelectTreeHelper(MySelectTree, new EDataType[] { EDataType.Plan, EDataType.Group });
                // All is preselected so that GetData normally finds one checked scope option.
                radioButton_All.IsChecked = true;
                Button_Cancel.Click += button_Cancel_Click;
                Button_Save.Click += Button_Save_Click;
                this.Loaded += AccountExport_Loaded;
                comboBox_Search.SelectedValuePath = "Value";
                comboBox_Search.DisplayMemberPath = "Text";
                // Items bind by their Value and Text properties; GetSearchValue casts SelectedItem
                // to CommonControlItem and reads Value as an EDataSearchType.
                comboBox_Search.ItemsSource = CommonDataSource.ExportSearchSource;
                // The index is set before SelectionChanged is attached, so this initial selection
                // does not run a search before the tree is loaded.
                comboBox_Search.SelectedIndex = 0;
                comboBox_Search.SelectionChanged += comboBox_Search_SelectionChanged;
                mFilterDelay = new DispatcherTimer();
                // TimeSpan(days, hours, minutes, seconds, milliseconds): the configured delay is
                // read as milliseconds, so 500 gives a half-second pause.
                mFilterDelay.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextSearchDelay);
                mFilterDelay.Tick += DispatcherTimer_Tick;
                textBox_Search.TextChanged += textBox_Search_TextChanged;
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }


        }
        #region 搜索
        /// <summary>
        /// 搜索过滤延迟
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                this.GetSearchValue();

            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
            finally
            {
                // Stopping in finally keeps the timer one-shot even when the search throws.
                mFilterDelay.Stop();
            }
        }
        /// <summary>
        /// 搜索文本改变
        /// </summary>
        private void textBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var tmpKey = textBox_Search.Text;
                // Stopping and restarting resets the interval, so with a 500 ms delay, keys typed
                // 200 ms apart keep postponing the search until 500 ms after the last one.
                if (mFilterDelay.IsEnabled)
                {
                    mFilterDelay.Stop();
                }
                mFilterDelay.Start();
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }
        /// <summary>
        /// 搜索过滤
        /// </summary>
        private void GetSearchValue()
        {
            try
            {
                TreeViewSearchTask tmpTreeviewSearchTask = new TreeViewSearchTask();
                tmpTreeviewSearchTask.Key = mDBKey;
                // Surrounding whitespace is trimmed; an empty key is still passed to the helper.
                var key = textBox_Search.Text.Trim();
                tmpTreeviewSearchTask.Search[TreeViewSearchType.Name] = key;

                if (comboBox_Search.SelectedItem != null)
                {
                    // If the selected item is not a CommonControlItem, the cast fails, the
                    // exception is logged, and no search runs.
                    EDataSearchType tmpSearchType = (EDataSearchType)(comboBox_Search.SelectedItem as CommonControlItem).Value;

                    switch (tmpSearchType)
                    {
                        case EDataSearchType.WordSearch:
                            //默认
                            break;
                        // UUID mode adds an ID criterion alongside the name criterion set above;
                        // word mode leaves only the name criterion.
                        case EDataSearchType.UuidSearch:
                            tmpTreeviewSearchTask.Search[TreeViewSearchType.ID] = EPause.Normal;
                            break;

                    }
                }
                // Each call builds a fresh task, so criteria never carry over from an earlier
                // search.
                mEditorSelectTreeHelper.ToSearch(tmpTreeviewSearchTask);

            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }
        #endregion 搜索
        /// <summary>
        /// 返回数据封装
        /// </summary>
        private ExportSelectModel GetData(DBKey aKey)
        {
            // Created outside the try, so a partly filled model is still returned if a later step
            // throws.
            ExportSelectModel aModel = new ExportSelectModel();
            try
            {
                aModel.Key = aKey;
                // Checked in the order Small, Basic, All; if none is checked, ExportType keeps its
                // default value.
                if (radioButton_Small.IsChecked == true)
                {
                    aModel.ExportType = EExportSelectType.Small;
                }
                else if (radioButton_Basic.IsChecked == true)
                {
                    aModel.ExportType = EExportSelectType.Base;
                }
                else if (radioButton_All.IsChecked == true)
                {
                    aModel.ExportType = EExportSelectType.All;
                }
                // IsChecked is bool?, so an indeterminate checkbox counts as false.
                if (checkBox_ID.IsChecked == true)
                {
                    aModel.NeedID = true;
                }
                else
                {
                    aModel.NeedID = false;
                }

                aModel.SelectUuids = mEditorSelectTreeHelper.GetSelectPlanIndex();
                // A new filter object is filled field by field from FilterManager.ReportFilter, so
                // the request does not hold the shared filter instance.
                aModel.ReportFilter = new GridReportFilter();
                aModel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                aModel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                aModel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                aModel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;


            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
            return aModel;
        }

        /// <summary>
        /// 搜索类型改变
        /// </summary>
        private void comboBox_Search_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-runs the search at once, without the debounce delay, using the current text.
            this.GetSearchValue();
        }
        /// <summary>
        /// 选择路径并执行导出操作
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // GetData reads the selection again; this early read only blocks saving an empty
                // export.
                var tmpSelectIndex = mEditorSelectTreeHelper.GetSelectPlanIndex();
                if (tmpSelectIndex == null || tmpSelectIndex.Count <= 0)
                {
                    MessageDialog.Show("导出失败：导出数据不能为空！", "导出", MessageBoxButton.OK);
                    return;
                }
                SaveFileDialog tmpSaveFileDialog = new SaveFileDialog();
                tmpSaveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // The default name is the current account name followed by a 14-digit local
                // timestamp in yyyyMMddHHmmss form.
                tmpSaveFileDialog.FileName = MainManager.CurrentUser.AccountName + "(" + DateTime.Now.ToString("yyyyMMddHHmmss");
                tmpSaveFileDialog.DefaultExt = ".csv";
                tmpSaveFileDialog.Filter = "csv Files(*.csv)|*.csv";
                tmpSaveFileDialog.RestoreDirectory = true;
                // ShowDialog returns false or null on cancel, which leaves the window open and
                // ReturnResult false.
                if (tmpSaveFileDialog.ShowDialog() == true)
                {
                    ReturnData = GetData(mDBKey);
                    ReturnData.FilePath = tmpSaveFileDialog.FileName;
                    ReturnResult = true;
                    // ReturnData and ReturnResult are set before Close, so the caller can read
                    // them once the window has closed.
                    Close();
                }

            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }
        #region 窗口初始化
        /// <summary>
        /// mySelectTree加载
        /// </summary>
        private void AccountExport_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // Runs from Loaded rather than the constructor, so the tree fills once the window
                // is shown; the list argument holds the single value -1.
                mEditorSelectTreeHelper.ToLoad(mDBKey, new List<long>() { -1 });
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Closes without setting ReturnData, so the caller still sees ReturnResult as
                // false.
                Close();
            }
            catch (Exception ex)
            {
                MainManager.Instance.OperateLogger.Error(ex);
            }
        }
        #endregion 窗口初始化
    }
}
