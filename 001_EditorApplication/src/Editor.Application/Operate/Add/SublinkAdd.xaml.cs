/*
 * A popup window for adding one or more sublinks under folders chosen in a tree. Each SublinkItem
 * row collects a title and a URL. The save button reads the tree selection, builds MSublink models
 * from the non-empty rows, validates them through BSublink and passes them to
 * AddCommand.SublinkAdd, whose callback closes the window. The search box and the four radio
 * buttons filter the tree through EditorSelectTreeHelper, and a DispatcherTimer debounces typing.
 * Handlers and the first empty row are set up in the constructor, but the tree is loaded only when
 * the window raises Loaded.
 */
using Editor.Application.Command;
using Editor.Application.MainWindow;
using Editor.Application.Selector;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Pro.ExControls.Windows;
using Pro.GardeLio;
using Pro.ServicesAPI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// SublinkAdd.xaml 的交互逻辑
    /// </summary>
    public partial class SublinkAdd : PopupWindow
    {
        /// <summary>
        /// This key is set once in the constructor. It is passed to the tree search, the validator,
        /// the model defaults, every row and the add command.
        /// </summary>
        private DBKey _thisKey = null;

        /// <summary>
        /// Holds the parent IDs given by the caller, which are used for the first tree load. Save
        /// replaces them with the folders selected in the tree.
        /// </summary>
        private List<long> _parentData = null;

        /// <summary>
        /// Created in MeLoaded. The search, Save and MeLoadedAfter all read it, so it must exist
        /// before Loaded fires.
        /// </summary>
        private EditorSelectTreeHelper _helper = null;

        /// <summary>
        /// A one-shot debounce timer: each keystroke restarts it, and its tick runs a single search
        /// and then stops it.
        /// </summary>
        private DispatcherTimer _searchTimerSelector;

        public SublinkAdd(DBKey aKey, List<long> aParents)
        {
            InitializeComponent();

            _thisKey = aKey;
            _parentData = aParents;

            MeLoaded();
        }

        /// <summary>
        /// Runs from the constructor after InitializeComponent, so every named control already
        /// exists. Any exception is logged and leaves the window only partly wired.
        /// </summary>
        private void MeLoaded()
        {
            try
            {
                _helper = new EditorSelectTreeHelper(MySelectTree, new EDataType[] { EDataType.Group, EDataType.Plan, EDataType.Group });
                // The default radio button is checked before the Checked handlers are attached, so
                // this does not start a search before the tree has loaded.
                radioButton_All.IsChecked = true;
                radioButton_All.Checked += new RoutedEventHandler(SelectType_MouseEventHandler);
                radioButton_Empty.Checked += new RoutedEventHandler(SelectType_MouseEventHandler);
                radioButton_Effective.Checked += new RoutedEventHandler(SelectType_MouseEventHandler);
                radioButton_Pause.Checked += new RoutedEventHandler(SelectType_MouseEventHandler);
                Button_Save.Click += new RoutedEventHandler(Save_MouseEventHandler);
                Button_Cancel.Click += new RoutedEventHandler(CloseCancel_MouseEventHandler);
                // Loading the tree waits for the Loaded event; see MeLoadedAfter.
                this.Loaded += new RoutedEventHandler(MeLoadedAfter);

                // The two paths bind to the Value and Text properties of the pause source items.
                // Index 0 makes the first entry the default pause state for every saved row.
                ComboBox_Pause.SelectedValuePath = "Value";
                ComboBox_Pause.DisplayMemberPath = "Text";
                ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                ComboBox_Pause.SelectedIndex = 0;

                // The form starts with one empty row. The add button creates further rows, and
                // each row's delete button removes it through DeleteCommandHandler.
                SublinkItem aSublinkItem = new SublinkItem(_thisKey, this);
                aSublinkItem.DeleteCommand = DeleteCommandHandler;
                ListView_Sublink.Items.Add(aSublinkItem);
                Button_AddSublink.Click += new RoutedEventHandler(AddCommand_MouseEventHandler);

                _searchTimerSelector = new DispatcherTimer();
                // The five-argument TimeSpan takes milliseconds last, so TextSearchDelay is read
                // as milliseconds. If it were 300, the search would run 300 ms after the last
                // keystroke.
                _searchTimerSelector.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextSearchDelay);
                _searchTimerSelector.Tick += new EventHandler(_searchTimerSelector_Tick);
                textBox_Search.TextChanged += new TextChangedEventHandler(acfShortc_TextChanged);
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        private void _searchTimerSelector_Tick(object sender, EventArgs e)
        {
            try
            {
                ToSearch();

            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
            finally
            {
                // Stopping in finally makes the timer fire once per pause in typing, even when the
                // search throws.
                _searchTimerSelector.Stop();
            }
        }

        private void acfShortc_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string aString = textBox_Search.Text;
                // Stop followed by Start restarts the interval, so continuous typing keeps
                // postponing the search until the input stops.
                if (_searchTimerSelector.IsEnabled)
                {
                    _searchTimerSelector.Stop();
                }
                _searchTimerSelector.Start();

            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        /// <summary>
        /// Builds a search task from the trimmed search text plus at most one status filter chosen
        /// by the radio buttons, then runs it on the tree.
        /// </summary>
        private void ToSearch()
        {
            try
            {
                TreeViewSearchTask aSearch = new TreeViewSearchTask();
                aSearch.Key = _thisKey;
                string aSearchSearchString = this.textBox_Search.Text.Trim();
                aSearch.Search[TreeViewSearchType.Name] = aSearchSearchString;
                // "All" adds no condition, so only the name text applies. Each of the other
                // buttons adds exactly one extra condition.
                if (radioButton_All.IsChecked == true)
                {

                }
                else if (radioButton_Empty.IsChecked == true)
                {
                    aSearch.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist() { Type = EDataType.Sublink, ExistStatus = 0 };
                }
                else if (radioButton_Effective.IsChecked == true)
                {
                    aSearch.Search[TreeViewSearchType.Online] = EOnlineStatus.Effective;
                }
                else if (radioButton_Pause.IsChecked == true)
                {
                    aSearch.Search[TreeViewSearchType.Pause] = EPause.Pause;
                }
                _helper.ToSearch(aSearch);

            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        /// <summary>
        /// Returns false and shows a dialog for a null or empty list, for the first model that
        /// BSublink.ToValid rejects, or on an exception. It returns true only when every model
        /// passes, and shows only the first ValidResult of a failing model.
        /// </summary>
        public bool ToValidation(List<MSublink> aModel)
        {
            try
            {
                if (aModel == null || aModel.Count == 0)
                {
                    MessageDialog.Show(string.Format("请添加外链！"));
                    return false;
                }
                for (int i = 0; i < aModel.Count; i++)
                {
                    List<ValidResult> result = BSublink.ToValid(_thisKey, aModel[i]);
                    if (result != null && result.Count > 0)
                    {
                        string aToastStr = "";
                        // For title or URL errors the message is prefixed with the offending
                        // value, so the user can tell which row failed. For example, a bad title
                        // "abc" shows " #abc " followed by the message.
                        switch (result[0].ColumnName)
                        {
                            case DDSublink.Description:
                                {
                                    aToastStr = string.Format(" #{0} {1}", aModel[i].Desc, result[0].Message);
                                }
                                break;
                            case DDSublink.DescriptionURL:
                                {
                                    aToastStr = string.Format(" #{0} {1}", aModel[i].DescUrl, result[0].Message);
                                }
                                break;
                            default:
                                {
                                    aToastStr = result[0].Message;
                                }
                                break;
                        }
                        MessageDialog.Show(aToastStr);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
                return false;
            }
        }

        /// <summary>
        /// Rows whose title and URL are both empty are skipped, so an all-blank form yields an
        /// empty list, which ToValidation then rejects. On an exception, the models built so far
        /// are returned.
        /// </summary>
        private List<MSublink> ToAssemble(DBKey thisKey)
        {
            List<MSublink> model = new List<MSublink>();
            try
            {
                foreach (SublinkItem item in ListView_Sublink.Items)
                {
                    if (!string.IsNullOrEmpty(item.GetDescription()) || !string.IsNullOrEmpty(item.GetDescriptionURL()))
                    {
                        MSublink aModel = new MSublink();
                        // Defaults are applied first so that the fields set below override them.
                        BSublink.SetAddDefault(thisKey, aModel);
                        aModel.Desc = item.GetDescription();
                        string aUrl = item.GetDescriptionURL();
                        GetWithHttp(ref aUrl);
                        aModel.DescUrl = aUrl;
                        // Every model is PC-type and takes its pause state from the shared combo
                        // box. It falls back to Normal when the selected item is not a
                        // CommonControlItem.
                        aModel.DeviceType = EDeviceType.PC;
                        CommonControlItem aItem_Pause = null;
                        EPause aSelectValue_Pause = EPause.Normal;
                        aItem_Pause = ComboBox_Pause.SelectedItem as CommonControlItem;
                        if (aItem_Pause != null) { aSelectValue_Pause = (EPause)aItem_Pause.Value; }
                        aModel.Pause = aSelectValue_Pause;
                        BSublink.UpdateRepeat(aModel);
                        BSublink.UpdateBak(aModel);
                        model.Add(aModel);
                    }
                }

            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
            return model;
        }

        private void GetWithHttp(ref string aString)
        {
            try
            {
                if (!string.IsNullOrEmpty(aString))
                {
                    if (!aString.StartsWith("http://") && !aString.StartsWith("https://"))
                    {
                        aString = "http://" + aString;
                    }
                }

            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        #region 事件

        /// <summary>
        /// All four radio buttons share this handler. Checked fires only on the newly checked
        /// button, so each switch runs one search.
        /// </summary>
        private void SelectType_MouseEventHandler(object sender, RoutedEventArgs e)
        {
            ToSearch();

        }

        private void AddCommand_MouseEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                SublinkItem aSublinkItem = new SublinkItem(_thisKey, this);
                aSublinkItem.DeleteCommand = DeleteCommandHandler;
                ListView_Sublink.Items.Add(aSublinkItem);

            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        private void CloseCancel_MouseEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();

            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        /// <summary>
        /// The folder check runs before the rows are assembled, so nothing is validated without a
        /// target. After validation passes, the window hides and closes only when the add command
        /// calls back.
        /// </summary>
        private void Save_MouseEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                _parentData = _helper.GetSelectGroupIndex();
                if (_parentData == null || _parentData.Count == 0)
                {
                    MessageDialog.Show("请选择文件夹！", "操作提示", MessageBoxButton.OK);
                    return;
                }
                List<MSublink> aPostData = ToAssemble(_thisKey);
                if (ToValidation(aPostData))
                {
                    AddCommand.SublinkAdd(_thisKey, _parentData, aPostData, Callback_Save);
                    Hide();
                }
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        /// <summary>
        /// AddCommand.SublinkAdd invokes this when the add finishes. The list argument is unused,
        /// and the close goes through InvokeHelper.InvokeOnCheck on this window.
        /// </summary>
        private void Callback_Save(List<long> obj)
        {
            try
            {
                Domain.Common.InvokeHelper.InvokeOnCheck(this, delegate
                {
                    this.Close();

                });
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

        /// <summary>
        /// A row's delete button calls this with that row. Removing the last row leaves the list
        /// empty, and Save then reports that no sublink was added.
        /// </summary>
        private void DeleteCommandHandler(SublinkItem aItem)
        {
            try
            {
                if (ListView_Sublink.Items != null && ListView_Sublink.Items.Count > 0)
                {
                    ListView_Sublink.Items.Remove(aItem);
                }
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }
        #endregion
        
        /// <summary>
        /// Once the window has loaded, the tree is filled using the key and the parent IDs from the
        /// constructor. The search and the folder selection read by Save both work on this tree.
        /// </summary>
        private void MeLoadedAfter(object sender, RoutedEventArgs e)
        {
            try
            {
                _helper.ToLoad(_thisKey, _parentData);
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
            }
        }

    }
}
