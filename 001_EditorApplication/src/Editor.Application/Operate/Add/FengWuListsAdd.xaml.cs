/*
 * Lets the user add a FengWu entry of the Lists type to one or more plans chosen in a
 * Group/Plan/FengWu tree. Typing in the search box restarts a delay timer, and each radio button
 * re-runs the search at once; both paths build a TreeViewSearchTask and hand it to the tree
 * helper. On save, the code checks the tree selection and validates the rows from FengWuControl.
 * It then builds an MFengWu model and passes it to AddCommand.FengWuAdd. The window closes only
 * from that command's completion callback, so it stays open while the add is pending.
 */
using Editor.Application.Command;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.CommEnum;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using Editor.BLL.Validate;
using System.Windows.Controls;
using Editor.Application.MainWindow;
using Editor.BLL.EditorDB;
using Pro.ExControls.Windows;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.Application.Operate.Add
{
    public partial class FengWuListsAdd : PopupWindow
    {
        #region Var

        /// <summary>
        /// The same key goes to the tree helper's load and search, to FengWuControl, to validation
        /// and to model creation, so all of them work against one database.
        /// </summary>
        private DBKey        mKey;
        /// <summary>
        /// Holds the parent indices from the constructor until the tree loads; Save then replaces
        /// it with the tree selection, which becomes the target list of the add.
        /// </summary>
        private List<long>  mIndex;

        private EditorSelectTreeHelper mTreeViewHelper;
        /// <summary>
        /// Debounce timer for the search box; it is restarted on each edit and stopped after a
        /// single tick.
        /// </summary>
        private DispatcherTimer mTextSearch;

        #endregion

        public FengWuListsAdd(DBKey aKey, List<long> aParents)
        {
            InitializeComponent();

            this.mKey  = aKey;
            this.mIndex = aParents;

            LoadInitEvent();
        }

        #region Init
        private void LoadInitEvent()
        {
            try
            {
                this.mTreeViewHelper = new EditorSelectTreeHelper(MySelectTree, EDataType.Group, EDataType.Plan, EDataType.FengWu);
                // IsChecked is set before the Checked handlers are attached, so this default
                // selection does not start a search while the window is being built.
                this.radioButton_All.IsChecked = true;
                this.radioButton_All.Checked += this.radioButton_OnChecked;
                this.radioButton_Empty.Checked += this.radioButton_Empty_OnChecked;
                this.radioButton_Effective.Checked += this.radioButton_Effective_OnChecked;
                this.radioButton_Pause.Checked += this.radioButton_Pause_OnChecked;
                this.Button_Save.Click   += this.Button_Save_OnClick;
                this.Button_Cancel.Click += this.Button_Cancel_OnClick;
                this.Loaded += this.FengWuListsAdd_OnLoaded;

                // FengWuControl needs the owner window and the key before it is shown.
                this.FengWuControl.mOwner = this;
                this.FengWuControl.mKey   = mKey;

                this.mTextSearch = new DispatcherTimer();
                // The interval is EditorConfig.TextSearchDelay, read as milliseconds.
                this.mTextSearch.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextSearchDelay);
                this.mTextSearch.Tick += TextSearch_OnTick;

                this.textBox_Search.TextChanged += this.textBox_Search_OnTextChanged;
            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
        }

        #region Search

        private void TextSearch_OnTick(object sender, EventArgs e)
        {
            try
            {
                this.ToSearch();
            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
            finally
            {
                // Stopping in finally makes each burst of typing give one search, even when
                // ToSearch throws.
                this.mTextSearch.Stop();
            }
        }

        private void textBox_Search_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var text = this.textBox_Search.Text;
                // Stop followed by Start resets the countdown. With a 300 ms delay and a key
                // pressed every 100 ms, no search runs until 300 ms after the last key.
                if (this.mTextSearch.IsEnabled)
                {
                    this.mTextSearch.Stop();
                }
                this.mTextSearch.Start();
            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
        }

        private void ToSearch()
        {
            try
            {
                TreeViewSearchTask task = new TreeViewSearchTask();
                task.Key = this.mKey;
                // The trimmed name text is always added, even when it is empty. At most one
                // further criterion is added below, chosen by the checked radio button; "All" adds
                // none.
                string search_text = this.textBox_Search.Text.Trim();
                task.Search[TreeViewSearchType.Name] = search_text;
                if (radioButton_All.IsChecked == true)
                {
                }
                else if (radioButton_Empty.IsChecked == true)
                {
                    // Empty: an Exist criterion with ExistStatus 0, limited to FengWu nodes tagged
                    // EFWType.Lists.
                    TreeViewSearchExist exist = new TreeViewSearchExist {ExistStatus = 0, Type = EDataType.FengWu, Tag = EFWType.Lists};
                    task.Search[TreeViewSearchType.Exist] = exist;

                }
                else if (radioButton_Effective.IsChecked == true)
                {
                    task.Search[TreeViewSearchType.Online] = EOnlineStatus.Effective;
                }
                else if (radioButton_Pause.IsChecked == true)
                {
                    task.Search[TreeViewSearchType.Pause] = EPause.Pause;
                }
                mTreeViewHelper.ToSearch(task);
            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
        }

        /// <summary>
        /// Checked fires only for the button that becomes checked, so switching filters runs one
        /// search.
        /// </summary>
        private void radioButton_OnChecked(object sender, RoutedEventArgs e)
        {
            this.ToSearch();
        }

        private void radioButton_Effective_OnChecked(object sender, RoutedEventArgs e)
        {
            this.ToSearch();
        }

        private void radioButton_Empty_OnChecked(object sender, RoutedEventArgs e)
        {
            this.ToSearch();
        }

        private void radioButton_Pause_OnChecked(object sender, RoutedEventArgs e)
        {
            this.ToSearch();
        }
        #endregion

        #region Button
        private void Button_Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
        }

        private void Button_Save_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                this.mIndex = this.mTreeViewHelper.GetSelectGroupIndex();
                // A null or empty selection stops the save before the control's data is read.
                if (this.mIndex == null || this.mIndex.Count == 0)
                {
                    MessageDialog.Show("请至少选择一个投放计划！", "系统提示", MessageBoxButton.OK);
                    return;
                }

                List<ListsType> aFengWu = this.FengWuControl.GetDataModel();

                // A null result counts as a pass. On error, the message falls back to an empty
                // string when the validator gives none.
                var validateResult = FengWuListsValidate.Validate(this.mKey, aFengWu, FengWuControl.HasDesc);
                if (validateResult != null && validateResult.IsError)
                {
                    string message = "";
                    if (!string.IsNullOrEmpty(validateResult.Message))
                    {
                        message = validateResult.Message;
                    }
                    MessageDialog.Show(message);
                    return;
                }
                var m     = CreateModel(this.mKey, aFengWu);
                // The window is not closed here. AddCommand_OnCompleted closes it once the command
                // reports back with a list of ids.
                AddCommand.FengWuAdd(this.mKey, this.mIndex, m, this.AddCommand_OnCompleted);

            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
        }

        private void AddCommand_OnCompleted(List<long> obj)
        {
            try
            {
                // Close goes through InvokeHelper.InvokeOnCheck with this window and Normal
                // priority, not through a direct call.
                InvokeHelper.InvokeOnCheck(this, new Action(this.Close), DispatcherPriority.Normal);
            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
        }
        #endregion

        private void FengWuListsAdd_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs on Loaded, once the tree control exists, with the key and the parent
                // indices passed to the constructor.
                this.mTreeViewHelper.ToLoad(this.mKey, this.mIndex);
            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
        }
        #endregion

        #region Method
        private MFengWu CreateModel(DBKey a, List<ListsType> aFengWu)
        {
            // The model is created outside the try, so a failure in a later step still returns a
            // partly filled model, and FengWuAdd receives it.
            MFengWu r = new MFengWu();
            try
            {
                BFengWu.SetAddDefault(a, r);
                // All list rows are stored as one JSON string in Content.
                r.Content = JsonHelper.SerializeObject(aFengWu);
                // FWType is set before UpdateRepeat and UpdateBak run on the model.
                r.FWType      = EFWType.Lists;
                BFengWu.UpdateRepeat(r);
                BFengWu.UpdateBak(r);
            }
            catch (Exception error)
            {
                LogHelper.Instance().Print.Error(error);
            }
            return r;
        }

        #endregion
    }
}
