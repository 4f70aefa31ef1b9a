/*
 * Keeps an idea editor panel in step with the current selection and turns each committed field
 * change into an edit command. External code calls ToLoadData with an account key, and the request
 * is queued on a LIFO task timer. Its callback, under a lock, reads the selected IDs through
 * GetSelectedUuid and then does one of three things: loads one record into the controls, switches
 * to a blank multi-value mode for several records, or clears and disables the panel. A text field
 * commits when it loses focus, when Return moves focus away, when the panel is clicked, or after a
 * URL picker dialog returns; each commit must pass EditCheck and sends a plain property name for
 * one record or a name ending in Plus for a batch. A DispatcherTimer restarted on every text
 * change renders a preview once input pauses, and only when exactly one record is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.BLL.EditorDB;
using Editor.Application.Command;
using Editor.Domain.SQL.Model;
using Editor.Domain.CommEnum;
using Pro.Common;
using Editor.Application.Selector;
using Pro.GardeLio;
using System.Windows.Controls.Primitives;

namespace Editor.Application.Operate.EditPanel
{
    //创意编辑帮助器
    public class IdeaEditHelper
    {
        // 创意编辑器
        private IdeaEdit _Control;
        //获取选中的 UUID
        public Func<List<Int64>> GetSelectedUuid;
        //当前编辑的对象
        private MIdea _EditingModel = null;
        //选中的对象标签 例如 10 : 1,6,10
        private string _LastSelectedUuidTag = "";
        //用于展示的对象
        private MIdea _DescModel = null;
        //能否编辑
        private bool _CanEdit = false;
        //允许保存
        private bool _CanSave = false;
        //当前编辑器选中帐户ID
        private DBKey _CurrentKey;
        /// <summary>
        /// Queue for the load requests made by ToLoadData; its callback is EditPanel_SelectChanged,
        /// passed in when InitControlEvent creates it.
        /// </summary>
        private LIFOTaskTimer _LifoTaskTimer;
        //选中的对象
        private List<Int64> _SelectedUuid = new List<Int64>();
        /// <summary>
        /// Lock object held by the task callback while it starts an edit or clears the panel, so
        /// two callbacks never rewrite the shared selection, models and tag at the same time.
        /// </summary>
        private object _LifoTask = MyTools.NewGuid();
        /// <summary>
        /// One-shot preview delay: SetPreviewTimer restarts it and DispatcherTimer_Tick stops it
        /// after rendering, so the preview is rebuilt once per pause in input rather than on every
        /// keystroke.
        /// </summary>
        private DispatcherTimer _DispatcherTimer;
        /// <summary>
        /// Reused preview model; the three position toggles set its Post, and ConfigTextPreview
        /// refreshes its text fields on each tick.
        /// </summary>
        private IdeaPreviewModel _PreviewModel = new IdeaPreviewModel();

        /// <summary>
        /// Wires every handler as soon as the helper is built; nothing is loaded until ToLoadData
        /// is called.
        /// </summary>
        public IdeaEditHelper(IdeaEdit aControl)
        {
            _Control = aControl;
            InitControlEvent();
        }

        /// <summary>
        /// Subscribes all handlers, blanks the fields and sets up the preview timer. _CanSave
        /// becomes true only as the last step, so if any earlier step throws, EditCheck rejects
        /// every later edit for the life of this helper.
        /// </summary>
        private void InitControlEvent()
        {
            try
            {
                _LifoTaskTimer = new LIFOTaskTimer(this.EditPanel_SelectChanged);

                // A left click anywhere on the panel pulls focus away from the active field, and
                // that field's LostFocus handler then commits its text.
                _Control.MouseLeftButtonDown += Control_MouseLeftButtonDown;

                // Each text box is blanked before its LostFocus and KeyDown handlers are attached,
                // and TextChanged is attached only further down, so these first assignments raise
                // none of the helper's handlers.
                _Control.TextBox_Title.Text = "";
                _Control.TextBox_Title.LostFocus += TextBox_Title_LostFocus;
                _Control.TextBox_Title.KeyDown += TextBox_Title_KeyDown;

                _Control.TextBox_Desc1.Text = "";
                _Control.TextBox_Desc1.LostFocus += TextBox_Desc1_LostFocus;
                _Control.TextBox_Desc1.KeyDown += TextBox_Desc1_KeyDown;

                _Control.TextBox_Desc2.Text = "";
                _Control.TextBox_Desc2.LostFocus += TextBox_Desc2_LostFocus;
                _Control.TextBox_Desc2.KeyDown += TextBox_Desc2_KeyDown;

                _Control.TextBox_VisitUrl.Text = "";
                _Control.TextBox_VisitUrl.LostFocus += TextBox_VisitUrl_LostFocus;
                _Control.TextBox_VisitUrl.KeyDown += TextBox_VisitUrl_KeyDown;

                _Control.TextBox_ShowUrl.Text = "";
                _Control.TextBox_ShowUrl.LostFocus += TextBox_ShowUrl_LostFocus;
                _Control.TextBox_ShowUrl.KeyDown += TextBox_ShowUrl_KeyDown;

                _Control.TextBox_MobileVisitUrl.Text = "";
                _Control.TextBox_MobileVisitUrl.LostFocus += TextBox_MobileVisitUrl_LostFocus;
                _Control.TextBox_MobileVisitUrl.KeyDown += TextBox_MobileVisitUrl_KeyDown;

                _Control.TextBox_MobileShowUrl.Text = "";
                _Control.TextBox_MobileShowUrl.LostFocus += TextBox_MobileShowUrl_LostFocus;
                _Control.TextBox_MobileShowUrl.KeyDown += TextBox_MobileShowUrl_KeyDown;

                // Items come from CommonDataSource.PauseSource, and the handlers treat each item
                // as a CommonControlItem whose Value casts to EPause. SelectedItem is cleared
                // before SelectionChanged is attached, so this reset sends no edit.
                _Control.ComboBox_Pause.SelectedValuePath = "Value";
                _Control.ComboBox_Pause.DisplayMemberPath = "Text";
                _Control.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                _Control.ComboBox_Pause.SelectedItem = null;
                _Control.ComboBox_Pause.SelectionChanged += ComboBox_Pause_SelectionChanged;
                // Each picker button opens a domain selector and writes its result into the
                // matching URL field.
                _Control.Button_VisitUrl_Selector.Click += Button_VisitUrl_Selector_Click;
                _Control.Button_ShowUrl_Selector.Click += Button_ShowUrl_Selector_Click;
                _Control.Button_MobileVisitUrl_Selector.Click += Button_MobileVisitUrl_Selector_Click;
                _Control.Button_MobileShowUrl_Selector.Click += Button_MobileShowUrl_Selector_Click;

                // Each open button hands the matching field's trimmed text to
                // ProcessHelper.ProcessExplorer.
                _Control.Button_VisitUrl_Open.Click += Button_VisitUrl_Open_Click;
                _Control.Button_ShowUrl_Open.Click += Button_ShowUrl_Open_Click;
                _Control.Button_MobileVisitUrl_Open.Click += Button_MobileVisitUrl_Open_Click;
                _Control.Button_MobileShowUrl_Open.Click += Button_MobileShowUrl_Open_Click;

                _DispatcherTimer = new DispatcherTimer();
                // TimeSpan takes days, hours, minutes, seconds and milliseconds, so the delay is
                // EditorConfig.TextPreviewDelay milliseconds; with 500 the preview appears half a
                // second after the last change.
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextPreviewDelay);
                _DispatcherTimer.Tick += DispatcherTimer_Tick;

                // The three position toggles change where the preview is drawn and then restart
                // the delay so it is redrawn.
                _Control.Button_Left.Checked += Button_Left_Checked;
                _Control.Button_Right.Checked += Button_Right_Checked;
                _Control.Button_Mobile.Checked += Button_Mobile_Checked;

                // All seven fields share one handler, so any change restarts the delay, including
                // the writes made by ClearControlData, SetControlMulti and SetControlSingle.
                _Control.TextBox_Title.TextChanged += SomeControl_TextChanged;
                _Control.TextBox_Desc1.TextChanged += SomeControl_TextChanged;
                _Control.TextBox_Desc2.TextChanged += SomeControl_TextChanged;
                _Control.TextBox_VisitUrl.TextChanged += SomeControl_TextChanged;
                _Control.TextBox_ShowUrl.TextChanged += SomeControl_TextChanged;
                _Control.TextBox_MobileVisitUrl.TextChanged += SomeControl_TextChanged;
                _Control.TextBox_MobileShowUrl.TextChanged += SomeControl_TextChanged;

                // Starts the delay once; the first tick sees an empty selection and so renders the
                // empty preview.
                SetPreviewTimer();

                _Control.Label_Status.Content = "";
                _Control.Label_MobileStatus.Content = "";
                _CanSave = true;
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #region 控件事件相关

        

        #region 查看目的网址

        /// <summary>
        /// Opens the trimmed mobile show URL as it stands, without adding a protocol prefix; any
        /// launch error is only logged.
        /// </summary>
        private void Button_MobileShowUrl_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(_Control.TextBox_MobileShowUrl.Text.Trim());
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Opens the trimmed mobile visit URL; the text is used as typed, so a value not yet
        /// committed has no added prefix.
        /// </summary>
        private void Button_MobileVisitUrl_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(_Control.TextBox_MobileVisitUrl.Text.Trim());
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Opens the trimmed PC show URL; any launch error is only logged.
        /// </summary>
        private void Button_ShowUrl_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(_Control.TextBox_ShowUrl.Text.Trim());
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Opens the trimmed PC visit URL exactly as it appears in the box.
        /// </summary>
        private void Button_VisitUrl_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(_Control.TextBox_VisitUrl.Text.Trim());
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion

        #region 网址选择器

        /// <summary>
        /// Shows the domain picker modally for the current key, and overwrites the field only when
        /// the picker reports a result. The LostFocus handler is called directly to commit at once,
        /// because the text box itself never gained and lost focus.
        /// </summary>
        private void Button_MobileShowUrl_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector aWin = new PCDomainSelector(_CurrentKey, null);
                aWin.ShowDialog();
                if (aWin.ReturnResult)
                {
                    string aMobileShowUrl = aWin.ReturnData;
                    _Control.TextBox_MobileShowUrl.Text = aMobileShowUrl;
                    TextBox_MobileShowUrl_LostFocus(sender, e);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Works like the show URL picker, but the returned value goes through HttpCheck first; the
        /// LostFocus handler runs HttpCheck again, which leaves an already prefixed value
        /// unchanged.
        /// </summary>
        private void Button_MobileVisitUrl_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector aWin = new PCDomainSelector(_CurrentKey, null);
                aWin.ShowDialog();
                if (aWin.ReturnResult)
                {
                    string aMobileVisitUrl = aWin.ReturnData;
                    HttpCheck(ref aMobileVisitUrl);
                    _Control.TextBox_MobileVisitUrl.Text = aMobileVisitUrl;
                    TextBox_MobileVisitUrl_LostFocus(sender, e);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Writes the picked PC show URL and commits it through the LostFocus handler; no prefix is
        /// added.
        /// </summary>
        private void Button_ShowUrl_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector aWin = new PCDomainSelector(_CurrentKey, null);
                aWin.ShowDialog();
                if (aWin.ReturnResult)
                {
                    string aShowUrl = aWin.ReturnData;
                    _Control.TextBox_ShowUrl.Text = aShowUrl;
                    TextBox_ShowUrl_LostFocus(sender, e);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Prefixes the picked PC visit URL, writes it, and commits it through the LostFocus
        /// handler.
        /// </summary>
        private void Button_VisitUrl_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector aWin = new PCDomainSelector(_CurrentKey, null);
                aWin.ShowDialog();
                if (aWin.ReturnResult)
                {
                    string aVisitUrl = aWin.ReturnData;
                    HttpCheck(ref aVisitUrl);
                    _Control.TextBox_VisitUrl.Text = aVisitUrl;
                    TextBox_VisitUrl_LostFocus(sender, e);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }
        #endregion

        #region 暂停投放

        /// <summary>
        /// Commits the pause state. For one record it sends Pause only when the choice differs from
        /// the loaded value; in batch mode it sends PausePlus on every change, since there is no
        /// single value to compare with. Changes made in code to SelectedItem also arrive here and
        /// are stopped by EditCheck while _CanEdit is false or the key is null.
        /// </summary>
        private void ComboBox_Pause_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                if (_Control.ComboBox_Pause.SelectedItem != null)
                {
                    // A null selection is skipped above; the cast expects every item in the source
                    // to be a CommonControlItem.
                    EPause aValue = (EPause)(_Control.ComboBox_Pause.SelectedItem as CommonControlItem).Value;
                    if (_EditingModel != null)
                    {
                        //编辑状态
                        if (_EditingModel.Pause != aValue)
                        {
                            EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "Pause", aValue);
                        }
                    }
                    else
                    {
                        //批量状态
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "PausePlus", aValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion

        #region 移动端目的网址

        /// <summary>
        /// Return is read through Keyboard.IsKeyDown rather than the event's own key. Pressing it
        /// moves focus away from the field, so its LostFocus handler commits the value.
        /// </summary>
        private void TextBox_MobileShowUrl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    ControlLostFocus(_Control.TextBox_MobileShowUrl);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Commits the mobile show URL. With one record loaded, it compares the trimmed text with
        /// that record and sends MobileShowUrl. In batch mode it compares with _DescModel, stores
        /// the new value there and sends MobileShowUrlPlus, so leaving the field again with the
        /// same text sends nothing.
        /// </summary>
        private void TextBox_MobileShowUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                string aValue = _Control.TextBox_MobileShowUrl.Text.Trim();
                if (_EditingModel != null)
                {
                    //编辑状态
                    if (_EditingModel.MobileShowUrl != aValue)
                    {
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "MobileShowUrl", aValue);
                    }
                }
                else
                {
                    if (_DescModel.MobileShowUrl != aValue)
                    {
                        _DescModel.MobileShowUrl = aValue;
                        //批量状态
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "MobileShowUrlPlus", aValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion

        #region 移动端访问网址

        /// <summary>
        /// Return moves focus away from the mobile visit URL field, which commits it.
        /// </summary>
        private void TextBox_MobileVisitUrl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    ControlLostFocus(_Control.TextBox_MobileVisitUrl);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Visit URLs, unlike show URLs, go through HttpCheck, and the result is written back to
        /// the box before the comparison, so the user sees the prefix that will be saved. That
        /// write raises TextChanged and so restarts the preview delay.
        /// </summary>
        private void TextBox_MobileVisitUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                string aValue = _Control.TextBox_MobileVisitUrl.Text.Trim();
                HttpCheck(ref aValue);
                _Control.TextBox_MobileVisitUrl.Text = aValue;
                if (_EditingModel != null)
                {
                    //编辑状态
                    if (_EditingModel.MobileVisitUrl != aValue)
                    {
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "MobileVisitUrl", aValue);
                    }
                }
                else
                {
                    if (_DescModel.MobileVisitUrl != aValue)
                    {
                        _DescModel.MobileVisitUrl = aValue;
                        //批量
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "MobileVisitUrlPlus", aValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion

        #region PC目的网址

        /// <summary>
        /// Return moves focus away from the PC show URL field, which commits it.
        /// </summary>
        private void TextBox_ShowUrl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    ControlLostFocus(_Control.TextBox_ShowUrl);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Follows the mobile show URL pattern, sending ShowUrl for one record or ShowUrlPlus for a
        /// batch; no protocol prefix is added.
        /// </summary>
        private void TextBox_ShowUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                string aValue = _Control.TextBox_ShowUrl.Text.Trim();
                if (_EditingModel != null)
                {
                    //编辑状态
                    if (_EditingModel.ShowUrl != aValue)
                    {
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "ShowUrl", aValue);
                    }
                }
                else
                {
                    if (_DescModel.ShowUrl != aValue)
                    {
                        _DescModel.ShowUrl = aValue;
                        //批量
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "ShowUrlPlus", aValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion

        #region PC访问网址

        /// <summary>
        /// Return moves focus away from the PC visit URL field, which commits it.
        /// </summary>
        private void TextBox_VisitUrl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    ControlLostFocus(_Control.TextBox_VisitUrl);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Follows the mobile visit URL pattern: the text is prefixed, written back, compared, then
        /// sent as VisitUrl or VisitUrlPlus.
        /// </summary>
        private void TextBox_VisitUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                string aValue = _Control.TextBox_VisitUrl.Text.Trim();
                HttpCheck(ref aValue);
                _Control.TextBox_VisitUrl.Text = aValue;
                if (_EditingModel != null)
                {
                    //编辑状态
                    if (_EditingModel.VisitUrl != aValue)
                    {
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "VisitUrl", aValue);
                    }
                }
                else
                {
                    if (_DescModel.VisitUrl != aValue)
                    {
                        _DescModel.VisitUrl = aValue;

                        //批量
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "VisitUrlPlus", aValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion
        #region desc2

        /// <summary>
        /// Return moves focus away from the second description field, which commits it.
        /// </summary>
        private void TextBox_Desc2_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    ControlLostFocus(_Control.TextBox_Desc2);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Sends Desc2 when the trimmed text differs from the loaded record; in batch mode it sends
        /// Desc2Plus when it differs from the last value stored in _DescModel.
        /// </summary>
        private void TextBox_Desc2_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                string aValue = _Control.TextBox_Desc2.Text.Trim();
                if (_EditingModel != null)
                {
                    //编辑状态
                    if (_EditingModel.Desc2 != aValue)
                    {
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "Desc2", aValue);
                    }
                }
                else
                {
                    if (_DescModel.Desc2 != aValue)
                    {
                        _DescModel.Desc2 = aValue;
                        //批量状态
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "Desc2Plus", aValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }
        #endregion
        #region desc1

        /// <summary>
        /// Return moves focus away from the first description field, which commits it.
        /// </summary>
        private void TextBox_Desc1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    ControlLostFocus(_Control.TextBox_Desc1);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Sends Desc1 for one record or Desc1Plus for a batch, but only when the trimmed text
        /// differs from the value it is compared against.
        /// </summary>
        private void TextBox_Desc1_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                string aValue = _Control.TextBox_Desc1.Text.Trim();
                if (_EditingModel != null)
                {
                    //编辑状态
                    if (_EditingModel.Desc1 != aValue)
                    {
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "Desc1", aValue);
                    }
                }
                else
                {
                    if (_DescModel.Desc1 != aValue)
                    {
                        _DescModel.Desc1 = aValue;
                        //批量状态
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "Desc1Plus", aValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }

        }
        #endregion
        #region title

        /// <summary>
        /// Return moves focus away from the title field, which commits it.
        /// </summary>
        private void TextBox_Title_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    ControlLostFocus(_Control.TextBox_Title);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Sends Title for one record or TitlePlus for a batch. Trimming means that adding only
        /// spaces counts as no change.
        /// </summary>
        private void TextBox_Title_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck()) { return; }
                string aValue = _Control.TextBox_Title.Text.Trim();
                if (_EditingModel != null)
                {
                    //编辑状态
                    if (_EditingModel.Title != aValue)
                    {
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "Title", aValue);
                    }
                }
                else
                {
                    if (_DescModel.Title != aValue)
                    {
                        _DescModel.Title = aValue;
                        //批量状态
                        EditCommand.Idea_Edit(_CurrentKey, _SelectedUuid, "TitlePlus", aValue);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion

        #region 鼠标左键按下

        /// <summary>
        /// Passing the panel itself makes ControlLostFocus give focus to the panel's nearest
        /// focusable ancestor, which takes focus from whichever field inside the panel holds it.
        /// </summary>
        private void Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //强制失去 焦点 确保保存 
                ControlLostFocus(_Control);
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion

        #region 切换预览位置

        /// <summary>
        /// Each toggle sets Post and restarts the delay, so the preview is redrawn after
        /// TextPreviewDelay rather than at once.
        /// </summary>
        private void Button_Mobile_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                _PreviewModel.Post = IdeaPreviewPost.Mobile;
                SetPreviewTimer();
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        private void Button_Right_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                _PreviewModel.Post = IdeaPreviewPost.PC_RightBottom;
                SetPreviewTimer();
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        private void Button_Left_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                _PreviewModel.Post = IdeaPreviewPost.PC_LeftTop;
                SetPreviewTimer();
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        #endregion
        #endregion

        #region 一些帮助方法

        //检查链接网址 添加对应协议头
        public void HttpCheck(ref string aUrl)
        {
            try
            {
                //如果不为空 
                //并且 不以 http:// 开始 
                //并且 不以 https:// 开始
                if (!string.IsNullOrEmpty(aUrl)
                && !aUrl.StartsWith("http://")
                && !aUrl.StartsWith("https://"))
                    aUrl = "http://" + aUrl;
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        //编辑检查
        public bool EditCheck()
        {
            // All five conditions must hold: StartEdit has reached edit mode, initialization has
            // finished, the selection is non-empty and a key is set. ToLoadData and ToClear each
            // break one of them, and this is what keeps the events raised while the controls are
            // refilled or blanked from becoming edit commands.
            try
            {
                if (this._CanEdit && this._CanSave && this._SelectedUuid != null && this._SelectedUuid.Count > 0 && _CurrentKey != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
                return false;
            }
        }
        #endregion

        #region 不同线程操作的方法

        /// <summary>
        /// 加载数据
        /// </summary>
        public void ToLoadData(DBKey aKey)
        {
            // Drops edit mode at once, so no commit can pair the old selection with the new key
            // while the request waits. It then queues a task state built from the key, which may
            // be null; the callback clears the panel when the state carries no parameters.
            try
            {
                _CanEdit = false;
                _CurrentKey = aKey;
                if (aKey == null)
                {
                    LIFOTaskState aTaskState = new LIFOTaskState(null);
                    _LifoTaskTimer.AddTask(aTaskState);
                }
                else
                {
                    LIFOTaskState aTaskState = new LIFOTaskState(_CurrentKey);
                    _LifoTaskTimer.AddTask(aTaskState);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        //编辑元素选择改变
        private void EditPanel_SelectChanged(LIFOTaskState aTaskState)
        {
            try
            {
                // A state with parameters starts an edit using the key in slot 0; otherwise the
                // panel is cleared and disabled. TaskCancel is checked before each step, so a
                // request marked cancelled stops without touching the panel.
                if (aTaskState != null && aTaskState.TaskParam != null)
                {
                    if (aTaskState.TaskCancel) return;
                    DBKey aOperateKey = aTaskState.TaskParam[0] as DBKey;
                    if (aTaskState.TaskCancel) return;
                    // The lock keeps StartEdit and clearing from overlapping between callbacks,
                    // because both rewrite _SelectedUuid, _EditingModel, _DescModel and the tag.
                    lock (_LifoTask)
                    {
                        this.StartEdit(aOperateKey);
                    }
                    return;
                }
                if (aTaskState.TaskCancel) return;
                lock (_LifoTask)
                {
                    this.ToClear();
                    this.EnableControl(false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        //开始编辑合集(线程)
        private void StartEdit(DBKey aKey)
        {
            // Rereads the selection through GetSelectedUuid each time. If the delegate is unset or
            // returns null or an empty list, the panel is cleared and disabled and edit mode stays
            // off.
            try
            {
                //初始化集合
                _SelectedUuid = new List<Int64>();
                if (GetSelectedUuid != null)
                {
                    _SelectedUuid = GetSelectedUuid();
                }
                if (_SelectedUuid == null || _SelectedUuid.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }
                // 批量编辑
                if (_SelectedUuid.Count > 1)
                {
                    // Several records: the fields are reset to the multi-value look only when the
                    // selection tag changes, so reloading the same selection keeps what the user
                    // typed. _DescModel starts fresh with each new tag and then records the values
                    // sent in batch, so each field is compared against the last value sent.
                    EnableControl(true);
                    string aCurrentTag = GetCurrentTag(_SelectedUuid);
                    if (aCurrentTag != _LastSelectedUuidTag)
                    {
                        _LastSelectedUuidTag = aCurrentTag;
                        _DescModel = new MIdea();
                        SetControlMulti();
                    }
                    // Errors are shown only for a single record. _EditingModel is nulled so the
                    // handlers take the batch path, and _CanEdit is raised last, after the fill
                    // has been requested.
                    BindErrors(null);
                    _EditingModel = null;
                    _CanEdit = true;
                }
                //单个编辑
                else if (_SelectedUuid.Count == 1)
                {
                    // One record: it is loaded through BIdea.GetByIndex by key and UUID. The tag
                    // and _DescModel are reset, so a later multi-selection always refills the
                    // controls even if its tag equals the last batch tag.
                    EnableControl(true);
                    _EditingModel = BIdea.GetByIndex(aKey, _SelectedUuid[0]);
                    // If the lookup returns null, the fields and error list keep whatever they
                    // showed before.
                    if (_EditingModel != null)
                    {
                        BindErrors(_EditingModel);
                        SetControlSingle(_EditingModel);
                    }
                    _LastSelectedUuidTag = "";
                    _DescModel = null;
                    _CanEdit = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        //设置选中对象标签
        private string GetCurrentTag(List<long> aSelectedUuid)
        {
            // Builds a short fingerprint of the selection from its count and up to three IDs: the
            // first, the middle one at index Count / 2, and the last. For IDs 5, 8, 9, 12 the
            // middle index is 4 / 2 = 2, giving "4 : 5,9,12". Two selections with the same count
            // and the same sampled IDs get the same tag. StartEdit calls this only with more than
            // one ID; on any exception the error is logged and an empty string is returned.
            string aIndex = "";
            try
            {
                switch (aSelectedUuid.Count)
                {
                    case 1:
                        aIndex = aSelectedUuid.Count + " : " + aSelectedUuid[0];
                        break;
                    case 2:
                        aIndex = aSelectedUuid.Count + " : " + aSelectedUuid[0] + "," + aSelectedUuid[1];
                        break;
                    default:
                        int aCount = aSelectedUuid.Count / 2;
                        aIndex = aSelectedUuid.Count + " : " + aSelectedUuid[0] + "," + aSelectedUuid[aCount] + "," + aSelectedUuid[aSelectedUuid.Count - 1];
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
            return aIndex;
        }

        //绑定预览对象
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // For exactly one selected record, it copies the field texts into _PreviewModel and
            // renders it into TextBlock_Preview; for none or several, it renders null. The finally
            // block stops the timer even when rendering throws, so each restart yields at most one
            // tick.
            try
            {
                if (_SelectedUuid.Count == 1)
                {
                    ConfigTextPreview(_PreviewModel);
                    PreviewHelper.PreviewIdea(_PreviewModel, _Control.TextBlock_Preview);
                }
                else
                {
                    PreviewHelper.PreviewIdea(null, _Control.TextBlock_Preview);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
            finally
            {
                _DispatcherTimer.Stop();
            }
        }

        internal void ConfigTextPreview(IdeaPreviewModel aDescModel)
        {
            // Copies the untrimmed text of all seven fields, so the preview shows what is being
            // typed before it is committed, not the saved record. Post is left as the toggles set
            // it.
            try
            {
                aDescModel.Title = _Control.TextBox_Title.Text;
                aDescModel.Desc1 = _Control.TextBox_Desc1.Text;
                aDescModel.Desc2 = _Control.TextBox_Desc2.Text;
                aDescModel.VisitUrl = _Control.TextBox_VisitUrl.Text;
                aDescModel.ShowUrl = _Control.TextBox_ShowUrl.Text;
                aDescModel.MobileVisitUrl = _Control.TextBox_MobileVisitUrl.Text;
                aDescModel.MobileShowUrl = _Control.TextBox_MobileShowUrl.Text;
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        //设置预览定时器
        private void SetPreviewTimer()
        {
            try
            {
                // Stop followed by Start restarts the interval from zero, so each call pushes the
                // tick back; a burst of ten quick changes yields one tick, one delay after the
                // last of them.
                if (_DispatcherTimer.IsEnabled)
                {
                    _DispatcherTimer.Stop();
                }
                _DispatcherTimer.Start();
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// Any field change, typed or written in code, postpones the preview again.
        /// </summary>
        private void SomeControl_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                SetPreviewTimer();
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// 清除编辑状态
        /// </summary>
        public void ToClear()
        {
            // Resets the key, selection, model, tag and batch model before blanking the controls.
            // Because the key is null and the list is empty by then, the LostFocus and
            // SelectionChanged events raised by the blanking fail EditCheck. _CanEdit is not
            // changed here. Unlike the other helpers, this method has no try block, so exceptions
            // reach the caller.
            _CurrentKey = null;
            if (_SelectedUuid != null)
            {
                _SelectedUuid.Clear();
            }
            _EditingModel = null;
            _LastSelectedUuidTag = "";
            _DescModel = null;
            BindErrors(null);
            ClearControlData();
        }

        /// <summary>
        /// 启用编辑器
        /// </summary>
        public void EnableControl(bool value)
        {
            try
            {
                // Sets IsEnabled through InvokeHelper at Normal priority, the same route every
                // control write in this helper takes from the task callback.
                InvokeHelper.Invoke(_Control, new Action(() =>
                {
                    _Control.IsEnabled = value;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }
        /// <summary>
        /// 绑定错误
        /// </summary>
        private void BindErrors(MIdea aModel)
        {
            try
            {
                // A null model clears the error list. Otherwise messages are collected in this
                // order: the conflict status, the repeat status, then one per entry in the
                // LocalStatus list. A zero status adds nothing, so a record with both statuses at
                // zero and no local entries shows an empty list.
                if (aModel == null)
                {
                    InvokeHelper.Invoke(_Control, new Action(() =>
                    {
                        _Control.Record_Error.ErrorSource = new List<string>();
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                    return;
                }
                List<string> errors = new List<string>();
                //incompatible
                if (aModel.ConflictsStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult(aModel.ConflictsStatus).Message);
                }
                //oversimilar
                if (aModel.RepeatStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult(aModel.RepeatStatus).Message);
                }
                // LocalStatus is deserialized from JSON into LocalStatusModel entries, and each
                // entry's ErrorCode is turned into a message; a null or empty result adds nothing.
                List<LocalStatusModel> aLocalStatus = JsonHelper.Deserialize<List<LocalStatusModel>>(aModel.LocalStatus);
                if (aLocalStatus != null && aLocalStatus.Count > 0)
                {
                    foreach (var item in aLocalStatus)
                    {
                        errors.Add(ErrorManager.GetValidationResult(item.ErrorCode).Message);
                    }
                }
                // The finished list is built outside the Invoke and handed to Record_Error in one
                // assignment.
                InvokeHelper.Invoke(_Control, new Action(() =>
                {
                    _Control.Record_Error.ErrorSource = errors;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除控件数据 - 界面线程
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                // Blanks every field and both status labels and clears the pause choice. The text
                // writes raise TextChanged, so the preview delay restarts and the next tick
                // renders an empty preview.
                InvokeHelper.Invoke(_Control, new Action(() =>
                {
                    _Control.TextBox_Title.Text = "";
                    _Control.TextBox_Desc1.Text = "";
                    _Control.TextBox_Desc2.Text = "";
                    _Control.TextBox_VisitUrl.Text = "";
                    _Control.TextBox_ShowUrl.Text = "";
                    _Control.TextBox_MobileVisitUrl.Text = "";
                    _Control.TextBox_MobileShowUrl.Text = "";
                    _Control.Label_Status.Content = "";
                    _Control.Label_MobileStatus.Content = "";
                    _Control.ComboBox_Pause.SelectedItem = null;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置控件数据到多个值样式 - 界面线程
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                // Differs from ClearControlData only in the status labels, which read 多个值
                // ("multiple values") because the selected records share no single value to show.
                InvokeHelper.Invoke(_Control, new Action(() =>
                {
                    _Control.TextBox_Title.Text = "";
                    _Control.TextBox_Desc1.Text = "";
                    _Control.TextBox_Desc2.Text = "";
                    _Control.TextBox_VisitUrl.Text = "";
                    _Control.TextBox_ShowUrl.Text = "";
                    _Control.TextBox_MobileVisitUrl.Text = "";
                    _Control.TextBox_MobileShowUrl.Text = "";
                    _Control.Label_Status.Content = "多个值";
                    _Control.Label_MobileStatus.Content = "多个值";
                    _Control.ComboBox_Pause.SelectedItem = null;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置控件数据到单个对象 - 界面线程
        /// </summary>
        private void SetControlSingle(MIdea model)
        {
            try
            {
                // Fills the fields from the record and shows both online states through
                // GetAttachBinderData. The pause box is matched by comparing each item's Value
                // with model.Pause; if no item matches, the previous selection stays.
                InvokeHelper.Invoke(_Control, new Action(() =>
                {
                    _Control.TextBox_Title.Text = model.Title;
                    _Control.TextBox_Desc1.Text = model.Desc1;
                    _Control.TextBox_Desc2.Text = model.Desc2;
                    _Control.TextBox_VisitUrl.Text = model.VisitUrl;
                    _Control.TextBox_ShowUrl.Text = model.ShowUrl;
                    _Control.TextBox_MobileVisitUrl.Text = model.MobileVisitUrl;
                    _Control.TextBox_MobileShowUrl.Text = model.MobileShowUrl;
                    _Control.Label_Status.Content = model.OnlineStatus.GetAttachBinderData();
                    _Control.Label_MobileStatus.Content = model.MobileOnlineStatus.GetAttachBinderData();

                    foreach (var item in _Control.ComboBox_Pause.ItemsSource)
                    {
                        CommonControlItem aItem = item as CommonControlItem;
                        if ((EPause)aItem.Value == model.Pause)
                        {
                            _Control.ComboBox_Pause.SelectedItem = item;
                            break;
                        }
                    }
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }

        /// <summary>
        /// 让控件失去焦点
        /// </summary>
        private void ControlLostFocus(FrameworkElement dp)
        {
            try
            {
                // Walks up the logical Parent chain from dp to its first focusable ancestor, then
                // makes that ancestor the focused element of dp's focus scope. Moving logical
                // focus this way raises LostFocus on the field that held it, which is how Return
                // and panel clicks commit a value. If the walk runs out of parents, the scope's
                // focused element is set to null instead.
                if (this._Control != null)
                {
                    InvokeHelper.Invoke(_Control, new Action(() =>
                    {
                        FrameworkElement parent = (FrameworkElement)dp.Parent;
                        while (parent != null && parent is IInputElement && !((IInputElement)parent).Focusable)
                        {
                            parent = (FrameworkElement)parent.Parent;
                        }
                        DependencyObject scope = FocusManager.GetFocusScope(dp);
                        FocusManager.SetFocusedElement(scope, parent as IInputElement);
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLog().Print.Error(ex);
            }
        }
    }
}
