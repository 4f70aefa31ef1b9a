/*
 * Navigation tree user control whose constructor builds its markup and logs any failure instead of
 * letting it propagate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Common;

namespace Editor.Application.MainWindow
{
    public partial class NavigateTree : UserControl
    {
        public NavigateTree()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception exp)
            {
                AppRuntime.GetInstance().Print.Error("导航树操作类初始化异常", exp);
            }
        }
    }
}
