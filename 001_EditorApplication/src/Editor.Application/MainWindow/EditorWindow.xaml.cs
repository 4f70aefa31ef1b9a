/*
 * Main editor user control. The constructor builds its markup, loads configuration through
 * MainManager with an empty argument and registers itself for control setup, and any failure is
 * logged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Editor.Application.Common;

namespace Editor.Application.MainWindow
{
    public partial class EditorWindow : UserControl
    {
        public EditorWindow()
        {
            try
            {
                this.InitializeComponent();

                Manager.MainManager.ToLoadConfig("");
                Manager.MainManager.ToInitControl(this);

                // Data loading waits for Loaded, which fires once the control is in the visual
                // tree.
                this.Loaded += this.Load;
            }
            catch (Exception ex)
            {
                AppRuntime.GetInstance().Print.Error("初始化异常", ex);
            }
        }

        private void Load(object sender, RoutedEventArgs e)
        {
            Manager.MainManager.ToLoadControlData();
        }
    }
}
