/*
 * Opens the file import window for a database key, handing its creation to
 * InvokeHelper.InvokeOnCheck with the current application and Normal dispatcher priority; any
 * exception is logged rather than thrown.
 */
using Editor.Application.ImportExport.Import;
using Editor.DAL;
using Editor.Domain.Common;
using Pro.Common;
using System;
using System.Windows;
using System.Windows.Threading;

namespace Editor.Application.Command
{
    public class ImportCommand
    {
        /// <summary>
        /// 文件导入
        /// </summary>
        /// <param name="aKey"></param>
        internal static void FileImport(DBKey aKey)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () =>
                {
                    // The window is owned by the main window and centered on it; ShowDialog blocks
                    // until it closes.
                    ImportWindow jWindow = new ImportWindow(aKey) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner };
                    jWindow.ShowDialog();
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex) { ExceptionManager.Print.Error(ex); }
        }
    }
}
