/*
 * Shows report data for accounts in two areas. The chart area uses the *_GaiLan controls: its
 * summary and chart controls are filled by thread-pool work, built from _Current_User and
 * GetFilter. The file area lists report records for _GL_Current_User, built from GetGuanLiFilter,
 * and lets the user create, open, locate and delete report files. Both account combo boxes are
 * bound to one shared account collection, which MainManager keeps current through AddAccount and
 * DelAccount. The constructor wires handlers and queues BindData onto the dispatcher from a
 * background thread. The first Loaded event then loads accounts, permissions, the file list and
 * online data, and callbacks from the create-report window update the matching database record and
 * list row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using BLLManager = Report.Bll.BLLManager;
using Report.Bll.BReportClient;
using Report.Model;
using CommEnum = Report.Model.CommEnum;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.MReportClient;
using Report.MainReport.Log;
using Report.MainReport.Model;
using Report.MainReport.Manage;
using Report.ExControls.Controls;
using Report.ExControls.Windows;
using Report.MainReport.Windows;
using Pro.Common;
using Pro.ExControls.UserControls.Filter;
using Pro.PlatformQH360;
using Pro.ServicesAPI.Model.Data;
using System.Windows.Threading;
using Report.MainReport.Controls;
using Report.Bll.BCommons;
using Report.Model.Config;
using System.Diagnostics;
using Report.MainReport.Command;
using Privonex.Tracking;
using Privonex.Tracking.model;

namespace Report.MainReport.View
{
    /// <summary>
    /// ReportListManage.xaml 的交互逻辑
    /// </summary>
    public partial class ReportListManage : UserControl
    {
        /// <summary>
        /// Permission flags filled by SetPermission. The field stays null when
        /// BGlobalConfig.ReportPermission is null, and Button_CreateReport_Click treats null as no
        /// restriction on file types.
        /// </summary>
        internal PermissionConfig __PermissionConfig;

        /// <summary>
        /// One collection serves as ItemsSource for both cbAccountList and cbAccount_GaiLan (set in
        /// BindData), so adding or removing an account here changes both combo boxes at once.
        /// </summary>
        private ObservableCollection<MoudleAccountViewModel> ListAccountSource = new ObservableCollection<MoudleAccountViewModel>();
        /// <summary>
        /// Account selected in cbAccount_GaiLan. GetFilter reads its VAccountID, so chart loading
        /// does nothing while this is null.
        /// </summary>
        private MoudleAccountViewModel _Current_User = null;
        /// <summary>
        /// Account selected in cbAccountList. File searches and ReBindFile use its id as the
        /// ReportClient database key, and they return early while it is null.
        /// </summary>
        private MoudleAccountViewModel _GL_Current_User = null;
        /// <summary>
        /// Device type last picked in cbDeviceType_GaiLan, kept as the int taken from
        /// SelectedValue.
        /// </summary>
        private int _GL_Current_Device = 0;
        /// <summary>
        /// Rows bound to ListView_Report. Background loaders change it only through InvokeHelper,
        /// because it is bound to a control owned by the dispatcher.
        /// </summary>
        private ObservableCollection<VReportFileNew> ListFileInfoSource = new ObservableCollection<VReportFileNew>();
        /// <summary>
        /// Guards the one-time setup in ReportListManage_Loaded, because WPF raises Loaded again
        /// whenever the control is re-added to a visual tree.
        /// </summary>
        bool firstLoad = false;
        private long accId;
        private DeviceType dtype;
        /// <summary>
        /// Set on the first switch to Tab_ReportManage, so TrackingManager.Show is reported at most
        /// once per instance.
        /// </summary>
        bool isTracked = false;
        /// <summary>
        /// Snapshots of both combo-box selections, taken in DelAccount before the removal and read
        /// later by SetAccountComboxSelectIndexAfterDel.
        /// </summary>
        MoudleAccountViewModel _BG_Account = null;
        MoudleAccountViewModel _GL_Account = null;

        DateTime sevenLastEnd = DateTime.Now;
        DateTime sevenLastStart = DateTime.Now;
        long sevenLastAccId = 0;


        public ReportListManage()
        {
            InitializeComponent();
            Loaded += ReportListManage_Loaded;
            // The three create buttons share one handler, which tells them apart by their Tag.
            Button_CreatePPTReport.Click += Button_CreateReport_Click;
            Button_CreatePDFReport.Click += Button_CreateReport_Click;
            Button_CreateExcelReport.Click += Button_CreateReport_Click;
            Button_OpenReport.Click += Button_OpenReport_Click;
            Button_OpenFolder.Click += Button_OpenFolder_Click;
            Button_DeleteReport.Click += Button_DeleteReport_Click;

            Button_Update.Click += Button_Update_Click;
            FileFilter.FilterTextCloseEvent += FileFilter_FilterTextCloseEvent;
            CheckedAll.Click += CheckedAll_Click;
            // Click runs alongside Checked and Unchecked. Those two also fire when code assigns
            // IsChecked, so every assignment of true or false also rewrites ProSelected on every
            // row.
            CheckedAll.Checked += CheckedAll_Checked;
            CheckedAll.Unchecked += CheckedAll_Unchecked;
            cbAccount_GaiLan.SelectionChanged += CbAccount_GaiLan_SelectionChanged;
            cbAccountList.SelectionChanged += cbAccountList_SelectionChanged;
            ListView_Report.SelectionChanged += ListView_Report_SelectionChanged;
            cbReportType.SelectionChanged += CbReportType_SelectionChanged;
            cbDeviceType.SelectionChanged += CbDeviceType_SelectionChanged;
            cbDeviceType_GaiLan.SelectionChanged += CbDeviceType_GaiLan_SelectionChanged;
            dp_ReportDateRange.SelectedDateChanged += Dp_ReportDateRange_SelectedDateChanged;
            dp_Gailan_Date.SelectedDateChanged += Dp_Gailan_Date_SelectedDateChanged;
            // Registers this instance as the target of MainManager's add and remove delegates.
            // Plain assignment replaces any handler registered earlier, so only the latest
            // instance receives the calls.
            MainManager.D_Report_AddAccount = AddAccount;
            MainManager.D_Report_DelAccount = DelAccount;
            TabControl_Report.SelectionChanged += TabControl_Report_SelectionChanged;
            // All three buttons only switch TabControl_Report to the tab at index 1.
            Button_PDF.Click += Button_PDF_Click;
            Button_PPT.Click += Button_PDF_Click;
            Button_Excel.Click += Button_PDF_Click;

            // InitControl binds the file list and starts the background BindData setup. Combo-box
            // sources and default dates are therefore set later on the dispatcher, not inside this
            // constructor.
            InitControl();
        }

        private void Dp_Gailan_Date_SelectedDateChanged(object sender, RoutedEventArgs e)
        {
            // Reloads every chart for the new range. GetFilter yields null before an account is
            // picked, and the loaders then return without work.
            StatusRefresh(GetFilter());
        }

        private void CbDeviceType_GaiLan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Ignored until an account is chosen, because GetFilter needs _Current_User.
                if (cbAccount_GaiLan.SelectedItem != null)
                {
                    // Charts are cleared first so data for the previous device type is not left on
                    // screen while the new thread-pool loads run.
                    ClearChartData();
                    // SelectedValue is the item's Value member (SelectedValuePath set in
                    // BindData), unboxed to int and then cast to DeviceType.
                    _GL_Current_Device = (int)cbDeviceType_GaiLan.SelectedValue;
                    dtype = (DeviceType)_GL_Current_Device;
                    StatusRefresh(GetFilter());
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("CbAccount_GaiLan_SelectionChanged Error:" + ex);
            }
        }

        private void CbAccount_GaiLan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cbAccount_GaiLan.SelectedItem != null)
                {
                    // Clearing before the refresh means the charts show nothing, rather than the
                    // previous account's data, until the new loads finish.
                    ClearChartData();
                    _Current_User = cbAccount_GaiLan.SelectedItem as MoudleAccountViewModel;
                    if (_Current_User == null)
                        return;
                    // accId mirrors the chart-side account; Button_Update_Click also writes it.
                    accId = _Current_User.VAccountID;
                    StatusRefresh(GetFilter());
                    MyAccountTotal.SetAccountTitle(_Current_User);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("CbAccount_GaiLan_SelectionChanged Error:" + ex);
            }
        }

        private void Dp_ReportDateRange_SelectedDateChanged(object sender, RoutedEventArgs e)
        {
            // Re-queries files for the cbAccountList account with the new range. The results
            // replace the list through AccountListSelectionChangeCallBack, which does not update
            // the filter banner.
            if (_GL_Current_User == null)
                return;
            ReportCommand.SearchReport(
                    new DBKey() { DBType = CommEnum.EDBType.ReportClient, Key = _GL_Current_User.VAccountID.ToString() },
                    AccountListSelectionChangeCallBack, GetGuanLiFilter());
        }

        private void cbAccountList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (cbAccountList.SelectedItem == null)
                    return;
                _GL_Current_User = cbAccountList.SelectedItem as MoudleAccountViewModel;
                // Any item that is not a MoudleAccountViewModel leaves the previous
                // _GL_Current_User in place and skips the search.
                if (_GL_Current_User == null)
                    return;
                // The DBKey selects the ReportClient database, keyed by the account id as text,
                // and GetGuanLiFilter supplies device type, date range and report type.
                ReportCommand.SearchReport(
                    new DBKey() { DBType = CommEnum.EDBType.ReportClient, Key = _GL_Current_User.VAccountID.ToString() },
                    AccountListSelectionChangeCallBack, GetGuanLiFilter());

                // ClearFilter empties and hides the FileFilter banner. SetControlDefaultStatus
                // unchecks CheckedAll, which through CheckedAll_Unchecked clears ProSelected on
                // the rows present at that moment.
                ClearFilter();
                SetControlDefaultStatus();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("cbAccountList_SelectionChanged Error:" + ex);
            }
        }

        private void CbDeviceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void CbReportType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Button_PDF_Click(object sender, RoutedEventArgs e)
        {
            TabControl_Report.SelectedIndex = 1;
        }

        private void TabControl_Report_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged is a bubbling routed event, so selection changes from ComboBox
                // and ListView controls inside the tabs also reach here. The TabItem cast filters
                // those out.
                if (e.AddedItems.Count > 0)
                {
                    TabItem item = e.AddedItems[0] as TabItem;
                    if (item != null)
                    {
                        string name = item.Name;
                        switch (name)
                        {
                            case "Tab_ReportManage":
                                // Tracks only the first switch to Tab_ReportManage for this
                                // instance; later switches are not reported.
                                if (!isTracked)
                                {
                                    isTracked = true;
                                    TrackingManager.Show(EModuleCode.TG_ReportManager, 3, "报告管理");
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("TabControl_Report_SelectionChanged", ex);
            }
        }

        public void AddFileToListView(VReportFileNew reportFile)
        {
            try
            {
                // Null input is ignored. Duplicates are detected with
                // ObservableCollection.Contains, which relies on VReportFileNew's equality, and
                // any exception is logged.
                if (reportFile == null)
                    return;

                if (!ListFileInfoSource.Contains(reportFile))
                {
                    ListFileInfoSource.Add(reportFile);
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error("ReportListManage_AddFileInfo Error:" + e);
            }
        }

        private void AccountListSelectionChangeCallBack(List<MReportFile> searchResult, ReportFileFilter filter)
        {
            // Callback for ReportCommand.SearchReport. It replaces all rows with the results, and
            // the filter argument is not shown in the banner here.
            ClearListBoxData();
            if (searchResult != null)
            {
                foreach (MReportFile file in searchResult)
                {
                    VReportFileNew fileNew = new VReportFileNew();
                    // Copy converts each MReportFile record into the bindable VReportFileNew row
                    // type.
                    fileNew.Copy(file);
                    ListFileInfoSource.Add(fileNew);
                }
            }
        }


        private ReportFileFilter GetGuanLiFilter()
        {
            try
            {
                // Builds the file-side filter from the management controls. If _GL_Current_User is
                // null, or a combo box has no SelectedValue yet so the (int) unboxing throws, the
                // catch returns null instead.
                ReportFileFilter filter = new ReportFileFilter
                {
                    AccountId = _GL_Current_User.VAccountID,
                    DeviceType = (DeviceType)(int)cbDeviceType.SelectedValue,
                    StartDate = dp_ReportDateRange.SelectedStartDate,
                    EndDate = dp_ReportDateRange.SelectedEndDate,
                    ReportType = (ReportCatagory)(int)cbReportType.SelectedValue
                };
                return filter;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private ReportFileFilter GetFilter()
        {
            try
            {
                // Builds the chart-side filter from cbAccount_GaiLan, cbDeviceType_GaiLan and
                // dp_Gailan_Date; ReportType keeps its default. Any missing part throws inside the
                // try and yields null, which the four status loaders check.
                ReportFileFilter filter = new ReportFileFilter
                {
                    AccountId = _Current_User.VAccountID,
                    DeviceType = (DeviceType)(int)cbDeviceType_GaiLan.SelectedValue,
                    StartDate = dp_Gailan_Date.SelectedStartDate,
                    EndDate = dp_Gailan_Date.SelectedEndDate,
                };
                return filter;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void Button_Update_Click(object sender, RoutedEventArgs e)
        {
            MoudleAccountViewModel account = null;
            // With no account selected, the update does nothing.
            if (cbAccount_GaiLan.SelectedItem != null)
            {
                account = cbAccount_GaiLan.SelectedItem as MoudleAccountViewModel;
                var checkStatus = BLLManager.AccountManager.CheckClientLoginStatus(account.VAccountID, true);
                // CheckClientLoginStatus is called with true as its second argument. Only
                // AccountNormal and NoUCRelation allow the download; any other result returns
                // silently.
                if (checkStatus.ResultType != LoginResultType.AccountNormal && checkStatus.ResultType != LoginResultType.NoUCRelation)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            accId = account.VAccountID;
            // dtype changes only when a device item is selected; otherwise it keeps its earlier
            // value.
            if (cbDeviceType_GaiLan.SelectedItem != null)
            {
                dtype = (DeviceType)(int)cbDeviceType_GaiLan.SelectedValue;
            }
            DateTime startDate = dp_Gailan_Date.SelectedStartDate;
            DateTime endDate = dp_Gailan_Date.SelectedEndDate;
            // Downloads online data for the current chart-side filter. TaskCommand_CompleteEvent
            // later fills the summary and starts the chart loads.
            ReportCommand.DownLoadOnlineReport(GetFilter(), TaskCommand_CompleteEvent, true, true);
            // Called right after the download is started, without waiting for it to finish.
            MainManager.ToSelectAccount(account.VAccountID);
        }

        private void CheckedAll_Click(object sender, RoutedEventArgs e)
        {
            // Click runs after IsChecked has already advanced, so the new state tells which way to
            // set every row.
            if (CheckedAll.IsChecked == true)
            {
                foreach (VReportFileNew file in ListFileInfoSource)
                {
                    file.ProSelected = true;
                }
            }
            else if (CheckedAll.IsChecked == false)
            {
                foreach (VReportFileNew file in ListFileInfoSource)
                {
                    file.ProSelected = false;
                }
            }
            else
            {
                // A three-state click that lands on null is forced back to false, so the user only
                // toggles between all and none. That assignment also raises Unchecked, which
                // clears every row.
                CheckedAll.IsChecked = false;
            }
        }

        private void ClearFilter()
        {
            FileFilter.FilterTextContext = "";
            FileFilter.FilterTextVisibility = Visibility.Collapsed;
        }

        private void ClearListBoxData()
        {
            ListFileInfoSource.Clear();
        }

        private void InitControl()
        {
            // The list binding is set synchronously. BindData goes to a background thread that
            // only marshals it back to the dispatcher.
            this.ListView_Report.ItemsSource = ListFileInfoSource;

            Thread thread = new Thread(InitTitle) { IsBackground = true };
            thread.Start();
        }

        private void SearchReportFileCallBack(List<MReportFile> searchResult, ReportFileFilter filter)
        {
            // Same refill as AccountListSelectionChangeCallBack, but it also shows the filter
            // summary. filter must be non-null because SetFilterText dereferences it.
            ClearListBoxData();
            if (searchResult != null)
            {
                foreach (MReportFile file in searchResult)
                {
                    VReportFileNew fileNew = new VReportFileNew();
                    fileNew.Copy(file);
                    ListFileInfoSource.Add(fileNew);
                }
            }
            SetFilterText(filter);
        }

        private void SetControlDefaultStatus()
        {
            CheckedAll.IsChecked = false;
        }

        private void SetFilterText(ReportFileFilter filter)
        {
            // Report type and device type are turned into text through GetAttachBinderData, and
            // both dates are written as month and day only.
            string filterInfo = string.Format("报告类型:{0},设备类型:{1},时间范围:{2}", filter.ReportType.GetAttachBinderData(),
                filter.DeviceType.GetAttachBinderData(), filter.StartDate.ToString("MM月dd号") + "-" +
                                     filter.EndDate.ToString("MM月dd号"));
            FileFilter.FilterTextContext = filterInfo;
            FileFilter.FilterTextVisibility = Visibility.Visible;
        }

        private void SetPermission()
        {
            // Builds a new PermissionConfig from BGlobalConfig.ReportPermission. Flags are only
            // ever set to true here, so a flag that is not granted keeps PermissionConfig's
            // default.
            try
            {
                if (BGlobalConfig.ReportPermission != null)
                {
                    ReportContractViewModel permissionData = BGlobalConfig.ReportPermission;
                    __PermissionConfig = new PermissionConfig();

                    //是否展示管理管理
                    if (permissionData.IsShowManage)
                    {
                        __PermissionConfig.IsShowManage = true;
                    }

                    //是否展示管理预览
                    if (permissionData.IsShowPreview)
                    {
                        __PermissionConfig.IsShowReportView = true;
                    }

                    //1 周报 2 月报 3 自定义
                    if (!string.IsNullOrEmpty(permissionData.ReportTerm))
                    {
                        // Empty entries are dropped. A value such as "1,,3" yields the codes 1 and
                        // 3 and sets IsShowWeek and IsShowCustom; codes with no matching case are
                        // ignored.
                        string[] strReportTerm = permissionData.ReportTerm.Split(',').Where(d => !string.IsNullOrEmpty(d)).ToArray();
                        if (strReportTerm.Length > 0)
                        {
                            foreach (string term in strReportTerm)
                            {
                                switch (term.ToLower())
                                {
                                    case "1":
                                        __PermissionConfig.IsShowWeek = true;
                                        break;
                                    case "2":
                                        __PermissionConfig.IsShowMonth = true;
                                        break;
                                    case "3":
                                        __PermissionConfig.IsShowCustom = true;
                                        break;
                                }
                            }
                        }
                    }

                    //报告文件类型 1 PPT 2 PDF 3 Excel
                    if (!string.IsNullOrEmpty(permissionData.ReportFileType))
                    {
                        // Parsed the same way as the report terms. For example, "2,3" sets
                        // IsShowPDF and IsShowExcel and leaves IsShowPPT untouched.
                        string[] strReportFileType = permissionData.ReportFileType.Split(',')
                            .Where(d => !string.IsNullOrEmpty(d)).ToArray();
                        if (strReportFileType.Length > 0)
                        {
                            foreach (string fileType in strReportFileType)
                            {
                                switch (fileType.ToLower())
                                {
                                    case "1":
                                        __PermissionConfig.IsShowPPT = true;
                                        break;
                                    case "2":
                                        __PermissionConfig.IsShowPDF = true;
                                        break;
                                    case "3":
                                        __PermissionConfig.IsShowExcel = true;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        private void AddAccount(AccountViewModel account)
        {
            try
            {
                // Called through MainManager.D_Report_AddAccount. It ignores null and any account
                // whose PlatformAccountID already appears as a VAccountID, so repeated
                // notifications add only one entry.
                if (account == null)
                    return;

                if (ListAccountSource.FirstOrDefault(d => d.VAccountID == account.PlatformAccountID) != null)
                {
                    return;
                }

                MoudleAccountViewModel accNew = new MoudleAccountViewModel();
                accNew.LoginName = account.LoginName;
                accNew.VAccountName = account.AccountName;
                accNew.VAccountID = account.PlatformAccountID;

                ListAccountSource.Add(accNew);
                // The default-selection check is queued to the thread pool, and
                // SetComboxDefaultAccount marshals back to the dispatcher before touching the
                // combo boxes.
                ThreadPool.QueueUserWorkItem(SetComboxDefaultAccount, accNew);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_AddAccount Error:" + ex);
            }
        }

        private void SetComboxDefaultAccount(object accObj)
        {
            try
            {
                if (accObj == null)
                    return;
                MoudleAccountViewModel newAccount = accObj as MoudleAccountViewModel;
                // A saved value of -1 means no account is remembered; in that case the selection
                // is left unchanged.
                long aConfigUID = SettingManager.LoadIsSelectSetting();
                if (aConfigUID != -1)
                {
                    InvokeHelper.InvokeOnCheck(Application.Current, () =>
                    {
                        // Selecting the remembered account, or falling back to index 0, raises
                        // both combo boxes' selection handlers, which refresh the charts and
                        // search the files.
                        if (aConfigUID == newAccount.VAccountID)
                        {
                            cbAccount_GaiLan.SelectedItem = newAccount;
                            cbAccountList.SelectedItem = newAccount;
                        }
                        else
                        {
                            // The fallback only fills a combo box that has no selection yet, so an
                            // existing choice is kept.
                            if (cbAccount_GaiLan.SelectedIndex == -1)
                                cbAccount_GaiLan.SelectedIndex = 0;
                            if (cbAccountList.SelectedIndex == -1)
                                cbAccountList.SelectedIndex = 0;
                        }
                    });
                }
            }
            catch (Exception)
            {
            }
        }


        private void DelAccount(long aId)
        {
            try
            {
                // Looks the account up by VAccountID; unknown ids are ignored.
                MoudleAccountViewModel delAccount = ListAccountSource.FirstOrDefault(d => d.VAccountID == aId);
                if (delAccount == null) return;

                // Selections are captured before Remove, because removing the selected item from a
                // bound ItemsSource clears that ComboBox's selection. The queued callback needs to
                // know whether the deleted account was the one selected.
                _GL_Account = cbAccount_GaiLan.SelectedItem as MoudleAccountViewModel;
                _BG_Account = cbAccountList.SelectedItem as MoudleAccountViewModel;

                ListAccountSource.Remove(delAccount);
                // The id travels as an object through the work item and is turned back into a long
                // with ToLong.
                ThreadPool.QueueUserWorkItem(SetAccountComboxSelectIndexAfterDel, aId);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_DelAccount Error:" + ex);
            }
        }

        private void SetAccountComboxSelectIndexAfterDel(object id)
        {
            long deleteId = id.ToLong();
            InvokeHelper.InvokeOnCheck(Application.Current, () =>
            {
                // The chart side moves to the first remaining account, or clears its charts when
                // no account is left.
                if (_GL_Account != null && _GL_Account.VAccountID == deleteId)
                {
                    if (cbAccount_GaiLan.Items.Count > 0)
                    {
                        cbAccount_GaiLan.SelectedIndex = 0;
                    }
                    else
                    {
                        ClearChartData();
                    }
                }

                // The file side only moves when accounts remain; otherwise its list is left as it
                // is.
                if (_BG_Account != null && _BG_Account.VAccountID == deleteId)
                {
                    if (cbAccountList.Items.Count > 0)
                    {
                        cbAccountList.SelectedIndex = 0;
                    }
                }
            });
        }

        private void Button_CreateReport_Click(object sender, RoutedEventArgs e)
        {
            // When BCommon.ExistsOffice2013 returns false, a message is shown and no report window
            // opens.
            if (!BCommon.ExistsOffice2013())
            {
                MessageDialog.Show("检测到该电脑未安装Office2013或以上Office版本，请先安装", "提示");
                return;
            }
            Button btn = sender as Button;
            // DOC is the fallback when the Tag is missing or unknown. The unknown case is logged
            // and creation continues with DOC.
            FileExtension fileType = FileExtension.DOC;
            if (btn.Tag != null)
            {
                string btnTag = btn.Tag.ToString();
                FileTypeLimit fileTypeLimit = null;
                switch (btnTag.ToLower())
                {
                    case "ppt":
                        fileType = FileExtension.PPTX;
                        // With permissions loaded but PPT not granted, the FileTypeLimit window
                        // opens instead of the create window.
                        if (__PermissionConfig != null && !__PermissionConfig.IsShowPPT)
                        {
                            fileTypeLimit = new FileTypeLimit(FileExtension.PPTX);
                        }
                        break;
                    case "pdf":
                        fileType = FileExtension.PDF;
                        if (__PermissionConfig != null && !__PermissionConfig.IsShowPDF)
                        {
                            fileTypeLimit = new FileTypeLimit(FileExtension.PDF);
                        }
                        break;
                    // Excel never reaches the create window: a message is shown and the handler
                    // returns.
                    case "excel":
                        fileType = FileExtension.XLS;
                        MessageDialog.Show("正在紧锣密鼓设计中，敬请期待...", "提示");
                        return;
                    default:
                        ReportLog.Report.Print.Error("Button_CreateReport_Click Error: 未知文件类型" + e);
                        break;
                }
                // FileTypeLimit is shown modelessly, centred on the main window, and the handler
                // stops there.
                if (fileTypeLimit != null)
                {
                    fileTypeLimit.Owner = Application.Current.MainWindow;
                    fileTypeLimit.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    fileTypeLimit.Show();
                    return;
                }
            }
            // The create window receives cbAccountList's selection (possibly null), the chosen
            // type, the permissions and this control as aMainControl. ShowDialog blocks until it
            // closes, while its three events update the list.
            CreateReportWindow cReportWindow = new CreateReportWindow(
                cbAccountList.SelectedItem as MoudleAccountViewModel, fileType, __PermissionConfig) { aMainControl = this };
            cReportWindow.ReportValueChanged += Crw_ReportValueChanged;
            cReportWindow.ReportFinished += Crw_ReportFinished;
            cReportWindow.AddFileEvent += Crw_AddFileEvent;
            cReportWindow.Owner = Application.Current.MainWindow;
            cReportWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            cReportWindow.ShowDialog();
        }

        private void Crw_AddFileEvent(MReportFile obj)
        {
            // Converts a file record raised by the create window into a list row and adds it
            // unless it is already present.
            VReportFileNew file = new VReportFileNew();
            file.Copy(obj);
            AddFileToListView(file);
        }

        private void Crw_ReportFinished(TaskCommand arg1, bool arg2)
        {
            try
            {
                // Params is expected to hold the DBKey at index 0 and the TaskMate at index 1. If
                // either is missing, the method returns without touching the database.
                DBKey commKey = (arg1?.Params)?[0] as DBKey;
                TaskMate message = (arg1?.Params)?[1] as TaskMate;
                MReportFile file = null;
                if (commKey != null && message != null)
                {
                    // The record is fetched by TaskUuid, the same value the update below matches
                    // against FileUuid.
                    file = BReportFile.GetByIndex(commKey, message.TaskUuid);
                }
                else
                {
                    return;
                }
                if (file != null)
                {
                    // arg2 is the success flag: true stores FileStatus 3 with a success remark,
                    // false stores 4 with a failure remark.
                    if (arg2)
                    {
                        file.FileStatus = 3;
                        file.Remark = "生成成功";
                    }
                    else
                    {
                        file.FileStatus = 4;
                        file.Remark = "生成失败";
                    }
                }
                // The where clause is FileUuid equal to the task id, joined with AND.
                List<SqlWhere> wheres = new List<SqlWhere>();
                SqlWhere where = new SqlWhere
                {
                    ColumnName = "FileUuid",
                    Search = ESqlSearchSign.Equal,
                    Connection = ESqlConnectionSign.AND,
                    Value = message.TaskUuid
                };
                wheres.Add(where);
                // Writes only the FileStatus and Remark columns.
                BReportFile.Update(commKey, wheres, new List<MReportFile>() { file }, "FileStatus", "Remark");

                // Reloads the list from the database on the thread pool so the new status shows,
                // then records that a report has been created.
                ThreadPool.QueueUserWorkItem(LoadFileList, commKey);
                SaveCreateReportConfig();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_Crw_ReportFinished Error:" + ex);
            }
        }

        

        private void SaveCreateReportConfig()
        {
            // -1 means no creation has been recorded yet. The first finished report, successful or
            // not, stores 1 << 2 = 4 and hides Grid_ImageADS on its dispatcher.
            if (SettingManager.LoadIsCreateReportSetting() == -1)
            {
                SettingManager.SaveIsCreateReportSetting(1 << 2);
                InvokeHelper.Invoke(Grid_ImageADS, () => Grid_ImageADS.Visibility = Visibility.Collapsed);
            }
        }

        private long ReadCreateReportConfig()
        {
            // Undoes the shift: a stored 4 reads as 4 >> 2 = 1, while the unset value -1 stays -1
            // under an arithmetic right shift, so SetBackGroundShow keeps the image visible.
            return SettingManager.LoadIsCreateReportSetting() >> 2;
        }

        private void Crw_ReportValueChanged(TaskCommand arg1, double arg2, double arg3, object arg4)
        {
            try
            {
                // Progress callback from the create window: arg2 becomes CurrentValue of the row
                // whose FileUuid matches the task's TaskUuid. A null arg4 is only logged.
                if (arg4 != null)
                {
                    // Params is cast straight to object[] here, and index 1 must be a TaskMate or
                    // the update is skipped.
                    TaskMate taskMate = ((object[])arg1.Params)[1] as TaskMate;
                    if (taskMate == null)
                        return;
                    List<VReportFileNew> fileList =
                        ListFileInfoSource.Where(d => d.FileUuid == taskMate.TaskUuid).ToList();
                    fileList[0].CurrentValue = arg2;
                }
                else
                {
                    ReportLog.Report.Print.Error("arg4为空");
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
        }

        private void Button_DeleteReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The click is tracked before any selection check, so it is recorded even when
                // nothing is deleted.
                TrackingManager.Click(EModuleCode.TG_ReportManager, 6, "删除报告");
                List<VReportFileNew> select_Reports = GetSelectReportFile();
                // A null or empty selection returns without a prompt.
                if (select_Reports == null || select_Reports.Count == 0)
                    return;

                if (MessageDialog.Show("确认要删除选中的报告记录吗？", "提示",
                        MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // One confirmation covers all ticked rows. Each DeleteReport call catches its
                    // own errors, so one failure does not stop the rest.
                    foreach (VReportFileNew deleteFile in select_Reports)
                    {
                        DeleteReport(deleteFile);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_DeleteReport_Click Error:" + ex);
            }
        }

        private void Button_OpenFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TrackingManager.Click(EModuleCode.TG_ReportManager, 5, "打开报告文件夹");
                List<VReportFileNew> select_Reports = GetSelectReportFile();
                // A null list means GetSelectReportFile failed and returns silently. Zero or
                // several ticked rows show a message instead, because only one folder can be
                // opened.
                if (select_Reports == null)
                    return;
                if (select_Reports.Count == 0)
                {
                    MessageDialog.Show("请选择一个报告记录", "提示");
                    return;
                }
                if (select_Reports.Count > 1)
                {
                    MessageDialog.Show("不能选择多于一个报告记录", "提示");
                    return;
                }
                OpenReportFolder(select_Reports[0]);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_OpenFolder_Click Error:" + ex);
            }
        }

        private void Button_OpenReport_Click(object sender, RoutedEventArgs e)
        {
            TrackingManager.Click(EModuleCode.TG_ReportManager, 4, "打开报告");
            List<VReportFileNew> select_Reports = GetSelectReportFile();
            // The selection checks are done inside OpenReportFile.
            OpenReportFile(select_Reports);
        }

        private void FileFilter_FilterTextCloseEvent(object sender, RoutedEventArgs e)
        {
            // Closing the filter banner reloads every file of the cbAccountList account, without
            // the search filter.
            ReBindFile();
        }

        private void ReBindFile()
        {
            if (_GL_Current_User == null)
                return;
            DBKey dbKey = new DBKey();
            dbKey.DBType = CommEnum.EDBType.ReportClient;
            dbKey.Key = _GL_Current_User.VAccountID.ToString();
            // Loads on the thread pool; LoadFileList marshals each list change back to the
            // dispatcher.
            ThreadPool.QueueUserWorkItem(LoadFileList, dbKey);
        }

        private List<VReportFileNew> GetSelectReportFile()
        {
            try
            {
                // Selection here means each row's ProSelected flag, not the ListView's own
                // selection. The result is empty when nothing is ticked and null only if
                // enumeration throws.
                List<VReportFileNew> list = new List<VReportFileNew>();
                if (ListFileInfoSource.Count > 0)
                {
                    foreach (VReportFileNew file in ListFileInfoSource)
                    {
                        if (file.ProSelected)
                        {
                            list.Add(file);
                        }
                    }
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void ReportListManage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs once per instance, whatever the number of Loaded events.
                if (!firstLoad)
                {
                    firstLoad = true;
                    // Accounts come first so the combo boxes have items and selections, then
                    // permissions and the file list. ReBindFile does nothing unless
                    // _GL_Current_User has been set by a selection change by then. The banner
                    // image state follows, and finally the online data for the chart-side filter.
                    LoadAccount();
                    SetPermission();
                    ReBindFile();
                    SetBackGroundShow(); 
                    ReportCommand.DownLoadOnlineReport(GetFilter(), TaskCommand_CompleteEvent, true, true);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_ReportListManage_Loaded Error:" + ex);
            }
        }

        private void SetBackGroundShow()
        {
            // Hides Grid_ImageADS once a report has been created (the stored flag reads 1) and
            // shows it otherwise.
            if (ReadCreateReportConfig() == 1)
            {
                Grid_ImageADS.Visibility = Visibility.Collapsed;
            }
            else
            {
                Grid_ImageADS.Visibility = Visibility.Visible;
            }
        }

        //总览数据统一加载
        private void TaskCommand_CompleteEvent(TaskCommand comm, bool? result, string message, object data)
        {
            try
            {
                // Params[0] carries the filter the download used, so the charts reload for that
                // filter even if the selection has changed since.
                ReportFileFilter filter = ((object[])comm.Params)[0] as ReportFileFilter;
                // If Data is not a GaiLanReport, reportData is null, the summary calls throw into
                // the catch, and the chart loads are skipped.
                GaiLanReport reportData = comm.Data as GaiLanReport;

                MyAccountTotal.SetAccountTitle(_Current_User);
                MyAccountTotal.SetAccountReport(reportData.R_Report);
                MyAccountTotal.SetAccountInfo(reportData.L_Report);
                AccountStatusCallBack(filter);
                PlanStatusCallBack(filter);
                KeywordStatusCallBack(filter);
                QuerywordStatusCallBack(filter);
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error("TaskCommand_CompleteEvent Error:" + e);
            }
        }

        private void DeleteReport(VReportFileNew deleteFile)
        {
            try
            {
                VReportFileNew file = deleteFile as VReportFileNew;
                if (file != null)
                {
                    // The database record is removed first, keyed by the row's own AccountID. The
                    // row and the file on disk are removed only if that succeeds.
                    bool result = BReportFile.DeleteByUid(new DBKey() { DBType = CommEnum.EDBType.ReportClient, Key = file.AccountID.ToString() }, file.FileUuid);
                    if (result)
                    {
                        ListFileInfoSource.Remove(file);
                        // The path is ReportFileFolder combined with FileName, a dot and
                        // FileExtension; a missing file is simply skipped.
                        if (File.Exists(Path.Combine(BGlobalConfig.ReportFileFolder, file.FileName + "." + file.FileExtension)))
                        {
                            File.Delete(Path.Combine(BGlobalConfig.ReportFileFolder, file.FileName + "." + file.FileExtension));
                        }
                    }
                }
                else
                {
                    // Reached only when the argument is null.
                    MessageDialog.Show("请至少选择一个报告记录", "提示");
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_DeleteReport Error:" + ex);
            }
        }

        private void OpenReportFile(List<VReportFileNew> reportFile)
        {
            try
            {
                if (reportFile == null) return;
                // Exactly one row is needed: none or several show a message, and a null list
                // returns silently.
                if (reportFile.Count == 0)
                {
                    MessageDialog.Show("请选择一个报告记录", "提示");
                    return;
                }
                if (reportFile.Count > 1)
                {
                    MessageDialog.Show("不能选择多于一个报告记录", "提示");
                    return;
                }
                VReportFileNew file = reportFile[0];
                string fileName = file.FileName + "." + file.FileExtension;
                string filePath = Path.Combine(BGlobalConfig.ReportFileFolder, fileName);
                // A file missing from ReportFileFolder returns silently.
                if (!File.Exists(filePath))
                    return;
                // UseShellExecute opens the file with the program registered for its extension.
                Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_OpenReportFile Error:" + ex);
            }
        }

        private void OpenReportFolder(VReportFileNew reportFile)
        {
            try
            {
                // Explorer opens with the report highlighted if the file exists, otherwise it
                // opens the report folder itself.
                if (reportFile != null)
                {
                    string fileName = reportFile.FileName + "." + reportFile.FileExtension;
                    string filePath = Path.Combine(BGlobalConfig.ReportFileFolder, fileName);
                    if (File.Exists(filePath))
                    {
                        SystemOpenFolder(filePath);
                    }
                    else
                    {
                        SystemOpenFolder(BGlobalConfig.ReportFileFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_OpenReportFolder Error:" + ex);
            }
        }

        private void SystemOpenFolder(string path, string fileNotExistDefaultFolderOrFile = "")
        {
            try
            {
                // /select opens the containing folder with the file highlighted; the path is
                // quoted so spaces survive.
                if (File.Exists(path))
                {
                    Process.Start(new ProcessStartInfo("Explorer.exe") { Arguments = "/e,/select,\"" + path + "\"" });
                }
                else if (Directory.Exists(path))
                {
                    Process.Start(new ProcessStartInfo("Explorer.exe") { Arguments = "\"" + path + "\"" });
                }
                else
                {
                    // When the path is neither a file nor a folder, the method calls itself again
                    // with the given fallback, or with the application base directory when no
                    // fallback is given.
                    string defaultPath = AppDomain.CurrentDomain.BaseDirectory;
                    if (!string.IsNullOrEmpty(fileNotExistDefaultFolderOrFile))
                    {
                        defaultPath = fileNotExistDefaultFolderOrFile;
                    }
                    SystemOpenFolder(defaultPath);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_SystemOpenFolder Error: path is " + path + "," + ex);
            }
        }

        private void Dg_btnDownload_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Dg_btnOperator_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Row buttons carry the FileUuid in Tag and are told apart by Name. The first row
                // with that id is used, and an unknown name does nothing.
                Button btn = sender as Button;
                if (btn.Tag == null) return;
                string fileUid = btn.Tag.ToString();
                VReportFileNew file = null;
                if (ListFileInfoSource.Count > 0)
                {
                    List<VReportFileNew> selectFile = ListFileInfoSource.Where(d => d.FileUuid == fileUid).ToList();
                    if (selectFile != null && selectFile.Count() > 0)
                    {
                        file = selectFile[0];
                    }
                }
                if (file == null) return;
                switch (btn.Name)
                {
                    case "Dg_btnOpen":
                        OpenReportFile(new List<VReportFileNew>() { file });
                        break;
                    case "Dg_btnOpenFolder":
                        OpenReportFolder(file);
                        break;
                    case "Dg_btnDelete":
                        // Single-row delete asks for its own confirmation, because DeleteReport
                        // does not prompt.
                        if (MessageDialog.Show("确认要删除选中的报告记录吗？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            DeleteReport(file);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("Dg_btnOperator_Click Error:" + ex);
            }
        }

        private void ClearChartData()
        {
            // Clears the summary and every chart and ranking control, so a later StatusRefresh
            // repaints from empty.
            MyAccountTotal.Clear();

            MyAccountCost.ClearChartData();
            MyAccountCostPie.ClearChartData();

            MyAccountView.ClearChartData();
            MyAccountViewPie.ClearChartData();

            MyAccountClick.ClearChartData();
            MyAccountClickPie.ClearChartData();

            MyAccountCtr.ClearChartData();
            MyAccountCtrPie.ClearChartData();

            MyPlanTop.ClearChartData();

            MyKeywordTop.ClearDataSource();
            MyQuerywordTop.ClearData();

        }

        private void LoadAccount()
        {
            try
            {
                // Nothing loads when the account manager has no list delegate assigned.
                if (BLLManager.AccountManager.D_GetAccountList == null)
                    return;
                List<AccountViewModel> accList = BLLManager.AccountManager.D_GetAccountList();  //获取当前账户列表
                // A null or empty account list leaves the existing collection untouched.
                if (accList != null && accList.Count > 0)
                {
                    ListAccountSource.Clear();
                    // The index defaults to 0. A saved id from LoadIsSelectSetting moves it to
                    // that account's position; for example, a saved id matching the third account
                    // gives index 2.
                    int selectId = 0;
                    long selectAccountId = SettingManager.LoadIsSelectSetting();
                    for (int i = 0; i < accList.Count; i++)
                    {
                        var acc = accList[i];

                        if (selectAccountId == acc.PlatformAccountID)
                        {
                            selectId = i;
                        }

                        MoudleAccountViewModel sharAcc = new MoudleAccountViewModel();
                        sharAcc.LoginName = acc.LoginName;
                        sharAcc.VAccountName = acc.AccountName;
                        sharAcc.VAccountID = acc.PlatformAccountID;
                        sharAcc.VOnlineStatus = acc.OnlineStatus;
                        ListAccountSource.Add(sharAcc);
                    }
                    // Once the combo boxes are bound, setting these indexes raises both selection
                    // handlers, which start the file search and the chart refresh.
                    cbAccountList.SelectedIndex = selectId;
                    cbAccount_GaiLan.SelectedIndex = selectId;
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_LoadAccount Error:" + ex);
            }
        }


        private void LoadFileList(object obj)
        {
            try
            {
                DBKey dbKey = obj as DBKey;
                if (dbKey == null)
                    return;
                // Runs as a thread-pool work item. A null result leaves the list unchanged.
                var result = BReportFile.GetList(dbKey);
                if (result != null)
                {
                    // Clearing and each add are marshalled separately to the dispatcher, because
                    // the collection is bound to ListView_Report.
                    InvokeHelper.InvokeOnCheck(this, () =>
                    {
                        ListFileInfoSource.Clear();
                    });
                    foreach (MReportFile f in result)
                    {
                        // fileNew is declared inside the loop, so each queued lambda adds its own
                        // row.
                        VReportFileNew fileNew = new VReportFileNew();
                        fileNew.Copy(f);
                        InvokeHelper.InvokeOnCheck(this, () =>
                        {
                            ListFileInfoSource.Add(fileNew);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_LoadFileList_Error:" + ex);
            }
        }

        private void BindData()
        {
            // Display and value paths are set before ItemsSource, so SelectedValue returns the
            // Value or VAccountID member that the filters cast.
            this.cbAccountList.DisplayMemberPath = "VAccountName";
            this.cbAccountList.SelectedValuePath = "VAccountID";

            this.cbReportType.DisplayMemberPath = "Text";
            this.cbReportType.SelectedValuePath = "Value";

            this.cbDeviceType.DisplayMemberPath = "Text";
            this.cbDeviceType.SelectedValuePath = "Value";

            this.cbAccount_GaiLan.DisplayMemberPath = "VAccountName";
            this.cbAccount_GaiLan.SelectedValuePath = "VAccountID";


            this.cbDeviceType_GaiLan.DisplayMemberPath = "Text";
            this.cbDeviceType_GaiLan.SelectedValuePath = "Value";

            this.cbAccountList.ItemsSource = ListAccountSource;
            this.cbReportType.ItemsSource = CommonDataSource.OptimizeReportTypeSource;
            this.cbDeviceType.ItemsSource = CommonDataSource.GL_DeviceTypeSource;
            // Index 0 is preselected so GetGuanLiFilter and GetFilter can unbox SelectedValue.
            this.cbDeviceType.SelectedIndex = 0;
            this.cbReportType.SelectedIndex = 0;

            this.cbAccount_GaiLan.ItemsSource = ListAccountSource;
            this.cbDeviceType_GaiLan.ItemsSource = CommonDataSource.DeviceTypeSource;
            this.cbDeviceType_GaiLan.SelectedIndex = 0;


            // The chart range defaults to the 30 days ending yesterday, and EndDate is also set to
            // yesterday. The management range only gets today as its end.
            dp_Gailan_Date.SelectedStartDate = DateTime.Now.AddDays(-30);
            dp_Gailan_Date.SelectedEndDate = DateTime.Now.AddDays(-1);
            dp_Gailan_Date.EndDate = DateTime.Now.AddDays(-1);
            dp_ReportDateRange.SelectedEndDate = DateTime.Now;
        }

        private void InitTitle()
        {
            // Called on the background thread from InitControl; it only marshals BindData to the
            // dispatcher.
            InvokeHelper.InvokeOnCheck(Application.Current, () =>
            {
                BindData();
            });
        }

        private void SetTabItemVisibility()
        {
            // Shows or collapses each tab header together with its grid according to the
            // permission flags. With no permission config, both keep their declared visibility.
            if (__PermissionConfig != null)
            {
                if (__PermissionConfig.IsShowReportView)
                {
                    this.Tab_ReportView.Visibility = Visibility.Visible;
                    this.Grid_ReportView.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Tab_ReportView.Visibility = Visibility.Collapsed;
                    this.Grid_ReportView.Visibility = Visibility.Collapsed;
                }
                if (__PermissionConfig.IsShowManage)
                {
                    this.Tab_ReportManage.Visibility = Visibility.Visible;
                    this.Grid_ReportManage.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Tab_ReportManage.Visibility = Visibility.Collapsed;
                    this.Grid_ReportManage.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void StatusRefresh(ReportFileFilter filter)
        {
            // Main chart refresh: sets the title, then queues work for the account, plan, keyword
            // and query-word charts. Each helper returns early on a null filter.
            MyAccountTotal.SetAccountTitle(_Current_User);
            AccountStatusCallBack(filter);
            PlanStatusCallBack(filter);
            KeywordStatusCallBack(filter);
            QuerywordStatusCallBack(filter);
        }

        private void AccountStatusCallBack(ReportFileFilter filter)
        {
            // Each of the eight account charts loads on its own thread-pool item, so they run in
            // parallel.
            if (filter == null)
                return;
            // All eight share one DBKey for the Account database, keyed by the account id as text.
            DBKey key = new DBKey();
            key.DBType = CommEnum.EDBType.Account;
            key.Key = filter.AccountId.ToString();

            ThreadPool.QueueUserWorkItem(o =>
            {
                MyAccountCost.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate);

            });
            ThreadPool.QueueUserWorkItem(o =>
            {
                MyAccountCostPie.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate);
            });

            ThreadPool.QueueUserWorkItem(o =>
            {
                MyAccountView.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate);
            });
            ThreadPool.QueueUserWorkItem(o =>
            {
                MyAccountViewPie.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate);
            });

            ThreadPool.QueueUserWorkItem(o =>
            {
                MyAccountClick.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate);
            });
            ThreadPool.QueueUserWorkItem(o =>
            {
                MyAccountClickPie.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate);
            });

            ThreadPool.QueueUserWorkItem(o =>
            {
                MyAccountCtr.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate);
            });
            ThreadPool.QueueUserWorkItem(o =>
            {
                MyAccountCtrPie.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate);
            });

        }

        private void PlanStatusCallBack(ReportFileFilter filter)
        {
            try
            {
                if (filter == null)
                    return;
                DBKey key = new DBKey();
                // The plan ranking uses the Plan database and passes 10 as the last argument to
                // LoadChartData.
                key.DBType = CommEnum.EDBType.Plan;
                key.Key = filter.AccountId.ToString();

                ThreadPool.QueueUserWorkItem(o =>
                {
                    MyPlanTop.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate, 10);
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_PlanStatusCallBack Error:" + ex);
            }

        }

        private void KeywordStatusCallBack(ReportFileFilter filter)
        {
            try
            {
                if (filter == null)
                    return;
                DBKey key = new DBKey();
                // The keyword list uses the Keyword database keyed by the same account id.
                key.DBType = CommEnum.EDBType.Keyword;
                key.Key = filter.AccountId.ToString();

                ThreadPool.QueueUserWorkItem(o =>
                {
                    MyKeywordTop.LoadDataSource(key, filter.DeviceType, filter.StartDate, filter.EndDate);
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_KeywordStatusCallBack Error:" + ex);
            }
        }

        private void QuerywordStatusCallBack(ReportFileFilter filter)
        {
            try
            {
                if (filter == null)
                    return;
                DBKey key = new DBKey();
                // The query-word chart uses the Queryword database and passes 20 as the last
                // argument.
                key.DBType = CommEnum.EDBType.Queryword;
                key.Key = filter.AccountId.ToString();
                ThreadPool.QueueUserWorkItem(o =>
                {
                    MyQuerywordTop.LoadChartData(key, filter.DeviceType, filter.StartDate, filter.EndDate, 20);
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("ReportListManage_QuerywordStatusCallBack Error:" + ex);
            }
        }

        private void CheckedAll_Checked(object sender, RoutedEventArgs e)
        {
            // Also fires when code sets IsChecked to true, which ticks every row.
            if (ListFileInfoSource.Count > 0)
            {
                foreach (VReportFileNew file in ListFileInfoSource)
                {
                    file.ProSelected = true;
                }
            }
        }

        private void CheckedAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Also fires when code sets IsChecked to false, which unticks every row.
            if (ListFileInfoSource.Count > 0)
            {
                foreach (VReportFileNew file in ListFileInfoSource)
                {
                    file.ProSelected = false;
                }
            }
        }

        private void ListView_Report_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking a BoxLabel toggles the row whose FileUuid equals the label's Tag. Clicks
            // anywhere else do nothing.
            BoxLabel label = GetElementUnderMouse<BoxLabel>();
            if (label == null)
                return;
            string fileId = label.Tag.ToString();
            foreach (var item in ListFileInfoSource)
            {
                if (item.FileUuid == fileId)
                {
                    item.ProSelected = !item.ProSelected;
                }
            }
            // CheckedAll then follows the rows. For example, with three rows of which two are
            // ticked, neither All test passes and it becomes null (indeterminate), which raises
            // neither Checked nor Unchecked.
            if (ListFileInfoSource.All(d => d.ProSelected == true))
            {
                CheckedAll.IsChecked = true;
            }
            else if (ListFileInfoSource.All(d => d.ProSelected == false))
            {
                CheckedAll.IsChecked = false;
            }
            else
            {
                CheckedAll.IsChecked = null;
            }
        }

        private void ListView_Report_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rows selected in the ListView get ticked, but deselecting a row does not untick it.
            // CheckedAll is then synced the same way as for label clicks.
            if (ListView_Report.Items != null && ListView_Report.Items.Count > 0)
            {
                foreach (var item in ListView_Report.SelectedItems)
                {
                    (item as VReportFileNew).ProSelected = true;
                }
                if (ListFileInfoSource.All(d => d.ProSelected == true))
                {
                    CheckedAll.IsChecked = true;
                }
                else if (ListFileInfoSource.All(d => d.ProSelected == false))
                {
                    CheckedAll.IsChecked = false;
                }
                else
                {
                    CheckedAll.IsChecked = null;
                }
            }
        }

        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            try
            {
                // Starts at element itself and walks VisualTreeHelper.GetParent upward. It returns
                // the first match, or null at the root or when a parent is not a UIElement.
                UIElement parent = element;
                while (parent != null)
                {
                    T correctlyTyped = parent as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }
                    parent = VisualTreeHelper.GetParent(parent) as UIElement;
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
            return null;
        }
        
        private static T GetElementUnderMouse<T>() where T : UIElement
        {
            try
            {
                // If the element under the mouse is not a UIElement, the walk starts from null and
                // the result is null.
                UIElement rawElement = Mouse.DirectlyOver as UIElement;
                T element = FindVisualParent<T>(rawElement);
                return element;

            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
                return null;
            }
        }
    }
}
