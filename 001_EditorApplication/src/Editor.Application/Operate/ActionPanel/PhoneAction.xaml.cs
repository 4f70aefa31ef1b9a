/*
 * A WPF user control with no logic beyond building its content from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.BLL;
using Pro.Common;
using Editor.Domain;
using Editor.DalInterface;
using Pro.PlatformQH360;
using Pro.GardeLio;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Documents.DocumentStructures;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// PhoneAction.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneAction : UserControl
    {
        public PhoneAction()
        {
            // Loads the markup and assigns named elements to their fields.
            InitializeComponent();
        }
    }
}
