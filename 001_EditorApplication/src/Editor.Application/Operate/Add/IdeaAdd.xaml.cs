/*
 * Backs a popup window that creates one MIdea record: the user picks target groups in a select
 * tree, fills in a title, two descriptions, PC and mobile visit and show URLs, and a pause state,
 * then saves. Text boxes and option buttons do not act at once; they restart one of two
 * DispatcherTimers, so searching the tree and redrawing the preview each run once after typing
 * pauses. On save, the current tree selection replaces Parents, FillData builds the record,
 * ToValidation checks it, and AddCommand.IdeaAdd receives it. The window is hidden at that point
 * and is closed only by the result callback. Every handler catches and logs its own exceptions, so
 * a failure never leaves the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Editor.Domain.Common;
using log4net;
using System.Windows.Threading;
using Editor.Domain.EditorDB;
using Editor.BLL.EditorDB;
using Editor.Application.Selector;
using Editor.Domain.CommEnum;
using Editor.Application.MainWindow;
using System.Collections.Concurrent;
using Editor.Application.Command;
using Pro.QH360API;
using Pro.ExControls.Windows;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// Interaction logic for IdeaAdd.xaml
    /// </summary>
    public partial class IdeaAdd : PopupWindow
    {
        #region 字段/属性

         /// <summary>
         /// Database key given by the caller; it is reused for loading the tree, the URL selector
         /// dialogs, validation, the record defaults and the add command.
         /// </summary>
         DBKey DataSourceKey;
         /// <summary>
         /// Group ids from the constructor, used only to load the tree at first; Button_Save_Click
         /// overwrites them with whatever is selected when saving.
         /// </summary>
         List<long> Parents;

         /// <summary>
         /// Wraps MySelectTree, built to show Account, Plan and Group levels; it supplies the
         /// search, the initial load and the selected group ids.
         /// </summary>
         EditorSelectTreeHelper MySelectTreeHelper;

         /// <summary>
         /// Debounce timer for the tree search box; each keystroke restarts it and its tick stops
         /// it, so one search runs per pause in typing.
         /// </summary>
         DispatcherTimer Timer_Search;

         /// <summary>
         /// Debounce timer for the preview, restarted by any content edit or change of preview
         /// position, and stopped again after one redraw.
         /// </summary>
         DispatcherTimer Timer_Preview;

         /// <summary>
         /// Holds the preview state between ticks; Post is set by the position buttons and the text
         /// fields are refreshed from the form on each tick.
         /// </summary>
         IdeaPreviewModel PreviewModel;

        #endregion 字段

        #region 构造

        public IdeaAdd(DBKey aKey,List<long> aParents)
        {
            // Created before InitializeComponent and Init, so the model already exists when any
            // position handler first writes Post to it.
            PreviewModel = new IdeaPreviewModel();
            InitializeComponent();
            DataSourceKey = aKey;
            Parents = aParents;
            // All handlers are attached here, after InitializeComponent, so property values set
            // while the XAML loads raise none of them.
            Init();
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        void Init()
        {
            try
            {
                MySelectTreeHelper = new EditorSelectTreeHelper(MySelectTree, EDataType.Account, EDataType.Plan, EDataType.Group);

                // All is checked before the Checked handlers are attached, so this initial state
                // triggers no search.
                radioButton_All.IsChecked = true;
                radioButton_All.Checked += radioButton_Check;
                radioButton_Empty.Checked += radioButton_Check;
                radioButton_Effective.Checked += radioButton_Check;
                radioButton_Pause.Checked += radioButton_Check;

                Button_Save.Click += Button_Save_Click;
                Button_Cancel.Click += Button_Cancel_Click;
                this.Loaded += IdeaAdd_Loaded;

                ComboBox_Pause.SelectedValuePath = "Value";
                ComboBox_Pause.DisplayMemberPath = "Text";
                // Items are read through Value and Text; selecting index 0 gives a starting pause
                // choice that FillData can convert to EPause.
                ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                ComboBox_Pause.SelectedIndex = 0;

                TextBox_VisitURL.LostFocus += TextBox_VisitURL_LostFocus;
                TextBox_MobileVisitURL.LostFocus += TextBox_MobileVisitURL_LostFocus;

                Timer_Search = new DispatcherTimer();
                // With a 300 ms delay, for example, keys pressed at 0, 100 and 200 ms give a
                // single search at about 500 ms.
                Timer_Search.Interval = new TimeSpan(0, 0, 0, 0, Editor.Domain.Config.EditorConfig.TextSearchDelay);
                Timer_Search.Tick += Timer_Search_Tick;
                textBox_Search.TextChanged += textBox_Search_TextChanged;

                Button_VisitURL_Selector.Click += Button_VisitURL_Selector_Click;
                Button_ShowURL_Selector.Click += Button_ShowURL_Selector_Click;
                Button_MobileVisitURL_Selector.Click += Button_MobileVisitURL_Selector_Click;
                Button_MobileShowURL_Selector.Click += Button_MobileShowURL_Selector_Click;

                Button_VisitURL_Open.Click += Button_VisitURL_Open_Click;
                Button_ShowURL_Open.Click += Button_ShowURL_Open_Click;
                Button_MobileVisitURL_Open.Click += Button_MobileVisitURL_Open_Click;
                Button_MobileShowURL_Open.Click += Button_MobileShowURL_Open_Click;

                Timer_Preview = new DispatcherTimer();
                Timer_Preview.Interval = new TimeSpan(0, 0, 0, 0, Editor.Domain.Config.EditorConfig.TextPreviewDelay);
                Timer_Preview.Tick += Timer_Preview_Tick;

                Button_Left.Checked += Button_Left_Checked;
                Button_Right.Checked += Button_Right_Checked;
                Button_Mobile.Checked += Button_Mobile_Checked;

                // All seven content boxes share one handler, so any edit restarts the same preview
                // countdown.
                TextBox_Title.TextChanged += ContentChanged;
                TextBox_Description1.TextChanged += ContentChanged;
                TextBox_Description2.TextChanged += ContentChanged;
                TextBox_VisitURL.TextChanged += ContentChanged;
                TextBox_ShowURL.TextChanged += ContentChanged;
                TextBox_MobileVisitURL.TextChanged += ContentChanged;
                TextBox_MobileShowURL.TextChanged += ContentChanged;
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void IdeaAdd_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tree is filled when the window loads, not in the constructor, using the key
                // and the parent ids passed in.
                MySelectTreeHelper.ToLoad(DataSourceKey, Parents);
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_MobileShowURL_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Trimmed text is passed as it stands; an empty box still reaches ProcessExplorer,
                // and any exception is logged.
                ProcessHelper.ProcessExplorer(this.TextBox_MobileShowURL.Text.Trim());
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_MobileVisitURL_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(this.TextBox_MobileVisitURL.Text.Trim());
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_ShowURL_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(this.TextBox_ShowURL.Text.Trim());
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_VisitURL_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(this.TextBox_VisitURL.Text.Trim());
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }


        void Button_MobileShowURL_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selector is modal and owned by this window; its text is used only when
                // ReturnResult is true, so cancelling leaves the box unchanged.
                PCDomainSelector dlog = new PCDomainSelector(DataSourceKey, this);
                dlog.ShowDialog();
                if (dlog.ReturnResult)
                {
                    string Result = dlog.ReturnData;
                    this.TextBox_MobileShowURL.Text = Result;
                }
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_MobileVisitURL_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector dlog = new PCDomainSelector(DataSourceKey, this);
                dlog.ShowDialog();
                if (dlog.ReturnResult)
                {
                    string Result = dlog.ReturnData;
                    ToReplace(ref Result);
                    this.TextBox_MobileVisitURL.Text = Result;
                }
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_ShowURL_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector dlog = new PCDomainSelector(DataSourceKey, this);
                dlog.ShowDialog();
                if (dlog.ReturnResult)
                {
                    string Result = dlog.ReturnData;
                    this.TextBox_ShowURL.Text = Result;
                }
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_VisitURL_Selector_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector dlog = new PCDomainSelector(DataSourceKey, this);
                // Same modal selector flow as the other three buttons; only the target box and
                // whether ToReplace runs differ.
                dlog.ShowDialog();
                if (dlog.ReturnResult)
                {
                    string Result = dlog.ReturnData;
                    ToReplace(ref Result);
                    this.TextBox_VisitURL.Text = Result;
                }
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Timer_Search_Tick(object sender, EventArgs e)
        {
            try
            {
                ToSearch();
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
            finally
            {
                // Stopped in finally, so the tick fires once per restart even if ToSearch throws.
                Timer_Search.Stop();
            }
        }

        private void textBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // If the sender were not a TextBox the cast would yield null and the exception
                // would be caught below; otherwise any text, even empty, restarts the countdown.
                if ((sender as TextBox).Text != null)
                {
                    if (Timer_Search.IsEnabled)
                    {
                        // Stopping before Start makes the interval count again from this
                        // keystroke, not from the first one.
                        Timer_Search.Stop();
                    }
                    Timer_Search.Start();
                }
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 搜索操作
        /// </summary>
        void ToSearch()
        {
            try
            {
                // Each call builds a new search task; the keyword filter is always set, even when
                // empty, and at most one status filter is added below.
                TreeViewSearchTask ViewSearch = new TreeViewSearchTask();
                ViewSearch.Key = this.DataSourceKey;
                string keyword = this.textBox_Search.Text.Trim();
                ViewSearch.Search[TreeViewSearchType.Name] = keyword;
                // All adds no status filter, so only the name keyword narrows the tree.
                if (radioButton_All.IsChecked == true)
                {

                }
                else if (radioButton_Empty.IsChecked == true)
                {
                    // Empty adds an Exist filter with ExistStatus 0 and type Idea, passed on to
                    // the tree helper.
                    ViewSearch.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist()
                    {
                        ExistStatus = 0,
                        Type = EDataType.Idea,
                    };
                }
                else if (radioButton_Effective.IsChecked == true)
                {
                    ViewSearch.Search[TreeViewSearchType.Online] = EOnlineStatus.Effective;
                }
                else if (radioButton_Pause.IsChecked == true)
                {
                    ViewSearch.Search[TreeViewSearchType.Pause] = EPause.Pause;
                }
                // The helper receives the filled task; the radio branches above only decide which
                // extra key is present in Search.
                MySelectTreeHelper.ToSearch(ViewSearch);
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }


        void ContentChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Edits do not redraw the preview at once; they only restart the preview
                // countdown.
                PreviewChanged();
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void PreviewChanged()
        {
            try
            {
                // Stop followed by Start restarts the full TextPreviewDelay interval, so rapid
                // edits give one redraw after the last.
                if (Timer_Preview.IsEnabled)
                {
                    Timer_Preview.Stop();
                }
                Timer_Preview.Start();
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_Mobile_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The position is stored on the model first, so the debounced redraw shows the new
                // layout; Checked fires only for the button being checked.
                PreviewModel.Post = IdeaPreviewPost.Mobile;
                PreviewChanged();
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_Right_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                PreviewModel.Post = IdeaPreviewPost.PC_RightBottom;
                PreviewChanged();
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Button_Left_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                PreviewModel.Post = IdeaPreviewPost.PC_LeftTop;
                PreviewChanged();
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void Timer_Preview_Tick(object sender, EventArgs e)
        {
            try
            {
                // The model is refreshed from the form right before drawing, so the preview uses
                // the text as it is when the timer fires.
                ToBind(PreviewModel);
                PreviewHelper.PreviewIdea(PreviewModel, this.TextBlock_Preview);
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
            finally
            {
                // Stopped in finally, so a failed render does not keep redrawing on every
                // interval.
                Timer_Preview.Stop();
            }
        }

        /// <summary>
        /// Copies raw, untrimmed text into the given model; FillData, not this method, builds the
        /// saved record with trimmed values.
        /// </summary>
        internal void ToBind(IdeaPreviewModel Model)
        {
            try
            {
                Model.Title = TextBox_Title.Text;
                Model.Desc1 = TextBox_Description1.Text;
                Model.Desc2 = TextBox_Description2.Text;
                Model.VisitUrl = TextBox_VisitURL.Text;
                Model.ShowUrl = TextBox_ShowURL.Text;
                Model.MobileVisitUrl = TextBox_MobileVisitURL.Text;
                Model.MobileShowUrl = TextBox_MobileShowURL.Text;
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void TextBox_MobileVisitURL_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Trimming and prefixing on focus loss rewrites the box, which raises TextChanged
                // and so restarts the preview timer.
                string URL = TextBox_MobileVisitURL.Text.Trim();
                ToReplace(ref URL);
                TextBox_MobileVisitURL.Text = URL;
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void TextBox_VisitURL_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                string URL = TextBox_VisitURL.Text.Trim();
                ToReplace(ref URL);
                TextBox_VisitURL.Text = URL;
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        #endregion 初始化

        #region 功能方法

        public bool ToValidation(MIdea aModel)
        {
            try
            {
                // Only the first result message is shown, so the user fixes one problem per save
                // attempt; null or empty results mean the record passed.
                List<Pro.GardeLio.ValidResult> results = BIdea.ToValid(DataSourceKey, aModel, null, false);
                if (results != null && results.Count > 0)
                {
                    MessageDialog.Show( results[0].Message);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
                // An exception during validation counts as failure, so the save is skipped and the
                // window stays open.
                return false;
            }
        }

        MIdea FillData(DBKey aKey)
        {
            // Created outside the try block, so a partly filled item is still returned if a later
            // step throws.
            MIdea item = new MIdea();
            try
            {
                // Defaults are applied first, so the form values set below replace any default for
                // the same fields.
                BIdea.SetAddDefault(aKey, item);
                item.Title = this.TextBox_Title.Text.Trim();
                item.Desc1 = this.TextBox_Description1.Text.Trim();
                item.Desc2 = this.TextBox_Description2.Text.Trim();
                string VisitURL = this.TextBox_VisitURL.Text.Trim();
                ToReplace(ref VisitURL);
                item.VisitUrl = VisitURL;
                item.ShowUrl = this.TextBox_ShowURL.Text.Trim();
                string MobileVisitURL = this.TextBox_MobileVisitURL.Text.Trim();
                ToReplace(ref MobileVisitURL);
                item.MobileVisitUrl = MobileVisitURL;
                item.MobileShowUrl = this.TextBox_MobileShowURL.Text.Trim();
                CommonControlItem pauseitem = null;
                // Stays Normal when no CommonControlItem is selected, so the saved pause value
                // always has a definite state.
                EPause pause = EPause.Normal;
                pauseitem = this.ComboBox_Pause.SelectedItem as CommonControlItem;
                if (pauseitem != null)
                {
                    pause = (EPause)pauseitem.Value;
                }
                item.Pause = pause;
                // Both updates run after every field is set, so they see the final title,
                // descriptions and URLs.
                BIdea.UpdateRepeat(item);
                BIdea.UpdateBak(item);
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
            return item;
        }

        void ToReplace(ref string URL)
        {
            try
            {
                if (!string.IsNullOrEmpty(URL))
                {
                    if (!URL.StartsWith("http://") && !URL.StartsWith("https://"))
                    {
                        URL = "http://" + URL;
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 选择框操作相应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton_Check(object sender, RoutedEventArgs e)
        {
            // Fires only for the radio button that became checked, so each change of filter runs
            // one immediate search without waiting for the timer.
            this.ToSearch();
        }

        #endregion 功能方法

        #region 基础操作事件处理

        void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 保存处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The live tree selection decides where the record is added; an empty selection
                // stops the save before any data is built.
                Parents = MySelectTreeHelper.GetSelectGroupIndex();
                if (Parents == null || Parents.Count == 0)
                {
                    MessageDialog.Show("请先选择文件夹", "提示", MessageBoxButton.OK);
                    return;
                }
                // FillData trims and prefixes the fields, so validation checks exactly what will
                // be sent.
                MIdea EditIdea = FillData(DataSourceKey);
                if (ToValidation(EditIdea))
                {
                    // The add command gets ResultHandler as its callback; the window is then
                    // hidden rather than closed so that the callback can still close it.
                    AddCommand.IdeaAdd(this.DataSourceKey, Parents, EditIdea, ResultHandler);
                    Hide();
                }
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }

        void ResultHandler(List<long> obj)
        {
            try
            {
                // The returned id list is ignored; the callback only closes the window, going
                // through InvokeHelper.InvokeOnCheck instead of calling Close directly.
                InvokeHelper.InvokeOnCheck(this, () => { this.Close(); });
            }
            catch (Exception ex)
            {
                Pro.ExControls.LogPrinter.NLogManager.Print.Error(ex);
            }
        }
        #endregion 基础操作事件
    }
}
