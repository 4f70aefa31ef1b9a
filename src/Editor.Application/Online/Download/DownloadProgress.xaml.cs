using System.Windows.Controls;

namespace Editor.Application.Online.Download
{
    /// <summary>
    /// 下载进度: 当前步骤(描述与进度)与总进度
    /// </summary>
    public partial class DownloadProgress : UserControl
    {
        public DownloadProgress()
        {
            InitializeComponent();
        }

        public void SetStepProgress(string aDesc, double aValue, double aMaxValue)
        {
            TextBlock_Step.Text = aDesc;
            ProgressBar_Step.Value = aMaxValue > 0 ? aValue / aMaxValue : 0;
        }

        public void SetTotalProgress(double aValue, double aMaxValue)
        {
            ProgressBar_Total.Value = aMaxValue > 0 ? aValue / aMaxValue : 0;
        }
    }
}
