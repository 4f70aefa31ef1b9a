using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Pro.ExControls.Windows;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// 查看账户的域名(电脑与移动)
    /// </summary>
    public class AccountCheckDomain : PopupWindow
    {
        public AccountCheckDomain(List<string> aDomains)
        {
            Title = "账户域名";
            Width = 360;
            Height = 300;
            Button close = new Button() { Content = "关闭", Width = 75, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            close.Click += (s, e) => Close();
            DockPanel content = new DockPanel() { Margin = new Thickness(10) };
            DockPanel.SetDock(close, Dock.Bottom);
            content.Children.Add(close);
            content.Children.Add(new ListBox() { ItemsSource = aDomains ?? new List<string>() });
            Content = content;
        }
    }
}
