using System;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.Report;
using Microsoft.Win32;
using Pro.ExControls.Windows;

namespace Editor.Application.ImportExport.Export
{
    /// <summary>
    /// 导出所选计划或推广组: 是否包含ID, 选择 CSV 文件后返回 ExportSelectModel(带当前报告条件)
    /// </summary>
    public class ObjectExportWindow : PopupWindow
    {
        public bool ReturnResult = false;

        public ExportSelectModel ReturnData;

        private readonly DBKey mKey;
        private readonly string mName;
        private readonly CheckBox mNeedID = new CheckBox() { Content = "导出ID", Margin = new Thickness(10) };

        public ObjectExportWindow(DBKey aKey, string aName)
        {
            mKey = aKey;
            mName = aName;
            Title = "导出" + aName;
            Width = 320;
            SizeToContent = SizeToContent.Height;
            Button save = new Button() { Content = "导出", Width = 75, Margin = new Thickness(0, 0, 10, 10) };
            save.Click += Save_Click;
            Button cancel = new Button() { Content = "取消", Width = 75, Margin = new Thickness(0, 0, 10, 10) };
            cancel.Click += (s, e) => Close();
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(save);
            buttons.Children.Add(cancel);
            StackPanel content = new StackPanel();
            content.Children.Add(mNeedID);
            content.Children.Add(buttons);
            Content = content;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog()
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                FileName = (MainManager.CurrentUser == null ? "" : MainManager.CurrentUser.AccountName + "_") + mName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss"),
                DefaultExt = ".csv",
                Filter = "csv Files(*.csv)|*.csv"
            };
            if (dialog.ShowDialog() != true) return;
            ReturnData = new ExportSelectModel()
            {
                Key = mKey,
                NeedID = mNeedID.IsChecked == true,
                FilePath = dialog.FileName,
                ReportFilter = new GridReportFilter()
                {
                    DeviceType = FilterManager.ReportFilter.DeviceType,
                    StartDate = FilterManager.ReportFilter.StartDate,
                    EndDate = FilterManager.ReportFilter.EndDate,
                    IsShowReport = FilterManager.ReportFilter.IsShowReport
                }
            };
            ReturnResult = true;
            Close();
        }
    }

    /// <summary>
    /// 导出所选计划
    /// </summary>
    public class PlanExportWindow : ObjectExportWindow
    {
        public PlanExportWindow(DBKey aKey) : base(aKey, "计划")
        {
        }
    }

    /// <summary>
    /// 导出所选推广组
    /// </summary>
    public class GroupExportWindow : ObjectExportWindow
    {
        public GroupExportWindow(DBKey aKey) : base(aKey, "推广组")
        {
        }
    }
}
