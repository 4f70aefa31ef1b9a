/*
 * Provides a popup window for adding keywords in bulk: the user picks target groups in a tree,
 * types one keyword per line in an AvalonEdit text box, and sets a shared price, PC and mobile
 * URLs, match type and pause state. The constructor stores the key, the initial parent list and
 * the continue flag, then Init wires every event; when the window loads, the tree helper is loaded
 * with that key and parent list. Typing in the search box or switching a status radio button
 * builds a TreeViewSearchTask and refilters the tree, with a timer debouncing the typing. Either
 * save button collects the distinct words, builds one MKeyword template with CreateItem and checks
 * it with ToValid. It then passes everything to AddCommand.KeywordAdd with a callback that closes
 * the window.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using Editor.Domain.Common;
using Editor.Application.MainWindow;
using Editor.Domain.Config;
using Editor.Application.Selector;
using Pro.Common;
using Editor.Domain.EditorDB;
using Pro.ExControls.Windows;
using Editor.BLL.EditorDB;
using Pro.GardeLio;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Application.Command;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// KeywordAdd
    /// </summary>
    public partial class KeywordAdd : PopupWindow
    {
        /// <summary>
        /// Key passed to every helper, selector and BKeyword call this window makes, so all of them
        /// work on the same data set.
        /// </summary>
        private DBKey _Key;

        /// <summary>
        /// Starts as the parent list given to the constructor and is used only for the first tree
        /// load; each save overwrites it with the groups currently selected in the tree.
        /// </summary>
        private List<Int64> _CurrentParents;
        private EditorSelectTreeHelper _Helper;
        /// <summary>
        /// Distinct words taken from the text box; cleared and refilled on every save attempt, so a
        /// failed attempt leaves nothing behind for the next.
        /// </summary>
        private List<string> _Words = new List<string>();
        private bool _IsContinue = false;
        /// <summary>
        /// Debounce timer for the tree search box; its interval comes from
        /// EditorConfig.TextSearchDelay in milliseconds.
        /// </summary>
        private DispatcherTimer SearchTimer;
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public KeywordAdd(DBKey aKey, List<long> aParents, bool aContinue = false)
        {
            InitializeComponent();

            _Key = aKey;
            _CurrentParents = aParents;
            _IsContinue = aContinue;
            Init();
        }

        #endregion

        #region Methods

        #region Private

        #region Init

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            try
            {
                // The save-and-continue button is shown only when the caller asked for continue
                // mode.
                if (_IsContinue)
                {
                    Button_SaveContinue.Visibility = Visibility.Visible;
                }
                else
                {
                    Button_SaveContinue.Visibility = Visibility.Collapsed;
                }

                _Helper = new EditorSelectTreeHelper(MySelectTree, new EDataType[] { EDataType.Account, EDataType.Plan, EDataType.Group });
                // Checked before the radio handlers are attached, so this default selection does
                // not start a search while the window is still being built.
                radioButton_All.IsChecked = true;

                radioButton_All.Checked += radioButton_All_Checked;
                radioButton_Empty.Checked += radioButton_Empty_Checked;
                radioButton_Effective.Checked += radioButton_Effective_Checked;
                radioButton_Pause.Checked += radioButton_Pause_Checked;

                Button_SaveContinue.Click += Button_SaveContinue_Click;
                Button_Save.Click += Button_Save_Click;
                Button_Cancel.Click += Button_Cancel_Click;

                this.Loaded += KeywordAdd_Loaded;

                ComboBox_Pause.SelectedValuePath = "Value";
                ComboBox_Pause.DisplayMemberPath = "Text";
                ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                ComboBox_Pause.SelectedIndex = 0;

                ComboBox_MatchType.SelectedValuePath = "Value";
                ComboBox_MatchType.DisplayMemberPath = "Text";
                ComboBox_MatchType.ItemsSource = CommonDataSource.MatchTypeSource;
                ComboBox_MatchType.SelectedIndex = 0;


                CheckBox_IsGroupPrice.Checked += CheckBox_IsGroupPrice_Checked;
                CheckBox_IsGroupPrice.Unchecked += CheckBox_IsGroupPrice_UnChecked;
                // Set after the Checked handler is attached, so that handler runs now, disabling
                // the price box and putting "0" in it; the price therefore starts in group-price
                // mode.
                CheckBox_IsGroupPrice.IsChecked = true;

                TextBox_VisitUrl.LostFocus += TextBox_VisitUrl_LostFocus;
                TextBox_MobileVisitUrl.LostFocus += TextBox_MobileVisitUrl_LostFocus;

                SearchTimer = new DispatcherTimer();
                SearchTimer.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextSearchDelay);
                SearchTimer.Tick += new EventHandler(SearchTimer_Tick);

                textBox_Search.TextChanged += TextBox_FolderSearch_TextChanged;
                Button_VisitUrl_Open.Click += Button_VisitUrl_Open_Click;
                Button_VisitUrl_Selector.Click += Button_VisitUrl_Selector_Click;

                Button_MobileVisitUrl_Open.Click += Button_MobileVisitUrl_Open_Click;
                Button_MobileVisitUrl_Selector.Click += Button_MobileVisitUrl_Selector_Click;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void Button_MobileVisitUrl_Selector_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector aSelector = new PCDomainSelector(_Key, this);
                aSelector.ShowDialog();
                if (aSelector.ReturnResult)
                {
                    string url = aSelector.ReturnData;
                    TextBox_MobileVisitUrl.Text = url;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void Button_MobileVisitUrl_Open_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(TextBox_MobileVisitUrl.Text.Trim());
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void Button_VisitUrl_Selector_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                PCDomainSelector aSelector = new PCDomainSelector(_Key, this);
                aSelector.ShowDialog();
                if (aSelector.ReturnResult)
                {
                    string url = aSelector.ReturnData;
                    // Unlike the mobile selector, the picked PC URL is prefixed at once, because
                    // setting Text in code does not raise LostFocus.
                    InitializeUrl(ref url);
                    TextBox_VisitUrl.Text = url;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void Button_VisitUrl_Open_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ProcessHelper.ProcessExplorer(TextBox_VisitUrl.Text.Trim());
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void SearchTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                ToSearch();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            finally
            {
                // Stopping in finally makes each burst of typing cause exactly one search, even
                // when ToSearch throws.
                SearchTimer.Stop();
            }
        }

        void TextBox_FolderSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The text is read again in ToSearch when the timer fires, so this local plays no
                // part in the search.
                string aNewSearch = textBox_Search.Text;
                // Restarting on every keystroke pushes the search back: with a 300 ms delay,
                // typing "abc" quickly gives one search 300 ms after the "c", not three.
                if (SearchTimer.IsEnabled)
                {
                    SearchTimer.Stop();
                }
                SearchTimer.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void ToSearch()
        {
            try
            {
                TreeViewSearchTask aTask = new TreeViewSearchTask();
                aTask.Key = _Key;
                string aSearch = textBox_Search.Text.Trim();
                // The name filter is set on every search, even when the box is empty; the status
                // filters below add at most one more criterion.
                aTask.Search[TreeViewSearchType.Name] = aSearch;

                // "All" adds no extra criterion, so only the name filter applies.
                if (radioButton_All.IsChecked == true)
                {
                }
                else if (radioButton_Empty.IsChecked == true)
                {
                    // The "Empty" filter asks for nodes whose keyword existence status is 0.
                    aTask.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist()
                    {
                        Type = EDataType.Keyword,
                        ExistStatus = 0
                    };
                }
                else if (radioButton_Effective.IsChecked == true)
                {
                    aTask.Search[TreeViewSearchType.Online] = EOnlineStatus.Effective;
                }
                else if (radioButton_Pause.IsChecked == true)
                {
                    aTask.Search[TreeViewSearchType.Pause] = EPause.Pause;
                }

                _Helper.ToSearch(aTask);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Builds the one template MKeyword shared by every word added in this batch. On an
        /// exception it logs and returns the partly filled object instead of null, so callers
        /// always get an instance.
        /// </summary>
        private MKeyword CreateItem(DBKey aKey)
        {
            MKeyword aResult = new MKeyword();
            try
            {
                BKeyword.SetAddDefault(aKey, aResult);

                double aPrice = 0;

                // In group-price mode the price stays 0; otherwise the text is converted and
                // rounded to two decimals by formatting with "N2" and converting back, so "3.456"
                // becomes 3.46.
                if (CheckBox_IsGroupPrice.IsChecked == true)
                {
                    aPrice = 0;
                }
                else
                {
                    aPrice = MyConvert.ToDouble(TextBox_Price.Text);
                    aPrice = MyConvert.ToDouble(aPrice.ToString("N2"));
                }
                aResult.Price = aPrice;

                string acUrl = TextBox_VisitUrl.Text.Trim();
                InitializeUrl(ref acUrl);
                aResult.VisitUrl = acUrl;

                string acMobileUrl = TextBox_MobileVisitUrl.Text.Trim();
                InitializeUrl(ref acMobileUrl);
                aResult.MobileVisitUrl = acMobileUrl;

                CommonControlItem aMatchItem = null;
                // Defaults hold when the combo box has no selected CommonControlItem: MatchPhrase
                // for match type here, and Normal for pause below.
                EMatchType aMatchType = EMatchType.MatchPhrase;
                aMatchItem = ComboBox_MatchType.SelectedItem as CommonControlItem;
                if (aMatchItem != null)
                {
                    aMatchType = (EMatchType)aMatchItem.Value;
                }
                aResult.MatchType = (EMatchType)aMatchType;

                CommonControlItem aPauseItem = null;
                EPause aPause = EPause.Normal;
                aPauseItem = ComboBox_Pause.SelectedItem as CommonControlItem;
                if (aPauseItem != null)
                {
                    aPause = (EPause)aPauseItem.Value;
                }
                aResult.Pause = (EPause)aPause;

                // Both BKeyword updates run only after price, URLs, match type and pause are set
                // on the object.
                BKeyword.UpdateRepeat(aResult);
                BKeyword.UpdateBak(aResult);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            return aResult;
        }

        private void InitializeUrl(ref string aUrl)
        {
            try
            {
                if (!string.IsNullOrEmpty(aUrl) && !aUrl.StartsWith("http://") && !aUrl.StartsWith("https://"))
                {
                    aUrl = "http://" + aUrl;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Returns false and shows one message at the first problem. The shared keyword is checked
        /// first and only its first ValidResult is shown; then each word is checked in list order.
        /// An exception also gives false, so nothing is added.
        /// </summary>
        private bool ToValid(List<string> aWords, Editor.Domain.EditorDB.MKeyword aKeyword)
        {
            try
            {
                List<ValidResult> aResult = BKeyword.ToValid(_Key, aKeyword, new List<string>()
                {
                    "VisitUrl",
                    "MobileVisitUrl",
                    "Pause"
                }, false);//不验证价格
                if (aResult != null && aResult.Count > 0)
                {
                    MessageDialog.Show(aResult[0].Message);
                    return false;
                }

                foreach (string item in aWords)
                {
                    ValidResult aWordResult = KeywordWordValidate.Validate(item);
                    if (aWordResult.IsError)
                    {
                        // The message names the word that failed, followed by the validator's own
                        // message.
                        MessageDialog.Show(string.Format("添加的关键词 “{0}” {1}", item, aWordResult.Message));
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                return false;
            }
        }
        #endregion

        #region Click

        void radioButton_All_Checked(object sender, RoutedEventArgs e)
        {
            ToSearch();
        }

        void radioButton_Effective_Checked(object sender, RoutedEventArgs e)
        {
            ToSearch();
        }

        void radioButton_Empty_Checked(object sender, RoutedEventArgs e)
        {
            ToSearch();
        }

        void radioButton_Pause_Checked(object sender, RoutedEventArgs e)
        {
            ToSearch();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Save-and-close flow; Button_SaveContinue_Click repeats it and differs only in the
        /// callback it passes and in hiding instead of closing.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Groups are read from the tree at save time, so a selection changed after loading
                // wins over the constructor's parent list.
                _CurrentParents = _Helper.GetSelectGroupIndex();
                if (_CurrentParents == null || _CurrentParents.Count == 0)
                {
                    MessageDialog.Show("请选择关键词分组", "请选择", System.Windows.MessageBoxButton.OK);
                    return;
                }
                _Words.Clear();

                ConcurrentDictionary<string, int> aTempDic = new ConcurrentDictionary<string, int>();

                IList<ICSharpCode.AvalonEdit.Document.DocumentLine> aTextBoxAllLines = TextBox_Word.TextArea.Document.Lines;
                // Strips a trailing "+ digits" suffix with any spacing around it: "shoes +12" and
                // "shoes+ 3 " both become "shoes", and a line of only "+5" becomes empty and is
                // skipped.
                string aWordRegex = @"(?i)(\s*\+)\s*(\d+)\s*$";

                aTempDic.Clear();
                for (int i = 0; i < aTextBoxAllLines.Count; i++)
                {
                    ICSharpCode.AvalonEdit.Document.DocumentLine aLine = aTextBoxAllLines[i];
                    string aWord = TextBox_Word.Document.GetText(aLine.Offset, aLine.Length);
                    aWord = Regex.Replace(aWord, aWordRegex, "");
                    // Other whitespace is kept, so "shoes" and "shoes " count as two different
                    // words.
                    if (!string.IsNullOrEmpty(aWord))
                    {
                        int aTempValue = 0;
                        // Only the first occurrence of a word is kept, together with its 1-based
                        // line number; later duplicate lines are ignored.
                        if (!aTempDic.TryGetValue(aWord, out aTempValue))
                        {
                            aTempDic[aWord] = i + 1;
                        }
                    }
                }

                if (aTempDic.Count > 0)
                {
                    foreach (var item in aTempDic.Keys)
                    {
                        _Words.Add(item);
                    }
                }

                // Reached when every line was empty or held only a "+ digits" suffix; a message is
                // shown and nothing is created.
                if (_Words == null || _Words.Count == 0)
                {
                    MessageDialog.Show("请输入关键词", "请输入", System.Windows.MessageBoxButton.OK);
                    return;
                }

                MKeyword aAddItem = CreateItem(_Key);

                if (ToValid(_Words, aAddItem))
                {
                    // CreateSuccessClose only closes the window again through InvokeHelper; the
                    // window is also closed right away on the next line.
                    AddCommand.KeywordAdd(_Key, _CurrentParents, _Words, aAddItem, CreateSuccessClose);
                    Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Continue-mode save, shown only when the constructor's continue flag is true.
        /// </summary>
        private void Button_SaveContinue_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _CurrentParents = _Helper.GetSelectGroupIndex();
                if (_CurrentParents == null || _CurrentParents.Count == 0)
                {
                    MessageDialog.Show("请选择关键词分组", "请选择", System.Windows.MessageBoxButton.OK);
                    return;
                }
                _Words.Clear();

                ConcurrentDictionary<string, int> aTempDic = new ConcurrentDictionary<string, int>();

                IList<ICSharpCode.AvalonEdit.Document.DocumentLine> aTextBoxAllLines = TextBox_Word.TextArea.Document.Lines;
                string aWordRegex = @"(?i)(\s*\+)\s*(\d+)\s*$";

                aTempDic.Clear();
                for (int i = 0; i < aTextBoxAllLines.Count; i++)
                {
                    ICSharpCode.AvalonEdit.Document.DocumentLine aLine = aTextBoxAllLines[i];
                    string aWord = TextBox_Word.Document.GetText(aLine.Offset, aLine.Length);
                    aWord = Regex.Replace(aWord, aWordRegex, "");
                    if (!string.IsNullOrEmpty(aWord))
                    {
                        int aTempValue = 0;
                        if (!aTempDic.TryGetValue(aWord, out aTempValue))
                        {
                            aTempDic[aWord] = i + 1;
                        }
                    }
                }

                if (aTempDic.Count > 0)
                {
                    foreach (var item in aTempDic.Keys)
                    {
                        _Words.Add(item);
                    }
                }

                if (_Words == null || _Words.Count == 0)
                {
                    MessageDialog.Show("请输入关键词", "请输入", System.Windows.MessageBoxButton.OK);
                    return;
                }

                MKeyword aAddItem = CreateItem(_Key);

                if (ToValid(_Words, aAddItem))
                {
                    // AddSuccessClose selects the parent groups through AddCommand.ToSelectGroup
                    // before closing.
                    AddCommand.KeywordAdd(_Key, _CurrentParents, _Words, aAddItem, AddSuccessClose);
                    // The window is hidden, not closed, here; AddSuccessClose closes it when
                    // called.
                    Hide();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 选中新增复选框
        /// </summary>
        void CheckBox_IsGroupPrice_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // In group-price mode the price box is locked at "0", matching the 0 that
                // CreateItem uses whenever this box is checked.
                TextBox_Price.IsEnabled = false;
                TextBox_Price.Text = "0";
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        void CheckBox_IsGroupPrice_UnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox_Price.IsEnabled = true;
                // Leaving group-price mode clears the box and focuses it so a price can be typed;
                // if it is left empty, CreateItem converts the empty text.
                TextBox_Price.Text = "";
                TextBox_Price.Focus();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 其他事件

        private void KeywordAdd_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs once the window has loaded, filling the tree for the key and the parent
                // list passed to the constructor.
                _Helper.ToLoad(_Key, _CurrentParents);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        void TextBox_MobileVisitUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Trims and prefixes the mobile URL when the box loses focus, so the user sees the
            // same value that CreateItem will save.
            string url = TextBox_MobileVisitUrl.Text.Trim();
            InitializeUrl(ref url);
            TextBox_MobileVisitUrl.Text = url;
        }

        void TextBox_VisitUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            string url = TextBox_VisitUrl.Text.Trim();
            InitializeUrl(ref url);
            TextBox_VisitUrl.Text = url;
        }

        #endregion

        #endregion

        #region Call

        /// <summary>
        /// Callback for save-and-continue: when a parent list is given, those groups are selected,
        /// then the window is closed through InvokeHelper at Normal dispatcher priority.
        /// </summary>
        private void AddSuccessClose(List<long> parentuuids)
        {
            try
            {
                if (null != parentuuids)
                {
                    AddCommand.ToSelectGroup(_Key, parentuuids);
                }
                InvokeHelper.InvokeOnCheck(this, () => { Close(); }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// Callback for plain save: ignores the parent list and only closes the window through
        /// InvokeHelper.
        /// </summary>
        private void CreateSuccessClose(List<long> obj)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, () => { Close(); }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #endregion
    }
}
