using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;
using Pro.Common;

namespace Editor.Application.Online.Upload
{
    /// <summary>
    /// 上传向导第三步: 进度, 每类数据的总数 / 成功 / 忽略 / 失败(可查看失败项), 完成后可切换账户
    /// </summary>
    public partial class UploadWork : UserControl
    {
        private readonly ObservableCollection<UploadWorkRow> mRows = new ObservableCollection<UploadWorkRow>();

        /// <summary>
        /// 查看一类数据的失败项
        /// </summary>
        public Action<UploadWorkView> ErrorMessageFun;

        public UploadWork()
        {
            InitializeComponent();
            MyDataGrid.ItemsSource = mRows;
        }

        public void SetProgressValue(double aCurrent, double aMax)
        {
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                pbBar.Value = aMax > 0 ? Math.Min(1, aCurrent / aMax) : 0;
                textBlock_progress.Text = (int)(pbBar.Value * 100) + "%";
            });
        }

        public void SetDataTotal(EUploadDataType aDataType, int aTotal)
        {
            InvokeHelper.InvokeOnCheck(this, () => GetRow(aDataType).TotalCount = aTotal);
        }

        public void SetProgressData(EUploadDataType aDataType, int aSuccessCount, int aFailCount, int aIgnoreCount)
        {
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                UploadWorkRow row = GetRow(aDataType);
                row.SuccessCount = aSuccessCount;
                row.FailCount = aFailCount;
                row.IgnoreCount = aIgnoreCount;
            });
        }

        public void SetContentLable(string aMessage)
        {
            InvokeHelper.InvokeOnCheck(this, () => textBlock_progress.Text = aMessage);
        }

        public void SetComplate()
        {
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                button_Complate.Visibility = Visibility.Visible;
                button_Cancel.Visibility = Visibility.Hidden;
                button_CsvFailMessage.Visibility = Visibility.Visible;
                button_Change.IsEnabled = true;
            });
        }

        private UploadWorkRow GetRow(EUploadDataType aDataType)
        {
            UploadWorkRow row = mRows.FirstOrDefault(r => r.DataType == aDataType);
            if (row == null)
            {
                row = new UploadWorkRow() { DataType = aDataType, Name = aDataType.GetAttachBinderData() };
                int index = mRows.TakeWhile(r => r.DataType < aDataType).Count();
                mRows.Insert(index, row);
            }
            return row;
        }

        private void Button_Message_Click(object sender, RoutedEventArgs e)
        {
            UploadWorkRow row = ((FrameworkElement)sender).DataContext as UploadWorkRow;
            if (row != null) ErrorMessageFun?.Invoke(row);
        }

        /// <summary>
        /// 一类数据的上传结果
        /// </summary>
        private class UploadWorkRow : UploadWorkView, INotifyPropertyChanged
        {
            private int mTotalCount, mSuccessCount, mFailCount, mIgnoreCount;

            public event PropertyChangedEventHandler PropertyChanged;

            public string Name { get; set; }

            public int TotalCount { get { return mTotalCount; } set { mTotalCount = value; OnChanged(); } }

            public int SuccessCount { get { return mSuccessCount; } set { mSuccessCount = value; OnChanged(); } }

            public int IgnoreCount { get { return mIgnoreCount; } set { mIgnoreCount = value; OnChanged(); } }

            public int FailCount
            {
                get { return mFailCount; }
                set { mFailCount = value; OnChanged(); OnChanged(nameof(ButtonVisibility)); }
            }

            public Visibility ButtonVisibility
            {
                get { return mFailCount > 0 ? Visibility.Visible : Visibility.Collapsed; }
            }

            private void OnChanged([CallerMemberName] string aName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(aName));
            }
        }
    }
}
