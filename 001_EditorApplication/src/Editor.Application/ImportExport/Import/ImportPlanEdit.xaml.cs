/*
 * Shows an old value next to an editable new value in a popup and reports the outcome through two
 * public fields. The constructor fills both boxes and wires Save and Cancel. Save accepts only
 * non-blank trimmed text, stores it in ReturnData, sets ReturnResult to true and closes. Cancel
 * clears both fields and closes. A caller reads the fields after the window has closed.
 */
using Editor.Domain.Common;
using Pro.ExControls.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Interop;

namespace Editor.Application.ImportExport.Import
{
    /// <summary>
    /// ImportPlanEdit.xaml 的交互逻辑
    /// </summary>
    public partial class ImportPlanEdit : PopupWindow
    {
        /// <summary>
        /// Read by the caller after close: the trimmed new text on save, null on cancel, and null
        /// by default if the window is closed any other way.
        /// </summary>
        public string ReturnData;
        /// <summary>
        /// True only after a successful save; as a bool field it starts false.
        /// </summary>
        public bool ReturnResult;

        public ImportPlanEdit(string aOld,string aNew)
        {
            InitializeComponent();
           
            this.ReloadUI(aOld,aNew);
        }

        #region UI = 刷新


        private void ReloadUI(string a,string b)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.textBox_Old.Text = a;
                    this.textBox_New.Text = b;
                    this.button_Save.Click += Button_Save_Click;
                    this.button_Cancel.Click += Button_Cancel_Click;

                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReturnData = null;
                ReturnResult = false;
                this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string data = this.textBox_New.Text.Trim();
                // Empty or whitespace-only input keeps the window open with a message and leaves
                // both return fields unchanged.
                if (string.IsNullOrEmpty(data))
                {
                    MessageDialog.Show("请选择需要修改的项目内容！");
                    return;
                }
                ReturnData = data;
                ReturnResult = true;
                this.Close();

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #endregion
    }
}
