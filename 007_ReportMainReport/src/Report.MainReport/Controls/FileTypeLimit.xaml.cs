/*
 * A popup that tells the user the current version cannot create reports of a given FileExtension
 * and offers a way to buy it. The constructor stores the extension before InitControl writes the
 * message and wires the buttons. Add opens a purchase page chosen by the extension through the
 * shell, and OK closes the popup.
 */
using Report.Bll;
using Report.DataInterface;
using Report.ExControls.Windows;
using Report.MainReport.Log;
using Report.Model;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace Report.MainReport.Controls
{
    /// <summary>
    /// 文件类型控制
    /// </summary>
    public partial class FileTypeLimit : Pro.ExControls.Windows.PopupWindow
    {
        /// <summary>
        /// 文件类型扩展
        /// </summary>
        private FileExtension mPermission;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aFileExtension">文件类型</param>
        public FileTypeLimit(FileExtension aFileExtension)
        {
            // Must be assigned before InitControl, which builds the message from it.
            mPermission = aFileExtension;
            InitializeComponent();

            InitControl();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            try
            {
                // The enum value itself is formatted, so the message shows the member's name, for
                // example PDF. Both placeholders get the same name.
                TextBlock_Desc.Text = string.Format("当前版本不支持创建{0}报告，如需创建{1}报告，请立即购买或联系青禾客服!",
                    mPermission, mPermission);

                // Handlers are attached only after the text is set. If setting the text throws,
                // the buttons are never wired.
                Button_Add.Click += Button_Add_Click;
                Button_OK.Click += Button_OK_Click;
            }
            catch (Exception e)
            {
                Log.ReportLog.Report.Print.Error(e);
            }
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // HTML, PDF and Image each map to their own query value; any other extension falls
                // back to the same value as HTML.
                switch (mPermission)
                {
                    case FileExtension.HTML:
                        // UseShellExecute = true hands the target to the operating system's
                        // default handler. A failure to launch is only logged by the catch below.
                        Process.Start(new ProcessStartInfo(string.Format("http://www.shop.example/assist/buy/dianjing.html?xlnum={0}", "119018000002113")) { UseShellExecute = true });
                        break;
                    case FileExtension.PDF:
                        Process.Start(new ProcessStartInfo(string.Format("http://www.shop.example/assist/buy/dianjing.html?xlnum={0}", "119018000002114")) { UseShellExecute = true });
                        break;
                    case FileExtension.Image:
                        Process.Start(new ProcessStartInfo(string.Format("http://www.shop.example/assist/buy/dianjing.html?xlnum={0}", "119018000002115")) { UseShellExecute = true });
                        break;
                    default:
                        Process.Start(new ProcessStartInfo(string.Format("http://www.shop.example/assist/buy/dianjing.html?xlnum={0}", "119018000002113")) { UseShellExecute = true });
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.ReportLog.Report.Print.Error(ex);
            }
        }
    }
}
