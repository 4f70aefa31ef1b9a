using System;
using Editor.Application.Command;
using Editor.Application.ImportExport.Export;
using Editor.Application.Manager;
using Editor.Application.Online.Download;
using Editor.Domain.Common;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// 快捷操作栏: 上传整个账户, 下载(选择计划), 导入, 导出账户
    /// </summary>
    public class QuickActionHelper
    {
        private readonly QuickAction mControl;

        public QuickActionHelper(QuickAction aControl)
        {
            mControl = aControl;
            mControl.button_Upload.Content = "上传";
            mControl.button_Download.Content = "下载";
            mControl.button_Import.Content = "导入";
            mControl.button_Export.Content = "导出";
            mControl.button_Upload.Click += (s, e) => Run(UploadCommand.UploadScheme);
            mControl.button_Download.Click += (s, e) => Run(k => CommandHelper.ShowDialog(new DownloadSelect(k)));
            mControl.button_Import.Click += (s, e) => Run(ImportCommand.FileImport);
            mControl.button_Export.Click += (s, e) => Run(Export);
        }

        /// <summary>
        /// 导出账户: 选择计划与明细后导出
        /// </summary>
        private static void Export(DBKey aKey)
        {
            AccountExportWindow window = new AccountExportWindow(aKey);
            CommandHelper.ShowDialog(window);
            if (window.ReturnData != null)
            {
                ExportCommand.DoExportAccountsExcel(aKey, window.ReturnData);
            }
        }

        private static void Run(Action<DBKey> aAction)
        {
            try
            {
                if (!CheckManager.ActionCheck()) return;
                aAction(MainManager.CurrentDBKey);
            }
            catch (Exception ex)
            {
                LogManager.Print.Error(ex);
            }
        }
    }
}
