/*
 * Lets the user pick a CSV file and open an import template window, and hands the chosen path back
 * through GetPath. The constructor wires the two buttons after InitializeComponent. The browse
 * button writes the selected file name into textBox_Path, and GetPath reads that box back. It
 * returns an empty string when nothing usable is there.
 */
using Editor.Domain.Common;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Interop;

namespace Editor.Application.ImportExport.Import
{
    /// <summary>
    /// ImportCsv.xaml 的交互逻辑
    /// </summary>
    public partial class ImportCsv : UserControl
    {
        public ImportCsv()
        {
            InitializeComponent();
            // Handlers are attached here, after InitializeComponent has created the buttons; a
            // failure while wiring is only logged, not rethrown.
            this.ReloadUI();
        }

        #region UI = 刷新


        private void ReloadUI()
        {
            try
            {
                button_Path.Click += Button_Path_Click;
                Button_Download.Click += Button_Download_Click;

            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        //打开使用模板
        private void Button_Download_Click(object sender, RoutedEventArgs e)
        {
            var wnd = new ImportTemplate();
            wnd.Owner = System.Windows.Application.Current.MainWindow;
            wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks until the template window closes; owning it by the main window
            // centres it over that window.
            wnd.ShowDialog();
        }

        private void Button_Path_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                openFileDialog.DefaultExt = ".csv";//设置打开的文件扩展名
                openFileDialog.Filter = "表格文件|*.csv";//设置打开的文件类型

                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                openFileDialog.RestoreDirectory = true;
                // ShowDialog returns a nullable bool, so comparing with true treats both cancel
                // (false) and null as no choice, leaving the current path untouched.
                if (openFileDialog.ShowDialog() == true)
                {
                    textBox_Path.Text = openFileDialog.FileName;

                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion

        #region 获得数据

        public string GetPath()
        {
            // Starts empty so a failed read yields an empty string, which ImportSelect treats the
            // same as no file chosen.
            string path = "";
            try
            {
                InvokeHelper.Invoke(this, () =>
                {
                    // Trimming means a box holding only spaces also yields an empty path.
                    path = this.textBox_Path.Text.Trim();
                }, DispatcherPriority.Normal);
          
            }
            catch(Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            return path;
        }

        #endregion
    }
}
