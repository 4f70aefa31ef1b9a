/*
 * Drives a phone-record edit panel: PhoneEditHelper wires a number text box, a pause combo box and
 * a status label, loads the records chosen by the host, and sends user changes back as edit
 * commands. ToLoadData queues a task on a LIFOTaskTimer, and DataTimer_Task then either clears the
 * panel or, under LockData, calls _ToLoadData, which reads the selection through GetSelectedUuid
 * and picks single-record or multi-record mode. In single mode the record is fetched with
 * BPhone.GetByIndex and shown with its validation errors; in multi mode the fields are blanked and
 * a marker is shown. Edits pass EditCheck and then go to EditCommand.Phone_Edit, using "Num" or
 * "Pause" for one record and "DataMulti_Num" or "DataMulti_Pause" for many.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using Pro.Common;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.BLL;
using Editor.BLL.EditorDB;
using Editor.Domain.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Application.Command;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// PhoneEdit.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneEdit : System.Windows.Controls.UserControl
    {
        public PhoneEdit()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Holds the panel state for one PhoneEdit and wires its events in the constructor; if
    /// GetSelectedUuid is still unassigned at a load, the selection counts as empty and the panel
    /// is cleared and disabled.
    /// </summary>
    public class PhoneEditHelper
    {
        private PhoneEdit Control { get; set; }

        /// <summary>
        /// Supplies the ids of the selected records; a null delegate, or a null or empty result,
        /// clears and disables the panel on the next load.
        /// </summary>
        public Func<List<Int64>> GetSelectedUuid;

        /// <summary>
        /// Set from BPhone.GetByIndex when exactly one record is selected; the edit methods compare
        /// against it so unchanged values are not sent.
        /// </summary>
        private MPhone DataMPhone { get; set; } //非null表示单一数据显示

        /// <summary>
        /// Fingerprint of the last multi-selection from GetMultiMark; an empty string means no
        /// multi-selection is active, so the first multi load always resets the controls.
        /// </summary>
        private string MultiMark = "";

        /// <summary>
        /// Only Num is tracked here, so leaving the box again with the same number sends no second
        /// command.
        /// </summary>
        private MPhone DataMulti { get; set; } //非null表示多数据显示

        /// <summary>
        /// False from ToLoadData until _ToLoadData finishes; InitComplete becomes true only when
        /// Init's wiring succeeds.
        /// </summary>
        private bool EditAble { get; set; }
        private bool InitComplete { get; set; }

        private DBKey CurrentKey { get; set; }

        /// <summary>
        /// Receives the load and clear requests built by ToLoadData; it is created only in Init's
        /// QH branch.
        /// </summary>
        private LIFOTaskTimer DataTimer { get; set; }

        /// <summary>
        /// May be the very list object returned by GetSelectedUuid, so the Clear() in ToClear
        /// empties that list too.
        /// </summary>
        private List<long> SelectList = new List<long>();

        /// <summary>
        /// Lock object that serializes the load and clear work done in DataTimer_Task.
        /// </summary>
        private object LockData = MyTools.NewGuid();

        public PhoneEditHelper(PhoneEdit aControl)
        {
            Control = aControl;
            Init();
        }

        private void Init()
        {
            // All wiring happens only for the QH window version; otherwise DataTimer stays null
            // and InitComplete stays false, so EditCheck rejects every edit.
            if (QH360.WindowVersion.Current == QH360.WindowVersion.QH)
            {
                try
                {
                    DataTimer = new LIFOTaskTimer(DataTimer_Task);

                    // Clicking the panel moves focus to a focusable ancestor, which makes the
                    // number box lose focus and so commits a pending number edit.
                    Control.MouseLeftButtonDown += (p1, p2) =>
                    {
                        try
                        {
                            RecordRemove((Control as FrameworkElement));
                        }
                        catch (Exception ex)
                        {
                            QH360.LogHelper.EditLog.Error(ex);
                        }
                    };

                    Control.TextBox_Num.Text = "";
                    // Number edits are committed on focus loss, not on each keystroke.
                    Control.TextBox_Num.LostFocus += (p1, p2) => EditPhone_Num();
                    Control.TextBox_Num.KeyDown += (p1, p2) =>
                    {
                        try
                        {
                            // Enter pushes focus off the text box, which raises LostFocus and runs
                            // EditPhone_Num; the key is read from the keyboard state, not from the
                            // event arguments.
                            if (EditCheck()) { if (Keyboard.IsKeyDown(Key.Enter)) { RecordRemove(Control.TextBox_Num); } }
                        }
                        catch (Exception ex)
                        {
                            QH360.LogHelper.EditLog.Error(ex);
                        }
                    };


                    Control.ComboBox_Pause.SelectedValuePath = "Value";
                    Control.ComboBox_Pause.DisplayMemberPath = "Text";
                    Control.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                    // No pause is preselected; ToDisControlData selects the matching item once a
                    // record is loaded.
                    Control.ComboBox_Pause.SelectedItem = null;
                    Control.ComboBox_Pause.SelectionChanged += (p1, p2) => EditPause();

                    Control.Label_Status.Content = "";

                    InitComplete = true;
                }
                catch (Exception ex)
                {
                    QH360.LogHelper.EditLog.Error(ex);
                }
            }
        }

        public void ToLoadData(DBKey aKey)
        {
            try
            {
                // Edits are blocked from here until _ToLoadData sets this back to true, so control
                // changes made while the panel is being refilled are not sent as commands.
                EditAble = false;
                CurrentKey = aKey;
                // A null key queues a task with no parameter, which DataTimer_Task treats as a
                // request to clear and disable the panel.
                if (aKey == null)
                {
                    LIFOTaskState newState = new LIFOTaskState(null);
                    DataTimer.AddTask(newState);
                }
                else
                {
                    LIFOTaskState newState = new LIFOTaskState(new object[] { CurrentKey });
                    DataTimer.AddTask(newState);
                }
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }

        private void DataTimer_Task(LIFOTaskState aState)
        {
            if (DesignerProperties.GetIsInDesignMode(Control))
            {
                return;
            }

            try
            {
                // A task carrying a key array loads data and one without a parameter clears;
                // TaskCancel is checked again after unpacking so a task cancelled meanwhile stops
                // before taking the lock.
                if (aState != null && aState.TaskParam != null)
                {
                    if (aState.TaskCancel)
                    {
                        return;
                    }
                    DBKey vKey = (aState.TaskParam as object[])[0] as DBKey;
                    if (aState.TaskCancel)
                    {
                        return;
                    }
                    lock (LockData)
                    {
                        _ToLoadData(vKey);
                    }
                }
                else
                {
                    if (aState.TaskCancel)
                    {
                        return;
                    }
                    lock (LockData)
                    {
                        ToClear();
                        EnableControl(false);
                    }
                }
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }

        private void _ToLoadData(DBKey aKey)
        {
            if (DesignerProperties.GetIsInDesignMode(Control))
            {
                return;
            }
            try
            {
                // The selection is re-read on every load; the key passed in is used only for the
                // single-record fetch.
                SelectList = new List<long>();
                if (GetSelectedUuid != null)
                {
                    SelectList = GetSelectedUuid();
                }
                if (SelectList == null || SelectList.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }

                // For several records no shared values are shown, and the controls are reset only
                // when the fingerprint changes, so reloading the same selection keeps what the
                // user typed.
                if (SelectList.Count > 1)
                {
                    EnableControl(true);
                    UpdateErrorControl(null);
                    string mark = GetMultiMark(SelectList);
                    if (mark != MultiMark)
                    {
                        MultiMark = mark;
                        DataMulti = new MPhone();
                        SetControlMulti();
                    }

                    DataMPhone = null;
                    EditAble = true;
                }
                else if (SelectList.Count == 1)
                {
                    EnableControl(true);
                    // If no record is found, the previous values and errors are left on screen,
                    // yet EditAble still becomes true.
                    DataMPhone = BPhone.GetByIndex(aKey, SelectList[0]);
                    if (DataMPhone != null)
                    {
                        UpdateErrorControl(DataMPhone);
                        ToDisControlData(DataMPhone);
                    }

                    // Resetting MultiMark makes a later return to a multi-selection always reset
                    // the controls.
                    MultiMark = "";
                    DataMulti = null;
                    EditAble = true;
                }
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }
        /// <summary>
        /// Builds a short fingerprint from the count and at most three ids (first, middle, last)
        /// instead of every id. Example: [10, 20, 30, 40, 50] gives num = 5 / 2 = 2 and the mark
        /// "5_10_30_50"; [7, 9] gives "2_7_9". An empty list reaches default and throws on index 0;
        /// the exception is logged and "" is returned.
        /// </summary>
        private string GetMultiMark(List<long> aSelectedUuid)
        {
            string mark = "";
            try
            {
                int vCount = aSelectedUuid.Count;
                switch (vCount)
                {
                    case 1:
                        {
                            mark = vCount + "_" + aSelectedUuid[0];
                        }
                        break;
                    case 2:
                        {
                            mark = vCount + "_" + aSelectedUuid[0] + "_" + aSelectedUuid[1];
                        }
                        break;
                    default:
                        {
                            int num = vCount / 2;
                            mark = vCount + "_" + aSelectedUuid[0] + "_" + aSelectedUuid[num] + "_" + aSelectedUuid[vCount - 1];
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
            return mark;
        }

        private void EditPause()
        {
            if (DesignerProperties.GetIsInDesignMode(Control))
            {
                return;
            }
            try
            {
                if (EditCheck() == false)
                {
                    return;
                }
                if (Control.ComboBox_Pause.SelectedItem != null)
                {
                    // Items come from CommonDataSource.PauseSource as CommonControlItem entries,
                    // and their Value is cast straight to EPause.
                    var vData = ((Control.ComboBox_Pause.SelectedItem) as CommonControlItem).Value;
                    EPause vPause = (EPause)vData;
                    // Single mode sends only a real change; multi mode sends every selection,
                    // since DataMulti does not track the pause.
                    if (DataMPhone != null)
                    {
                        if (DataMPhone.Pause != vPause)
                        {
                            EditCommand.Phone_Edit(CurrentKey, SelectList, "Pause", vPause);
                        }
                    }
                    else
                    {
                        EditCommand.Phone_Edit(CurrentKey, SelectList, "DataMulti_Pause", vPause);
                    }
                }
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }

        private void EditPhone_Num()
        {
            if (DesignerProperties.GetIsInDesignMode(Control))
            {
                return;
            }
            try
            {
                if (EditCheck() == false)
                {
                    return;
                }
                // Surrounding spaces are trimmed before comparing, so adding only whitespace sends
                // nothing.
                string vNum = Control.TextBox_Num.Text.Trim();
                if (DataMPhone != null)
                {
                    if (DataMPhone.Num != vNum)
                    {
                        EditCommand.Phone_Edit(CurrentKey, SelectList, "Num", vNum);
                    }
                }
                else 
                {
                    // DataMulti is updated before sending so the same number is not sent again on
                    // the next focus loss.
                    if (DataMulti.Num != vNum)
                    {
                        DataMulti.Num = vNum;
                        EditCommand.Phone_Edit(CurrentKey, SelectList, "DataMulti_Num", vNum);
                    }
                }
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }

        public bool EditCheck()
        {
            try
            {
                // Edits need a finished Init, a completed load, a non-empty selection and a key;
                // the null key and emptied selection left by ToClear also make this fail.
                if ((EditAble == false) || (InitComplete == false) || (SelectList == null) || (SelectList.Count == 0) || (CurrentKey == null))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
                return false;
            }
        }
        public void ToClear()
        {
            // Clearing CurrentKey and SelectList makes EditCheck fail until the next successful
            // load.
            CurrentKey = null;
            if (SelectList != null)
            {
                SelectList.Clear();
            }

            DataMPhone = null;
            MultiMark = "";
            DataMulti = null;
            UpdateErrorControl(null);
            ClearControlData();
        }
        #region -------------公共方法------

        public void EnableControl(bool value)
        {
            try
            {
                // This and the other control updates below go through InvokeHelper.Invoke with
                // Normal priority, as they are reached from DataTimer_Task as well as from control
                // events.
                Editor.Domain.Common.InvokeHelper.Invoke(Control, () =>
                {
                    Control.IsEnabled = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }

        public void ClearControlData()
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(Control, () =>
                {
                    Control.TextBox_Num.Text = "";
                    Control.Label_Status.Content = "";
                    Control.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }

        public void SetControlMulti()
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(Control, () =>
                {
                    Control.TextBox_Num.Text = "";
                    // Multi mode shows a fixed multi-item label instead of any one record's
                    // status.
                    Control.Label_Status.Content = "[多条目编辑]";
                    Control.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }
        private void ToDisControlData(MPhone model)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(Control, () =>
                {
                    if (QH360.WindowVersion.Current == QH360.WindowVersion.QH)
                    {
                        Control.TextBox_Num.Text = model.Num;
                        // The status text comes from the binder data attached to the OnlineStatus
                        // value.
                        Control.Label_Status.Content = model.OnlineStatus.GetAttachBinderData();

                        // Selects the first item whose Value equals model.Pause as an integer; if
                        // none matches, the earlier selection is left in place.
                        foreach (CommonControlItem item in Control.ComboBox_Pause.ItemsSource)
                        {
                            if ((int)(item.Value as object) == (int)model.Pause)
                            {
                                Control.ComboBox_Pause.SelectedItem = item;
                                break;
                            }
                        }
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }

        #endregion

        #region ------- 错误信息显示----
        /// <summary>
        /// A null model empties the error list. Otherwise messages are gathered in this order:
        /// conflict status, repeat status, then each error code in the LocalStatus JSON, each
        /// looked up through ErrorManager.GetValidationResult; a zero status adds nothing.
        /// </summary>
        private void UpdateErrorControl(MPhone model)
        {
            if (DesignerProperties.GetIsInDesignMode(Control))
            {
                return;
            }
            try
            {
                if (model == null)
                {
                    Editor.Domain.Common.InvokeHelper.Invoke(Control, () =>
                    { this.Control.Record_Error.ErrorSource = new List<string>(); }, System.Windows.Threading.DispatcherPriority.Normal);
                    return;
                }

                List<string> errors = new List<string>();
                if (model.ConflictsStatus != 0)
                {
                    errors.Add(Pro.GardeLio.ErrorManager.GetValidationResult((long)model.ConflictsStatus).Message);
                }
                if (model.RepeatStatus != 0)
                {
                    errors.Add(Pro.GardeLio.ErrorManager.GetValidationResult((long)model.RepeatStatus).Message);
                }

                // LocalStatus holds JSON for a list of LocalStatusModel; a null or empty result
                // adds no messages.
                var _LocalErrorList = JsonHelper.Deserialize<List<LocalStatusModel>>(model.LocalStatus);
                if (_LocalErrorList != null && _LocalErrorList.Count > 0)
                {
                    foreach (var item in _LocalErrorList)
                    {
                        errors.Add(Pro.GardeLio.ErrorManager.GetValidationResult(item.ErrorCode).Message);
                    }
                }

                Editor.Domain.Common.InvokeHelper.Invoke(Control, () =>
                { this.Control.Record_Error.ErrorSource = errors; }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                QH360.LogHelper.EditLog.Error(ex);
            }
        }
        #endregion


        /// <summary>
        /// Moves keyboard focus off aControl by walking up the logical Parent chain, starting above
        /// aControl, to the first focusable FrameworkElement and making it the focused element of
        /// aControl's focus scope. If no ancestor is focusable, null is passed as the focused
        /// element.
        /// </summary>
        private void RecordRemove(FrameworkElement aControl)
        {
            if (Control != null)
            {
                Editor.Domain.Common.InvokeHelper.Invoke(Control, () =>
                {
                    FrameworkElement vFrameworkElement = aControl.Parent as FrameworkElement;
                    while (vFrameworkElement != null)
                    {
                        if (vFrameworkElement != null && vFrameworkElement.Focusable)
                        {
                            break;
                        }
                        vFrameworkElement = vFrameworkElement.Parent as FrameworkElement;
                    }

                    // 使View获得控键盘焦点
                    System.Windows.Input.FocusManager.SetFocusedElement(
                        System.Windows.Input.FocusManager.GetFocusScope(aControl),
                        vFrameworkElement);
                }, DispatcherPriority.Normal);
            }
        }
    }
}
