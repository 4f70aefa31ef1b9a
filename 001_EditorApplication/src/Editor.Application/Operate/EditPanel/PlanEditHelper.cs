/*
 * Connects the plan edit panel's controls to stored plan data and turns the user's changes into
 * Command.EditCommand.Plan_Edit calls for the selected ids. Loading starts at ToLoadData, which
 * queues a task on the LIFOTaskTimer. The timer calls LoadTask, which runs LoadData or ToClear
 * under _lockObject. LoadData reads the ids through GetSelectedUuid and then does one of three
 * things: it clears and disables the panel, fills the controls from one plan read with
 * BPlan.GetByIndex, or switches to multi-select mode. Each edit handler is gated by EditCheck.
 * With one plan it sends the plain property name only when the value differs from _currentPlan;
 * with several it sends a "Flag"-suffixed name, and _multiPlan keeps the last text values so they
 * are not sent twice. All control writes go through InvokeHelper.Invoke with Normal dispatcher
 * priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Editor.Application.Operate.Advanced;
using Pro.GardeLio;
using Pro.Common;

namespace Editor.Application.Operate.EditPanel
{
    //要使用MVVM的原因是，多选用户控件时需要同步显示一个项目的数据；
    //缺点是，需要和VIEW的控件一一对应且需要程序员自己写，但这个界面客户端不会经常改动；
    public class PlanEditHelper
    {
        /// <summary>
        /// 编辑面板的父UI
        /// </summary>
        private PlanEdit _planEdit;

        /// <summary>
        /// 获取选择的UUID
        /// </summary>
        public Func<List<long>> GetSelectedUuid;

        /// <summary>
        /// 当前UI数据缓存
        /// </summary>
        private MPlan _currentPlan;

        /// <summary>
        /// 用于记录上一次多选的数据,后面与本次比较，看是否是相同的多选对象，如果是就不需要刷新多个的数据了(并且暂停刷新显示)
        /// </summary>
        private string _lastMultiSelectKey = "";

        /// <summary>
        /// 缓存多选时的数据
        /// </summary>
        private MPlan _multiPlan;

        /// <summary>
        /// 数据加载是否完成
        /// </summary>
        private bool _isLoaded;

        /// <summary>
        /// 初始化完成标志
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// 用于显示的db对象
        /// </summary>
        private DBKey _dbKey;

        /// <summary>
        /// 推广计划定时处理线程
        /// </summary>
        private LIFOTaskTimer _taskTimer;

        /// <summary>
        /// 当前选择的用于显示的项目UUID
        /// </summary>
        private List<long> _selectedUuids = new List<long>();

        /// <summary>
        /// 保证多线程锁之间不会影响
        /// </summary>
        private object _lockObject = MyTools.NewGuid();

        /// <summary>
        /// Stores the panel and wires it up at once. GetSelectedUuid is a public delegate set
        /// afterwards by the owner; if it is still null when data loads, LoadData sees no selection
        /// and clears the panel.
        /// </summary>
        public PlanEditHelper(PlanEdit aControl)
        {
            _planEdit = aControl;
            // Init reads every control through _planEdit, so the field has to be assigned first.
            Init();
        }

        /// <summary>
        /// Puts each control into its empty default state before subscribing its handler, then sets
        /// _isInitialized. Because the defaults are written before any handler is attached, they
        /// raise no edit events.
        /// </summary>
        private void Init()
        {
            try
            {
                // LoadTask is the callback the timer runs for each queued LIFOTaskState;
                // ToLoadData is the only place in this class that adds tasks.
                _taskTimer = new LIFOTaskTimer(LoadTask);

                //编辑框有，更改状态为光标离开时
                _planEdit.MouseLeftButtonDown += PlanEdit_MouseLeftButtonDown;

                //推广计划名
                _planEdit.TextBox_Name.Text = "";
                // The name is committed on LostFocus; KeyDown only turns Enter into a focus move,
                // which in turn raises LostFocus.
                _planEdit.TextBox_Name.LostFocus += TextBox_Name_LostFocus;
                _planEdit.TextBox_Name.KeyDown += TextBox_Name_KeyDown;

                //日预算
                _planEdit.TextBox_Budget.Text = "";
                // The budget uses the same commit-on-LostFocus pattern as the name, with extra
                // handling of zero and the no-limit check box.
                _planEdit.TextBox_Budget.LostFocus += TextBox_Budget_LostFocus;
                _planEdit.TextBox_Budget.KeyDown += TextBox_Budget_KeyDown;

                //点击溢价
                _planEdit.TextBox_PriceRatio.Text = "";
                // The price ratio is committed on LostFocus, with Enter moving focus away to
                // trigger it.
                _planEdit.TextBox_PriceRatio.LostFocus += TextBox_PriceRatio_LostFocus;
                _planEdit.TextBox_PriceRatio.KeyDown += TextBox_PriceRatio_KeyDown;

                //不设上限
                _planEdit.CheckBox_IsNotLimit.IsChecked = false;
                // Checked sends a zero budget; Unchecked sends nothing and only hands the text box
                // back to the user.
                _planEdit.CheckBox_IsNotLimit.Checked += CheckBox_IsNotLimit_Checked;
                _planEdit.CheckBox_IsNotLimit.Unchecked += CheckBox_IsNotLimit_Unchecked;

                //投放时间
                _planEdit.Button_Schedule.Content = "投放时间";
                // Schedule, regions and negative words are edited in modal dialogs opened from
                // these buttons; the button captions only show a summary.
                _planEdit.Button_Schedule.Click += Button_Schedule_Click;

                //投放地域
                _planEdit.Button_Regions.Content = "投放地域";
                _planEdit.Button_Regions.Click += Button_Regions_Click;

                //否定关键词
                _planEdit.Button_NegativeWord.Content = "否定关键词";
                _planEdit.Button_NegativeWord.Click += Button_NegativeWord_Click;

                //SEM通投
                _planEdit.ComboBox_ADSublink.SelectedValuePath = "Value";
                _planEdit.ComboBox_ADSublink.DisplayMemberPath = "Text";
                // Every combo box lists CommonControlItem objects; handlers cast the item's Value
                // to the matching enum. Null selection is the cleared state, and handlers ignore
                // it.
                _planEdit.ComboBox_ADSublink.ItemsSource = CommonDataSource.ADSublinkSource;
                _planEdit.ComboBox_ADSublink.SelectedItem = null;
                _planEdit.ComboBox_ADSublink.SelectionChanged += ComboBox_ADSublink_SelectionChanged;

                //触发意向
                _planEdit.ComboBox_SearchIntention.SelectedValuePath = "Value";
                _planEdit.ComboBox_SearchIntention.DisplayMemberPath = "Text";
                _planEdit.ComboBox_SearchIntention.ItemsSource = CommonDataSource.SearchIntentionSource;
                _planEdit.ComboBox_SearchIntention.SelectedItem = null;
                _planEdit.ComboBox_SearchIntention.SelectionChanged += ComboBox_SearchIntention_SelectionChanged;

                //开始日期
                _planEdit.DatePicker_StartDate.SelectedDate = null;
                // Date pickers start with no date; a null date is ignored by their handlers.
                _planEdit.DatePicker_StartDate.SelectedDateChanged += DatePicker_StartDate_SelectedDateChanged;

                //结束日期
                _planEdit.DatePicker_EndDate.SelectedDate = null;
                _planEdit.DatePicker_EndDate.SelectedDateChanged += DatePicker_EndDate_SelectedDateChanged;

                //地域精确程度
                _planEdit.ComboBox_Precise.SelectedValuePath = "Value";
                _planEdit.ComboBox_Precise.DisplayMemberPath = "Text";
                _planEdit.ComboBox_Precise.ItemsSource = CommonDataSource.PreciseSource;
                _planEdit.ComboBox_Precise.SelectedItem = null;
                _planEdit.ComboBox_Precise.SelectionChanged += ComboBox_Precise_SelectionChanged;

                //是否暂停
                _planEdit.ComboBox_Pause.SelectedValuePath = "Value";
                _planEdit.ComboBox_Pause.DisplayMemberPath = "Text";
                _planEdit.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                _planEdit.ComboBox_Pause.SelectedItem = null;
                _planEdit.ComboBox_Pause.SelectionChanged += ComboBox_Pause_SelectionChanged;

                //状态显示
                _planEdit.Label_Status.Content = "";

                //标记为可用状态
                _isInitialized = true;
            }
            catch (Exception exp)
            {
                // If any step above throws, _isInitialized stays false, so EditCheck rejects every
                // later edit.
                LogHelper.Print.Error(exp);
                ;
            }
        }

        #region 事件处理

        //是否暂停
        private void ComboBox_Pause_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The edit handlers begin with EditCheck. ToLoadData sets _isLoaded to false
                // before queuing a load, so changes raised while data is being replaced are not
                // sent.
                if (!EditCheck())
                    return;

                // Clearing or resetting the panel sets SelectedItem to null, which raises this
                // event; a null selection sends nothing.
                if (_planEdit.ComboBox_Pause.SelectedItem == null)
                    return;

                var value = (EPause)(_planEdit.ComboBox_Pause.SelectedItem as CommonControlItem).Value;

                //比较数据是否相同，不相同下发修改
                if (_currentPlan != null)
                {
                    // One plan loaded: a command is sent only when the chosen value differs from
                    // the stored Pause, so re-selecting the current value is a no-op.
                    if (_currentPlan.Pause != value)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "Pause", value);
                }
                else
                {
                    // Several plans selected (_currentPlan is null): there is no single stored
                    // value to compare against, so every change is sent under the name
                    // "PauseFlag".
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "PauseFlag", value);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //地域精确程度
        private void ComboBox_Precise_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (_planEdit.ComboBox_Precise.SelectedItem == null)
                    return;

                var value = (EPrecise)(_planEdit.ComboBox_Precise.SelectedItem as CommonControlItem).Value;

                //比较数据是否相同，不相同下发修改
                if (_currentPlan != null)
                {
                    // Same rule as Pause: single selection sends "Precise" only on a real change.
                    if (_currentPlan.Precise != value)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "Precise", value);
                }
                else
                {
                    // Multi-select sends "PreciseFlag" for every change.
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "PreciseFlag", value);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //结束时间
        private void DatePicker_EndDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                // Clearing the picker gives a null date, which sends nothing.
                if (_planEdit.DatePicker_EndDate.SelectedDate.HasValue == false)
                    return;

                var value = _planEdit.DatePicker_EndDate.SelectedDate.Value;

                //比较数据是否相同，不相同下发修改
                if (_currentPlan != null)
                {
                    // Only the Date parts are compared, so a stored value with a time of day and a
                    // picked value on the same day count as equal and nothing is sent.
                    if (_currentPlan.EndDate.Date != value.Date)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "EndDate", value);
                }
                else
                {
                    // Multi-select uses the name "EndFlag", not "EndDateFlag".
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "EndFlag", value);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //开始时间
        private void DatePicker_StartDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (_planEdit.DatePicker_StartDate.SelectedDate.HasValue == false)
                    return;

                var value = _planEdit.DatePicker_StartDate.SelectedDate.Value;

                //比较数据是否相同，不相同下发修改
                if (_currentPlan != null)
                {
                    // Compares calendar dates only, as the end date handler does.
                    if (_currentPlan.StartDate.Date != value.Date)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "StartDate", value);
                }
                else
                {
                    // Multi-select uses the name "StartFlag".
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "StartFlag", value);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //SEM通投
        private void ComboBox_ADSublink_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (_planEdit.ComboBox_ADSublink.SelectedItem == null)
                    return;

                var ADSubType = (EADSublink)(_planEdit.ComboBox_ADSublink.SelectedItem as CommonControlItem).Value;
                var sdfsd = "";
                // Only the 合作广告 choice produces a value: a JSON list holding the single string
                // "{3}". Every other choice leaves the empty string, which is stored as is.
                if (ADSubType == EADSublink.合作广告)
                {
                    sdfsd = JsonHelper.SerializeObject(new List<string>() { "{3}" });//因为分出来后，都是搜索定向的广告位，必须加这个参数
                }

                //比较数据是否相同，不相同下发修改
                if (_currentPlan != null)
                {
                    // The comparison is on the stored JSON text. ShowPlan maps the value back to a
                    // combo item by checking whether ExtendAdType contains "{3}".
                    if (_currentPlan.ExtendAdType != sdfsd)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "ExtendAdType", sdfsd);
                }
                else
                {
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "ExtendAdTypeFlag", sdfsd);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //触发意向
        private void ComboBox_SearchIntention_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (_planEdit.ComboBox_SearchIntention.SelectedItem == null)
                    return;

                var value = (ESearchIntention)(_planEdit.ComboBox_SearchIntention.SelectedItem as CommonControlItem).Value;

                //比较数据是否相同，不相同下发修改
                if (_currentPlan != null)
                {
                    if (_currentPlan.SearchIntention != value)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "SearchIntention", value);
                }
                else
                {
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "SearchIntentionFlag", value);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //否定关键词
        private void Button_NegativeWord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                // The dialog gets the key and the selected ids and is shown modally, centred on
                // the main window.
                var win = new PlanNegativeWord(_dbKey, _selectedUuids);
                win.Owner = System.Windows.Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                win.ShowDialog();

                // A false ReturnResult means the dialog was cancelled; nothing is sent.
                if (win.ReturnResult == false)
                    return;

                //否定关键词/精确否定关键词 列表的数据 只要其中有一个改变就保存，否则不保存
                var edit = win.ReturnData;

                //比较数据是否相同，不相同下发修改
                if (_currentPlan != null)
                {
                    // Replace mode: both replacement lists are serialized to JSON and compared
                    // with the stored Negative and ExactNegative strings. If either differs, the
                    // whole edit object is sent.
                    if (edit.EditType == NegativeWordEditType.Replace)
                    {
                        var value1 = JsonHelper.SerializeObject(edit.ReplaceNegative);
                        var value2 = JsonHelper.SerializeObject(edit.ReplaceExactNegative);

                        //任一改变才会发送消息
                        if (_currentPlan.Negative != value1 || _currentPlan.ExactNegative != value2)
                        {
                            // Every branch of this handler sends the edit object itself under
                            // "NegativeWordFlag", including the single-selection branches.
                            Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "NegativeWordFlag", edit);
                        }
                    }
                    else
                    {
                        //只要有一个数据，就可以保存
                        if (edit.CommonExactNegativeAdd.Count != 0 || edit.CommonExactNegativeDelete.Count != 0 || edit.CommonNegativeAdd.Count != 0 || edit.CommonNegativeDelete.Count != 0)
                        {
                            // Any other edit type carries add and delete lists; it is sent only
                            // when at least one of the four lists is non-empty.
                            Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "NegativeWordFlag", edit);
                        }
                    }
                }
                else
                {
                    // Multi-select: whatever the dialog returned is sent without comparison.
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "NegativeWordFlag", edit);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //投放地域
        private void Button_Regions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                PlanRegions win;
                // Single selection opens the dialog with the plan's current Regions string.
                if (_currentPlan != null)
                {
                    win = new PlanRegions(_currentPlan.Regions);
                }
                else
                {
                    // With several plans there is no common value, so the dialog starts from an
                    // empty regions string.
                    win = new PlanRegions("");//使用一个空地域表示修改了的
                }

                win.Owner = System.Windows.Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                win.ShowDialog();

                if (win.ReturnResult == false)
                    return;

                var storStr = win.ReturnData;
                if (_currentPlan != null)
                {
                    // The dialog's returned string is compared as text with the stored Regions,
                    // and a command is sent only on a difference.
                    if (_currentPlan.Regions != storStr)//比较数据是否相同，不相同下发修改
                    {
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "Regions", storStr);
                    }
                }
                else
                {
                    // Multi-select always sends the returned regions under "RegionsFlag".
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "RegionsFlag", storStr);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //投放时间
        private void Button_Schedule_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                PlanSchedule win;
                if (_currentPlan != null)
                {
                    // Single selection opens the dialog with the plan's current Schedule string.
                    win = new PlanSchedule(_currentPlan.Schedule);
                }
                else
                {
                    // Multi-select opens the dialog with an empty schedule string.
                    win = new PlanSchedule("");//使用一个空投放时间，变成全部显示，使用的是默认值
                }

                win.Owner = System.Windows.Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                win.ShowDialog();

                if (win.ReturnResult == false)
                    return;

                var storStr = win.ReturnData;
                if (_currentPlan != null)
                {
                    // Schedules are compared as stored strings; any textual difference sends a
                    // command.
                    if (_currentPlan.Schedule != storStr)//比较数据是否相同，不相同下发修改
                    {
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "Schedule", storStr);
                    }
                }
                else
                {
                    // Multi-select always sends the returned schedule under "ScheduleFlag".
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "ScheduleFlag", storStr);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //不设上限
        private void CheckBox_IsNotLimit_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                // Unchecking sends nothing. The box is re-enabled, emptied and focused, so the new
                // budget is sent later by TextBox_Budget_LostFocus once the user leaves it.
                _planEdit.TextBox_Budget.IsEnabled = true;
                _planEdit.TextBox_Budget.Text = "";
                _planEdit.TextBox_Budget.Focus();
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //不设上限
        private void CheckBox_IsNotLimit_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                // Zero is the stored form of "no limit"; ShowPlan shows any Budget of 0 with this
                // box checked and the text box disabled.
                _planEdit.TextBox_Budget.IsEnabled = false;
                _planEdit.TextBox_Budget.Text = "不设上限";

                var value = 0.00;

                //比较数据是否相同，不相同下发修改
                if (_currentPlan != null)
                {
                    // Single selection: the zero budget is sent only if the stored budget is not
                    // already 0.
                    if (_currentPlan.Budget != value)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "Budget", value);
                }
                else
                {
                    // Multi-select always sends 0 under "BudgetFlag". It does not update
                    // _multiPlan.Budget.
                    Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "BudgetFlag", value);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //点击溢价
        private void TextBox_PriceRatio_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                // Keyboard.IsKeyDown reads the current keyboard state rather than e.Key; other
                // keys pass through unchanged.
                if (Keyboard.IsKeyDown(Key.Enter))
                {
                    // Moving focus off the text box raises its LostFocus, which is where the value
                    // is committed.
                    MoveFocusToParent(_planEdit.TextBox_PriceRatio);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //推广计划名
        private void TextBox_Name_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (Keyboard.IsKeyDown(Key.Enter))
                {
                    // Enter commits the name the same way, by moving focus to a focusable
                    // ancestor.
                    MoveFocusToParent(_planEdit.TextBox_Name);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //"推广计划日预算"
        private void TextBox_Budget_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                if (Keyboard.IsKeyDown(Key.Enter))
                {
                    // Enter commits the budget the same way.
                    MoveFocusToParent(_planEdit.TextBox_Budget);
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //"点击溢价:"
        private void TextBox_PriceRatio_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                string sdfsdf = _planEdit.TextBox_PriceRatio.Text.Trim();
                double value = 0;
                // An empty box means a ratio of 0, which is then compared and possibly sent like
                // any other value.
                if (string.IsNullOrEmpty(sdfsdf))
                {
                    value = 0;
                }
                else
                {
                    // Converting to "f2" text and back rounds to two decimals. For example "3.456"
                    // becomes 3.456, then "3.46", then 3.46; that rounded value is what gets
                    // compared and sent.
                    value = MyConvert.ToDouble(MyConvert.ToDouble(sdfsdf).ToString("f2"));
                }

                if (_currentPlan != null)
                {
                    if (_currentPlan.PriceRatio != value)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "PriceRatio", value);
                }
                else
                {
                    // Multi-select compares with the _multiPlan cache, which LoadData recreates
                    // for each new selection key. After a send the cache holds the value, so
                    // leaving the box again with the same text sends nothing.
                    if (_multiPlan.PriceRatio != value)
                    {
                        _multiPlan.PriceRatio = value;
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "PriceRatioFlag", value);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //"触发推广计划日预算"
        private void TextBox_Budget_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                // If the mouse is over the no-limit check box (matched by Name), the text is not
                // committed here. The pending click goes to the check box, whose Checked handler
                // sends the zero budget.
                var eladaf = Editor.Domain.Common.GetElementHelper.GetElementUnderMouse<CheckBox>();
                if (eladaf != null && eladaf.Name == _planEdit.CheckBox_IsNotLimit.Name)
                {
                    return;
                }

                string sdfsdf = _planEdit.TextBox_Budget.Text.Trim();
                double value = 0;
                // Empty text is treated as 0 and falls into the zero branch below.
                if (string.IsNullOrEmpty(sdfsdf))
                {
                    value = 0;
                }
                else
                {
                    // Rounded to two decimals as for the price ratio. For example "0.001" becomes
                    // "0.00", which is 0.
                    value = MyConvert.ToDouble(MyConvert.ToDouble(sdfsdf).ToString("f2"));
                }

                // A zero budget is never sent from this handler; checking the box raises
                // CheckBox_IsNotLimit_Checked, which sends it.
                if (value == 0)
                {
                    // With one plan, any zero checks the box. With several, it is checked only for
                    // non-empty text such as "0" or "0.001", so tabbing out of the still-empty
                    // multi-select box changes nothing.
                    if ((_currentPlan == null && string.IsNullOrEmpty(sdfsdf) == false) || _currentPlan != null)
                    {
                        _planEdit.CheckBox_IsNotLimit.IsChecked = true;
                    }
                    return;
                }

                if (_currentPlan != null)
                {
                    // A non-zero budget is sent for one plan only when it differs from the stored
                    // Budget.
                    if (_currentPlan.Budget != value)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "Budget", value);
                }
                else
                {
                    // In multi-select, a non-zero budget is sent only if it differs from the
                    // cached one, which is then updated.
                    if (_multiPlan.Budget != value)
                    {
                        _multiPlan.Budget = value;
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "BudgetFlag", value);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //触发"推广计划名:"
        private void TextBox_Name_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                    return;

                // The name is trimmed before comparison, so surrounding spaces alone never count
                // as a change. An empty name is compared and sent like any other.
                string value = _planEdit.TextBox_Name.Text.Trim();

                if (_currentPlan != null)
                {
                    if (_currentPlan.Name != value)
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "Name", value);
                }
                else
                {
                    // Multi-select suppresses repeats through _multiPlan.Name, as the price ratio
                    // and budget handlers do.
                    if (_multiPlan.Name != value)
                    {
                        _multiPlan.Name = value;
                        Command.EditCommand.Plan_Edit(_dbKey, _selectedUuids, "NameFlag", value);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //点击面板时将焦点移出编辑框
        private void PlanEdit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicking the panel background moves focus to the panel's nearest focusable
                // ancestor, so whichever text box was being edited loses focus and commits. This
                // handler does not check EditCheck.
                MoveFocusToParent(_planEdit);
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        #endregion

        #region 数据加载处理

        /// <summary>
        /// 触发数据为可用,可以触发数据更新
        /// </summary>
        /// <param name="aKey"></param>
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                // Edits stop at once: EditCheck fails until LoadData sets _isLoaded back to true.
                _isLoaded = false;
                _dbKey = aKey;

                //表示清空展示，且不进行后面的获取数据操作
                if (aKey == null)
                {
                    // A null key queues a task with no parameter, so clearing goes through the
                    // same queue as loads instead of running directly.
                    var task = new LIFOTaskState(null);
                    _taskTimer.AddTask(task);
                    return;
                }

                // The key is wrapped in an object array; LoadTask unpacks it from index 0.
                var newTask = new LIFOTaskState(new object[] { _dbKey });
                _taskTimer.AddTask(newTask);
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //加载数据
        private void LoadTask(LIFOTaskState aArg)
        {
            try
            {
                //如果还能执行说明，没有最新的进来更新
                if (aArg != null && aArg.TaskParam != null)
                {
                    //开始进入
                    if (aArg.TaskCancel)
                        return;
                    // TaskCancel is checked before and after unpacking, and the task returns
                    // without loading whenever it is set.
                    var newKey = ((object[])aArg.TaskParam)[0] as DBKey;

                    if (aArg.TaskCancel)
                        return;

                    // _lockObject keeps LoadData and ToClear from running at the same time for
                    // this helper.
                    lock (_lockObject)
                    {
                        LoadData(newKey);
                    }
                }
                else
                {
                    //开始进入
                    if (aArg.TaskCancel)
                        return;
                    lock (_lockObject)
                    {
                        // Tasks with no parameter clear all state and disable the panel.
                        ToClear();
                        EnableControl(false);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        //数据加载
        private void LoadData(DBKey aKey)
        {
            try
            {
                // Starts from an empty list, replaced by the delegate's result when one is set. A
                // null or empty result clears and disables the panel.
                _selectedUuids = new List<long>();

                if (GetSelectedUuid != null)
                    _selectedUuids = GetSelectedUuid();

                //01.0判断是否有选择对象，没有则无效
                if (_selectedUuids == null || _selectedUuids.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }

                //是多个的情况
                if (_selectedUuids.Count > 1)
                {
                    // Multi-select: the panel is enabled, but the error list is emptied because
                    // errors belong to single plans.
                    EnableControl(true);
                    //冲突显示
                    ShowErrors(null);
                    //获取当前多个的标志
                    string newSelectMuliText = GetSelectionKey(_selectedUuids);
                    // The key is built from the count, first, middle and last ids. If it matches
                    // the previous multi-select, the controls and _multiPlan are left alone, so
                    // what the user typed and the repeat cache survive a reload.
                    if (newSelectMuliText != _lastMultiSelectKey)
                    {
                        _lastMultiSelectKey = newSelectMuliText;
                        _multiPlan = new MPlan();
                        SetControlMulti();
                    }
                    //赋值
                    _currentPlan = null;
                    // Setting _currentPlan to null just above is what sends every edit handler
                    // down its multi-select Flag branch.
                    _isLoaded = true;
                    return;
                }

                //只有一个，可以进行开始加载了
                if (_selectedUuids.Count == 1)
                {
                    EnableControl(true);
                    // Reads the single plan by key and id. If none is found, the panel is enabled
                    // but its controls keep their previous contents.
                    _currentPlan = BPlan.GetByIndex(aKey, _selectedUuids[0]);
                    if (_currentPlan != null)
                    {
                        //先处理异常提示
                        ShowErrors(_currentPlan);

                        //加载列表数据
                        ShowPlan(_currentPlan);
                    }

                    //移除多选等
                    _lastMultiSelectKey = "";
                    // The multi-select cache and key are dropped, so the next multi-select always
                    // rebuilds its controls.
                    _multiPlan = null;

                    _isLoaded = true;

                    return;
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        /// <summary>
        /// 提取当前选择的标志
        /// </summary>
        /// <returns></returns>
        private string GetSelectionKey(List<long> aSelectedUuid)
        {
            // Builds the text key described in LoadData. For example [5] gives "1条：5", [5, 9]
            // gives "2条：5 和 9", and [5, 9, 12, 20] gives "4条：5 ~ 12 ~ 20".
            string hashCode = "";
            try
            {
                if (aSelectedUuid.Count == 1)
                {
                    hashCode = aSelectedUuid.Count + "条：" + aSelectedUuid[0].ToString();
                }
                else if (aSelectedUuid.Count == 2)
                {
                    hashCode = aSelectedUuid.Count + "条：" + aSelectedUuid[0].ToString() + " 和 " + aSelectedUuid[1].ToString();
                }
                else
                {
                    // Integer division picks the middle index: 4 ids give index 2, and 5 ids also
                    // give index 2.
                    int mid = aSelectedUuid.Count / 2;
                    hashCode = aSelectedUuid.Count + "条：" + aSelectedUuid[0].ToString() + " ~ " + aSelectedUuid[mid].ToString() + " ~ " +
                               aSelectedUuid[aSelectedUuid.Count - 1].ToString();
                }
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }

            return hashCode;
        }

        /// <summary>
        /// 判断当前是否可用
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            try
            {
                // All five conditions must hold: data loaded, Init finished, a non-empty
                // selection, and a key. ToClear nulls the key, so any handler raised during
                // clearing returns here.
                return _isLoaded == true && _isInitialized == true && _selectedUuids != null && _selectedUuids.Count > 0 && _dbKey != null;
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }

            return false;
        }

        /// <summary>
        /// 当前数据清空
        /// </summary>
        public void ToClear()
        {
            // State is reset before the controls are touched. Handlers raised by ClearControlData
            // therefore fail EditCheck and send nothing.
            _dbKey = null;
            if (_selectedUuids != null)
                _selectedUuids.Clear();

            _currentPlan = null;
            _lastMultiSelectKey = "";
            _multiPlan = null;

            ShowErrors(null);
            // This does not disable the panel; the callers in this class follow it with
            // EnableControl(false).
            ClearControlData();
        }

        /// <summary>
        /// 设置编辑面板是否可用
        /// </summary>
        public void EnableControl(bool value)
        {
            try
            {
                // Runs through InvokeHelper, like every other control write in this class.
                Editor.Domain.Common.InvokeHelper.Invoke(_planEdit, () =>
                {
                    _planEdit.IsEnabled = value;
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        #endregion

        #region 控制数据更新

        /// <summary>
        /// 显示异常提示信息
        /// </summary>
        private void ShowErrors(MPlan plan)
        {
            try
            {
                // A null plan empties the error list; the single-select path passes the loaded
                // plan instead.
                if (plan == null)
                {
                    Editor.Domain.Common.InvokeHelper.Invoke(_planEdit, () =>
                    {
                        _planEdit.Record_Error.ErrorSource = new List<string>();
                    }, System.Windows.Threading.DispatcherPriority.Normal);

                    return;
                }

                List<string> errors = new List<string>();

                //添加冲突
                if (plan.ConflictsStatus != 0)
                {
                    // A non-zero ConflictsStatus adds the message ErrorManager gives for that
                    // code.
                    errors.Add(ErrorManager.GetValidationResult(plan.ConflictsStatus).Message);
                }

                //添加重复
                if (plan.RepeatStatus != 0)
                {
                    // A non-zero RepeatStatus adds its message in the same way.
                    errors.Add(ErrorManager.GetValidationResult(plan.RepeatStatus).Message);
                }

                //添加其他错误
                var oldlocal = JsonHelper.Deserialize<List<LocalStatusModel>>(plan.LocalStatus);
                // LocalStatus holds a JSON list; each entry adds one message for its ErrorCode. A
                // null or empty list adds nothing.
                if (oldlocal != null && oldlocal.Count > 0)
                {
                    foreach (var vv in oldlocal)
                    {
                        errors.Add(ErrorManager.GetValidationResult(vv.ErrorCode).Message);
                    }
                }

                // A new list is assigned instead of changing the old one, so the control receives
                // a fresh ErrorSource.
                Editor.Domain.Common.InvokeHelper.Invoke(_planEdit, () =>
                {
                    _planEdit.Record_Error.ErrorSource = errors;
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                // Resets the same controls to the same defaults as Init. These writes do raise
                // handlers; the combo boxes and pickers return early on a null value.
                Editor.Domain.Common.InvokeHelper.Invoke(_planEdit, () =>
                {
                    _planEdit.TextBox_Name.Text = "";

                    _planEdit.TextBox_Budget.Text = "";
                    _planEdit.TextBox_PriceRatio.Text = "";
                    _planEdit.CheckBox_IsNotLimit.IsChecked = false;

                    _planEdit.Button_Schedule.Content = "投放时间";
                    _planEdit.Button_Regions.Content = "投放地域";
                    _planEdit.Button_NegativeWord.Content = "否定关键词";

                    _planEdit.ComboBox_ADSublink.SelectedItem = null;
                    _planEdit.DatePicker_StartDate.SelectedDate = null;
                    _planEdit.DatePicker_EndDate.SelectedDate = null;
                    _planEdit.ComboBox_SearchIntention.SelectedItem = null;
                    _planEdit.ComboBox_Precise.SelectedItem = null;
                    _planEdit.ComboBox_Pause.SelectedItem = null;
                    _planEdit.Label_Status.Content = "";
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        /// <summary>
        /// 多选时只赋值多选时文字显示的那一个属性
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                // Clears every value so no single plan's data is shown. It also swaps the button
                // captions and status text to their multi-select wording and re-enables the budget
                // box, since the no-limit box is unchecked.
                Editor.Domain.Common.InvokeHelper.Invoke(_planEdit, () =>
                {
                    _planEdit.TextBox_Name.Text = "";

                    _planEdit.TextBox_Budget.Text = "";
                    _planEdit.TextBox_Budget.IsEnabled = true;
                    _planEdit.TextBox_PriceRatio.Text = "";
                    _planEdit.CheckBox_IsNotLimit.IsChecked = false;

                    _planEdit.Button_Schedule.Content = "显示时间设置";
                    _planEdit.Button_Regions.Content = "显示地域设置";
                    _planEdit.Button_NegativeWord.Content = "显示关键词设置";

                    _planEdit.ComboBox_ADSublink.SelectedItem = null;
                    _planEdit.DatePicker_StartDate.SelectedDate = null;
                    _planEdit.DatePicker_EndDate.SelectedDate = null;
                    _planEdit.ComboBox_SearchIntention.SelectedItem = null;
                    _planEdit.ComboBox_Precise.SelectedItem = null;
                    _planEdit.ComboBox_Pause.SelectedItem = null;

                    _planEdit.Label_Status.Content = "多个选择时不显示状态";
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        /// <summary>
        /// 加载显示数据
        /// </summary>
        /// <param name="model"></param>
        private void ShowPlan(MPlan model)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(_planEdit, () =>
                {
                    //01.推广计划名
                    _planEdit.TextBox_Name.Text = model.Name;

                    //02.日预算
                    if (model.Budget == 0)
                    {
                        _planEdit.TextBox_Budget.IsEnabled = false;
                        _planEdit.CheckBox_IsNotLimit.IsChecked = true;

                        _planEdit.TextBox_Budget.Text = "不设上限";
                    }
                    else
                    {
                        _planEdit.TextBox_Budget.IsEnabled = true;
                        _planEdit.CheckBox_IsNotLimit.IsChecked = false;

                        // Non-zero budgets are shown with two decimals, matching the rounding
                        // applied on input.
                        _planEdit.TextBox_Budget.Text = model.Budget.ToString("f2");
                    }

                    // An empty format string gives the default numeric text for the price ratio.
                    _planEdit.TextBox_PriceRatio.Text = model.PriceRatio.ToString("");

                    //03.投放时间
                    if (string.IsNullOrEmpty(model.Schedule))
                    {
                        _planEdit.Button_Schedule.Content = "投放时间";
                    }
                    else
                    {
                        // The schedule is recognised by comparing string.GetHashCode of the stored
                        // text with three configured values. Any other non-empty schedule is
                        // labelled custom.
                        var hashCode = model.Schedule.GetHashCode();

                        if (hashCode == DafaultValueConfig.ScheduleAllHashCode)
                        {
                            _planEdit.Button_Schedule.Content = "全部时间";
                        }
                        else if (hashCode == DafaultValueConfig.ScheduleWorkDayHashCode)
                        {
                            _planEdit.Button_Schedule.Content = "工作日";
                        }
                        else if (hashCode == DafaultValueConfig.ScheduleWeekendHashCode)
                        {
                            _planEdit.Button_Schedule.Content = "周末";
                        }
                        else
                        {
                            _planEdit.Button_Schedule.Content = "投放时间:自定义";
                        }
                    }

                    //04.投放地域
                    if (model.Regions == "全国")
                    {
                        // Only the exact string "全国" gets its own caption; any other non-empty
                        // value is labelled custom.
                        _planEdit.Button_Regions.Content = "全国";
                    }
                    else if (string.IsNullOrEmpty(model.Regions))
                    {
                        _planEdit.Button_Regions.Content = "投放地域";
                    }
                    else
                    {
                        _planEdit.Button_Regions.Content = "投放地域:自定义";
                    }

            //05.SEM通投
            var SEMTT = EADSublink.不通投;
            // The check lowers the case and then looks for "{3}". Anything without it, including
            // an empty value, maps to 不通投.
            if (string.IsNullOrEmpty(model.ExtendAdType) == false && model.ExtendAdType.ToLower().Contains("{3}"))
            {
                SEMTT = EADSublink.合作广告;
            }
            else
            {
                SEMTT = EADSublink.不通投;
            }
            // Selects the list item whose Value equals the chosen enum; if none matches, the
            // current selection is left as it was.
            foreach (CommonControlItem vv in _planEdit.ComboBox_ADSublink.ItemsSource)
                    {
                        if ((EADSublink)vv.Value == SEMTT)
                        {
                            _planEdit.ComboBox_ADSublink.SelectedItem = vv;
                            break;
                        }
                    }

                    //06.否定关键词
                    var word1 = JsonHelper.Deserialize<List<String>>(model.Negative);
                    var word2 = JsonHelper.Deserialize<List<String>>(model.ExactNegative);

                    if ((word1 == null || word1.Count == 0) && (word2 == null || word2.Count == 0))
                    {
                        _planEdit.Button_NegativeWord.Content = "否定关键词";
                    }
                    else
                    {
                        var num1 = word1 == null ? 0 : word1.Count;
                        var num2 = word2 == null ? 0 : word2.Count;
                        var ststr = string.Format("否定{0}词,精确{1}词", num1, num2);
                        _planEdit.Button_NegativeWord.Content = ststr;
                    }

                    //07.开始时间
                    _planEdit.DatePicker_StartDate.SelectedDate = model.StartDate.Date;

                    //08.结束时间
                    _planEdit.DatePicker_EndDate.SelectedDate = model.EndDate.Date;

                    //09.地域精确程度
                    foreach (CommonControlItem vv in _planEdit.ComboBox_Precise.ItemsSource)
                    {
                        // Matches the item by comparing its enum Value with the stored Precise;
                        // the Pause and SearchIntention loops below work the same way.
                        if ((EPrecise)vv.Value == model.Precise)
                        {
                            _planEdit.ComboBox_Precise.SelectedItem = vv;
                            break;
                        }
                    }

                    //10.是否暂停
                    foreach (CommonControlItem vv in _planEdit.ComboBox_Pause.ItemsSource)
                    {
                        if ((EPause)vv.Value == model.Pause)
                        {
                            _planEdit.ComboBox_Pause.SelectedItem = vv;
                            break;
                        }
                    }

                    //11.触发意向
                    foreach (CommonControlItem vv in _planEdit.ComboBox_SearchIntention.ItemsSource)
                    {
                        if ((ESearchIntention)vv.Value == model.SearchIntention)
                        {
                            _planEdit.ComboBox_SearchIntention.SelectedItem = vv;
                            break;
                        }
                    }

                    //12.状态
                    _planEdit.Label_Status.Content = model.OnlineStatus.GetAttachBinderData();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception exp)
            {
                LogHelper.Print.Error(exp);
                ;
            }
        }

        /// <summary>
        /// 通过指定元素,设置焦点
        /// </summary>
        /// <param name="element"></param>
        private void MoveFocusToParent(FrameworkElement element)
        {
            // Does nothing when there is no panel; otherwise the focus walk runs through
            // InvokeHelper.
            if (_planEdit != null)
            {
                Editor.Domain.Common.InvokeHelper.Invoke(_planEdit, () =>
                {
                    // The walk starts at the element's Parent, not at the element itself, so focus
                    // always leaves the element.
                    var parent = (FrameworkElement)element.Parent;
                    // Climbs the Parent chain until it reaches a focusable element or runs out of
                    // parents.
                    while (parent != null && parent is IInputElement && !((IInputElement)parent).Focusable)
                        parent = (FrameworkElement)parent.Parent;
                    DependencyObject scope = FocusManager.GetFocusScope(element);
                    // The ancestor found becomes the focused element of the original element's
                    // focus scope. This moves logical focus off the element and raises its
                    // LostFocus.
                    FocusManager.SetFocusedElement(scope, parent as IInputElement);
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        #endregion
    }
}
