/*
 * A popup that tells the user the current version cannot create reports for a given EDateType and
 * offers a way to buy it. The constructor stores the EDateType before the UI is built, because
 * InitControl reads it to fill the message text. The Add button opens a purchase page chosen by
 * that value through the shell, and the OK button only closes the popup.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using Pro.Common;
using Report.ExControls.Windows;
using Report.Model;
using Report.Model.CommonEnum;
using Report.DataInterface;
using Report.Bll;
using Report.MainReport.Log;

namespace Report.MainReport.Controls
{
    /// <summary>
    /// 权限控制
    /// </summary>
    public partial class DateRangeLimit : Pro.ExControls.Windows.PopupWindow
    {
        /// <summary>
        /// Defaults to All, but the constructor always overwrites it. It drives both the message
        /// text and which purchase page Add opens.
        /// </summary>
        private EDateType mPermission = EDateType.All;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aPermission">权限</param>
        public DateRangeLimit(EDateType aPermission)
        {
            // Must be stored before InitControl runs, since InitControl formats the message from
            // it.
            mPermission = aPermission;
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
                // Both placeholders get the same GetAttachBinderData value. If this or the handler
                // wiring below throws, the error is logged and the popup keeps whatever was set
                // before the failure.
                TextBlock_Desc.Text = string.Format("当前版本不支持创建{0}报告，如需创建{1}报告，请立即购买或联系青禾客服!",
                    mPermission.GetAttachBinderData(), mPermission.GetAttachBinderData());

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
            this.Close();
        }

        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Seven, All and Month each map to their own query value; any other value falls
                // back to the same value as Seven.
                switch (mPermission)
                {
                    case EDateType.Seven:
                        // UseShellExecute = true lets the operating system open the target with
                        // its default handler. A launch failure lands in the catch below and is
                        // only logged.
                        Process.Start(new ProcessStartInfo(string.Format("http://www.shop.example/assist/buy/dianjing.html?xlnum={0}", "119018000002110")) { UseShellExecute = true });
                        break;
                    case EDateType.All:
                        Process.Start(new ProcessStartInfo(string.Format("http://www.shop.example/assist/buy/dianjing.html?xlnum={0}", "119018000002111")) { UseShellExecute = true });
                        break;
                    case EDateType.Month:
                        Process.Start(new ProcessStartInfo(string.Format("http://www.shop.example/assist/buy/dianjing.html?xlnum={0}", "119018000002112")) { UseShellExecute = true });
                        break;
                    default:
                        Process.Start(new ProcessStartInfo(string.Format("http://www.shop.example/assist/buy/dianjing.html?xlnum={0}", "119018000002110")) { UseShellExecute = true });
                        break;
                }
            }
            catch(Exception ex)
            {
                Log.ReportLog.Report.Print.Error(ex);
            }
        }
    }
}
