/*
 * Collects the choices for an import into an ImportInfoModel and hands them to the host through
 * the ReturnFun callback. A platform combo box and a file-or-plan radio pair decide which child
 * control is shown and which source is read. Load_Import gathers the platform, then either the CSV
 * path from MyImportCsv or the plan selection from MyImportPlan, plus the options from
 * MyImportSetting. Button_Import_Click validates that model before calling ReturnFun with true,
 * while Cancel calls it with false and null. The host sets ReturnFun and may pass its window on to
 * MyImportPlan through SetOwnerWindow.
 */
using Editor.DalInterface;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Import;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Interop;
using System.IO;

namespace Editor.Application.ImportExport.Import
{
    /// <summary>
    /// ImportSelect.xaml 的交互逻辑
    /// </summary>
    public partial class ImportSelect : UserControl
    {
        /// <summary>
        /// Host callback: the first argument says whether an import was confirmed, the second is
        /// the gathered model, or null on cancel. If it is left unset, neither button reports
        /// anything.
        /// </summary>
        public Action<bool, ImportInfoModel> ReturnFun;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ImportSelect()
        {
            InitializeComponent();
            this.ReloadUI();
        }
        public void SetOwnerWindow(Window aWindow)
        {
            try
            {
                InvokeHelper.Invoke(this, () =>
                {
                    // Only forwards the window; what MyImportPlan does with it is up to that
                    // control.
                    this.MyImportPlan.SetOwnerWindow(aWindow);
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        #region UI = 界面刷新
        /// <summary>
        /// =界面初始化
        /// </summary>
        private void ReloadUI()
        {
            try
            {
                comboBox_Platform.SelectedValuePath = "Value";
                comboBox_Platform.DisplayMemberPath = "Text";
                // Each item is read back as a CommonControlItem whose Value is cast to
                // EPlatformType, so this source must hold such items.
                comboBox_Platform.ItemsSource = CommonDataSource.ImportPlatformSource;
                comboBox_Platform.SelectionChanged += comboBox_Platform_SelectionChanged;
                this.radioButton_File.Checked += RadioButton_File_Checked;
                this.radioButton_Account.Checked += RadioButton_Account_Checked;
                
                // The handlers are attached before these defaults are set. If the defaults change
                // the current values, the panel switch and the plan setup for the first platform
                // run right away.
                radioButton_File.IsChecked = true;
                comboBox_Platform.SelectedIndex = 0;
                this.Button_Import.Click += Button_Import_Click;
                this.Button_Cancel.Click += Button_Cancel_Click;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 读取导入信息
        /// </summary>
        /// <returns></returns>
        private ImportInfoModel Load_Import()
        {
            try
            {
                ImportInfoModel model = new ImportInfoModel();
                //平台
                EPlatformType plaform = (EPlatformType)(this.comboBox_Platform.SelectedItem as CommonControlItem).Value;
                model.PlatformType = plaform;
                // IsChecked is a nullable bool, so anything but true, including null, takes the
                // plan branch.
                if(this.radioButton_File.IsChecked==true)
                {
                    model.ImportType = EImportType.Csv;
                    model.CsvPath = this.MyImportCsv.GetPath();
                }
                else
                {
                    model.ImportType = EImportType.Plan;
                    model.PlanSelect = this.MyImportPlan.ToGetSelectResult();
                }
                model.Setting = this.MyImportSetting.GetSetting();
                return model;
                
            }
            catch (Exception er)
            {
                LogHelper.Instance().Print.Error(er);
                // Null tells Button_Import_Click to stop without showing a message, since the
                // error is already logged.
                return null;
            }
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ReturnFun != null)
                {
                    ReturnFun(false, null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //读取导入信息
                ImportInfoModel model = this.Load_Import();
                if (model == null)
                    return;
                if(model.ImportType == EImportType.Csv)
                {
                    // GetPath returns an empty string both on failure and on blank input, so this
                    // one check covers both cases.
                    if(string.IsNullOrEmpty(model.CsvPath))
                    {
                        Pro.ExControls.Windows.MessageDialog.Show("未选择Excel表格路径，请重新选择！");
                        return;
                    }
                    else
                    {
                        // Opening the file for reading and disposing of it at once checks that it
                        // exists and can be read now. A missing file, bad path, denied access or a
                        // lock that blocks reading all land in the catch, which shows the
                        // exception text.
                        try
                        {
                            #region

                            //使用FileStream检查文件是否可读
                            using (FileStream fileStream = new FileStream(model.CsvPath, FileMode.Open, FileAccess.Read))
                            {
                               
                            }
                            #endregion
                            
                        }
                        catch (Exception ex)
                        {
                            Pro.ExControls.Windows.MessageDialog.Show("Excel表格不存在！" + ex.Message);
                            return;
                        }
                        
                    }

                }
                // A plan import needs at least one entry in DicSelectPlans; a null selection, a
                // null dictionary or an empty dictionary each stop with a message.
                if (model.ImportType == EImportType.Plan)
                {
                    //选择渠道推广计划
                    if (model.PlanSelect == null || model.PlanSelect.DicSelectPlans==null || model.PlanSelect.DicSelectPlans.Count==0)
                    {
                        Pro.ExControls.Windows.MessageDialog.Show("未选择渠道推广计划信息，请重新选择！");
                        return;
                    }
                }
                // Reached only when the chosen source has passed its check above.
                if (ReturnFun!=null)
                {
                    ReturnFun(true, model);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
            
                
        }

        private void RadioButton_Account_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // These two handlers keep exactly one child panel visible in step with the radio
                // choice, while Load_Import reads the radio button itself rather than the
                // visibility.
                this.MyImportCsv.Visibility = System.Windows.Visibility.Collapsed;
                this.MyImportPlan.Visibility = System.Windows.Visibility.Visible;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void RadioButton_File_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.MyImportCsv.Visibility = System.Windows.Visibility.Visible;
                this.MyImportPlan.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        private void comboBox_Platform_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                //按平台初始化推广计划选择
                EPlatformType plaform = (EPlatformType)(this.comboBox_Platform.SelectedItem as CommonControlItem).Value;
                // Changing platform re-points the plan selector to that platform; with no item
                // selected, the cast throws and is logged.
                this.MyImportPlan.SetAccountSelectItem(plaform);
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        #endregion
    }
}
