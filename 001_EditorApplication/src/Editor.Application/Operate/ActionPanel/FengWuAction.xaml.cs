using System.Windows;
using System.Windows.Controls;
using Pro.Common;
using Editor.Application.Windows;
using Editor.DalInterface;
using Editor.Domain;
using Editor.Application.Operate.Guide;
using Editor.Application.Operate.List;
using Editor.Application.Operate.Link;
using Microsoft.Win32;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// FengWuAction.xaml 的交互逻辑
    /// </summary>
    public partial class FengWuAction : UserControl
    {
        public FengWuAction()
        {
            InitializeComponent();
        }
    }
}
