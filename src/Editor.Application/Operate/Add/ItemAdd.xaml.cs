using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Pro.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// 新增推广组或电话: 每行一个名称(号码), 推广组另填出价
    /// </summary>
    public partial class ItemAdd : PopupWindow
    {
        public bool ReturnResult = false;

        public List<string> ReturnNames = new List<string>();

        public double ReturnPrice = 0;

        private readonly bool mShowPrice;

        public ItemAdd(string aTitle, string aLabel, bool aShowPrice)
        {
            InitializeComponent();
            mShowPrice = aShowPrice;
            Title = aTitle;
            Label_Names.Content = aLabel;
            Panel_Price.Visibility = aShowPrice ? Visibility.Visible : Visibility.Collapsed;
            Button_Sure.Click += Button_Sure_Click;
            Button_Cancel.Click += (s, e) => Close();
        }

        private void Button_Sure_Click(object sender, RoutedEventArgs e)
        {
            ReturnNames = TextBox_Names.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(n => n.Trim()).Where(n => n.Length > 0).Distinct().ToList();
            if (ReturnNames.Count == 0)
            {
                MessageDialog.Show("请至少输入一行！", "提示", MessageBoxButton.OK);
                return;
            }
            if (mShowPrice)
            {
                ReturnPrice = MyConvert.ToDouble(TextBox_Price.Text);
                if (ReturnPrice <= 0)
                {
                    MessageDialog.Show("请输入正确的出价！", "提示", MessageBoxButton.OK);
                    return;
                }
            }
            ReturnResult = true;
            Close();
        }
    }
}
