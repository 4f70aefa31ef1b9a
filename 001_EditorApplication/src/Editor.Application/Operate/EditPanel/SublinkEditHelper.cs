/*
 * Binds a SublinkEdit panel to the sublink records currently selected and writes the user's edits
 * back through EditCommand.Sublink_Edit. ToLoadData queues a task on a LIFOTaskTimer, and the
 * timer's callback tb_LoadData, under a lock, either loads the selection or clears and disables
 * the panel. LoadData reads the ids from the GetSelectedUuid delegate. One id loads a record into
 * curmodel and fills the controls; several ids switch to a multi-edit mode backed by
 * curmodelMutli. Each edit handler first calls EditCheck, which needs isInLoad, so edits made
 * before a load finishes are ignored. Control updates are wrapped in InvokeHelper.Invoke on the
 * panel.
 */
using System;
using System.Collections.Generic;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Editor.BLL.EditorDB;
using Pro.Common;
using Editor.Application.Operate;
using Editor.Domain.CommEnum;
using System.Windows.Input;
using Pro.GardeLio;
using Editor.Application.Command;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// Stays attached to one panel for its lifetime; the handlers wired in Init all read and write
    /// the shared fields below.
    /// </summary>
    public class SublinkEditHelper
    {
        /// <summary>
        /// Panel whose child controls are wired in Init and filled by the load methods.
        /// </summary>
        SublinkEdit sublinkEdit;
        /// <summary>
        /// 委托方法, SubLink界面 获取选中的UUID集合
        /// </summary>
        public Func<List<long>> GetSelectedUuid=null;

        /// <summary>
        /// 数据
        /// </summary>
        private MSublink curmodel = null;

        /// <summary>
        /// Summary of the last multi-selection from GetSelectStr; LoadData compares against it to
        /// decide whether to reset curmodelMutli, and it is empty in single mode.
        /// </summary>
        private string multiRef = "";

        /// <summary>
        /// 数据
        /// </summary>
        private MSublink curmodelMutli = null;

        /// <summary>
        /// 数据库key
        /// </summary>
        private DBKey dbkey = null;

        /// <summary>
        /// 数据是否已加载完成
        /// </summary>
        private bool isInLoad = false;

        /// <summary>
        /// One of the conditions in EditCheck; Init sets it true.
        /// </summary>
        bool isCanEdit = true;

        /// <summary>
        /// 加载计时器
        /// </summary>
        private LIFOTaskTimer loadTimer = null;
        /// <summary>
        /// 传输过来的当前选中的集合
        /// </summary>
        List<long> lstSelectServerkey = new List<long>();

        /// <summary>
        /// Lock object that keeps the load branch and the clear branch of tb_LoadData from running
        /// at the same time over the shared fields.
        /// </summary>
        object loadKey = Pro.Common.MyTools.NewGuid();

        /// <summary>
        /// sublinkEdit must be assigned before Init, because Init wires handlers on its child
        /// controls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SublinkEditHelper(SublinkEdit aControl)
        {
            this.sublinkEdit = aControl;
            Init();
        }

        #region Init
        /// <summary>
        /// 初始化方法
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Init()
        {
            // Errors are logged, not thrown, so a failure part way leaves the later handlers
            // unwired.
            try
            {
                // Every ToLoadData call queues onto this timer, and tb_LoadData is what it runs.
                loadTimer = new LIFOTaskTimer(tb_LoadData);

                // Clicking the panel background takes focus off a text box, which raises that
                // box's LostFocus handler and saves its text.
                sublinkEdit.MouseLeftButtonDown += OnSublinkEditLoseFocus;

                sublinkEdit.TextBox_Desc.Text = "";
                sublinkEdit.TextBox_Desc.LostFocus += OnTxtDesc_LostFocus;
                sublinkEdit.TextBox_Desc.KeyDown += OnTxtDesc_KeyEnter;

                sublinkEdit.TextBox_VisitUrl.Text = "";
                sublinkEdit.TextBox_VisitUrl.LostFocus += OnTxtVisitUrl_LostFocus;
                sublinkEdit.TextBox_VisitUrl.KeyDown += OnTxtVisitUrl_KeyEnter;

                sublinkEdit.Label_DeviceType.Content = "";

                // SetControlData later matches items by their Value, and the Pause handler casts
                // the selected item's Value to EPause.
                sublinkEdit.ComboBox_Pause.SelectedValuePath = "Value";
                sublinkEdit.ComboBox_Pause.DisplayMemberPath = "Text";
                sublinkEdit.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                sublinkEdit.ComboBox_Pause.SelectedItem = null;
                // Programmatic selection also raises this handler; the null check and EditCheck
                // keep clearing and loading from sending edits.
                sublinkEdit.ComboBox_Pause.SelectionChanged += ComboBox_Pause_SelectionChanged;

                sublinkEdit.Button_VisitUrl_Selector.Click += Button_VisitUrl_Selector_Click;
                sublinkEdit.Button_VisitUrl_Open.Click += Button_VisitUrl_Open_Click;
                sublinkEdit.Label_Status.Content = "";

                isCanEdit = true;
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_VisitUrl_Open_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Opens whatever is in the box now, trimmed, even if it has not been saved yet.
                ProcessHelper.ProcessExplorer(sublinkEdit.TextBox_VisitUrl.Text.Trim());
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_VisitUrl_Selector_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Modal selector scoped to the current dbkey; a null dbkey is passed through
                // unchanged.
                var pcwinSelect = new Editor.Application.Selector.PCDomainSelector(dbkey, null);
                pcwinSelect.ShowDialog();
                if (pcwinSelect.ReturnResult)
                {
                    var url = pcwinSelect.ReturnData;
                    sublinkEdit.TextBox_VisitUrl.Text = url;
                    // Reuses the lost-focus handler so the chosen URL goes through the same http
                    // prefixing and save path as typed text.
                    OnTxtVisitUrl_LostFocus(sender, e);
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ComboBox_Pause_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                // A null selection comes from ClearControlData or SetControlMulti and is not
                // treated as an edit.
                if (sublinkEdit.ComboBox_Pause.SelectedItem != null)
                {
                    var newValue = ((EPause)((sublinkEdit.ComboBox_Pause.SelectedItem as CommonControlItem).Value));
                    // Non-null curmodel means single mode: the edit is sent only if the value
                    // differs from the loaded record. In multi mode every selection is sent as
                    // "PauseMulit" to all selected ids.
                    if (curmodel != null)
                    {
                        if (curmodel.Pause != newValue)
                        {
                            EditCommand.Sublink_Edit(dbkey, lstSelectServerkey, "Pause", newValue);
                        }
                    }
                    else
                    {
                        EditCommand.Sublink_Edit(dbkey, lstSelectServerkey, "PauseMulit", newValue);
                    }
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnTxtVisitUrl_KeyEnter(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;
                // Reads the live keyboard state rather than e.Key; moving focus away raises
                // LostFocus, which performs the save.
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    MoveFocusToParent(sublinkEdit.TextBox_VisitUrl);
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnTxtVisitUrl_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;
                var newValue = sublinkEdit.TextBox_VisitUrl.Text.Trim();
                HttpCheck(ref newValue);
                sublinkEdit.TextBox_VisitUrl.Text = newValue;

                // curmodel is not changed here, so in single mode the comparison stays against the
                // loaded value until the next load.
                if (curmodel != null)
                {
                    if (curmodel.DescUrl != newValue)
                    {
                        EditCommand.Sublink_Edit(dbkey, lstSelectServerkey, "DescUrl", newValue);
                    }
                }
                else
                {
                    // curmodelMutli is updated before sending, so leaving the box again with the
                    // same text does not send the edit twice.
                    if (curmodelMutli.DescUrl != newValue)
                    {
                        curmodelMutli.DescUrl=newValue;
                        EditCommand.Sublink_Edit(dbkey, lstSelectServerkey, "DescUrlMulit", newValue);
                    }
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnTxtDesc_KeyEnter(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (Keyboard.IsKeyDown(Key.Return))
                {
                    MoveFocusToParent(sublinkEdit.TextBox_Desc);
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnSublinkEditLoseFocus(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Passes the panel itself, so focus goes to the panel's nearest focusable
                // ancestor.
                MoveFocusToParent(sublinkEdit);
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnTxtDesc_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;
                // Description is only trimmed; unlike the URL it gets no prefixing.
                var newValue = sublinkEdit.TextBox_Desc.Text.Trim();
                if (curmodel != null)
                {
                    if (curmodel.Desc != newValue)
                    {
                        EditCommand.Sublink_Edit(dbkey, lstSelectServerkey, "Desc", newValue);
                    }
                }
                else
                {
                    if (curmodelMutli.Desc != newValue)
                    {
                        curmodelMutli.Desc = newValue;
                        EditCommand.Sublink_Edit(dbkey, lstSelectServerkey, "DescMulit", newValue);
                    }
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion

        #region LoadData
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                // Cleared before queueing so EditCheck rejects edits until the queued load sets it
                // again.
                isInLoad = false;
                dbkey = aKey;

                // A null parameter tells tb_LoadData to clear; otherwise the key is wrapped in an
                // object array and read back at index 0.
                if (aKey == null)
                {
                    LIFOTaskState pstate = new LIFOTaskState(null);
                    loadTimer.AddTask(pstate);
                }
                else
                {
                    LIFOTaskState pstate = new LIFOTaskState(new object[] { dbkey });
                    loadTimer.AddTask(pstate);
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="a"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void tb_LoadData(LIFOTaskState a)
        {
            try
            {
                // Load branch for a task that carries a key; the else branch clears the panel and
                // disables it.
                if (a != null && a.TaskParam != null)
                {
                    // A cancelled task returns before touching the panel; the check is repeated
                    // after unpacking the key.
                    if (a.TaskCancel)
                        return;
                    DBKey adb = ((object[])a.TaskParam)[0] as DBKey;

                    if (a.TaskCancel)
                        return;

                    // Load and clear share loadKey, so they never run at the same time.
                    lock (loadKey)
                    {
                        LoadData(adb);
                    }
                }
                else
                {
                    if (a.TaskCancel)
                        return;
                    lock (loadKey)
                    {
                        ToClear();
                        //是控件不可用
                        EnableControl(false);
                    }
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// 委托加载委托方法
        /// </summary>
        /// <param name="aKey"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadData(DBKey aKey)
        {
            try
            {
                // Without a GetSelectedUuid delegate the list stays empty and the panel is cleared
                // and disabled below.
                lstSelectServerkey = new List<long>();
                if (GetSelectedUuid != null)
                    lstSelectServerkey = GetSelectedUuid.Invoke();

                // Null or empty selection: clear and disable, and leave isInLoad false so edits
                // stay blocked.
                if (lstSelectServerkey == null || lstSelectServerkey.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }
                // Multi mode. The error list is emptied because errors are shown per record only.
                if (lstSelectServerkey.Count > 1)
                {
                    EnableControl(true);

                    LoadErrorBag(null);

                    // curmodelMutli and the blank controls are reset only when the summary
                    // changes, so reloading the same selection keeps the values already applied in
                    // multi mode.
                    var multiRef_new = GetSelectStr(lstSelectServerkey);
                    if (multiRef_new != multiRef)
                    {
                        multiRef = multiRef_new;
                        curmodelMutli = new MSublink();
                        SetControlMulti();
                    }

                    // A null curmodel is how every edit handler recognizes multi mode.
                    curmodel = null;
                    isInLoad = true;
                }
                else if (lstSelectServerkey.Count == 1)
                {
                    EnableControl(true);
                    // Single mode reads the record by dbkey and id; if none is found, curmodel
                    // stays null and the controls are not refilled.
                    curmodel = BSublink.GetByIndex(aKey, lstSelectServerkey[0]);
                    if (curmodel != null)
                    {
                        LoadErrorBag(curmodel);
                        SetControlData(curmodel);
                    }
                    // Resetting the summary makes the next multi-selection always differ from it,
                    // because GetSelectStr never returns an empty string for two or more ids.
                    multiRef = "";
                    curmodelMutli = null;
                    isInLoad = true;
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// Builds a short text key for a selection: the count, then the ids. For one or two ids
        /// every id is listed; for more, the first, middle and last ids are listed. On error it
        /// returns an empty string.
        /// </summary>
        private string GetSelectStr(List<long> aSelectedUuid)
        {
            string ref_new = "";
            try
            {
                int count = aSelectedUuid.Count;
                switch (count)
                {
                    case 1:
                        ref_new = count + "，关联记录：" + aSelectedUuid[0].ToString();
                        break;
                    case 2:
                        ref_new = count + "，关联记录：" + aSelectedUuid[0].ToString() + "，" + aSelectedUuid[1].ToString();
                        break;
                    default:
                        // For ids 5, 9, 12, the count is 3 and half is 1, so the text holds 3
                        // followed by 5, 9, an ellipsis and 12.
                        int half = count / 2;
                        ref_new = count + "，关联记录：" + aSelectedUuid[0].ToString()
                                  + "，" + aSelectedUuid[half].ToString()
                                  + "，……，" + aSelectedUuid[count - 1].ToString();
                        break;
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
            return ref_new;
        }
        #endregion

        #region HttpCheck

        /// <summary>
        /// 检查http规范
        /// </summary>
        /// <param name="aUrl"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HttpCheck(ref string aUrl)
        {
            try
            {
                if (!string.IsNullOrEmpty(aUrl) && !aUrl.StartsWith("http://") && !aUrl.StartsWith("https://"))
                {
                    aUrl = "http://" + aUrl;
                }
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        #endregion
        /// <summary>
        /// 修改控件值前检查
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool EditCheck()
        {
            try
            {
                // Edits need a finished load, editing enabled, at least one selected id and a
                // database key; ToClear and ToLoadData both make this false.
                if (isInLoad && isCanEdit && lstSelectServerkey != null && lstSelectServerkey.Count > 0 && null != dbkey)
                    return true;
                else
                    return false;
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
                return false;
            }
        }

        #region Common
        /// <summary>
        /// 清空面板数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToClear()
        {
            // Nulling dbkey makes EditCheck fail until ToLoadData sets a new key.
            dbkey = null;
            if (lstSelectServerkey != null)
                lstSelectServerkey.Clear();
            curmodel = null;
            multiRef = "";
            curmodelMutli = null;
            // No try block here; exceptions reach the caller's catch, which is tb_LoadData when
            // called from a load task.
            LoadErrorBag(null);
            ClearControlData();
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        /// <param name="value"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnableControl(bool value)
        {
            try
            {
                // Enables or disables the whole panel and every control in it at once.
                InvokeHelper.Invoke(sublinkEdit, () =>
                {
                    sublinkEdit.IsEnabled = value;
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// 初始话错误集合
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadErrorBag(MSublink a)
        {
            try
            {
                // A null model empties the error display, which is how the clear and
                // multi-selection paths reset it.
                if (a == null)
                {
                    InvokeHelper.Invoke(sublinkEdit, () =>
                    {
                        sublinkEdit.Record_Error.ErrorSource = new List<string>();
                    });
                    return;
                }

                List<string> errors = new List<string>();

                // Messages are added in this order: conflict status, repeat status, then each
                // entry of the LocalStatus JSON. A zero status adds nothing.
                if (a.ConflictsStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult(a.ConflictsStatus).Message);
                }
                if (a.RepeatStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult(a.RepeatStatus).Message);
                }
                // LocalStatus is parsed as a JSON list of LocalStatusModel; a null or empty result
                // adds no messages.
                var errlists = JsonHelper.Deserialize<List<LocalStatusModel>>(a.LocalStatus);
                if (errlists != null && errlists.Count > 0)
                {
                    foreach (var res in errlists)
                    {
                        errors.Add(ErrorManager.GetValidationResult(res.ErrorCode).Message);
                    }
                }
                // The list is built in full first and then assigned to the control once.
                InvokeHelper.Invoke(sublinkEdit, () =>
                {
                    sublinkEdit.Record_Error.ErrorSource = errors;
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// 将焦点移至最近的可获得焦点的父控件
        /// </summary>
        /// <param name="aElement"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MoveFocusToParent(System.Windows.FrameworkElement aElement)
        {
            if (sublinkEdit != null)
            {
                InvokeHelper.Invoke(sublinkEdit, () =>
                {
                    // Walks the visual parents up to the first focusable one. If none is found,
                    // null is set as the focused element of aElement's focus scope, which takes
                    // focus away from it.
                    var parent = (System.Windows.FrameworkElement)aElement.Parent;
                    while (parent != null && !parent.Focusable)
                    {
                        parent = (System.Windows.FrameworkElement)parent.Parent;
                    }
                    FocusManager.SetFocusedElement(FocusManager.GetFocusScope(aElement), parent);
                });
            }
        }
        #endregion

        #region Set Control Data Method

        /// <summary>
        /// 清空页面值
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClearControlData()
        {
            try
            {
                InvokeHelper.Invoke(sublinkEdit, () =>
                {
                    sublinkEdit.TextBox_Desc.Text = "";
                    sublinkEdit.TextBox_VisitUrl.Text = "";
                    // The labels keep only their caption prefixes. A null combo selection reaches
                    // the Pause handler, but its null check means nothing is sent.
                    sublinkEdit.Label_Status.Content = "状态:";
                    sublinkEdit.Label_DeviceType.Content = "授权平台:";
                    sublinkEdit.ComboBox_Pause.SelectedItem = null;
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// 清空页面值
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetControlMulti()
        {
            try
            {
                // Blanks the controls when a new multi-selection starts, so no single record's
                // values appear to apply to all of them.
                InvokeHelper.Invoke(sublinkEdit, () =>
                {
                    sublinkEdit.TextBox_Desc.Text = "";
                    sublinkEdit.TextBox_VisitUrl.Text = "";
                    sublinkEdit.Label_Status.Content = "状态:";
                    sublinkEdit.Label_DeviceType.Content = "授权平台:";
                    sublinkEdit.ComboBox_Pause.SelectedItem = null;
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }

        /// <summary>
        /// 设置控件的值
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetControlData(MSublink model)
        {
            try
            {
                InvokeHelper.Invoke(sublinkEdit, () =>
                {
                    sublinkEdit.TextBox_Desc.Text = model.Desc;
                    sublinkEdit.TextBox_VisitUrl.Text = model.DescUrl;
                    // The status and device type enums are shown through GetAttachBinderData
                    // rather than their raw values.
                    sublinkEdit.Label_Status.Content = model.OnlineStatus.GetAttachBinderData();
                    sublinkEdit.Label_DeviceType.Content = model.DeviceType.GetAttachBinderData();
                    // Pause items are matched by integer value, and the first match is selected.
                    // If none matches, the previous selection remains.
                    foreach (CommonControlItem item in sublinkEdit.ComboBox_Pause.ItemsSource)
                    {
                        if ((int)(item.Value) == (int)model.Pause)
                        {
                            sublinkEdit.ComboBox_Pause.SelectedItem = item;
                            break;
                        }
                    }
                });
            }
            catch (Exception err)
            {
                LogHelper.Instance().Print.Error(err);
            }
        }
        #endregion
    }
}
