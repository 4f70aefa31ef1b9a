/*
 * Drives the FengWu property panel: it wires the panel's pause combo box and edit button, loads
 * the record or records for the current grid selection, and sends user changes back through
 * EditCommand.FengWu_Edit. ToLoadData stores the key and queues a task on the timer.
 * DataLoadCallback then takes _lockForEditObj and either clears the panel (no key) or reads the
 * selection through GetSelectedUuid. It then fills the controls for one row or switches them to a
 * multi-row state. Edits are let through only when EditCheck passes, and ToLoadData clears _isEdit
 * so changes are refused until a load finishes. Control updates go through InvokeHelper.Invoke
 * with a DispatcherPriority.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Application.Command;
using Editor.Domain.Common;
using Editor.Domain.SQL.Model;
using Editor.BLL.EditorDB;
using Pro.Common;
using Editor.Application.Operate.Advanced;
using log4net.Layout.Pattern;
using System.CodeDom;
using Pro.GardeLio;
using Editor.Domain.Common.TaskQueue;
using System.Windows;
using Pro.ExControls.UserControls;
using System.Windows.Documents;
using System.Linq.Expressions;
using Privonex.Tracking;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 凤舞属性编辑相关操作辅助类
    /// </summary>
    public class FengWuEditHelper
    {
        /// <summary>
        /// 选择行号并返回项目的委托
        /// </summary>
        public Func<List<long>> GetSelectedUuid;
        /// <summary>
        /// 显示信息
        /// </summary>
        private MFengWu _model = null;
        /// <summary>
        /// 当前状态选择的Mark
        /// </summary>
        private string _markStr = "";
        /// <summary>
        /// 共有元素编辑DataModel
        /// </summary>
        private MFengWu _editModel = null;
        /// <summary>
        /// 是否可以修改
        /// </summary>
        private bool _isEdit = false;
        /// <summary>
        /// 是否初始化完成
        /// </summary>
        private bool _isInit = false;
        /// <summary>
        /// 数据库Key
        /// </summary>
        private DBKey _Key = null;
        /// <summary>
        /// 加载数据任务
        /// </summary>
        private Editor.Domain.Common.TaskQueue.LIFOTaskTimer _dataLoadTaskTimer = null;
        /// <summary>
        /// 项目ID
        /// </summary>
        private List<long> _selectedUUids = new List<long>();
        /// <summary>
        /// 凤舞属性编辑控件
        /// </summary>
        FengWuEdit _control = null;
        /// <summary>
        /// 同時間只能有一個修改動作
        /// </summary>
        private object _lockForEditObj = null;

        /// <summary>
        /// ctor
        /// </summary>
        public FengWuEditHelper(FengWuEdit aControl)
        {
          
            // The value from MyTools.NewGuid is used only as the lock target in DataLoadCallback,
            // which wraps both the load branch and the clear branch in it.
            _lockForEditObj = MyTools.NewGuid();
            _control = aControl;
            // Init must run after _control is assigned, because it subscribes to and configures
            // the control's children straight away.
            Init();
        }
        #region Edit Evnets
        /// <summary>
        /// 初始化全局EventHandle
        /// </summary>
        private void Init()
        {
            try
            {
                // The timer is created before any handler is wired so that ToLoadData can queue
                // tasks; DataLoadCallback is the method it is built with.
                _dataLoadTaskTimer = new LIFOTaskTimer(this.DataLoadCallback);
                //选择Grid获取焦点
                _control.MouseLeftButtonDown += (a, b) =>
                {
                    // A left click on the panel moves keyboard focus to the nearest focusable
                    // ancestor of the control.
                    GetoneElementEditDataAndShow(_control);
                };
                //暂停状态
                _control.ComboBox_Pause.SelectedValuePath = "Value";
                _control.ComboBox_Pause.DisplayMemberPath = "Text";
                _control.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                _control.ComboBox_Pause.SelectedItem = null;
                // This handler also fires when code sets SelectedItem (SetControlData,
                // ClearControlData, SetControlMulti). EditCheck, the null check and the comparison
                // with _model.Pause stop those programmatic changes from issuing an edit.
                _control.ComboBox_Pause.SelectionChanged += (a, b) =>
                    {
                        try
                        {
                            if (!EditCheck())
                            {
                                return;
                            }
                            if (_control.ComboBox_Pause.SelectedItem != null)
                            {
                                // The cast expects every item to be a CommonControlItem whose
                                // Value is an EPause.
                                EPause ePause = (EPause)(_control.ComboBox_Pause.SelectedItem as CommonControlItem).Value;

                                if (_model != null)
                                {
                                    if (_model.Pause != ePause)
                                    {
                                        // In single-row mode an edit is sent only when the chosen
                                        // value differs from the loaded record, so re-selecting
                                        // the current state writes nothing.
                                        EditCommand.FengWu_Edit(_Key, _selectedUUids, "Pause", ePause);
                                    }
                                }
                                else
                                {
                                    // In multi-row mode _model is null, so the chosen pause state
                                    // is written to every selected UUID with no comparison.
                                    EditCommand.FengWu_Edit(_Key, _selectedUUids, "Pause", ePause);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ULogger.GetLogger().Print.Error(ex);
                        }
                    };
                //凤舞button
                _control.Button_FengWuEdit.IsEnabled = false;
                _control.Button_FengWuEdit.Click += (a, b) =>
                {
                    try
                    {
                        if (!EditCheck())
                        {
                            return;
                        }
                        if (_model == null)
                        {
                            // Multi-row selections have no _model, so no dialog can be opened for
                            // them.
                            return;
                        }
                        // The dialog class is chosen by the record's FWType. Each dialog gets the
                        // key and model and is shown modally, centred on the main window. A
                        // cancelled dialog returns without an edit, and an accepted one is written
                        // under the property name "Ad". An FWType not listed here does nothing.
                        EFWType efw = _model.FWType;
                        switch (efw)
                        {
                            case EFWType.Windows:
                                FengWuWindowsEdit fengWuWindowsEdit = new FengWuWindowsEdit(_Key, _model);
                                fengWuWindowsEdit.Owner = System.Windows.Application.Current.MainWindow;
                                fengWuWindowsEdit.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                                fengWuWindowsEdit.ShowDialog();
                                // The dialogs expose their outcome under different member names:
                                // pResult/pData here and for Lists, Result/ReturnData for Guides
                                // and Links.
                                if (!fengWuWindowsEdit.pResult)
                                {
                                    return;
                                }
                                FengWuEditModel fwwindows = fengWuWindowsEdit.pData;
                                EditCommand.FengWu_Edit(_Key, _selectedUUids, "Ad", fwwindows);
                                break;
                            case EFWType.Guides:
                                FengWuGuidesEdit fengWuGuidesEdit = new FengWuGuidesEdit(_Key, _model);
                                fengWuGuidesEdit.Owner = System.Windows.Application.Current.MainWindow;
                                fengWuGuidesEdit.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                                fengWuGuidesEdit.ShowDialog();
                                if (!fengWuGuidesEdit.Result)
                                {
                                    return;
                                }
                                FengWuEditModel fwguides = fengWuGuidesEdit.ReturnData;
                                EditCommand.FengWu_Edit(_Key, _selectedUUids, "Ad", fwguides);
                                break;
                            case EFWType.Links:
                                FengWuLinksEdit fengWuLinksEdit = new FengWuLinksEdit(_Key, _model);
                                fengWuLinksEdit.Owner = System.Windows.Application.Current.MainWindow;
                                fengWuLinksEdit.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                                fengWuLinksEdit.ShowDialog();
                                if (!fengWuLinksEdit.Result)
                                {
                                    return;
                                }
                                FengWuEditModel fwlinks = fengWuLinksEdit.ReturnData;
                                EditCommand.FengWu_Edit(_Key, _selectedUUids, "Ad", fwlinks);
                                break;
                            case EFWType.Lists:
                                FengWuListsEdit fengWuListsEdit = new FengWuListsEdit(_Key, _model);
                                fengWuListsEdit.Owner = System.Windows.Application.Current.MainWindow;
                                fengWuListsEdit.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                                fengWuListsEdit.ShowDialog();
                                if (!fengWuListsEdit.pResult)
                                {
                                    return;
                                }
                                FengWuEditModel fwlists = fengWuListsEdit.pData;
                                EditCommand.FengWu_Edit(_Key, _selectedUUids, "Ad", fwlists);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        ULogger.GetLogger().Print.Error(ex);
                    }
                };
                _control.Label_Status.Content = "";
                // _isInit becomes true only when every wiring step above succeeded; after an
                // exception EditCheck keeps refusing all edits.
                _isInit = true;
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }
        #endregion

        #region load data logi
        /// <summary>
        /// Queues a load for the given key. A null key queues a task with a null parameter, which
        /// DataLoadCallback treats as a clear. Otherwise the key is wrapped in an object array and
        /// read back as element 0 in the callback.
        /// </summary>
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                // Clearing _isEdit first blocks edits from the combo box and button until the
                // queued load completes.
                _isEdit = false;
                // _Key is replaced at once, before the queued task runs, so EditCheck and edits
                // already see the new key.
                _Key = aKey;
                if (aKey == null)
                {
                    var state = new LIFOTaskState(null);
                    _dataLoadTaskTimer.AddTask(state);
                }
                else
                {
                    var state = new LIFOTaskState(new object[] { this._Key });
                    _dataLoadTaskTimer.AddTask(state);
                }
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }
        #endregion

        #region 数据加载回调
        /// <summary>
        /// 数据加载回调
        /// </summary>
        private void DataLoadCallback(LIFOTaskState aState)
        {
            try
            {
                if (aState != null && aState.TaskParam != null)
                {
                    // TaskCancel is checked before each step so that a task cancelled in the
                    // meantime does no work.
                    if (aState.TaskCancel) { return; }
                    // Element 0 is the key placed in the array by ToLoadData.
                    var key = ((object[])aState.TaskParam)[0] as DBKey;

                    if (aState.TaskCancel) { return; }
                    lock ((object)_lockForEditObj)
                    {
                        // Loading runs under the same lock as the clear branch below, so a load
                        // and a clear started by different tasks cannot interleave their state
                        // changes.
                        GetoneElementEditData(key);
                    }
                }
                else
                {
                    if (aState.TaskCancel) { return; }
                    lock ((object)_lockForEditObj)
                    {
                        // ToClear also nulls _Key, so EditCheck fails until the next ToLoadData
                        // with a key.
                        ToClear();
                        EnableControl(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }
        #endregion
        #region 获取单个属性编辑对象
        /// <summary>
        /// 获取单个属性编辑对象
        /// </summary>
        private void GetoneElementEditData(DBKey aKey)
        {
            try
            {
                // Without a GetSelectedUuid delegate the selection stays empty, which leads to the
                // clear-and-disable branch below.
                _selectedUUids = new List<long>();
                if (GetSelectedUuid != null)
                {
                    _selectedUUids = GetSelectedUuid.Invoke();
                }
                // With no selection, the panel is cleared and disabled; ToClear also drops _Key.
                if (_selectedUUids == null || _selectedUUids.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }
                //多行同时编辑处理
                if (_selectedUUids.Count > 1)
                {
                    // Multi-row mode: the selection signature from CldKeyStr decides whether the
                    // panel is reset. The edit model is recreated and the multi-row display
                    // applied only when the signature changes. The same signature leaves the
                    // current combo box state as it is.
                    EnableControl(true);
                    SetErrorSource(null);
                    string aNewStr = CldKeyStr(_selectedUUids);
                    if (aNewStr != _markStr)
                    {
                        _markStr = aNewStr;
                        _editModel = new MFengWu();
                        SetControlMulti();
                    }
                    // A null _model is what makes the pause handler write to all selected rows and
                    // the edit button do nothing.
                    _model = null;
                    _isEdit = true;
                }
                //单行编辑
                else if (_selectedUUids.Count == 1)
                {
                    EnableControl(true);
                    // The record is read by its index. If none is returned, the error list and
                    // controls are left as they were, but _isEdit still becomes true.
                    _model = BFengWu.GetByIndex(aKey, _selectedUUids[0]);
                    if (_model != null)
                    {
                        SetErrorSource(_model);
                        SetControlData(_model);
                    }
                    // Resetting _markStr makes a later multi-row selection always reapply the
                    // multi-row display, even for the same set of rows as before.
                    _markStr = "";
                    _editModel = null;
                    _isEdit = true;
                }
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }
        /// <summary>
        /// 拼接编辑的Uuid字符串
        /// </summary>
        /// <param name="aSelectedUuid"></param>
        /// <returns></returns>
        private string CldKeyStr(List<long> aSelectedUuid)
        {
            string selectUuids = "";
            try
            {
                int count = aSelectedUuid.Count;
                switch (count)
                {
                    case 1:
                        selectUuids = count + "UUID:" + aSelectedUuid[0];
                        break;
                    case 2:
                        selectUuids = count + "UUID:" + aSelectedUuid[0] + ",UUID:" + aSelectedUuid[count - 1];
                        break;
                    default:
                        int mid = count / 2;
                        selectUuids = count + "UUID:" + aSelectedUuid[0] + ",UUID:" + aSelectedUuid[mid] + ",UUID:" + aSelectedUuid[count - 1];
                        break;
                }
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
            return selectUuids;
        }
        #endregion
        #region EditCheck检查
        /// <summary>
        /// 检查修改
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            try
            {
                // Edits are allowed only when a load has completed, Init succeeded, at least one
                // UUID is selected and a key is set.
                if (_isEdit == true && _isInit == true && _selectedUUids != null && _selectedUUids.Count > 0 && _Key != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
                return false;
            }
        }
        #endregion
        /// <summary>
        /// 清除数据
        /// </summary>
        public void ToClear()
        {
            // After this, _Key is null and the selection empty, so every edit path is refused
            // until ToLoadData runs again.
            _Key = null;
            if (_selectedUUids != null)
            {
                _selectedUUids.Clear();
            }
            _model = null;
            _markStr = "";
            _editModel = null;
            SetErrorSource(null);
            ClearControlData();
        }
        /// <summary>
        /// 设置控件状态
        /// </summary>
        /// <param name="value"></param>
        public void EnableControl(bool value)
        {
            try
            {
                // Enabling or disabling the whole control also enables or disables all of its
                // child inputs.
                InvokeHelper.Invoke(_control, () =>
                {
                    _control.IsEnabled = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }
        /// <summary>
        /// 绑定错误和冲突
        /// </summary>
        /// <param name="a"></param>
        private void SetErrorSource(MFengWu a)
        {
            try
            {
                // A null record, used for multi-row and cleared states, shows an empty error list.
                if (a == null)
                {
                    InvokeHelper.Invoke(_control, () =>
                    {
                        _control.Record_Error.ErrorSource = new List<string>();
                    }, DispatcherPriority.Normal);
                    return;
                }
                // Messages are collected in order: conflict status, repeat status, then one per
                // LocalStatus entry. For example, a non-zero conflict, a zero repeat and two local
                // entries give three messages.
                List<string> errors = new List<string>();

                if (a.ConflictsStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult((long)a.ConflictsStatus).Message);
                }

                if (a.RepeatStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult((long)a.RepeatStatus).Message);
                }

                // LocalStatus holds JSON for a list of LocalStatusModel; a null or empty result
                // adds nothing.
                var localStatus = JsonHelper.Deserialize<List<LocalStatusModel>>(a.LocalStatus);
                if (localStatus != null && localStatus.Count > 0)
                {
                    foreach (var local in localStatus)
                    {
                        errors.Add(ErrorManager.GetValidationResult(local.ErrorCode).Message);
                    }
                }
                InvokeHelper.Invoke(_control, () =>
                {
                    _control.Record_Error.ErrorSource = errors;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }
        /// <summary>
        /// 清除所有信息
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                InvokeHelper.Invoke(_control, () =>
                {
                    _control.Button_FengWuEdit.IsEnabled = false;
                    _control.Label_Status.Content = "";
                    // Setting SelectedItem to null raises SelectionChanged, but the handler's null
                    // check skips the edit.
                    _control.ComboBox_Pause.SelectedItem = null;             
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }
        /// <summary>
        /// 更改控件为多行编辑状态
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                InvokeHelper.Invoke(_control, () =>
                {
                    _control.Button_FengWuEdit.IsEnabled = false;
                    // The button is disabled and the label asks the user to select a single row
                    // before changing the FengWu data, since the rows may differ in type.
                    _control.Label_Status.Content = "多行选中文件类型可能不相同，请单行选择后再修改";
                    _control.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }

        }
        #region 设置编辑界面
        /// <summary>
        /// 设置界面显示
        /// </summary>
        private void SetControlData(MFengWu a)
        {
            try
            {
                InvokeHelper.Invoke(_control, () =>
                {
                    _control.Button_FengWuEdit.IsEnabled = true;
                    // The status label shows the binder data attached to the record's OnlineStatus
                    // enum value.
                    _control.Label_Status.Content = (a.OnlineStatus as Enum).GetAttachBinderData();
                    // The item whose Value equals the record's Pause is selected. If none matches,
                    // the previous selection stays. The selection fires SelectionChanged, but the
                    // value equals _model.Pause, so no edit is sent.
                    foreach (CommonControlItem item in _control.ComboBox_Pause.ItemsSource)
                    {
                        if ((EPause)item.Value == a.Pause)
                        {
                            _control.ComboBox_Pause.SelectedItem = item;
                            break;
                        }
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }
        #endregion



        #region 单个属性编辑对象
        /// <summary>
        /// 设置焦点
        /// </summary>
        private void GetoneElementEditDataAndShow(FrameworkElement a)
        {
            try
            {
                if (_control != null)
                {
                    InvokeHelper.Invoke(_control, () =>
                    {
                        // The search starts from the parent of the given element and climbs until
                        // it finds a Focusable ancestor. That element becomes the focused element
                        // in the given element's focus scope. If none is found, p is null.
                        FrameworkElement p = (FrameworkElement)(a.Parent);
                        while (p != null && p.Focusable == false) { p = (FrameworkElement)p.Parent; }
                        FocusManager.SetFocusedElement(FocusManager.GetFocusScope(a), p);
                    }, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                ULogger.GetLogger().Print.Error(ex);
            }
        }

        #endregion


    }
}
