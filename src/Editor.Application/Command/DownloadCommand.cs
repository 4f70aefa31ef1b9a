using System.Windows;
using Editor.Application.Online.Download;
using Editor.Domain.Common;
using Editor.Domain.Common.Download;

namespace Editor.Application.Command
{
    /// <summary>
    /// 下载: 打开下载进度窗口(选择下载的计划后), 由窗口执行下载任务
    /// </summary>
    public class DownloadCommand
    {
        /// <summary>
        /// 下载所选的计划
        /// </summary>
        public static void DownloadPlanOrKeyword(DBKey aKey, DownloadSelectInfo aSelect, Window aOwner)
        {
            CommandHelper.ShowDialog(new DownloadWork(aKey, aSelect), aOwner);
        }

        /// <summary>
        /// 下载全部计划(或整个账户)
        /// </summary>
        public static void DownloadPlansCommand(DBKey aKey, DownloadSelectInfo aSelect, Window aOwner)
        {
            DownloadPlanOrKeyword(aKey, aSelect, aOwner);
        }
    }
}
