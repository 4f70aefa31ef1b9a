/*
 * Event handlers for a window template that draws its own title bar. They cover dragging,
 * double-click maximize, close and minimize, plus a custom maximize that stretches the window over
 * the desktop work area instead of using the Maximized state. Each handler reaches the window as
 * the TemplatedParent of the element that raised the event. Grid_Loaded sets the window up and
 * subscribes to StateChanged; both Grid_Loaded and win_StateChanged turn a real Maximized state
 * into a Normal window covering the work area. The saved bounds and the __maximized flag are
 * fields of this dictionary, so all windows using this dictionary instance share them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace Pro.ExControls.Themes
{
    public partial class WindowClass : ResourceDictionary
    {
        //记录最大化之前的窗体宽、高度以及相对应屏幕的上、左坐标
        double __preLeft = 0;
        double __preTop = 0;
        /// <summary>
        /// The 800 by 600 defaults are only used as restore size until Grid_Loaded records the
        /// window's own values.
        /// </summary>
        double __preWidth = 800;
        double __preHeight = 600;

        bool __maximized = false;    //窗体是否最大化

        /// <summary>
        /// 拖动标题栏区域移动窗体，双击最大化窗体
        /// </summary>
        void DelTitil_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Presses that start on a Button are left to that button, so the title-bar buttons
            // keep working.
            if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.Button))
            {
                Window win = (Window)((FrameworkElement)sender).TemplatedParent;	//第三方窗体实例

                double y = e.GetPosition(sender as FrameworkElement).Y;
                double x = e.GetPosition(sender as FrameworkElement).X;

                // Only a band from 3 to 80 pixels down, with 30 pixels kept clear at each side,
                // acts as the title bar. On a 1000-wide window, x must lie between 30 and 970.
                if (y < 80 && y > 3 && x > 30 && x < win.ActualWidth - 30)
                {
                    if (e.ClickCount == 2)  //双击窗体标题栏区域
                    {
                        // A double click runs the same maximize and restore logic as the restore
                        // button.
                        ToggleButton_Click(sender, e);
                    }
                    else win.DragMove();
                }
            }
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        void btnClose_Click(object sender, RoutedEventArgs e) { ((Window)((FrameworkElement)sender).TemplatedParent).Close(); }
        /// <summary>
        /// 最小化窗体
        /// </summary>
        void btnMinisize_Click(object sender, RoutedEventArgs e)
        {
            ((Window)((FrameworkElement)sender).TemplatedParent).WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// 最大化窗体
        /// </summary>
        void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            Window win = (Window)((FrameworkElement)sender).TemplatedParent;
            // Searches the logical tree from the sender for the restore button, so its checked
            // state can be kept in step with __maximized even when the call came from the title
            // bar.
            ToggleButton toggle = LogicalTreeHelper.FindLogicalNode(sender as FrameworkElement, "btnRestore") as ToggleButton;
            //设置按钮“true”显示最大化按钮,“false”显示标准化按钮
            if (toggle != null)
                if (toggle.IsChecked == __maximized)
                    toggle.IsChecked = !__maximized;

            // Restoring puts back the saved bounds and the 20-pixel margin. Maximizing first saves
            // the current bounds, then covers the work area and turns off resizing with the grip.
            if (__maximized)      //返回标准化窗体，并恢复记录之前值
            {
                __maximized = false;
                win.Left = __preLeft;
                win.Top = __preTop;
                win.Width = __preWidth;
                win.Height = __preHeight;
                win.Margin = new Thickness(20);
                win.ResizeMode = ResizeMode.CanResizeWithGrip;  //设置调整窗体尺寸模式
            }
            else            //最大化窗体
            {
                __maximized = true;
                __preLeft = win.Left;
                __preTop = win.Top;
                __preWidth = win.Width;
                __preHeight = win.Height;
                win.Margin = new Thickness(0);                         //消除边框
                win.Focus();
                // WorkArea is the primary screen's desktop area minus the taskbar, so the
                // stretched window does not cover the taskbar.
                win.Left = System.Windows.SystemParameters.WorkArea.Left;
                win.Top = System.Windows.SystemParameters.WorkArea.Top;
                win.Width = System.Windows.SystemParameters.WorkArea.Width;
                win.Height = System.Windows.SystemParameters.WorkArea.Height;
                win.ResizeMode = ResizeMode.CanMinimize;        //不能调整窗体尺寸
            }
        }

        /// <summary>
        /// 窗体控件初始化
        /// </summary>
        void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            Window win = (Window)((FrameworkElement)sender).TemplatedParent;
            // The icon is loaded by pack URI from a resource in another assembly of this program.
            Uri iconUri = new Uri("/Pro.Client;component/Resources/Images/Logo32_32.ico", UriKind.RelativeOrAbsolute);
            win.Icon = BitmapFrame.Create(iconUri);
            // Unsubscribing before subscribing keeps a single StateChanged handler if the grid
            // loads more than once.
            win.StateChanged -= new EventHandler(win_StateChanged);
            win.StateChanged += new EventHandler(win_StateChanged);
            //添加最小宽度、高度定义
            win.MinWidth = win.MinWidth < 100 ? 100 : win.MinWidth;
            win.MinHeight = win.MinHeight < 100 ? 100 : win.MinHeight;
            win.Margin = new Thickness(20);     //设置边框外围，以免最后效果的时候window自动取消边框

            __preLeft = win.Left;		//初始化记录窗体坐标、宽高
            __preTop = win.Top;
            __preWidth = win.Width;
            __preHeight = win.Height;
            if (win.WindowState == WindowState.Maximized) //如果启动为最大化窗体
            {
                __maximized = true;
                __preLeft = win.Left;
                __preTop = win.Top;
                // A window that starts maximized has no normal size of its own to return to, so a
                // fixed 1404 by 804 restore size is stored instead.
                __preWidth = 1404;
                __preHeight = 804;
                win.Margin = new Thickness(0);                         //消除边框
                win.Focus();
                win.Left = System.Windows.SystemParameters.WorkArea.Left;
                win.Top = System.Windows.SystemParameters.WorkArea.Top;
                win.Width = System.Windows.SystemParameters.WorkArea.Width;
                win.Height = System.Windows.SystemParameters.WorkArea.Height;
                // Setting Normal after stretching the window leaves it covering the work area
                // while its real state is Normal, which is the state the custom restore logic
                // works from.
                win.WindowState = WindowState.Normal;       //窗体恢复，放置最大化显示的bug
                win.ResizeMode = ResizeMode.CanMinimize;        //不能调整窗体尺寸
            }
        }

        /// <summary>
        /// 避免“任务栏”遮挡窗口bug
        /// </summary>
        void win_StateChanged(object sender, EventArgs e)
        {
            if (!(sender is Window)) return;
            Window win = sender as Window;
            // Any switch to Maximized is replaced by the same work-area sizing that
            // ToggleButton_Click uses, and the current bounds are saved first.
            if (win.WindowState == WindowState.Maximized) //如果启动为最大化窗体
            {
                __maximized = true;
                __preLeft = win.Left;
                __preTop = win.Top;
                __preWidth = win.Width;
                __preHeight = win.Height;
                win.Margin = new Thickness(0);                         //消除边框
                win.Focus();
                win.Left = System.Windows.SystemParameters.WorkArea.Left;
                win.Top = System.Windows.SystemParameters.WorkArea.Top;
                win.Width = System.Windows.SystemParameters.WorkArea.Width;
                win.Height = System.Windows.SystemParameters.WorkArea.Height;
                // Switching to Normal raises StateChanged again, but this handler then does
                // nothing because the state is no longer Maximized.
                win.WindowState = WindowState.Normal;       //窗体恢复，放置最大化显示的bug
                win.ResizeMode = ResizeMode.CanMinimize;        //不能调整窗体尺寸
            }
        }
    }
}
