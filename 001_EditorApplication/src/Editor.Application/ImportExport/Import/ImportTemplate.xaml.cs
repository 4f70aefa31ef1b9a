/*
 * Lets the user pick one of four template types with radio buttons and saves a copy of the
 * matching .xlsx file from the configured template folder to a path chosen in a save dialog. The
 * constructor records the window opening, builds the XAML controls and then wires the button
 * handlers. Each handler logs exceptions instead of letting them escape.
 */
using System;
using System.IO;
using System.Windows;
using Editor.Domain.Config;
using Jwsem.Tracking;
using Microsoft.Win32;
using Pro.ExControls.Windows;
using Editor.Domain.Common;


namespace Editor.Application.ImportExport.Import
{
    /// <summary>
    /// ImportTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class ImportTemplate
    {
        public ImportTemplate()
        {
            TrackProxy.RecordOpenWindow();
            InitializeComponent();
            // This runs after InitializeComponent because it uses the named controls that call
            // creates.
            InitControl();
        }

        private void InitControl()
        {
            try
            {
                 Button_Save.Click += Save_Click;
                 Button_Cancel.Click += Cancel_Click;
                 // Plan is preselected, so a template name is set even if the user saves without
                 // choosing.
                 RadioButton_Plan.IsChecked = true;
            }
            catch (Exception e)
            {
                LogHelper.Instance().Print.Error("ImportTemplate : InitControl !", e);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error("ImportTemplate : Cancel_Click !", ex);
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var fileName = "";
                // The checked radio button sets the base name, which is used for both the source
                // template file and the default save name.
                if (RadioButton_Plan.IsChecked == true)
                {
                    fileName = "计划";
                }
                else if (RadioButton_Group.IsChecked == true)
                {
                    fileName = "单元";
                }
                else if (RadioButton_Keyword.IsChecked == true)
                {
                    fileName = "关键词";
                }
                else if (RadioButton_Idea.IsChecked == true)
                {
                    fileName = "创意";
                }

                var sourcePath = Path.Combine(EditorConfig.EditorImportTemplate, fileName + ".xlsx");

                // If the template is missing, a message is shown and the window stays open.
                if (!File.Exists(sourcePath))
                {
                    MessageDialog.Show("导出模板已被移动或删除!");
                    return;
                }

                var saveFileDialog = new SaveFileDialog {InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop), FileName = fileName, DefaultExt = ".xlsx", Filter = "Excel文件(*.xlsx,*.xls)|*.xlsx;*.xls", RestoreDirectory = true};
                if (saveFileDialog.ShowDialog() == true)
                {
                    // Passing true overwrites any file at the chosen path. The window closes only
                    // after a successful copy, so a cancelled dialog or a logged copy failure
                    // leaves it open.
                    File.Copy(sourcePath, saveFileDialog.FileName, true);
                    Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
    }
}
