using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Editor.Domain.Common.Download;

namespace Editor.Application.Online.Download
{
    /// <summary>
    /// 下载明细: 每项(按标题)一行, 再次报告时更新
    /// </summary>
    public partial class DownloadDetails : UserControl
    {
        private readonly ObservableCollection<DownloadReportDetailItemModel> mDetails = new ObservableCollection<DownloadReportDetailItemModel>();

        public DownloadDetails()
        {
            InitializeComponent();
            ListBox_Details.ItemsSource = mDetails;
        }

        public void SetDetail(DownloadReportDetailItemModel aDetail)
        {
            DownloadReportDetailItemModel old = mDetails.FirstOrDefault(d => d.Title == aDetail.Title);
            if (old == null)
            {
                mDetails.Add(aDetail);
            }
            else if (old != aDetail)
            {
                mDetails[mDetails.IndexOf(old)] = aDetail;
            }
            else
            {
                ListBox_Details.Items.Refresh();
            }
        }
    }
}
