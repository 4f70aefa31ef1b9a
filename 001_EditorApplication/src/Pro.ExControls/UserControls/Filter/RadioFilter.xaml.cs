/*
 * Binds a fixed list of three single-choice greeting options to ListBox_Radio when the control is
 * constructed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>
    /// 单选过滤器
    /// </summary>
    public partial class RadioFilter : UserControl
    {
        public RadioFilter()
        {
            InitializeComponent();

            List<string> source = new List<string>();
            source.Add("无问候");
            source.Add("发送问候");
            source.Add("发送介绍");

            // A plain List sends no change notifications, so the options stay fixed once bound.
            ListBox_Radio.ItemsSource = source;
        }
    }
}
