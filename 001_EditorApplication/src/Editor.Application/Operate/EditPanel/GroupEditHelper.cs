/*
 * Binds a group editing panel to the selected group records and turns edits to name, price, pause
 * state and negative words into EditCommand.Group_Edit calls. ToLoadData stores the key and queues
 * a delayed task whose ReLoad callback reloads the panel under a lock. LoadData reads the
 * selection through GetSelectedUuid and then either fills the panel from one record or switches it
 * to batch mode for several. Control handlers act only after EditCheck passes, and send
 * single-record or "Multi" edit names depending on whether _model or _tmpModel holds the state. UI
 * writes go through InvokeHelper.Invoke on the view.
 */
using Editor.Application.Command;
using Editor.Application.Operate.Advanced;
using Editor.BLL.EditorDB;
using Editor.Domain;
using Editor.Domain.Common;
using CommEnum = Editor.Domain.CommEnum;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.GardeLio;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Editor.Application.Operate.EditPanel
{
    public class GroupEditHelper
    {
        /// <summary>
        /// The panel whose controls are wired in Init and filled or cleared by the load and UI
        /// methods.
        /// </summary>
        private GroupEdit _view;
        /// <summary>
        /// Supplied by the owner and called in LoadData to get the current selection; if it is null
        /// the selection is treated as empty.
        /// </summary>
        public Func<List<long>> GetSelectedUuid;//选中项的Uuid
        /// <summary>
        /// Set only when exactly one record is selected; handlers use it being non-null to choose
        /// the single-record edit names and compare against its values.
        /// </summary>
        private MGroup _model = null;//选中项
        /// <summary>
        /// Fingerprint of the last multi-selection from SelectedCalculate; when it is unchanged,
        /// the batch fields are not reset.
        /// </summary>
        private string _tmpKey = "";  //选中项的组合
        /// <summary>
        /// Holds the values already sent for the current multi-selection, so a repeated LostFocus
        /// with the same text does not send the batch edit again.
        /// </summary>
        private MGroup _tmpModel = null;//多个选中项组成的数据
        /// <summary>
        /// False from ToLoadData until LoadData finishes, so EditCheck blocks edits while a load is
        /// pending.
        /// </summary>
        private bool _isLoad = false;
        /// <summary>
        /// Set only after Init wires every control, so EditCheck stays false in test mode or if
        /// Init throws.
        /// </summary>
        private bool _isInitValue = false;
        /// <summary>
        /// Key of the data being edited; passed with every Group_Edit call and cleared by ToClear.
        /// </summary>
        private DBKey _key = null;

        //延时任务队列
        private LIFOTaskTimer _editLIFOTaskTimer;

        /// <summary>
        /// Ids of the selected records as last read by LoadData; every Group_Edit call sends this
        /// list.
        /// </summary>
        private List<long> SelectedUuid = new List<long>();

        //lock
        private Object _editLock = Pro.Common.MyTools.NewGuid();

        /// <summary>
        /// Keeps the panel and wires it at once; the panel is not usable for edits until a later
        /// ToLoadData run completes.
        /// </summary>
        public GroupEditHelper(GroupEdit aControl)
        {
            _view = aControl;
            Init();
        }

        /// <summary>
        /// 延时队列
        /// </summary>
        private void Init()
        {
            // In test mode neither the timer nor the handlers are created, and _isInitValue stays
            // false.
            if (Pro.Common.MyTools.IsTest)
                return;

            // Resets each control to empty and attaches its handler, then marks the helper ready
            // through _isInitValue at the end.
            try
            {
                //延迟时间
                _editLIFOTaskTimer = new LIFOTaskTimer(ReLoad);

                //事件
                _view.MouseLeftButtonDown += _view_MouseLeftButtonDown;

                _view.TextBox_Name.Text = "";
                _view.TextBox_Name.LostFocus += TextBox_Name_LostFocus;
                _view.TextBox_Name.KeyDown += TextBox_Name_KeyDown;

                _view.TextBox_Price.Text = "";
                _view.TextBox_Price.LostFocus += TextBox_Price_LostFocus;
                _view.TextBox_Price.KeyDown += TextBox_Price_KeyDown;

                _view.Button_NegativeWord.Content = "设置否定词";
                _view.Button_NegativeWord.Click += Button_NegativeWord_Click;

                // Pause items are CommonControlItem objects shown by Text and matched by Value;
                // SetControlSingle and the selection handler depend on this.
                _view.ComboBox_Pause.SelectedValuePath = "Value";
                _view.ComboBox_Pause.DisplayMemberPath = "Text";
                _view.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                _view.ComboBox_Pause.SelectedItem = null;
                _view.ComboBox_Pause.SelectionChanged += ComboBox_Pause_SelectionChanged;

                _view.Label_Status.Content = "";
                _isInitValue = true;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Clicking the panel background moves focus away from the text boxes, so a pending name or
        /// price edit is committed through LostFocus.
        /// </summary>
        private void _view_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                MoveFocusToParent(_view);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Sends a pause edit when the user picks an item; a null selection, set by the clear and
        /// batch methods, sends nothing.
        /// </summary>
        private void ComboBox_Pause_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!EditCheck())
                return;

            try
            {
                if (_view.ComboBox_Pause.SelectedItem != null)
                {
                    // The item's Value is cast to the EPause enum, which relies on the Value
                    // fields of PauseSource.
                    CommEnum.EPause tmpValue = (CommEnum.EPause)(_view.ComboBox_Pause.SelectedItem as CommonControlItem).Value;

                    //单个
                    if (_model != null)
                    {
                        // For one record the edit is sent only when the value differs; this also
                        // keeps the selection made by SetControlSingle from issuing an edit.
                        if (_model.Pause != tmpValue)
                        {
                            EditCommand.Group_Edit(_key, SelectedUuid, "Pause", tmpValue);
                        }
                    }
                    else
                    {
                        // For several records every non-null pick is sent as "PauseMulti", since
                        // there is no single current value to compare against.
                        EditCommand.Group_Edit(_key, SelectedUuid, "PauseMulti", tmpValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Opens the negative-word dialog modally for the current key and selection and then sends
        /// the result as an edit if it changes anything.
        /// </summary>
        private void Button_NegativeWord_Click(object sender, RoutedEventArgs e)
        {
            if (!EditCheck())
                return;

            try
            {
                GroupNegativeWord negativeWord = new GroupNegativeWord(_key, SelectedUuid);
                negativeWord.Owner = System.Windows.Application.Current.MainWindow;
                negativeWord.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                negativeWord.ShowDialog();

                // Cancelling the dialog leaves the data unchanged.
                if (!negativeWord.ReturnResult)
                    return;

                NegativeWordModel tmpNegativeWordModel = negativeWord.ReturnData;

                if (_model != null)
                {
                    //替换的单个
                    if (tmpNegativeWordModel.EditType == NegativeWordEditType.Replace)
                    {
                        //许范否定序列化
                        string tmpNegative = Pro.Common.JsonHelper.SerializeObject(tmpNegativeWordModel.ReplaceNegative);
                        // Both lists are serialized to JSON so they can be compared with the JSON
                        // strings stored on the record.
                        string tmpExactNegative = Pro.Common.JsonHelper.SerializeObject(tmpNegativeWordModel.ReplaceExactNegative);

                        // A replace is sent as "NegativeWord" only if either serialized list
                        // differs from the stored one.
                        if ((this._model.Negative != tmpNegative) || (this._model.ExactNegative != tmpExactNegative))
                        {
                            EditCommand.Group_Edit(_key, SelectedUuid, "NegativeWord", tmpNegativeWordModel);
                        }
                    }
                    else//新增的单个
                    {
                        // An add or delete for one record is sent as "NegativeWordMulti" only when
                        // at least one of the four add or delete lists has entries.
                        if (tmpNegativeWordModel.CommonExactNegativeAdd.Count > 0 || tmpNegativeWordModel.CommonExactNegativeDelete.Count > 0
                            || tmpNegativeWordModel.CommonNegativeAdd.Count > 0 || tmpNegativeWordModel.CommonNegativeDelete.Count > 0)
                        {
                            EditCommand.Group_Edit(_key, SelectedUuid, "NegativeWordMulti", tmpNegativeWordModel);
                        }
                    }
                }
                else
                {
                    // With several records selected, the dialog result is always sent as a batch
                    // edit without comparison.
                    EditCommand.Group_Edit(_key, SelectedUuid, "NegativeWordMulti", tmpNegativeWordModel);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Enter moves focus off the price box, which raises LostFocus and commits the value.
        /// </summary>
        private void TextBox_Price_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (Keyboard.IsKeyDown(Key.Enter))
                    MoveFocusToParent(_view.TextBox_Price);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Parses and rounds the price, then sends it as a single-record or batch edit if it
        /// changed.
        /// </summary>
        private void TextBox_Price_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!EditCheck())
                return;

            try
            {
                string tmpStrName = _view.TextBox_Price.Text.Trim();

                // An empty or blank box means a price of 0.
                double tmpPrice = 0;
                if (string.IsNullOrEmpty(tmpStrName))
                    tmpPrice = 0;
                else
                    tmpPrice = Pro.Common.MyConvert.ToDouble(Pro.Common.MyConvert.ToDouble(tmpStrName).ToString("f2"));

                if (_model != null)
                {
                    // For one record, the rounded price is compared with the stored price, so
                    // retyping the same value sends nothing.
                    if (_model.Price != tmpPrice)
                    {
                        EditCommand.Group_Edit(_key, SelectedUuid, "Price", tmpPrice);
                    }
                }
                else
                {
                    // For several records, the comparison uses the last batch price, which is
                    // stored before sending so that it is not sent twice.
                    if (_tmpModel.Price != tmpPrice)
                    {
                        _tmpModel.Price = tmpPrice;

                        EditCommand.Group_Edit(_key, SelectedUuid, "PriceMulti", tmpPrice);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Enter moves focus off the name box, which raises LostFocus and commits the name.
        /// </summary>
        private void TextBox_Name_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (Keyboard.IsKeyDown(Key.Enter))
                    MoveFocusToParent(_view.TextBox_Name);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Sends the trimmed name as a single-record or batch edit when it differs from the value
        /// it is compared against.
        /// </summary>
        private void TextBox_Name_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!EditCheck())
                return;

            try
            {
                string tmpStrName = _view.TextBox_Name.Text.Trim();
                if (_model != null)
                {
                    // Only a real change for the single record is sent, as "Name".
                    if (_model.Name != tmpStrName)
                    {
                        EditCommand.Group_Edit(_key, SelectedUuid, "Name", tmpStrName);
                    }
                }
                else
                {
                    // The batch name is stored in _tmpModel first, so that blurring again with the
                    // same text sends no second "NameMulti".
                    if (_tmpModel.Name != tmpStrName)
                    {
                        _tmpModel.Name = tmpStrName;

                        EditCommand.Group_Edit(_key, SelectedUuid, "NameMulti", tmpStrName);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 延时加载指定key的数据
        /// </summary>
        /// <param name="aKey">数据key</param>
        public void ToLoadData(DBKey aKey)
        {
            // Blocks edits at once and stores the key, then queues a task; a null key queues a
            // null parameter, which makes ReLoad clear and disable the panel.
            try
            {
                _isLoad = false;

                _key = aKey;

                if (aKey == null)
                {
                    LIFOTaskState tmpState = new LIFOTaskState(null);
                    this._editLIFOTaskTimer.AddTask(tmpState);
                }
                else
                {
                    // The key is wrapped as the first element of the task parameters, where ReLoad
                    // reads it back.
                    LIFOTaskState tmpState = new LIFOTaskState(new object[] { this._key });
                    this._editLIFOTaskTimer.AddTask(tmpState);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 延时加载
        /// </summary>
        /// <param name="state"></param>
        private void ReLoad(LIFOTaskState state)
        {
            // Callback of the task timer; it loads the key from the task or clears the panel, and
            // it skips the work if the task was cancelled in the meantime.
            if (Pro.Common.MyTools.IsTest)
                return;

            try
            {
                // A task that carries parameters means a key was given, so the record is loaded;
                // otherwise the panel is cleared.
                if (state != null && state.TaskParam != null)
                {
                    if (state.TaskCancel)
                        return;
                    DBKey key = state.TaskParam[0] as DBKey;

                    //开始-不影响UI线程
                    if (state.TaskCancel)
                        return;

                    // The lock prevents two loads, or a load and a clear, from overlapping on the
                    // shared fields.
                    lock (_editLock)
                    {
                        this.LoadData(key);
                    }
                }
                else
                {
                    //开始-不影响UI线程
                    if (state.TaskCancel)
                        return;

                    lock (_editLock)
                    {
                        // Clearing also resets _key to null, so EditCheck stays false until
                        // another key is loaded.
                        ToClear();
                        EnableControl(false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="key"></param>
        private void LoadData(DBKey key)
        {
            // Reads the selection and fills the panel for zero, one or several records, and sets
            // _isLoad only on the one-record and several-record paths.
            if (!Pro.Common.MyTools.IsTest)
            {
                try
                {
                    // Fresh list each time, so SelectedUuid never keeps the previous selection
                    // when GetSelectedUuid is null.
                    SelectedUuid = new List<long>();
                    if (GetSelectedUuid != null)
                        SelectedUuid = GetSelectedUuid();

                    // An empty selection clears the panel, which also resets _key, and disables
                    // it.
                    if (SelectedUuid == null || SelectedUuid.Count == 0)
                    {
                        ToClear();
                        EnableControl(false);
                        return;
                    }

                    //多个
                    if (SelectedUuid.Count > 1)
                    {
                        //始终可用
                        EnableControl(true);
                        // Batch fields are reset only when the selection fingerprint changes, so
                        // values already typed for the same selection are kept between reloads.
                        string tmpSelectedStr = SelectedCalculate(SelectedUuid);

                        //比较是否发生变化
                        if (tmpSelectedStr != this._tmpKey)
                        {
                            this._tmpKey = tmpSelectedStr;
                            //清空原来加载的数据
                            this._tmpModel = new MGroup();
                            // Batch mode shows empty fields and a null pause item, so nothing is
                            // sent until the user enters a value.
                            SetControlMulti();
                        }

                        //写入日志
                        GroupLog(null);

                        // A null _model is what routes later edits to the "Multi" variants.
                        this._model = null;
                        this._isLoad = true;
                    }
                    else if (SelectedUuid.Count == 1)
                    {
                        //始终可用
                        EnableControl(true);
                        // Loads the single record by its id; if none is found, _model stays null
                        // and the panel keeps its previous text.
                        _model = BGroup.GetByIndex(key, SelectedUuid[0]);
                        if (_model != null)
                        {
                            //写入日志
                            GroupLog(_model);
                            SetControlSingle(this._model);
                        }

                        // Batch state is dropped so that a later multi-selection starts fresh.
                        this._tmpKey = "";
                        this._tmpModel = null;
                        this._isLoad = true;
                    }
                }
                catch (System.Exception ex)
                {
                    LogHelper.Instance().Print.Error(ex);
                }
            }
        }

        /// <summary>
        /// 多选择key
        /// </summary>
        /// <param name="aSelectedUuid"></param>
        /// <returns></returns>
        private string SelectedCalculate(List<long> aSelectedUuid)
        {
            // Builds a short fingerprint from the count and the first, middle and last ids; for
            // example [5, 8, 9, 12] has half 2 and gives "4:idx1=5 ,idx2=9 ,idx3=12".
            string tmpSelected = "";
            try
            {
                switch (aSelectedUuid.Count)
                {
                    //1个
                    case 1:
                        tmpSelected = aSelectedUuid.Count + ":idx1=" + aSelectedUuid[0];
                        break;
                    //2个
                    case 2:
                        tmpSelected = aSelectedUuid.Count + ":idx1=" + aSelectedUuid[0] + " ,idx2=" + aSelectedUuid[1];
                        break;
                    //3个及以上
                    default:
                        // Integer division picks the middle element; for 3 ids the half is 1, the
                        // second id.
                        int tmpHalf = aSelectedUuid.Count / 2;
                        tmpSelected = aSelectedUuid.Count + ":idx1=" + aSelectedUuid[0] + " ,idx2=" + aSelectedUuid[tmpHalf] + " ,idx3=" + aSelectedUuid[aSelectedUuid.Count - 1];
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            // Returns an empty string if building the fingerprint throws, so an error still yields
            // a value to compare.
            return tmpSelected;
        }

        /// <summary>
        /// 检查对象
        /// </summary>
        public bool EditCheck()
        {
            try
            {
                // Edits are allowed only when all five conditions hold: the load is done, Init has
                // finished, the selection is non-empty and a key is set.
                if (this._isLoad && this._isInitValue && this.SelectedUuid != null && this.SelectedUuid.Count > 0 && this._key != null)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 清除信息
        /// </summary>
        public void ToClear()
        {
            // Resets the key, the selection, the single model and the batch state together, so
            // that EditCheck fails until the next load.
            this._key = null;
            this.SelectedUuid.Clear();

            this._model = null;
            this._tmpKey = "";
            this._tmpModel = null;

            //清除日志列表
            GroupLog(null);

            //UI
            ClearControlData();
        }

        /// <summary>
        /// 激活控件
        /// </summary>
        public void EnableControl(bool value)
        {
            try
            {
                // The enabled state is set through the view's dispatcher with InvokeHelper, since
                // ReLoad may not run on the UI thread.
                Editor.Domain.Common.InvokeHelper.Invoke(_view, () =>
                {
                    _view.IsEnabled = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 分组日志
        /// </summary>
        /// <param name="aModel"></param>
        private void GroupLog(MGroup aModel)
        {
            // Fills the panel's error list from the record's status fields and skips the work in
            // test mode.
            if (Pro.Common.MyTools.IsTest)
                return;

            try
            {
                if (aModel == null)
                {
                    Editor.Domain.Common.InvokeHelper.Invoke(_view, () =>
                    {
                        _view.Record_Error.ErrorSource = new List<string>();
                    }, DispatcherPriority.Normal);
                    return;
                }

                List<string> errors = new List<string>();

                // A non-zero status code adds the message that ErrorManager gives for it.
                if (aModel.ConflictsStatus != 0)
                    errors.Add(ErrorManager.GetValidationResult(aModel.ConflictsStatus).Message);

                if (aModel.RepeatStatus != 0)
                    errors.Add(ErrorManager.GetValidationResult(aModel.RepeatStatus).Message);

                // LocalStatus is JSON for a list of status entries, and each entry adds the
                // message for its ErrorCode.
                var MoredStatus = Pro.Common.JsonHelper.Deserialize<List<LocalStatusModel>>(aModel.LocalStatus);
                if (MoredStatus != null && MoredStatus.Count > 0)
                {
                    foreach (var item in MoredStatus)
                    {
                        errors.Add(ErrorManager.GetValidationResult(item.ErrorCode).Message);
                    }
                }

                Editor.Domain.Common.InvokeHelper.Invoke(_view, () =>
                {
                    _view.Record_Error.ErrorSource = errors;
                }, DispatcherPriority.Normal);
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error(e);
            }
        }

        #region UI

        /// <summary>
        /// 清除界面控件的数据
        /// </summary>
        public void ClearControlData()
        {
            // Resets the text boxes, the negative-word button, the status label and the pause
            // selection to the empty state.
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(_view, () =>
                {
                    _view.TextBox_Name.Text = "";
                    _view.TextBox_Price.Text = "";

                    _view.Button_NegativeWord.Content = "设置否定词";

                    _view.Label_Status.Content = "";
                    _view.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置控件为多选状态
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                // Batch mode: the fields are left empty instead of showing one record's values,
                // and the labels show batch wording.
                Editor.Domain.Common.InvokeHelper.Invoke(_view, () =>
                {
                    _view.TextBox_Name.Text = "";
                    _view.TextBox_Price.Text = "";

                    _view.Button_NegativeWord.Content = "批量否定词";

                    _view.Label_Status.Content = "批量修改";
                    _view.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载选中单用户界面
        /// </summary>
        /// <param name="model">类型</param>
        private void SetControlSingle(MGroup model)
        {
            // Shows one record's name, its price formatted with two decimals, its negative-word
            // counts, its online status and its pause item.
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(_view, () =>
                {
                    _view.TextBox_Name.Text = model.Name;
                    _view.TextBox_Price.Text = model.Price.ToString("f2");

                    var tmpNegative = Pro.Common.JsonHelper.Deserialize<List<string>>(model.Negative);
                    var tmpExactNegative = Pro.Common.JsonHelper.Deserialize<List<string>>(model.ExactNegative);

                    // If both negative-word lists are missing or empty, the button shows the
                    // default text; otherwise it shows both counts.
                    if ((tmpNegative == null || tmpNegative.Count == 0) && (tmpExactNegative == null || tmpExactNegative.Count == 0))
                    {
                        _view.Button_NegativeWord.Content = "设置否定词";
                    }
                    else
                    {
                        // A null list counts as 0; for example, 3 negative words and no exact list
                        // give "否定词(3) 否定精确(0)".
                        int tmpNegativeCount = tmpNegative == null ? 0 : tmpNegative.Count;
                        int tmpExactNegativeCount = tmpExactNegative == null ? 0 : tmpExactNegative.Count;
                        string tmpNegativeContent = string.Format("否定词({0}) 否定精确({1})", tmpNegativeCount, tmpExactNegativeCount);
                        _view.Button_NegativeWord.Content = tmpNegativeContent;
                    }

                    // The status label takes the display data attached to the OnlineStatus enum
                    // value.
                    _view.Label_Status.Content = Pro.Common.EnumExtensions.GetAttachBinderData(model.OnlineStatus);

                    // The pause item is found by comparing integer values; if nothing matches, the
                    // current selection stays as it was.
                    foreach (var item in _view.ComboBox_Pause.ItemsSource)
                    {
                        if ((int)(item as CommonControlItem).Value == (int)model.Pause)
                        {
                            _view.ComboBox_Pause.SelectedItem = item as CommonControlItem;
                            break;
                        }
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置焦点
        /// </summary>
        /// <param name="aElement"></param>
        private void MoveFocusToParent(FrameworkElement aElement)
        {
            // Climbs from the element's parent until it finds a focusable ancestor or runs out,
            // then makes that ancestor the focused element of the element's focus scope.
            if(_view!=null)
            {
                Editor.Domain.Common.InvokeHelper.Invoke(_view, () =>
                {
                    FrameworkElement parent = (FrameworkElement)aElement.Parent;
                    // Non-focusable ancestors are skipped so that focus lands on an element that
                    // can take it; if none is found, parent ends as null.
                    while (parent != null && parent is IInputElement && !((IInputElement)parent).Focusable)
                    {
                        parent = (FrameworkElement)parent.Parent;
                    }

                    DependencyObject scope = FocusManager.GetFocusScope(aElement);
                    // Moving logical focus away from a text box raises its LostFocus, and that is
                    // what commits the typed value.
                    FocusManager.SetFocusedElement(scope, parent as IInputElement);
                }, DispatcherPriority.Normal);           
            }      
        }

        #endregion
    }
}
