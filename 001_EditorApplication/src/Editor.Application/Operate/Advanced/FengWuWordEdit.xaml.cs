/*
 * Hosts the insert, replace and delete panels in one tabbed popup that is created once and reused.
 * The selected tab sets _EditType. Save asks the matching panel for its data model, wraps it in a
 * WordEditModel stored in ReturnData, sets ReturnResult and hides the window, while Cancel and the
 * close box only hide it. Callers get the window through GetInstance, call ToShowDialog, which
 * clears the previous result before showing, and read ReturnResult and ReturnData once it returns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Pro.Common;
using Pro.ExControls.Windows;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// FengWuWordEdit.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuWordEdit : PopupWindow
    {
        #region Single
        /// <summary>
        /// This is the single shared instance; it stays alive because closing is turned into
        /// hiding.
        /// </summary>
        private static FengWuWordEdit _This = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FengWuWordEdit()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Creates the window on first use and sets its owner to the application's main window, so
        /// the first call has to come after that window exists. Later calls return the same object,
        /// still on whatever tab and inputs it was left with.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FengWuWordEdit GetInstance()
        {
            if (_This == null)
            {
                _This = new FengWuWordEdit();
                _This.Owner = System.Windows.Application.Current.MainWindow;
                _This.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            return _This;
        }
        #endregion

        #region Private Func

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Init()
        {
            try
            {
                this.tabControl.SelectionChanged += new SelectionChangedEventHandler(tabControl_SelectionChanged);
                this.Button_Save.Click += new RoutedEventHandler(Button_Save_Click);
                this.Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
                this.Closing += new System.ComponentModel.CancelEventHandler(FengWuWordEdit_Closing);
                // This is set after the handlers are attached, so any resulting selection change
                // goes through tabControl_SelectionChanged.
                tabControl.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger().Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tabControl_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged is a routed event, so selection changes in the combo boxes
                // inside the tabs bubble up here too. Their added items are not TabItems and are
                // dropped by the 'as' check. Tab names other than the three listed leave _EditType
                // unchanged.
                if (e.AddedItems.Count > 0)
                {
                    TabItem tiTmpTabItem = e.AddedItems[0] as TabItem;
                    if (tiTmpTabItem != null)
                    {
                        switch (tiTmpTabItem.Name)
                        {
                            case "FengWuWordInsert":
                                _EditType = EWordEditType.Insert;
                                break;
                            case "FengWuWordReplace":
                                _EditType = EWordEditType.Replace;
                                break;
                            case "FengWuWordDelete":
                                _EditType = EWordEditType.Delete;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger().Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_Cancel_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the result so a caller reading it after the dialog returns sees a cancel.
                this.ReturnResult = false;
                this.ReturnData = null;
                this.Hide();
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger().Print.Error(ex);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_Save_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                // GetRtModel already assigns ReturnData itself. If it fails it returns null, so
                // ReturnResult is still set to true while ReturnData is null.
                ReturnData = GetRtModel();
                ReturnResult = true;
                Hide();
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger().Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private WordEditModel GetRtModel()
        {
            try
            {
                // EditModel is taken only from the panel of the current tab; the other panels'
                // inputs are not read.
                ReturnData = new WordEditModel();
                ReturnData.EditType = _EditType;
                switch(_EditType)
                {
                    case EWordEditType.Insert:
                        ReturnData.EditModel = MyFengWuWordInsert.GetDataModel();
                        break;
                    case EWordEditType.Replace:
                        ReturnData.EditModel = MyFengWuWordReplace.GetDataModel();
                        break;
                    case EWordEditType.Delete:
                        ReturnData.EditModel = MyFengWuWordDelete.GetDataModel();
                        break;
                }
                return ReturnData;
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger().Print.Error(ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FengWuWordEdit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding instead keeps the single instance usable, because a
            // WPF window that has been closed cannot be shown again.
            e.Cancel = true;
            Hide();
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToShowDialog()
        {
            try
            {
                // The result is reset before showing, so values left from the previous session
                // cannot be read as this one's.
                this.ReturnResult = false;
                this.ReturnData = null;
                InvokeHelper.Invoke(this, new Action(() =>
                {
                    this.ShowDialog();
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger().Print.Error(ex);
            }
        }

        /// <summary>
        /// These hold the results of the last dialog session; read them after ToShowDialog returns.
        /// </summary>
        public WordEditModel ReturnData = null;
        public bool ReturnResult = false;
        /// <summary>
        /// Starts as Insert and changes only in tabControl_SelectionChanged.
        /// </summary>
        private EWordEditType _EditType = EWordEditType.Insert;
    }
}
