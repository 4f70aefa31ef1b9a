/*
 * A popup window for adding one plan record to the database that mKey identifies. Three
 * sub-dialogs edit the negative words, regions and schedule; their results are kept in fields, and
 * the matching button captions are updated to summarize them. Save and Save-and-continue both
 * follow the same path: build an MPlan from the controls and those fields, check it with
 * BPlan.ToValid, pass it to AddCommand.PlanAdd with a callback, then hide the window. The window
 * is closed later, from the callback, not on the click. The Save-and-continue callback also calls
 * AddGroupUnderPlans with the returned uuids before it closes the window.
 */
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.ExControls.Windows;
using Pro.GardeLio;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// 添加计划
    /// </summary>
    public partial class PlanAdd : PopupWindow
    {
        #region==变量==
        /// <summary>
        /// 否定词
        /// </summary>
        private AddNegativeWordModel mNegativeWord = new AddNegativeWordModel();
        /// <summary>
        /// 地域
        /// </summary>
        private string mRegions = Define.DEFAULTREGIONS;
        /// <summary>
        /// 投放排期
        /// </summary>
        private string mSchedule = Define.DEFAULTSCHEDULE;
        /// <summary>
        /// 数据库标识
        /// </summary>
        private DBKey mKey;
        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="aKey">数据库标识</param>
        public PlanAdd(DBKey aKey)
        {
            // The generated controls must exist before Init runs, because Init wires events on
            // them and fills them.
            InitializeComponent();
            // Init does not use the key, but the negative-word dialog, validation and both add
            // commands read mKey later.
            mKey = aKey;
            //初始化
            this.Init();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // If any step throws, the remaining setup is skipped and the error is only logged, so
            // the form can open partly initialised.
            try
            {
                // These handlers are attached before IsChecked is set to true below, so that
                // assignment raises Checked and the budget box starts disabled and showing the
                // no-limit text.
                CheckBox_Budget.Checked += new RoutedEventHandler(CheckBox_Budget_Checked);
                CheckBox_Budget.Unchecked += new RoutedEventHandler(CheckBox_Budget_Unchecked);
                Button_NegativeWork.Click += new RoutedEventHandler(Button_NegativeWork_Click);
                Button_Schedule.Click += new RoutedEventHandler(Button_Schedule_Click);
                Button_Regions.Click += new RoutedEventHandler(Button_Regions_Click);
                Button_Save.Click += new RoutedEventHandler(Button_Save_Click);
                Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
                Button_SaveContinue.Click += new RoutedEventHandler(Button_SaveContinue_Click);
                // Items in each source are bound by their Value and Text properties; Init(DBKey)
                // later casts SelectedItem back to CommonControlItem and reads Value as the
                // matching enum.
                ComboBox_ADSublink.SelectedValuePath = "Value";
                ComboBox_ADSublink.DisplayMemberPath = "Text";
                ComboBox_ADSublink.ItemsSource = CommonDataSource.ADSublinkSource;
                ComboBox_ADSublink.SelectedIndex = 0;
                ComboBox_Precise.SelectedValuePath = "Value";
                ComboBox_Precise.DisplayMemberPath = "Text";
                ComboBox_Precise.ItemsSource = CommonDataSource.PreciseSource;
                ComboBox_Precise.SelectedIndex = 0;
                ComboBox_Pause.SelectedValuePath = "Value";
                ComboBox_Pause.DisplayMemberPath = "Text";
                ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                ComboBox_Pause.SelectedIndex = 0;
                Button_Schedule.Content = Define.DEFAULTSCHEDULE_CONTENT;
                Button_Regions.Content = Define.DEFAULTREGIONS_CONTENT;
                Button_NegativeWork.Content = Define.DEFAULTNEGATIVEWORK_CONTENT;
                // The start date defaults to now and the end date to the configured default;
                // Init(DBKey) reuses these fallbacks when a picker is cleared.
                DatePicker_StartDate.SelectedDate = DateTime.Now;
                DatePicker_EndDate.SelectedDate = DafaultValueConfig.DafaultEndTime();
                CheckBox_Budget.IsChecked = true;
                // A price ratio of 0 is the starting value; Init(DBKey) parses this text with
                // two-decimal rounding.
                TextBox_PriceRatio.Text = "0";
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Button_Cancel_Click(object a, RoutedEventArgs b)
        {
            try
            {
                this.Close();
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
        /// <summary>
        /// 否定词
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Button_NegativeWork_Click(object a, RoutedEventArgs b)
        {
            try
            {
                // The current selection is passed in, so reopening the dialog starts from the last
                // accepted negative words.
                Editor.Application.Operate.Advanced.AddNegativeWord transfer = new Editor.Application.Operate.Advanced.AddNegativeWord(mKey, mNegativeWord);
                transfer.Owner = System.Windows.Application.Current.MainWindow;
                transfer.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                transfer.ShowDialog();
                // On cancel, mNegativeWord and the button caption keep their previous values.
                if (!transfer.ReturnResult) return;
                mNegativeWord = transfer.ReturnData;
                int negativeCount = 0;
                int exactCount = 0;
                // A null model or null lists count as zero, so either list can be absent on its
                // own.
                if (null != mNegativeWord && null != mNegativeWord.Negative && mNegativeWord.Negative.Count > 0) negativeCount = mNegativeWord.Negative.Count;
                if (null != mNegativeWord && null != mNegativeWord.ExactNegative && mNegativeWord.ExactNegative.Count > 0) exactCount = mNegativeWord.ExactNegative.Count;
                // When both counts are zero, the caption goes back to the default text; otherwise
                // the two counts fill the format, e.g. 3 negative and 1 exact word give
                // DONEGATIVEWORK_CONTENT formatted with 3 and 1.
                if (negativeCount == 0 && exactCount == 0)
                {
                    Button_NegativeWork.Content = Define.DEFAULTNEGATIVEWORK_CONTENT;
                }
                else
                {
                    string content = string.Format(Define.DONEGATIVEWORK_CONTENT, negativeCount, exactCount);
                    Button_NegativeWork.Content = content;
                }
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
        /// <summary>
        /// 地域
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Button_Regions_Click(object a, RoutedEventArgs b)
        {
            try
            {
                // The dialog receives the current region string and returns the edited one only
                // when ReturnResult is true.
                Editor.Application.Operate.Advanced.PlanRegions transfer = new Editor.Application.Operate.Advanced.PlanRegions(mRegions);
                transfer.Owner = System.Windows.Application.Current.MainWindow;
                transfer.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                transfer.ShowDialog();
                if (!transfer.ReturnResult) return;
                mRegions = transfer.ReturnData;
                // There are three caption states, checked in this order: equal to the default
                // region constant, null or empty (cleared), or anything else (custom).
                if (mRegions == Define.DEFAULTREGIONS)
                {
                    Button_Regions.Content = Define.DEFAULTREGIONS_CONTENT;
                }
                else if (string.IsNullOrEmpty(mRegions))
                {
                    Button_Regions.Content = Define.CLEARREGIONS_CONTENT;
                }
                else
                {
                    Button_Regions.Content = Define.DOREGIONS_CONTENT;
                }
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Button_Save_Click(object a, RoutedEventArgs b)
        {
            try
            {
                // Init(DBKey) catches its own errors and still returns the object, so a partly
                // filled model can reach this point; validation is the only gate before adding.
                MPlan model = Init(mKey);
                if (ToValidation(model))
                {
                    //添加
                    Editor.Application.Command.AddCommand.PlanAdd(mKey, model,
                        uuids =>
                        {
                            try
                            {
                                // The close is wrapped in InvokeHelper.InvokeOnCheck instead of
                                // being called directly, because this callback is started by the
                                // add command rather than by an event of this window.
                                InvokeHelper.InvokeOnCheck(this, () =>
                                {
                                    this.Close();
                                });
                            }
                            catch (Exception exp)
                            {
                                ExceptionLog.Log.Error(exp);
                            }
                        });
                    // The window is hidden as soon as the add is handed off; it is really closed
                    // only when the callback runs.
                    this.Hide();
                }
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
        /// <summary>
        /// 保存并新建
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Button_SaveContinue_Click(object a, RoutedEventArgs b)
        {
            try
            {
                // This path is the same as Save except for the callback: AddPlanWay also adds
                // groups under the new plans before it closes the window.
                MPlan model = Init(mKey);
                if (ToValidation(model))
                {
                    //添加
                    Editor.Application.Command.AddCommand.PlanAdd(mKey, model, AddPlanWay);
                    this.Hide();
                }
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
        /// <summary>
        /// 投放排期
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Button_Schedule_Click(object a, RoutedEventArgs b)
        {
            try
            {
                // The dialog receives the current schedule string and returns the edited one only
                // when ReturnResult is true.
                Editor.Application.Operate.Advanced.PlanSchedule transfer = new Editor.Application.Operate.Advanced.PlanSchedule(mSchedule);
                transfer.Owner = System.Windows.Application.Current.MainWindow;
                transfer.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                transfer.ShowDialog();
                if (!transfer.ReturnResult) return;
                mSchedule = transfer.ReturnData;
                // A null or empty schedule falls back to the default caption; mSchedule itself
                // keeps the empty value and is stored that way.
                if (!string.IsNullOrEmpty(mSchedule))
                {
                    // The schedule string is classified by comparing its hash code with the
                    // precomputed codes for the all-time, workday and weekend presets. Any other
                    // hash counts as a custom schedule.
                    int hashCode = mSchedule.GetHashCode();
                    if (hashCode == DafaultValueConfig.ScheduleAllHashCode)
                    {
                        Button_Schedule.Content = Define.SCHEDULEALL_CONTENT;
                    }
                    else if (hashCode == DafaultValueConfig.ScheduleWorkDayHashCode)
                    {
                        Button_Schedule.Content = Define.SCHEDULEWORKDAY_CONTENT;
                    }
                    else if (hashCode == DafaultValueConfig.ScheduleWeekendHashCode)
                    {
                        Button_Schedule.Content = Define.SCHEDULEWEEKEND_CONTENT;
                    }
                    else
                    {
                        Button_Schedule.Content = Define.CUSTOMIZESCHEDULE_CONTENT;
                    }
                }
                else
                {
                    Button_Schedule.Content = Define.DEFAULTSCHEDULE_CONTENT;
                }
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }

        /// <summary>
        /// 预算不限
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CheckBox_Budget_Checked(object a, RoutedEventArgs b)
        {
            try
            {
                // While the box is checked, the text is only a label; Init(DBKey) ignores it and
                // stores a budget of 0.
                TextBox_Budget.IsEnabled = false;
                TextBox_Budget.Text = Define.BUDGETNOLIMIT;
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
        /// <summary>
        /// 取消预算不限
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void CheckBox_Budget_Unchecked(object a, RoutedEventArgs b)
        {
            try
            {
                TextBox_Budget.IsEnabled = true;
                TextBox_Budget.Text = "";
                TextBox_Budget.Focus();
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
        /// <summary>
        /// 验证
        /// </summary>
        /// <returns>验证成功true</returns>
        public bool ToValidation(MPlan aModel)
        {
            try
            {
                // Only the first message is shown, even when several rules fail; a null or empty
                // list means the model passed.
                List<ValidResult> valids = BPlan.ToValid(mKey, aModel, null, false);
                if (null != valids && valids.Count > 0)
                {
                    MessageDialog.Show(valids[0].Message);
                    return false;
                }
                return true;
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
                // A validation error also returns false, so neither save path adds a plan after an
                // exception here.
                return false;
            }
        }
        /// <summary>
        /// 初始对象
        /// </summary>
        /// <param name="aKey">数据库标识</param>
        /// <returns></returns>
        private MPlan Init(DBKey aKey)
        {
            // The model is created outside the try block, so a model is always returned.
            // BPlan.SetAddDefault fills its defaults first, and the form values then overwrite
            // them.
            MPlan rModel = new MPlan();
            try
            {
                //初始
                BPlan.SetAddDefault(aKey, rModel);
                //名称
                rModel.Name = TextBox_Name.Text.Trim();
                //预算
                double budget = 0;
                // A checked no-limit box is stored as a budget of 0.
                if (CheckBox_Budget.IsChecked == true)
                {//不限
                    budget = 0;
                }
                else
                {//自定义
                    // The value is rounded by formatting with f2 and parsing again, e.g. 12.3456
                    // becomes "12.35" and then 12.35.
                    budget = MyConvert.ToDouble(TextBox_Budget.Text);
                    budget = MyConvert.ToDouble(budget.ToString("f2"));//保留2位小数
                }
                rModel.Budget = budget;
                //出价比例
                double priceRatio = 0;
                priceRatio = MyConvert.ToDouble(TextBox_PriceRatio.Text);
                // The same two-decimal rounding is applied to the price ratio, e.g. 1.005 text is
                // stored to at most two decimals.
                priceRatio = MyConvert.ToDouble(priceRatio.ToString("f2"));//保留2位小数
                rModel.PriceRatio = priceRatio;
                //否定词
                if (null == mNegativeWord.Negative || mNegativeWord.Negative.Count == 0)
                {
                    // Empty or missing word lists are stored as an empty string; a non-empty list
                    // is stored as its JSON array text.
                    rModel.Negative = "";
                }
                else
                {
                    rModel.Negative = JsonHelper.SerializeObject(mNegativeWord.Negative);
                }
                //精确否定词
                if (null == mNegativeWord.ExactNegative || mNegativeWord.ExactNegative.Count == 0)
                {
                    rModel.ExactNegative = "";
                }
                else
                {
                    rModel.ExactNegative = JsonHelper.SerializeObject(mNegativeWord.ExactNegative);
                }
                //投放排期
                rModel.Schedule = mSchedule;
                //地域
                rModel.Regions = mRegions;
                //推广类型
                CommonControlItem sel = null;
                // With no selected item, the type falls back to EADSublink.合作广告, which stores a
                // JSON list holding only Define.SEARCH. Every other type stores an empty string.
                EADSublink subType = EADSublink.合作广告;
                sel = ComboBox_ADSublink.SelectedItem as CommonControlItem;
                if (null != sel)
                {
                    subType = (EADSublink)sel.Value;
                }
                if (subType == EADSublink.合作广告)
                {
                    rModel.ExtendAdType = MyJson.SerializeObject(new List<string>() { Define.SEARCH });
                }
                else
                {
                    rModel.ExtendAdType = "";
                }
                //投放时间
                DateTime? startDate = DatePicker_StartDate.SelectedDate;
                // A cleared start picker falls back to MyTools.CurrentDateTime(), and a cleared
                // end picker falls back to the configured default end time.
                if (startDate.HasValue)
                {
                    rModel.StartDate = startDate.Value;
                }
                else
                {
                    rModel.StartDate = MyTools.CurrentDateTime();
                }
                DateTime? endDate = DatePicker_EndDate.SelectedDate;
                if (endDate.HasValue)
                {
                    rModel.EndDate = endDate.Value;
                }
                else
                {
                    rModel.EndDate = DafaultValueConfig.DafaultEndTime();
                }
                //匹配方式
                CommonControlItem mp = null;
                // With no selected item, the match type defaults to EPrecise.Accurate and the
                // pause state to EPause.Normal.
                EPrecise precise = EPrecise.Accurate;
                mp = ComboBox_Precise.SelectedItem as CommonControlItem;
                if (null != mp)
                {
                    precise = (EPrecise)mp.Value;
                }
                rModel.Precise = precise;
                //暂停推广
                CommonControlItem ps = null;
                EPause pause = EPause.Normal;
                ps = ComboBox_Pause.SelectedItem as CommonControlItem;
                if (null != ps)
                {
                    pause = (EPause)ps.Value;
                }
                rModel.Pause = pause;
                // These two calls come after every field is assigned, so they see the final values
                // of the model.
                BPlan.UpdateRepeat(rModel);
                BPlan.UpdateBak(rModel);
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
            return rModel;
        }
        /// <summary>
        /// 添加计划方向
        /// </summary>
        /// <param name="uuids">计划Uuid</param>
        private void AddPlanWay(List<long> uuids)
        {
            try
            {
                // Null uuids skip the group add, but the window is still closed below.
                if (null != uuids)
                {
                    //添加计划方向
                    Editor.Application.Command.AddCommand.AddGroupUnderPlans(mKey, uuids);
                }
                //关闭
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    // Closing goes through InvokeHelper.InvokeOnCheck, as in the plain Save
                    // callback, because this method runs as the add command's callback.
                    this.Close();
                });
            }
            catch (Exception exp)
            {
                ExceptionLog.Log.Error(exp);
            }
        }
    }
}
