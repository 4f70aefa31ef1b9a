/*
 * Code-behind for a WPF user control that adds no behavior beyond loading its layout from XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Pro.Common;
using Editor.DalInterface;
using Editor.Domain;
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
            // Must run first, so that named XAML elements exist before any use.
            InitializeComponent();
        }
    }
}
