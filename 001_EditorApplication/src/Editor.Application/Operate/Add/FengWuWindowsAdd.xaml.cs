/*
 * Popup for creating a window-type FengWu record under one or more groups chosen in a tree. The
 * constructor wires all events, and the tree is filled only once the window's Loaded event fires.
 * Typing in the search box restarts a delay timer whose tick runs the filter, while the radio
 * buttons run it at once. On save, the selected groups replace mGroups, the embedded control's
 * list is validated and turned into a record by AddData, and the record goes to
 * AddCommand.FengWuAdd with Save_Completed, which closes the window.
 */
using Editor.Application.Command;
using Editor.Application.MainWindow;
using Editor.BLL.EditorDB;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Pro.ExControls.Windows;
using Pro.QH360API.Model.Request.FengWuRequest;
using Pro.GardeLio;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace Editor.Application.Operate.Add
{
    /// <summary> 凤巢创意-windows
    /// </summary>
    public partial class FengWuWindowsAdd : PopupWindow
    {
        /// <summary>
        /// Shared key passed to the tree load, every search task, the embedded control, validation,
        /// record defaults and the add command.
        /// </summary>
        private DBKey mKey = null;

        /// <summary> 选中的分组(可能是多个)
        /// </summary>
        private List<long> mGroups = null;

        /// <summary> 树单击右键菜单工具
        /// </summary>
        private EditorSelectTreeHelper mHelperTree = null;

        /// <summary> 输入框过滤延时
        /// </summary>
        private DispatcherTimer mPngTimer = null;

        /// <summary> 凤巢创意-windows
        /// </summary>
        public FengWuWindowsAdd(DBKey aKey, List<long> aParents)
        {
            // Must run first because Init reads named controls created by the XAML.
            InitializeComponent();
            mKey = aKey;
            mGroups = aParents;
            Init();
        }

        /// <summary> 初始化
        /// </summary>
        private void Init()
        {
            try
            {
                // Search, load and save all go through this helper and check it for null, so
                // nothing else works if this line throws.
                mHelperTree = new EditorSelectTreeHelper(MySelectTree, EDataType.Group, EDataType.Group, EDataType.Keyword);
                //
                radioButton_All.IsChecked = true;
                // All is checked before the handlers are attached, so setting it does not start a
                // search during construction.
                radioButton_All.Checked += RadioButton_Search_Checked;
                radioButton_Empty.Checked += Radiobutton_Empty_Checked;
                radioButton_Effective.Checked += RadioButton_Effective_Checked;
                radioButton_Pause.Checked += RadioButton_Pause_Checked;
                Button_Save.Click += Button_Save_Click;
                Button_Cancel.Click += Button_Cancel_Click;
                Loaded += WindowInsertEx_Loaded;
                // The embedded control receives owner and key here, before the window is shown or
                // its data is read.
                FengWuControl.mOwner = this;
                FengWuControl.mKey = mKey;
                //
                mPngTimer = new DispatcherTimer();
                // TextSearchDelay is read as milliseconds.
                mPngTimer.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextSearchDelay);
                mPngTimer.Tick += MPngTimer_Tick;
                textBox_Search.TextChanged += TextBox_Search_TextChanged;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary> 输入框过滤时 Timer.Tick
        /// </summary>
        private void MPngTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                SearchTimer();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            finally
            {
                // Stopped in finally so each burst of typing yields one search, even when that
                // search throws.
                mPngTimer.Stop();
            }
        }

        /// <summary> 输入框查询
        /// </summary>
        private void TextBox_Search_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                var aText = textBox_Search.Text;
                // Stop then Start resets the countdown. With a 500 ms delay and keystrokes at 0
                // and 300 ms, the single search runs at 800 ms.
                if (mPngTimer.IsEnabled)
                {
                    mPngTimer.Stop();
                }
                mPngTimer.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary> 输入框查询
        /// </summary>
        private void SearchTimer()
        {
            if (Judge.NotNull(mHelperTree))
            {
                try
                {
                    TreeViewSearchTask aSearch = new TreeViewSearchTask();
                    aSearch.Key = mKey;
                    // The trimmed text is always set as the name filter, even when it is empty.
                    string aText = textBox_Search.Text.Trim();
                    aSearch.Search[TreeViewSearchType.Name] = aText;
                    //
                    if (radioButton_Empty.IsChecked == true)
                    {
                        // At most one status filter is added, checked in the order Empty,
                        // Effective, Pause. With All checked, only the name filter applies.
                        aSearch.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist()
                        {
                            ExistStatus = 0,
                            Type = EDataType.FengWu,
                            Tag = EFWType.Windows
                        };
                    }
                    else if (radioButton_Effective.IsChecked == true)
                    {
                        aSearch.Search[TreeViewSearchType.Online] = EOnlineStatus.Effective;
                    }
                    else if (radioButton_Pause.IsChecked == true)
                    {
                        aSearch.Search[TreeViewSearchType.Pause] = EPause.Pause;
                    }
                    //
                    mHelperTree.ToSearch(aSearch);
                }
                catch (Exception ex)
                {
                    LogHelper.Instance().Print.Error(ex);
                }
            }
        }

        /// <summary> 搜索全部
        /// </summary>
        private void RadioButton_Search_Checked(object sender, RoutedEventArgs e)
        {
            // Radio handlers skip the debounce timer and search at once. Checked fires only when a
            // button becomes checked, not when it is cleared.
            SearchTimer();
        }

        /// <summary> 搜索有效
        /// </summary>
        private void RadioButton_Effective_Checked(object sender, RoutedEventArgs e)
        {
            SearchTimer();
        }

        /// <summary> 搜索为空
        /// </summary>
        private void Radiobutton_Empty_Checked(object sender, RoutedEventArgs e)
        {
            SearchTimer();
        }

        /// <summary> 搜索暂停
        /// </summary>
        private void RadioButton_Pause_Checked(object sender, RoutedEventArgs e)
        {
            SearchTimer();
        }

        /// <summary> 取消
        /// </summary>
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

        /// <summary> 保存
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            if (Judge.NotNull(mHelperTree))
            {
                try
                {
                    // Overwrites the groups passed to the constructor with the current tree
                    // selection.
                    mGroups = mHelperTree.GetSelectGroupIndex();
                    if (mGroups == null || mGroups.Count == 0)
                    {
                        // Nothing is built or sent when no group is selected.
                        MessageDialog.Show(ELanguage.SelectGroupFirst, ELanguage.Tip, MessageBoxButton.OK);
                        return;
                    }
                    //
                    var pngSpecial = FengWuControl.GetDataModel();
                    // A null result counts as valid. Only a result with IsError set stops the
                    // save.
                    ValidResult aResult = FengWuWindowsValidate.Validate(mKey, pngSpecial);
                    if ((aResult != null) && aResult.IsError)
                    {
                        // When the error has no message, an empty dialog is shown.
                        String aTips = "";
                        if (!String.IsNullOrEmpty(aResult.Message))
                        {
                            aTips = aResult.Message;
                        }
                        MessageDialog.Show(aTips);
                        return;
                    }
                    //
                    MFengWu aData = AddData(mKey, pngSpecial);//创建
                                                              //add
                    AddCommand.FengWuAdd(mKey, mGroups, aData, Save_Completed);
                }
                catch (Exception ex)
                {
                    LogHelper.Instance().Print.Error(ex);
                }
            }
        }

        /// <summary> 保存回调
        /// </summary>
        private void Save_Completed(List<long> obj)
        {
            try
            {
                // Close is wrapped in InvokeHelper with this window rather than called directly
                // from the callback.
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    Close();
                });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary> 加载
        /// </summary>
        private void WindowInsertEx_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tree is loaded with the key and the constructor's groups only once the
                // window has loaded.
                mHelperTree.ToLoad(mKey, mGroups);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary> 创建
        /// </summary>
        private MFengWu AddData(DBKey aKey, List<WindowsType> aFengWu)
        {
            // The record is returned even if a later step throws, so the caller may receive a
            // partly filled record.
            MFengWu aSpecial = new MFengWu();
            try
            {
                // Defaults are applied first, so the Content and FWType assignments that follow
                // are not overwritten by them.
                BFengWu.SetAddDefault(aKey, aSpecial);
                // The whole list from the embedded control is stored as one JSON string.
                aSpecial.Content = JsonHelper.SerializeObject(aFengWu);
                aSpecial.FWType = EFWType.Windows;
                //
                BFengWu.UpdateRepeat(aSpecial);
                BFengWu.UpdateBak(aSpecial);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            return aSpecial;
        }
    }
}
