using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.MainWindow;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;
using Pro.ExControls.Windows;

namespace Editor.Application.Online.Upload
{
    /// <summary>
    /// 上传向导第一步: 上传整个账户, 或树上所选的计划
    /// </summary>
    public partial class UploadSelect : UserControl
    {
        public Action UploadSelect_Cancel;

        public Action<UploadSelectResult> UploadSelect_Check;

        private EditorSelectTreeHelper mTreeHelper;

        public UploadSelect()
        {
            InitializeComponent();
            Button_Next.Click += Button_Next_Click;
            Button_Cancel.Click += (s, e) => UploadSelect_Cancel?.Invoke();
        }

        public void ToLoadData(DBKey aKey)
        {
            if (mTreeHelper == null) mTreeHelper = new EditorSelectTreeHelper(MySelectTree, EDataType.Account, EDataType.Plan);
            mTreeHelper.ToLoad(aKey, new List<long>() { -1 });
        }

        private void Button_Next_Click(object sender, RoutedEventArgs e)
        {
            UploadSelectResult result = new UploadSelectResult() { DataType = EDataType.Account };
            if (RadioButton_Plan.IsChecked == true)
            {
                result.DataType = EDataType.Plan;
                result.UuidList = mTreeHelper == null ? new List<long>() : mTreeHelper.GetSelectPlanIndex();
                if (result.UuidList == null || result.UuidList.Count == 0)
                {
                    MessageDialog.Show("请选择要上传的计划！", "上传", MessageBoxButton.OK);
                    return;
                }
            }
            UploadSelect_Check?.Invoke(result);
        }
    }
}
