using System.Collections.Generic;
using System.Linq;
using Editor.Domain.Common.Upload;
using Pro.ExControls.Windows;

namespace Editor.Application.Online.Upload
{
    /// <summary>
    /// 上传检查的失败项
    /// </summary>
    public partial class UploadCheckErrorWindow : PopupWindow
    {
        public UploadCheckErrorWindow(string aTitle, List<UploadCheckErrorItem> aErrors)
        {
            InitializeComponent();
            Title = aTitle;
            ErrorGrid.ItemsSource = aErrors ?? new List<UploadCheckErrorItem>();
            Button_Close.Click += (s, e) => Close();
        }
    }

    /// <summary>
    /// 上传的失败项
    /// </summary>
    public class UploadWorkErrorWindow : UploadCheckErrorWindow
    {
        public UploadWorkErrorWindow(string aTitle, List<UploadWorkErrorItem> aErrors)
            : base(aTitle, aErrors == null ? null : aErrors.Cast<UploadCheckErrorItem>().ToList())
        {
        }
    }
}
