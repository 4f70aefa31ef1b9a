/*
 * A single shared dialog for editing URLs. GetInstance creates it lazily, owned by and centered on
 * the main window, and Init fills three combo boxes: type, range and column. Changing the type
 * swaps the range and column sources and resets both selections. ToShowDialog clears the previous
 * result and shows the window modally. Save builds an FWURLEditModel through GetData, while Cancel
 * clears the result. Both hide the window, and closing is turned into hiding too, so the same
 * instance and its last selections persist between uses.
 */
using System;
using System.Windows;
using Editor.Domain.Common;
using Editor.Domain.Common.FWEdit;
using Editor.Domain.CommEnum;
using System.Collections.Generic;
using System.ComponentModel;
using Pro.ExControls.Windows;
using Pro.GardeLio;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 热区-网址编辑器
    /// </summary>
    public partial class FengWuURLEdit : PopupWindow
    {
        #region 私有成员变量

        /// <summary>
        /// 实例
        /// </summary>
        private static FengWuURLEdit mInstance = null;
        /// <summary>
        /// 返回数据
        /// </summary>
        public FWURLEditModel ReturnData = null;
        /// <summary>
        /// 返回结果
        /// </summary>
        public bool ReturnResult = false;

        #endregion 

        #region 构造函数（单例）

        /// <summary>
        /// 构造函数（单例）
        /// </summary>
        private FengWuURLEdit()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static FengWuURLEdit GetInstance()
        {
            // Only the first call creates the window and sets its owner and start position; later
            // calls return the same window, still showing whatever the previous use selected.
            if (mInstance == null)
            {
                mInstance = new FengWuURLEdit();
                //设置
                mInstance.Owner = System.Windows.Application.Current.MainWindow;
                mInstance.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            return mInstance;
        }

        #endregion

        #region 类私有函数

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        private FWURLEditModel GetData()
        {
            // The model is created outside the try, so if reading a control throws, the caller
            // still gets a model with the fields set so far and defaults for the rest.
            var xResult = new FWURLEditModel();
            try
            {
                CommonControlItem xItem = null;
                //热区类型
                var xFengWuType = EFWType.None;
                xItem = ComboBox_FengWuType.SelectedItem as CommonControlItem;
                if (xItem != null)
                    xFengWuType = (EFWType)((int)xItem.Value);
                xResult.FWType = xFengWuType;
                //热区范围
                xItem = null;
                var xFengWuRange = new List<int>();
                xItem = ComboBox_FengWuRange.SelectedItem as CommonControlItem;
                if (xItem != null)
                    xFengWuRange = xItem.Value as List<int>;
                xResult.FWRange = xFengWuRange;
                //热区位置
                xItem = null;
                var xFengWuColumn = 0;
                xItem = ComboBox_FengWuColumn.SelectedItem as CommonControlItem;
                if (xItem != null)
                    xFengWuColumn = (int)xItem.Value;
                xResult.FWColoum = xFengWuColumn;
                //操作类型
                if (RadioButton_URL.IsChecked == true)
                {
                    xResult.URLOpt = EURLEditOpt.URLReplce;
                    // Trim strips surrounding whitespace from the typed URL before it is returned.
                    xResult.URLString = TextBox_URL.Text.Trim();
                }
                else if (RadioButton_Append.IsChecked == true)
                {
                    xResult.URLOpt = EURLEditOpt.Append;
                    xResult.URLString = TextBox_Append.Text.Trim();
                }
                else if (RadioButton_Parameter.IsChecked == true)
                {
                    xResult.URLOpt = EURLEditOpt.ERepuceMMEValue;
                    xResult.URLString = TextBox_Parameter.Text.Trim();
                }
                else
                {
                    xResult.URLOpt = EURLEditOpt.ERemove;
                    xResult.URLString = "";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            return xResult;
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            try
            {
                //按钮点击事件
                Button_Save.Click += new RoutedEventHandler(Button_Save_Click);
                Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
                //窗口关闭
                Closing += new CancelEventHandler(FengWuURLEdit_Closing);
                //热区类型
                ComboBox_FengWuType.SelectedValuePath = "Value";
                ComboBox_FengWuType.DisplayMemberPath = "Text";
                ComboBox_FengWuType.ItemsSource = CommonDataSource.FWTypeSource;
                // The selection is set before the handler is attached on the next line, so this
                // first selection does not run the handler. Range and column get the Windows
                // sources directly below, whichever type is at index 0.
                ComboBox_FengWuType.SelectedIndex = 0;
                ComboBox_FengWuType.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ComboBox_FengWuType_SelectionChanged);
                //热区范围
                ComboBox_FengWuRange.SelectedValuePath = "Value";
                ComboBox_FengWuRange.DisplayMemberPath = "Text";
                ComboBox_FengWuRange.ItemsSource = CommonDataSource.WindowsRangeSource;
                ComboBox_FengWuRange.SelectedIndex = 0;
                //热区列
                ComboBox_FengWuColumn.SelectedValuePath = "Value";
                ComboBox_FengWuColumn.DisplayMemberPath = "Text";
                ComboBox_FengWuColumn.ItemsSource = CommonDataSource.WindowsURLColoumSource;
                ComboBox_FengWuColumn.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// 更新热区范围，热区列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_FengWuType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            {
                // Guards against a cleared selection, which would leave no type to choose sources
                // from.
                if (ComboBox_FengWuType.SelectedItem == null)
                {
                    return;
                }

                CommonControlItem xItem = null;
                //热区类型
                var xFengWuType = EFWType.None;
                xItem = ComboBox_FengWuType.SelectedItem as CommonControlItem;
                if (xItem != null)
                    xFengWuType = (EFWType)((int)xItem.Value);
                // Types other than these four, such as None, keep the current range and column
                // sources but still reset their selections below.
                switch (xFengWuType)
                {
                    case EFWType.Windows:
                        ComboBox_FengWuRange.ItemsSource = CommonDataSource.WindowsRangeSource;
                        ComboBox_FengWuColumn.ItemsSource = CommonDataSource.WindowsURLColoumSource;

                        break;
                    case EFWType.Guides:
                        ComboBox_FengWuRange.ItemsSource = CommonDataSource.GuidesRangeSource;
                        ComboBox_FengWuColumn.ItemsSource = CommonDataSource.GuidesURLColoumSource;
                        break;
                    case EFWType.Links:
                        ComboBox_FengWuRange.ItemsSource = CommonDataSource.LinksRangeSource;
                        ComboBox_FengWuColumn.ItemsSource = CommonDataSource.LinksURLColoumSource;
                        break;
                    case EFWType.Lists:
                        ComboBox_FengWuRange.ItemsSource = CommonDataSource.ListsRangeSource;
                        ComboBox_FengWuColumn.ItemsSource = CommonDataSource.ListsURLColoumSource;
                        break;
                }
                // Resetting to index 0 after swapping sources makes each combo box point at the
                // first entry of its new list.
                ComboBox_FengWuRange.SelectedIndex = 0;
                ComboBox_FengWuColumn.SelectedIndex = 0;
            }
        }

        #region 取消

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //设置返回结果值
                ReturnResult = false;
                ReturnData = null;
                // Hide, not Close: hiding a modal WPF window ends its ShowDialog call while
                // keeping the instance reusable.
                Hide();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region 确定

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //设置返回数据
                ReturnData = GetData();
                //设置返回结果值
                ReturnResult = true;
                Hide();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion

        #region 窗口关闭

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FengWuURLEdit_Closing(object sender, CancelEventArgs e)
        {
            // A closed WPF window cannot be shown again, so the close is cancelled and turned into
            // Hide to keep the singleton usable. ReturnResult and ReturnData keep the values
            // ToShowDialog reset, false and null.
            e.Cancel = true;
            Hide();
        }
        #endregion

        #endregion

        #region 显示

        /// <summary>
        /// 显示（用Show or Hide方式来显示）
        /// </summary>
        public void ToShowDialog()
        {
            try
            {
                // Clearing both fields first stops a result from an earlier use from being read
                // after this one is cancelled or closed.
                ReturnResult = false;
                ReturnData = null;
                // The dialog is shown through InvokeHelper on this window at Normal priority;
                // Save, Cancel and the title-bar close all end it by hiding the window.
                InvokeHelper.Invoke(this, () => { ShowDialog(); }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

    }
}
