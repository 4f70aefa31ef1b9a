/*
 * Builds an account optimization report for one chosen account and date range, in the file type
 * given to the constructor. On confirm, the code checks the date-type permission, the client login
 * state and a process-wide single-run flag. It then builds an OptimizeReportConfig holding the
 * chosen period and an equally long prior period, stores a task row and a file row, hides the
 * window and starts a background TaskCommand. The command's worker runs ReportFileCreate,
 * completes the command, copies the file info into ReportStatus, raises ReportFinished and closes
 * the window; the completion handler unhooks events and clears the flag. Closing during work asks
 * first and turns the close into a cancel, and a cancelled TaskMate state deletes the stored task
 * row.
 */
using log4net.Core;
using BLLManager = Report.Bll.BLLManager;
using Report.Bll.BReportClient;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.ExControls.Controls.Date;
using Report.ExControls.Windows;
using Report.MainReport.Controls;
using Report.MainReport.Log;
using Report.MainReport.Manage;
using Report.MainReport.Model;
using Report.MainReport.Utils;
using Report.MainReport.View;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.CommonEnum;
using Report.Model.Config;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using Pro.ServicesAPI.Model.Data;

namespace Report.MainReport.Windows
{
    /// <summary>
    /// CreateReportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CreateReportWindow
    {
        public bool ReturnResu;
        /// <summary>
        /// 报告生成进度
        /// </summary>
        public event Action<TaskCommand, double, double, object> ReportValueChanged;
        /// <summary>
        /// 报告生成完成的事件
        /// </summary>
        public event Action<TaskCommand, bool> ReportFinished;
        /// <summary>
        /// 报告文件增加
        /// </summary>
        public event Action<MReportFile> AddFileEvent;

        /// <summary>
        /// Stays null until Confirm starts a command; the Closing handler uses that null to let the
        /// window close with no task handling.
        /// </summary>
        TaskCommand mCommand;
        /// <summary>
        /// Set to Close by DownloadWorkFun once the work ends; the Closing handler reads it to
        /// choose between completing the command, asking to cancel, or doing nothing.
        /// </summary>
        public ETaskStatus mTaskStatus;
        public ReportListManage aMainControl;
        /// <summary>
        /// Built from the selected account's OutId on selection change; used as the database key
        /// for task and file inserts and deletes, and passed to the command.
        /// </summary>
        DBKey mKey;
        AccountViewModel selectAcc;
        MoudleAccountViewModel aSelectUser;
        /// <summary>
        /// Filled by BindAccount, which skips accounts already present, and bound as the combo
        /// box's ItemsSource.
        /// </summary>
        ObservableCollection<AccountViewModel> TreeAccountSource = new ObservableCollection<AccountViewModel>();
        FileExtension _mFileType;
        /// <summary>
        /// Static, so it is shared by every instance of this window and only one report generation
        /// runs at a time in the process; set after the command starts and cleared in
        /// MCommand_CompleteEvent. Volatile so that a write from the command's completion path is
        /// seen by later Confirm clicks.
        /// </summary>
        static volatile bool isRunning;
        /// <summary>
        /// Filled by Copy from the TaskMate's ReportFileInfo after generation, so callers can read
        /// the report details once the window has closed.
        /// </summary>
        public VReportFileNew ReportStatus = new VReportFileNew();//返回报告实体
        /// <summary>
        /// Holds the return of ReportFileCreate.Create; it stays false until then, and the Closing
        /// handler passes it to Complate when the status is Close.
        /// </summary>
        public bool? mTaskResult = false;//文件是否生成成功
        PermissionConfig _permission;
        /// <summary>
        /// Changed only by RadioButton_Checked and read by CheckPermission; it starts as Month to
        /// match the default period.
        /// </summary>
        EDateType dateType = EDateType.Month;

        /// <summary>
        /// Wires all handlers and sets the date limits and label at once; account binding waits for
        /// Loaded.
        /// </summary>
        public CreateReportWindow(MoudleAccountViewModel selectUser, FileExtension aFileType, PermissionConfig permission)
        {
            InitializeComponent();

            aSelectUser = selectUser;
            _mFileType = aFileType;
            _permission = permission;
            this.Loaded += CreateReportWindow_Loaded;
            this.Closing += this.CreateReportWindow_Closing;
            this.cbAccount.SelectionChanged += CbAccount_SelectionChanged;
            Button_Confirm.Click += Button_Confirm_Click;
            Button_Cancel.Click += Button_Cancel_Click;

            RadioButton_Month.Checked += RadioButton_Checked;
            RadioButton_Week.Checked += RadioButton_Checked;
            RadioButton_Custom.Checked += RadioButton_Checked;

            InitControlData();
        }

        /// <summary>
        /// Maps the name of the newly checked radio button to dateType; a name outside the three
        /// cases leaves it unchanged, and a sender that is not a RadioButton fails on the null and
        /// is logged.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                var rb = sender as System.Windows.Controls.RadioButton;
                switch (rb.Name)
                {
                    case "RadioButton_Month":
                        dateType = EDateType.Month;
                        break;
                    case "RadioButton_Week":
                        dateType = EDateType.Week;
                        break;
                    case "RadioButton_Custom":
                        dateType = EDateType.Custom;
                        break;
                }
            }
            catch (Exception e1)
            {
                ReportLog.Report.Print.Error(e1);
            }
        }

        /// <summary>
        /// 初始化控件数据
        /// </summary>
        void InitControlData()
        {
            //设置日期控件可选范围
            SetDateControlRange();
            //设置报告类型标签
            SetFileExtensionLabel();
        }

        void SetFileExtensionLabel()
        {
            // Shows the enum member name of the file type passed to the constructor.
            Label_FileType.Content = _mFileType.ToString();
        }

        /// <summary>
        /// Caps the end date of all three pickers at yesterday so today's partial data cannot be
        /// chosen; start dates are not limited here.
        /// </summary>
        void SetDateControlRange()
        {
            DatePicker_Month.EndDate = DateTime.Now.AddDays(-1);
            DatePicker_Week.EndDate = DateTime.Now.AddDays(-1);
            DatePicker_Custom.EndDate = DateTime.Now.AddDays(-1);
        }

        #region 事件

        void CbAccount_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A null selection keeps the previous selectAcc and mKey; SetReportName still runs but
            // only writes when an account exists.
            if (cbAccount.SelectedItem != null)
            {
                selectAcc = cbAccount.SelectedItem as AccountViewModel;
                mKey = new DBKey() { DBType = EDBType.ReportClient, Key = selectAcc.OutId };
            }
            SetReportName(); //组合报告名
        }

        /// <summary>
        /// 设置报告名称
        /// </summary>
        void SetReportName()
        {
            // The name is the account name, a fixed tag and a 14-digit local timestamp in
            // yyyyMMddHHmmss form, so each selection gets a new name down to the second.
            if (selectAcc != null)
            {
                TextBox_ReportName.Text = selectAcc.AccountName +
                                          "_账户优化报告_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            }
        }

        #endregion

        #region  下载任务

        /// <summary>
        /// Subscribes every handler before AsynExcute so that no early event is missed, then
        /// registers the command as a background task; DownloadWorkFun removes it when the work
        /// ends.
        /// </summary>
        void InitCommand(DBKey mKey, TaskMate taskMate)
        {
            mCommand = CommandManager.CreateCommand(mKey, "生成报告", DownloadWorkFun, Report.Model.CommEnum.ETaskType.Long, false);
            mCommand.CancelEvent += new Report.Model.Common.TaskCommand.CancelEventHandler(MCommand_CancelEvent);
            mCommand.CompleteEvent += new Report.Model.Common.TaskCommand.CompleteEventHandler(MCommand_CompleteEvent);
            mCommand.HiddenEvent += new Report.Model.Common.TaskCommand.HiddenEventHandler(MCommand_HiddenEvent);
            mCommand.ShowEvent += new Report.Model.Common.TaskCommand.ShowEventHandler(MCommand_ShowEvent);
            mCommand.ReportValueEvent += MCommand_ReportValueEvent;
            mCommand.ReportMessageEvent += MCommand_ReportMessageEvent;

            // Parameter order matters: DownloadWorkFun reads index 1 as the TaskMate.
            mCommand.AsynExcute(new object[] { mKey, taskMate });
            MainManager.AddBackTask(mCommand);
            isRunning = true;
        }

        /// <summary>
        /// 取消
        /// </summary>
        void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Goes through CloseWindows, so the Closing handler decides what happens to a running
            // command.
            CloseWindows();
        }

        /// <summary>
        /// 检查权限
        /// true：有权限，false：无权限
        /// </summary>
        /// <returns></returns>
        bool CheckPermission()
        {
            // Returns false only when a permission config exists and its flag for the current
            // dateType is off; a null config, Min, Day, any other value, or an exception all allow
            // the action.
            try
            {
                switch (dateType)
                {
                    case EDateType.Min:
                        break;
                    case EDateType.Month:
                        if (_permission != null && !_permission.IsShowMonth)
                        {
                            return false;
                        }
                        break;
                    case EDateType.Week:
                        if (_permission != null && !_permission.IsShowWeek)
                        {
                            return false;
                        }
                        break;
                    case EDateType.Day:
                        break;
                    case EDateType.Custom:
                        if (_permission != null && !_permission.IsShowCustom)
                        {
                            return false;
                        }
                        break;
                    default:
                        return true;
                }

                return true;
            }
            catch (Exception ex)
            {

                return true;
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        void Button_Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Each gate returns before anything is stored, in this order: account, permission,
            // login, single run, range length, task insert, file insert.
            if (selectAcc == null) return;

            if (!CheckPermission())
            {
                // A denied date type shows the limit window non-modally over the main window, and
                // nothing is created.
                DateRangeLimit dateRange = new DateRangeLimit(dateType)
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                dateRange.Show();
                return;
            }

            var loginState = BLLManager.AccountManager.CheckClientLoginStatus(selectAcc.PlatformAccountID, true);
            // Only Success or Timeout let generation proceed; any other login result returns here
            // with no message from this method.
            if (loginState.ResultType != Pro.PlatformQH360.LoginResultType.Success
                && loginState.ResultType != Pro.PlatformQH360.LoginResultType.Timeout)
            {
                return;
            }

            if (isRunning)
            {
                MessageDialog.Show("同时只能运行一个任务", "提示");
                return;
            }
            TaskMate taskMate = new TaskMate();

            var reportName = TextBox_ReportName.Text.Trim();
            OptimizeReportConfig payload = new OptimizeReportConfig();
            DateTime date_s, date_e;
            // The picker values may carry a time of day, so both ends are cut to midnight before
            // the length is counted.
            GetSelectDate(out date_s, out date_e);
            date_s = date_s.Date;
            date_e = date_e.Date;
            // Counts both ends: a start on day 1 and an end on day 7 give 6 + 1 = 7 days.
            var all_days = (date_e - date_s).Days + 1;
            // A range of 31 days is accepted; 32 or more is refused.
            if (all_days > 31)
            {
                MessageDialog.Show("所选日期范围超过31天，请重新选择！", "提示");
                return;
            }
            payload.CurrentStartDate = date_s;
            payload.CurrentEndDate = date_e;
            // The comparison period has the same length and ends the day before the current one:
            // for day 8 to day 14 (7 days), it is day 1 to day 7.
            payload.RelativeStartDate = date_s.AddDays(-all_days);
            payload.RelativeEndDate = date_e.AddDays(-all_days);
            payload.Extension = _mFileType;
            payload.FileName = reportName;
            // Every report section is switched on; the window offers no way to deselect any of
            // them.
            payload.IsTotalView = true;
            payload.IsBudget = true;
            payload.IsCost = true;
            payload.IsCostView = true;
            payload.IsTopData = true;
            payload.IsTopSearchword = true;
            payload.IsCircleDate = true;
            // ReportDetails stores the whole payload as JSON, so the task row carries the full
            // config; the new GUID becomes the key that links the task, the file and the TaskMate.
            MReportTask task = new MReportTask()
            {
                AccountID = selectAcc.PlatformAccountID,
                FileExtension = Pro.Common.EnumExtensions.GetAttachBinderData(_mFileType),
                FileName = reportName,
                Remark = string.Empty,
                ReportDetails = Pro.Common.MyJson.SerializeObject(payload),
                ReportStartDate = date_s,
                ReportEndDate = date_e,
                TaskCreateTime = DateTime.Now,
                TaskStatus = (int)ReportTaskState.Create,
                TaskUuid = Pro.Common.MyTools.NewGuid(),
            };
            taskMate.TaskUuid = task.TaskUuid;
            taskMate.TaskReportConfig = payload;
            taskMate.TaskAccountID = task.AccountID;
            // The callback lets the worker report state changes back here; a Cancel state triggers
            // deletion of this task row.
            taskMate.TaskStatusCallback = TaskMateCallBack;
            // The file row is written only after the task row is stored.
            if (!AddTask(task))
            {
                return;
            }
            // FileUuid reuses the task UUID, so the file row can be matched to its task; it starts
            // as UnComplete.
            MReportFile file = new MReportFile()
            {
                AccountID = task.AccountID,
                AccountName = selectAcc.AccountName,
                FileCreateTime = DateTime.Now,
                FileExtension = task.FileExtension,
                FileName = reportName,
                FileStatus = (int)ReportFileState.UnComplete,
                FileUuid = task.TaskUuid,
                ReportEndDate = date_e,
                ReportStartDate = date_s,
                ReportDetails = task.ReportDetails,
                ReportType = (int)ReportFileType.AccountUpdate
            };
            if (!AddFile(file))
            {
                return;
            }
            if (aMainControl != null)
            {
                // Hides the image area of the list control when this window was given one.
                aMainControl.Grid_ImageADS.Visibility = Visibility.Collapsed;
            }
            Privonex.Tracking.TrackingManager.Click(Privonex.Tracking.model.EModuleCode.ReportHome, 1, "创建报告", Privonex.Tracking.EDepth.One, _mFileType.ToString());
            // The window is only hidden, not closed, so it stays alive to handle the command's
            // events, and ShowEvent can bring it back.
            ToHide();
            InitCommand(mKey, taskMate);
        }

        /// <summary>
        /// Returns true only when the insert reports at least one row; a null task, zero rows or an
        /// exception returns false and is logged.
        /// </summary>
        bool AddTask(MReportTask obj)
        {
            try
            {
                if (obj == null) return false;
                if (BReportTask.Insert(mKey, new List<MReportTask> { obj }) <= 0)
                {
                    ReportLog.Report.Print.Error("存库失败");
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error("添加任务失败：" + e);
                return false;
            }
        }

        /// <summary>
        /// Takes object to match the thread-pool WaitCallback; it deletes rows whose TaskUuid
        /// equals obj.ToString(), and failures are only logged.
        /// </summary>
        void DeleteTask(object obj)
        {
            try
            {
                if (obj == null) return;
                var key = obj.ToString();
                SqlWhere where = new SqlWhere()
                {
                    ColumnName = "TaskUuid",
                    Connection = ESqlConnectionSign.AND,
                    Search = ESqlSearchSign.Equal,
                    Value = key
                };
                if (BReportTask.Delete(mKey, new List<SqlWhere> { where }) <= 0)
                {
                    ReportLog.Report.Print.Error("删除任务失败");
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error("删除任务方法异常：" + e);
            }
        }

        bool AddFile(MReportFile reportFile)
        {
            try
            {
                if (reportFile == null) return false;
                // AddFileEvent is raised only after a successful insert, so listeners only see
                // stored files.
                if (BReportFile.Insert(mKey, new List<MReportFile> { reportFile }) <= 0)
                {
                    ReportLog.Report.Print.Error("添加文件失败");
                    return false;
                }
                if (AddFileEvent != null)
                {
                    AddFileEvent(reportFile);
                }
                return true;
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error("添加文件方法异常：" + e);
                return false;
            }
        }

        /// <summary>
        /// Only the Cancel state is acted on; the delete is queued to a pool thread rather than run
        /// on the thread that made the callback.
        /// </summary>
        void TaskMateCallBack(TaskMate mate)
        {
            var state = mate.TaskState;
            //任务已经取消
            if (state == ReportTaskState.Cancel)
            {
                ThreadPool.QueueUserWorkItem(DeleteTask, mate.TaskUuid);
            }
        }
        #endregion
        #region 控件的触发事件

        /// <summary>
        /// With no radio button checked it falls back to seven days ago through yesterday;
        /// otherwise the first checked button, in the order Month, Week, Custom, supplies both
        /// dates.
        /// </summary>
        void GetSelectDate(out DateTime start, out DateTime end)
        {
            DateTime selectStartDate = DateTime.Now.AddDays(-7);
            DateTime selectEndDate = DateTime.Now.AddDays(-1);

            if (this.RadioButton_Month.IsChecked == true)
            {
                selectStartDate = this.DatePicker_Month.SelectedStartDate;
                selectEndDate = this.DatePicker_Month.SelectedEndDate;
            }
            else if (this.RadioButton_Week.IsChecked == true)
            {
                selectStartDate = this.DatePicker_Week.SelectedStartDate;
                selectEndDate = this.DatePicker_Week.SelectedEndDate;
            }
            else if (this.RadioButton_Custom.IsChecked == true)
            {
                selectStartDate = this.DatePicker_Custom.SelectedStartDate;
                selectEndDate = this.DatePicker_Custom.SelectedEndDate;
            }
            start = selectStartDate;
            end = selectEndDate;
        }

        #endregion
        #region  绑定数据
        /// <summary>
        /// 绑定用户数据
        /// </summary>
        void BindAccount()
        {
            try
            {
                // If the account-list delegate is not set, the combo box stays empty and Confirm
                // returns at once because no account is selected.
                if (BLLManager.AccountManager.D_GetAccountList == null)
                {
                    return;
                }
                var accountVms = BLLManager.AccountManager.D_GetAccountList();
                if (accountVms != null)
                {
                    // index counts only newly added accounts, so selectIndex matches the position
                    // in TreeAccountSource when the collection starts empty; with no matching
                    // account it stays 0, the first entry.
                    int selectIndex = 0;
                    int index = 0;
                    foreach (var account in accountVms)
                    {
                        if (!TreeAccountSource.Contains(account))
                        {
                            TreeAccountSource.Add(account);
                            if (aSelectUser != null && account.PlatformAccountID == aSelectUser.VAccountID)
                            {
                                selectIndex = index;
                            }
                            index++;
                        }
                    }

                    // Setting SelectedIndex fires CbAccount_SelectionChanged, which fills
                    // selectAcc, mKey and the report name.
                    cbAccount.Dispatcher.Invoke(new Action(() =>
                    {
                        cbAccount.DisplayMemberPath = "AccountName";
                        cbAccount.SelectedValuePath = "PlatformAccountID";
                        cbAccount.ItemsSource = TreeAccountSource;
                        cbAccount.SelectedIndex = selectIndex;
                    }));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 页面交互、加载等处理

        /// <summary>
        /// 加载后绑定账户数据
        /// </summary>
        void CreateReportWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Binding runs on Loaded rather than in the constructor, so the combo box is set
                // up only once the window has loaded.
                BindAccount();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        void SetDateVisibility()
        {
            if (_permission == null) return;
            bool isSelected = false;
            if (_permission.IsShowMonth)
            {
                RadioButton_Month.IsChecked = true;
                isSelected = true; //是否已经选中某个日期
            }
            else
            {
                RadioButton_Month.IsChecked = false;
            }
            if (_permission.IsShowWeek)
            {
                if (!isSelected)
                {
                    RadioButton_Week.IsChecked = true;
                    RadioButton_Week.Margin = new Thickness(0, 0, 0, 0);
                    isSelected = true; //是否已经选中某个日期
                }
            }
            else
            {
                RadioButton_Week.IsChecked = false;
            }
            if (_permission.IsShowCustom)
            {
                if (!isSelected)
                {
                    RadioButton_Custom.IsChecked = true;
                    RadioButton_Custom.Margin = new Thickness(0, 0, 0, 0);
                    isSelected = true; //是否已经选中某个日期
                }
            }
            else
            {
                RadioButton_Custom.IsChecked = false;
            }
        }


        /// <summary>
        /// 报告生成窗口关闭事件
        /// </summary>
        void CreateReportWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // With no command started, the window closes normally.
                if (mCommand == null) return;
                switch (mTaskStatus)
                {
                    case ETaskStatus.Initialization:
                        // A command that has not begun working is completed as failed and the
                        // close proceeds.
                        mCommand.Complate(false);
                        break;
                    case ETaskStatus.Work:
                        // If the command is already cancelled, nothing is done and the close
                        // proceeds.
                        if (!mCommand.IsCancel)
                        {
                            if (MessageDialog.Show("报告生成中,确定取消?", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                // The status is checked again because the worker may have finished
                                // while the dialog was open; in that case the command is completed
                                // with the real result.
                                if (mTaskStatus == ETaskStatus.Close)
                                {
                                    mCommand.Complate(mTaskResult);
                                }
                                else
                                {
                                    // The close is blocked and the window stays open; only the
                                    // cancel request is passed to the command.
                                    e.Cancel = true;
                                    mCommand.Cancel();
                                }
                            }
                            else
                            {
                                e.Cancel = true;
                            }
                        }
                        break;
                    case ETaskStatus.Close:
                        mCommand.Complate(mTaskResult);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region 生成报告

        /// <summary>
        /// Worker run by the command with the array passed to AsynExcute. It sets mTaskStatus to
        /// Close before calling Close, so the Closing handler takes the Close branch. An exception
        /// is logged and marks the command cancelled, and finally still sets Close.
        /// </summary>
        void DownloadWorkFun(TaskCommand aComm, object[] aParams)
        {
            try
            {
                if (aComm.IsCancel)
                {
                    mTaskResult = false;
                    return;
                }

                TaskMate taskmate = aParams[1] as TaskMate;

                ReportFileCreate reportCreat = new ReportFileCreate(aComm);
                mTaskResult = reportCreat.Create(taskmate);
                if (mTaskResult == true)
                {
                    mCommand.Complate(true);
                }
                else
                {
                    mCommand.Complate(false);
                }
                MainManager.RemoveBackTask(mCommand);
                // Copies the generated file info into ReportStatus before ReportFinished fires, so
                // handlers can read it.
                ReportStatus.Copy(taskmate.ReportFileInfo);
                mTaskStatus = ETaskStatus.Close;
                if (ReportFinished != null)
                {
                    ReportFinished(mCommand, mTaskResult.Value);
                }

                // Close is marshalled to the window's thread through InvokeHelper.
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    Close();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                aComm.IsCancel = true;
            }
            finally
            {
                mTaskStatus = ETaskStatus.Close;
            }
        }

        void MCommand_ReportMessageEvent(TaskCommand comm, object data)
        {
            try
            {
                // Only the cancel check runs; report messages are otherwise ignored.
                if (comm.IsCancel) return;

            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
        }

        void MCommand_CancelEvent(Report.Model.Common.TaskCommand comm)
        {
        }

        /// <summary>
        /// Unhooks four handlers while Hidden and Show stay attached; isRunning is cleared in
        /// finally, so even an unhook error lets the next task start.
        /// </summary>
        void MCommand_CompleteEvent(Report.Model.Common.TaskCommand comm, bool? result, string message, object data)
        {
            try
            {
                mCommand.CancelEvent -= new Report.Model.Common.TaskCommand.CancelEventHandler(MCommand_CancelEvent);
                mCommand.CompleteEvent -= new Report.Model.Common.TaskCommand.CompleteEventHandler(MCommand_CompleteEvent);
                mCommand.ReportValueEvent -= MCommand_ReportValueEvent;
                mCommand.ReportMessageEvent -= MCommand_ReportMessageEvent;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            finally
            {
                isRunning = false;
            }
        }

        void MCommand_HiddenEvent(Report.Model.Common.TaskCommand comm)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.Hide();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// Forwards progress only while the command is not cancelled and only when data is present;
        /// updates with null data are dropped.
        /// </summary>
        void MCommand_ReportValueEvent(TaskCommand comm, double avalue, double amaxvalue, object data)
        {
            try
            {
                if (comm.IsCancel) return;

                if (data != null)
                {
                    if (ReportValueChanged != null)
                    {
                        ReportValueChanged(comm, avalue, amaxvalue, data);
                    }
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
        }

        /// <summary>
        /// Hide goes through InvokeHelper on the window, so this can be called from any thread.
        /// </summary>
        void ToHide()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.Hide();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// Takes object to match WaitCallback; ShowDialog is marshalled back to the window's thread
        /// by InvokeHelper.
        /// </summary>
        void ToShow(object state)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.ShowDialog();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        void MCommand_ShowEvent(Report.Model.Common.TaskCommand comm)
        {
            // Queued to the pool so the command's event returns at once, instead of waiting on the
            // modal dialog.
            ThreadPool.QueueUserWorkItem(ToShow);
        }

        #endregion

        void CloseWindows()
        {
            try
            {
                // Dispatcher.Invoke lets this be called from any thread; Close then runs the
                // Closing handler, which may cancel it.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.Close();
                }));
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
        }
    }
}
