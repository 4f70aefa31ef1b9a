using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.CommEnum;
using Pro.ExControls.Windows;

namespace Editor.Application.Selector
{
    /// <summary>
    /// 账户选择窗口的一行
    /// </summary>
    public class SelectAccountWindowModel : INotifyPropertyChanged
    {
        private string mVIsCommon;
        private string mVRemark;

        public event PropertyChangedEventHandler PropertyChanged;

        public long VAccountID { get; set; }

        public string VAccountName { get; set; }

        public string LoginName { get; set; }

        public string VAgentName { get; set; }

        public EUserCommonStatus IsCommon { get; set; }

        public string VIsCommon { get { return mVIsCommon; } set { mVIsCommon = value; OnChanged(); } }

        public string VRemark { get { return mVRemark; } set { mVRemark = value; OnChanged(); } }

        private void OnChanged([CallerMemberName] string aName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(aName));
        }
    }

    /// <summary>
    /// 账户选择窗口的搜索: 文字, 代理
    /// </summary>
    public class AccountWindowSearchModel
    {
        public string Text { get; set; }

        public string Agent { get; set; }
    }

    /// <summary>
    /// 设置账户备注
    /// </summary>
    public class AccountSetRemark : PopupWindow
    {
        public bool ReturnResult = false;

        public string ReturnData;

        public AccountSetRemark(string aRemark)
        {
            Title = "设置备注";
            Width = 320;
            SizeToContent = SizeToContent.Height;
            TextBox text = new TextBox() { Text = aRemark ?? "", Margin = new Thickness(10) };
            Button sure = new Button() { Content = "确定", Width = 75, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(10, 0, 10, 10) };
            sure.Click += (s, e) =>
            {
                ReturnData = text.Text.Trim();
                ReturnResult = true;
                Close();
            };
            StackPanel content = new StackPanel();
            content.Children.Add(text);
            content.Children.Add(sure);
            Content = content;
        }
    }
}
