/*
 * Shows one reused modal window where the user picks a column range and a URL operation, and hands
 * the choice back as a URLEditModel. GetInstance creates the window once, owned by the main
 * window; closing it is turned into hiding, so later calls show the same window again.
 * ToShowDialog resets the results, reloads the range list only when the data type differs from the
 * previous call, and opens the dialog. Save fills ReturnData through GetData and sets ReturnResult
 * to true, Cancel clears both, and the caller reads them after the dialog is dismissed.
 */
using System;

namespace Editor.Application.Operate.Advanced
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Xml.Serialization;
    using Editor.Application.Common;
    using Editor.Domain.CommEnum;
    using Editor.Domain.Common;
    using Pro.ExControls.Windows;
    public partial class URLEdit : PopupWindow
    {
        /// <summary>
        /// Set by Save from GetData; null after Cancel and at the start of every ToShowDialog.
        /// </summary>
        public URLEditModel ReturnData = null;

        /// <summary>
        /// 是否成功，成功则为true，失败则为false
        /// </summary>
        public bool ReturnResult = false;

        /// <summary>
        /// Data type of the last range list load; ToShowDialog compares against it so the same list
        /// is not loaded twice in a row.
        /// </summary>
        private EDataType mDataType;

        /// <summary>
        /// 唯一实例，单例模式
        /// </summary>
        private static URLEdit mInstance;

        /// <summary>
        /// 构造函数
        /// </summary>
        private URLEdit()
            : base()
        {
            this.InitializeComponent();

            #region 界面初始化
            InitialControls();
            #endregion
        }

        /// <summary>
        /// 获取URL编辑操作的实例
        /// </summary>       
        public static URLEdit GetInstance()
        {
            // Creates the instance on the first call only; owner and centring are set just this
            // once.
            if (URLEdit.mInstance == null)
            {
                URLEdit.mInstance = new URLEdit();
                URLEdit.mInstance.Owner = Application.Current.MainWindow;
                URLEdit.mInstance.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            return URLEdit.mInstance;
        }

        /// <summary>
        /// 显示对话框
        /// </summary>
        public void ToShowDialog(EDataType aDataType)
        {
            try
            {
                // Clears the previous outcome, so closing the window without Save reports failure
                // rather than the last run's data.
                ReturnResult = false;
                ReturnData = null;

                // Example: two calls with Keyword load the keyword list once; a following call
                // with Idea switches the list and reselects its first entry.
                if (mDataType != aDataType)
                {
                    mDataType = aDataType;

                    InitializeControls(mDataType);
                }

                Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
                {
                    this.ShowDialog();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }

        }

        /// <summary>
        /// Builds the model from the current controls; if an exception occurs it is logged and the
        /// partly filled model is still returned.
        /// </summary>
        private URLEditModel GetData()
        {
            URLEditModel _returnValue = new URLEditModel();

            try
            {
                CommonControlItem _selItem = null;

                List<string> _colums = null;

                _selItem = ComboBox_Range.SelectedItem as CommonControlItem;

                // Coloums stays null when nothing is selected or the selected item's Value is not
                // a List<string>.
                if (_selItem != null)
                {
                    _colums = _selItem.Value as List<string>;
                }

                _returnValue.Coloums = _colums;

                // Radio buttons are checked in the order URL, Append, Parameter; when none of them
                // is checked the operation is ERemove with an empty string. Entered text is
                // trimmed.
                if (RadioButton_URL.IsChecked == true)
                {
                    _returnValue.URLOpt = EURLEditOpt.URLReplce;

                    _returnValue.URLString = TextBox_URL.Text.Trim();
                }
                else if (RadioButton_Append.IsChecked == true)
                {
                    _returnValue.URLOpt = EURLEditOpt.Append;

                    _returnValue.URLString = TextBox_Append.Text.Trim();
                }
                else if (RadioButton_Parameter.IsChecked == true)
                {
                    _returnValue.URLOpt = EURLEditOpt.ERepuceMMEValue;

                    _returnValue.URLString = TextBox_Parameter.Text.Trim();
                }
                else
                {
                    _returnValue.URLOpt = EURLEditOpt.ERemove;

                    _returnValue.URLString = "";
                }


            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }

            return _returnValue;
        }

        #region 界面初始化
        /// <summary>
        /// 界面初始化
        /// </summary>
        private void InitialControls()
        {
            try
            {
                //保存按钮事件处理函数
                this.Button_Save.Click += new RoutedEventHandler(SaveButton_Click);

                //取消按钮事件处理函数
                this.Button_Cancel.Click += new RoutedEventHandler(CancelButton_Click);

                //关闭事件处理函数
                this.Closing += (o, ea) =>
                {
                    // Cancelling the close and hiding keeps the single instance usable for the
                    // next GetInstance call; ReturnResult and ReturnData keep their current
                    // values.
                    ea.Cancel = true;
                    this.Hide();
                };

                // Items expose Text for display and Value for selection; GetData reads Value as
                // the column list.
                ComboBox_Range.SelectedValuePath = "Value";

                ComboBox_Range.DisplayMemberPath = "Text";

                ComboBox_Range.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region 刷新状态
        /// <summary>
        /// 刷新状态
        /// </summary>
        private void InitializeControls(EDataType aDataType)
        {
            Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
            {
                // Any other data type keeps the list assigned earlier.
                switch (aDataType)
                {
                    case EDataType.Idea:
                        this.ComboBox_Range.ItemsSource = CommonDataSource.IdeaURLEditSource;
                        break;
                    case EDataType.Keyword:
                        this.ComboBox_Range.ItemsSource = CommonDataSource.KeyURLURLEditSource;
                        break;
                    case EDataType.Sublink:
                        this.ComboBox_Range.ItemsSource = CommonDataSource.SublinkURLEditSource;
                        break;
                    default:
                        break;
                }

                // Reselects the first entry so each loaded list starts with its first range
                // chosen.
                this.ComboBox_Range.SelectedIndex = 0;

            }, System.Windows.Threading.DispatcherPriority.Normal);
        }
        #endregion

        /// <summary>
        /// "取消"按钮单击事件
        /// </summary>        
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Marks failure and drops any data, so the caller ignores this run.
                ReturnResult = false;
                ReturnData = null;

                //隐藏当前窗口
                this.Hide();
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// "确定"按钮单击事件
        /// </summary>        
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // GetData logs its own errors instead of throwing, so ReturnResult becomes true
                // even if some fields could not be read.
                ReturnData = GetData();
                ReturnResult = true;
                //隐藏当前窗口
                this.Hide();
            }
            catch (System.Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
    }
}
