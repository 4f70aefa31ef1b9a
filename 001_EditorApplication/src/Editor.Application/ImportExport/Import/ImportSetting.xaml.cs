/*
 * Holds the import options as two radio groups and returns them as an ImportSettingModel. One
 * group sets the ImportOperat mode and the other the Desc2Operat choice. ReloadUI selects
 * InsertUpdate and Reserve as defaults when the control is built. GetSetting maps whichever
 * buttons are checked back to those enum values.
 */
using Editor.Domain.Common.Import;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Interop;
using Editor.Domain.Common;

namespace Editor.Application.ImportExport.Import
{
    /// <summary>
    /// ImportSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ImportSetting : UserControl
    {
        public ImportSetting()
        {
            InitializeComponent();
            this.ReloadUI();
        }

       

        #region UI = 刷新


        private void ReloadUI()
        {
            try
            {
                // Sets one default in each group, so a fresh control reports InsertUpdate and
                // Reserve.
                this.radioButton_InsertUpdate.IsChecked = true;
                this.radioButton_Reserve.IsChecked = true;
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }


        #endregion

        #region

        public ImportSettingModel GetSetting()
        {
            ImportSettingModel model = new ImportSettingModel();
            InvokeHelper.Invoke(this, () =>
            {
                // Buttons are tested in order and the first checked one wins; if none in a group
                // is checked, that field keeps the value ImportSettingModel starts with.
                if(this.radioButton_InsertUpdate.IsChecked==true)
                {
                    model.ImportOpt = ImportOperat.InsertUpdate;
                }
                else if(this.radioButton_Insert.IsChecked==true)
                {
                    model.ImportOpt = ImportOperat.Insert;
                }
                else if (this.radioButton_Update.IsChecked == true)
                {
                    model.ImportOpt = ImportOperat.Update;
                }

                // The second group is tested independently of the first, so both fields are set
                // from one call.
                if (this.radioButton_Reserve.IsChecked == true)
                {
                    model.Desc2Opt = Desc2Operat.Reserve;
                }
                else if (this.radioButton_Ignore.IsChecked == true)
                {
                    model.Desc2Opt = Desc2Operat.Ignore;
                }
               
            }, DispatcherPriority.Normal);
            return model;
        }
        #endregion
    }
}
