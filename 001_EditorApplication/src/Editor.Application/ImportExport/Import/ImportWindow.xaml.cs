/*
 * Runs an import as a two-step popup: a selection panel collects an ImportInfoModel, then a work
 * panel shows progress while a TaskCommand runs the platform-specific importer. The command
 * created during initialization calls _taskHandle. Its events carry progress values, per-row
 * success or error, status messages, hide and show requests, and completion back into this window.
 * Row results are totalled per data type in clientlist. Progress is pushed to the work panel
 * either on every report or by a self-rescheduling timer, depending on the configured report
 * delay. mTaskStatus goes from Waiting to Running when the import starts and to Complete when
 * _taskHandle finishes, and the Closing handler uses it to decide whether to complete, cancel or
 * keep the window open.
 */
using Editor.BLL.ImportExport.Import;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Import;
using Pro.Common;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Editor.Application.ImportExport.Import
{
    public partial class ImportWindow : Pro.ExControls.Windows.PopupWindow
    {
        /// <summary>
        /// Key of the owning database; it creates the command and, after a successful import,
        /// selects which center and tree displays are refreshed.
        /// </summary>
        private DBKey _ownerkey;
        /// <summary>
        /// Created once in _initialization with _taskHandle as its work; its IsCancel and
        /// IsComplate flags also decide whether the progress timer keeps running.
        /// </summary>
        private TaskCommand _command = null;
        /// <summary>
        /// Waiting until the user confirms a selection, Running once AsynExcute is called, Complete
        /// after _taskHandle finishes; the Closing handler branches on it.
        /// </summary>
        public Editor.Domain.CommEnum.ETaskStatus mTaskStatus = Editor.Domain.CommEnum.ETaskStatus.Waiting;

        /// <summary>
        /// Starts as a successful result, so it stays successful if _taskHandle matches no
        /// importer; otherwise it is replaced by the importer's return value.
        /// </summary>
        public ImportResult mTaskResult = new ImportResult { Result = true };
        /// <summary>
        /// 导入进度报告延迟
        /// </summary>
        private int _reportDelay = Editor.Domain.Config.EditorConfig.ProgressBarReportDelay;
        /// <summary>
        /// 进度报告
        /// </summary>
        private Timer _progressCheckTimer;
        /// <summary>
        /// 数据进度
        /// </summary>
        private double _nowProgress;
        /// <summary>
        /// 分析进度
        /// </summary>
        private double _reportProgress;
        /// <summary>
        /// 已显示的数据进度
        /// </summary>
        private double _value1 = -1;
        /// <summary>
        /// 已显示的分析进度
        /// </summary>
        private double _value2 = -1;
        /// <summary>
        /// 记录用户导入的所有数据
        /// </summary>
        private ConcurrentDictionary<EDataType, ImportDataTypeResultModel> clientlist = new ConcurrentDictionary<EDataType, ImportDataTypeResultModel>();
        /// <summary>
        /// The key is stored before initialization because _initialization passes it to
        /// CommandManager.CreateCommand.
        /// </summary>
        public ImportWindow(DBKey aKey)
        {
            _ownerkey = aKey;
            InitializeComponent();
            _initialization();
        }
        /// <summary>
        /// 表体初始化加载
        /// </summary>
        private void _initialization()
        {
            // Wires both panels and the command; an exception here is only logged, and the window
            // stays in whatever state was reached.
            try
            {
                this.Closing += ImportWindow_Closing;
                //校正部分
                this.MyImportWork.Visibility = System.Windows.Visibility.Collapsed;
                // The work panel starts hidden; its buttons route to this window's handlers, and
                // its ErrorMessageFun opens the error list for one data type.
                this.MyImportWork.button_Change.Click += button_Change_Click;
                this.MyImportWork.button_CsvFailMessage.Click += button_CsvFailMessage_Click;
                this.MyImportWork.button_Complate.Click += button_Complate_Click;
                this.MyImportWork.button_Cancel.Click += button_Cancel_Click;
                this.MyImportWork.ErrorMessageFun = MyImportWork_ErrorMessageFun;
                //选择部分
                this.MyImportSelect.Visibility = System.Windows.Visibility.Visible;
                this.MyImportSelect.SetOwnerWindow(this);    //设置拥有者
                // The selection panel is shown first; its ReturnFun either starts the import or
                // closes the window.
                this.MyImportSelect.ReturnFun = MyImportSelect_ReturnFun;

                // The handler _taskHandle receives the command and an argument array whose first
                // item it reads as the ImportInfoModel.
                _command = Editor.Application.Manager.CommandManager.CreateCommand(_ownerkey, "ImportExport_Import", _taskHandle, Editor.Domain.CommEnum.ETaskType.Other, false);
                // The cancel, complete, value and message handlers are removed again in
                // _command_CompleteEvent; the hidden and show handlers stay attached.
                _command.CancelEvent += _command_CancelEvent;
                _command.CompleteEvent += _command_CompleteEvent;
                _command.HiddenEvent += _command_HiddenEvent;
                _command.ShowEvent += _command_ShowEvent;
                _command.ReportValueEvent += _command_ReportValueEvent;
                _command.ReportMessageEvent += _command_ReportMessageEvent;
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }

        /// <summary>
        /// Decides what closing means for the task: a window closed before starting completes the
        /// command as failed, a running import asks for confirmation, and a finished import
        /// completes with its own result.
        /// </summary>
        private void ImportWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                switch (mTaskStatus)
                {
                    case Editor.Domain.CommEnum.ETaskStatus.Waiting:
                        _command.Complate(false);
                        break;
                    case Editor.Domain.CommEnum.ETaskStatus.Running:
                        // When a cancel is already under way, no prompt is shown and e.Cancel
                        // stays false, so the window closes.
                        if (!_command.IsCancel)
                        {
                            if (Pro.ExControls.Windows.MessageDialog.Show("是否取消当前操作？", "系统提示", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                            {
                                // The import may have finished while the dialog was open, because
                                // _taskHandle sets Complete on its own thread; in that case the
                                // command completes normally instead of being cancelled.
                                if(mTaskStatus == Editor.Domain.CommEnum.ETaskStatus.Complete)
                                {
                                    _command.Complate(mTaskResult.Result);
                                }
                                else
                                {
                                    // The window stays open while the cancel runs; _taskHandle
                                    // closes it later once it sees IsCancel, and that second
                                    // Closing goes through the Complete branch. The buttons are
                                    // disabled so the user cannot finish or switch accounts in the
                                    // meantime.
                                    e.Cancel = true;
                                    _command.Cancel();
                                    this.MyImportWork.button_Complate.IsEnabled = false;
                                    this.MyImportWork.button_Change.IsEnabled = false;
                                }
                            }

                            else
                            {
                                // The user chose No, so the window and the import both keep
                                // running.
                                e.Cancel = true;
                            }

                        }
                        break;
                    case Editor.Domain.CommEnum.ETaskStatus.Complete:
                        _command.Complate(mTaskResult.Result);
                        break;
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }

        /// <summary>
        /// Only closes the window; the Closing handler decides from mTaskStatus whether this
        /// completes, cancels or is refused.
        /// </summary>
        private void button_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.Close();
                });
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }

        /// <summary>
        /// Same path as the cancel button; once the task is Complete, Closing completes the command
        /// with mTaskResult.Result.
        /// </summary>
        private void button_Complate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.Close();
                });
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 查看导入失败明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_CsvFailMessage_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Nothing opens before any data type has been reported. Otherwise the errors of
                // every data type are merged into one list, which may be empty when all rows
                // succeeded.
                if (clientlist.Count > 0)
                {
                    System.Collections.Generic.List<Editor.Domain.Common.Import.ImportErrorModel> tmplist = new System.Collections.Generic.List<Editor.Domain.Common.Import.ImportErrorModel>();
                    foreach (var item in clientlist.Values)
                    {
                        if (item.Errors != null && item.Errors.Count > 0)
                        {
                            tmplist.AddRange(item.Errors);
                        }
                    }
                    // Shown modally and centered on this window.
                    ImportErrorWindow view = new ImportErrorWindow("导入明细查看", tmplist) { Owner = this, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner };
                    view.ShowDialog();
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 更换账户页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Change_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                long key = 0;
                // Acts only when the account window returns true; the chosen account key comes
                // back through the out parameter.
                if (Editor.Application.Manager.MainManager.ToShowAccountWindow(out key))
                {
                    Privonex.Tracking.TrackingManager.Click(Privonex.Tracking.model.EModuleCode.导入, 150, "导入-设置账户-更换账户", Privonex.Tracking.EDepth.Default, "");
                    // This window is hidden rather than closed, so its command is not completed,
                    // and the command is passed to AddBackTask. After that, a command for the
                    // chosen account, if one exists, is passed to ReturenBackTask.
                    _toHideWindow();
                    Editor.Application.Manager.MainManager.AddBackTask(this._command);
                    var newkey = key.ToString();
                    // The new key is looked up as a string DBKey of type UImport; when GetCommand
                    // returns null, nothing more happens.
                    Editor.Domain.Common.TaskCommand task = Editor.Application.Manager.CommandManager.GetCommand(new Editor.Domain.Common.DBKey { Key = newkey, DBType = Editor.Domain.CommEnum.EDBType.UImport });
                    if (task != null)
                    {
                        Editor.Application.Manager.MainManager.ReturenBackTask(task);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread queued by _command_ShowEvent, so the modal ShowDialog call
        /// goes through InvokeOnCheck on this window.
        /// </summary>
        private void _toShowWindow(object state)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.ShowDialog();
                });
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// Used by the account switch; _command_HiddenEvent hides the window the same way.
        /// </summary>
        private void _toHideWindow()
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.Hide();
                });
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 配置进度条上报
        /// </summary>
        /// <param name="state"></param>
        private void _setReportPrcogress(object state)
        {
            try
            {
                // _value1 and _value2 start at -1, so the first tick always draws. Later ticks
                // skip the panel update when neither value changed. For example, reports of 0.4
                // and 0.5 are drawn once, and a following tick with the same values does nothing.
                if (this._nowProgress != _value1 || this._reportProgress != this._value2)
                {
                    _setProgressBar();
                    _setProgressData();
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
            finally
            {
                // The timer is one-shot and is rescheduled here after each tick, even when drawing
                // failed, so ticks never overlap. With a delay of 200 ms, for example, the panel
                // refreshes at most every 200 ms plus drawing time. The loop stops once the
                // command is cancelled or complete.
                if (!this._command.IsCancel && !this._command.IsComplate)
                {
                    this._progressCheckTimer.Change(_reportDelay, Timeout.Infinite);
                }
            }
        }
        /// <summary>
        /// 配置进度条
        /// </summary>
        private void _setProgressBar()
        {
            try
            {
                // Records what was drawn so _setReportPrcogress can tell whether another refresh
                // is needed.
                this.MyImportWork.SetProgressValue(this._nowProgress, this._reportProgress);
                this._value1 = this._nowProgress;
                this._value2 = this._reportProgress;
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 配置导入数据
        /// </summary>
        private void _setProgressData()
        {
            try
            {
                // Sends the running success and fail totals for every data type on each refresh,
                // not only for the types that changed.
                foreach (var item in clientlist.Values)
                {
                    if (item != null)
                    {
                        this.MyImportWork.SetProgressData(item.DataType, item.SuccessCount, item.FailCount);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 执行导入任务
        /// </summary>
        /// <param name="a">任务</param>
        /// <param name="obj">导入参数</param>
        private void _taskHandle(TaskCommand a, object[] obj)
        {
            try
            {
                // The first argument must be an ImportInfoModel. Anything else leaves model null,
                // and the resulting exception reaches the catch below, which completes the command
                // as failed.
                Editor.Domain.Common.Import.ImportInfoModel model = obj[0] as Editor.Domain.Common.Import.ImportInfoModel;
                // Picks the importer by import type (Csv or Plan) and platform. Each importer gets
                // the command and the model, and its Import result replaces mTaskResult.
                // Combinations not listed run no importer.
                switch (model.ImportType)
                {
                    case EImportType.Csv:
                        switch (model.PlatformType)
                        {
                            case Editor.Domain.CommEnum.EPlatformType.QH360:
                                CsvImportQH360 qh360 = new CsvImportQH360(a, model);
                                this.mTaskResult = qh360.Import();
                                break;
                            case Editor.Domain.CommEnum.EPlatformType.Baidu:
                                CsvImportBaidu baidu = new CsvImportBaidu(a, model);
                                this.mTaskResult = baidu.Import();
                                break;
                            case Editor.Domain.CommEnum.EPlatformType.Shenma:
                                CsvImportShenma shenma = new CsvImportShenma(a, model);
                                this.mTaskResult = shenma.Import();
                                break;
                            case Editor.Domain.CommEnum.EPlatformType.Sogou:
                                CsvImportSogou sogou = new CsvImportSogou(a, model);
                                this.mTaskResult = sogou.Import();
                                break;
                        }
                        break;
                    case EImportType.Plan:
                        switch (model.PlatformType)
                        {
                            case Editor.Domain.CommEnum.EPlatformType.QH360:
                                AccountImportQH360 qh360 = new AccountImportQH360(a, model);
                                this.mTaskResult = qh360.Import();
                                break;
                            case Editor.Domain.CommEnum.EPlatformType.Baidu:
                                AccountImportBaidu baidu = new AccountImportBaidu(a, model);
                                this.mTaskResult = baidu.Import();
                                break;
                            case Editor.Domain.CommEnum.EPlatformType.Shenma:
                                AccountImportShenma shenma = new AccountImportShenma(a, model);
                                this.mTaskResult = shenma.Import();
                                break;
                            case Editor.Domain.CommEnum.EPlatformType.Sogou:
                                AccountImportSogou sogou = new AccountImportSogou(a, model);
                                this.mTaskResult = sogou.Import();
                                break;
                        }
                        break;
                }
                //多线程会导致个位数导入无法上报百分百数据，补刀使数据完整
                if (_reportDelay != 0)
                {
                    // Drawn directly rather than through the timer; copying _reportProgress into
                    // _nowProgress makes both bars end on the same value. With a zero delay every
                    // report was already drawn as it arrived.
                    this._nowProgress = this._reportProgress;
                    _setProgressBar();
                    _setProgressData();
                }
                // On success the owner's center and tree displays are refreshed; on failure a
                // message is shown only when the importer supplied one.
                if (mTaskResult.Result)
                {
                    this.MyImportWork.SetContentLable("导入完成！");
                    Editor.Application.Manager.MainManager.ToDisplayCenter(this._ownerkey);
                    Editor.Application.Manager.MainManager.ToDisplayTree(this._ownerkey);
                }
                else
                {
                    if (!string.IsNullOrEmpty(mTaskResult.Message))
                    {
                        Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                        {
                            Pro.ExControls.Windows.MessageDialog.Show(this.mTaskResult.Message);
                        });
                    }
                }
                // Set only after the result has been shown, so a close confirmed during the import
                // checks this value again in the Closing handler.
                this.mTaskStatus = Editor.Domain.CommEnum.ETaskStatus.Complete;
                this.MyImportWork.SetComplate();
                // If a cancel was requested, the window now closes itself; Closing then sees
                // Complete and completes the command with mTaskResult.Result.
                Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                {
                    if (this._command.IsCancel)
                    {
                        this.Close();
                    }
                });
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
                // Any exception marks the command cancelled and completes it as failed;
                // mTaskStatus is not set to Complete on this path.
                a.IsCancel = true;
                a.Complate(false);
            }
        }
        /// <summary>
        /// The label shows that cancelling is in progress; _taskHandle later sets the final state.
        /// </summary>
        private void _command_CancelEvent(TaskCommand task)
        {
            this.MyImportWork.SetContentLable("取消导入中...");
        }

        /// <summary>
        /// Detaches the handlers that update this window, so later value, message or cancel events
        /// from the command no longer reach it; the hidden and show handlers stay attached.
        /// </summary>
        private void _command_CompleteEvent(TaskCommand task, bool? result, string message, object paramobj)
        {
            try
            {
                this._command.CancelEvent -= _command_CancelEvent;
                this._command.CompleteEvent -= _command_CompleteEvent;
                this._command.ReportValueEvent -= _command_ReportValueEvent;
                this._command.ReportMessageEvent -= _command_ReportMessageEvent;
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }

        /// <summary>
        /// Hides the window without completing the command, using InvokeOnCheck like the other
        /// window operations.
        /// </summary>
        private void _command_HiddenEvent(TaskCommand task)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.Hide();
                });
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// Runs once for each reported row. When paramobj is present it is read as an
        /// ImportReportModel and counted as a success or failure for its data type, and the
        /// ErrorData of failed rows is kept for the error windows.
        /// </summary>
        private void _command_ReportValueEvent(TaskCommand task, double value1, double value2, object paramobj)
        {
            try
            {
                // Reports that arrive after a cancel are dropped, so the totals and progress keep
                // their last values.
                if (task.IsCancel)
                {
                    return;
                }
                if (paramobj != null)
                {
                    ImportReportModel model = paramobj as ImportReportModel;
                    //一个数据类型第一次保存
                    if (!clientlist.ContainsKey(model.DataType))
                    {
                        // The first report of a data type creates its entry, and later reports add
                        // to it. For example, three reports of one type, one of them with isError,
                        // give SuccessCount 2, FailCount 1 and one entry in Errors.
                        clientlist[model.DataType] = new ImportDataTypeResultModel();
                        clientlist[model.DataType].DataType = model.DataType;
                    }
                    //保存账户
                    if (!model.isError)
                    {
                        clientlist[model.DataType].SuccessCount += 1;
                    }
                    else
                    {
                        clientlist[model.DataType].FailCount += 1;
                        clientlist[model.DataType].Errors.Add(model.ErrorData);
                    }
                }
                // value1 is the data progress and value2 the analysis progress; they are only
                // stored here and drawn by the steps below.
                this._nowProgress = value1;
                this._reportProgress = value2;
                //立即执行
                if (this._reportDelay == 0)
                {
                    _setProgressBar();
                    _setProgressData();
                }
                else if (_progressCheckTimer == null)
                {
                    // With a non-zero delay, the timer is created once, on the first report, and
                    // fires at once; from then on _setReportPrcogress reschedules it.
                    _progressCheckTimer = new Timer(_setReportPrcogress, null, Timeout.Infinite, Timeout.Infinite);
                    _progressCheckTimer.Change(0, Timeout.Infinite);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// Shows the message text in the work panel label; while the command is cancelled, messages
        /// are ignored.
        /// </summary>
        private void _command_ReportMessageEvent(TaskCommand task, object paramobj)
        {
            try
            {
                if (task.IsCancel)
                {
                    return;
                }
                if (paramobj != null)
                {
                    this.MyImportWork.SetContentLable(paramobj.ToString());
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="task"></param>
        private void _command_ShowEvent(TaskCommand task)
        {
            // Queued to the thread pool so the show request returns without waiting for the modal
            // ShowDialog to end.
            System.Threading.ThreadPool.QueueUserWorkItem(_toShowWindow);
        }
        /// <summary>
        /// True means the user confirmed a selection: both step labels are checked, the step bar
        /// moves to 2, the work panel replaces the selection panel, and the command starts with the
        /// model. The status becomes Running before AsynExcute so that a close during the import
        /// prompts. False closes the window while it is still Waiting, which completes the command
        /// as failed.
        /// </summary>
        private void MyImportSelect_ReturnFun(bool obj, ImportInfoModel model)
        {
            try
            {
                if (obj)
                {
                    Label_N1.IsChecked = true;
                    Label_N2.IsChecked = true;
                    aProgressBar.Value = 2;
                    this.MyImportWork.Visibility = System.Windows.Visibility.Visible;
                    this.MyImportSelect.Visibility = System.Windows.Visibility.Collapsed;
                    this.mTaskStatus = Editor.Domain.CommEnum.ETaskStatus.Running;
                    this._command.AsynExcute(model);
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }

        /// <summary>
        /// Opens the error list for one data type, titled with that type's attached text; nothing
        /// opens when the type has no reported rows.
        /// </summary>
        private void MyImportWork_ErrorMessageFun(ImportViewModel obj)
        {
            try
            {
                if (clientlist.ContainsKey(obj.DataType))
                {
                    ImportErrorWindow view = new ImportErrorWindow(Pro.Common.EnumExtensions.GetAttachBinderData(obj.DataType) + "/入库失败账户", clientlist[obj.DataType].Errors) { Owner = this, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner };
                    view.ShowDialog();
                }
            }
            catch (Exception exp)
            {
                LogHelper.Instance().Print.Error(exp);
            }
        }
    }
}
