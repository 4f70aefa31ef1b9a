/*
 * Gives a custom-chrome window template its behaviour: the template's handlers drag the window,
 * close or minimize it, and switch between a remembered normal size and a manual "maximized" state
 * that fills the screen work area. Grid_Loaded must run first, because it hooks StateChanged and
 * records the starting bounds. ChangeUserWindowState and ownWindow_StateChanged then share the big
 * flag and the four begin fields, saving bounds when enlarging and restoring them when shrinking.
 * Each handler finds its window through the sender's TemplatedParent, so senders must be elements
 * inside the window template.
 */
using Pro.Common.ExAttachedProperty;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Pro.ExControls.Themes
{
    public partial class PopupWindowClass : ResourceDictionary
    {
        /// <summary>
        /// These bounds are saved before the window is enlarged and put back when big is cleared.
        /// </summary>
        double beginLeft;
        double beginTop;
        double beginWidth;
        double beginHeight;
        /// <summary>
        /// True while the window fills the work area through this class rather than being in the
        /// real Maximized state.
        /// </summary>
        bool big = false;

        public PopupWindowClass()
        {
            // Fallback size used if a restore happens before Grid_Loaded has recorded the window's
            // own bounds.
            beginWidth = 800;
            beginHeight = 600;
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (true)
            {
                Window ownWindow = (Window)((FrameworkElement)sender).TemplatedParent;

                double positionY = e.GetPosition(sender as FrameworkElement).Y;
                double positionX = e.GetPosition(sender as FrameworkElement).X;

                // Reacts only inside a title strip: Y between 3 and 80, and X more than 30 pixels
                // from either side. On an 800-wide window, for example, X must lie between 30 and
                // 770.
                if (positionY < 80 && positionY > 3 && positionX > 30 && positionX < ownWindow.ActualWidth - 30)
                {
                    // A double click toggles the size only when the window is resizable and the
                    // ExWindow attached property allows it; any other click in the strip starts a
                    // drag.
                    if (e.ClickCount == 2 && ownWindow.ResizeMode != ResizeMode.NoResize && ExWindow.GetAllowUserResize(ownWindow))
                    {
                        ChangeUserWindowState(sender, e);
                    }
                    else
                    {
                        ownWindow.DragMove();
                    }

                }

            }

        }

        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            Window ownWindow = (Window)((FrameworkElement)sender).TemplatedParent;

            ownWindow.Close();
        }

        private void SmallWindow_Click(object sender, RoutedEventArgs e)
        {
            Window ownWindow = (Window)((FrameworkElement)sender).TemplatedParent;
            ownWindow.WindowState = WindowState.Minimized;
        }

        private void ChangeUserWindowState(object sender, RoutedEventArgs e)
        {
            if (true)
            {

                Window ownWindow = (Window)((FrameworkElement)sender).TemplatedParent;
                // Keeps the toggle button in step with the size about to be applied: if its check
                // state still equals big, it is flipped to !big.
                ToggleButton togB = LogicalTreeHelper.FindLogicalNode(((FrameworkElement)sender), "SwapStatusButton") as ToggleButton;
                if (togB != null)
                {
                    var isChecked = togB.IsChecked;
                    if (isChecked == this.big)
                    {
                        togB.IsChecked = !this.big;
                    }
                }
                if (big)
                {
                    big = false;

                    ownWindow.Left = this.beginLeft;
                    ownWindow.Top = this.beginTop;
                    ownWindow.Width = this.beginWidth;
                    ownWindow.Height = this.beginHeight;

                    // Restoring brings back the 20-pixel margin and the resize grip that the
                    // enlarged state removes.
                    ownWindow.Margin = new Thickness(20);

                    ownWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
                }
                else
                {
                    big = true;

                    // The current bounds are saved before being overwritten so the next toggle can
                    // return to them.
                    this.beginLeft = ownWindow.Left;
                    this.beginTop = ownWindow.Top;
                    this.beginWidth = ownWindow.Width;
                    this.beginHeight = ownWindow.Height;

                    ownWindow.Margin = new Thickness(0);
                    ownWindow.Focus();

                    // WorkArea excludes the taskbar, so the enlarged window does not cover it.
                    ownWindow.Left = SystemParameters.WorkArea.Left;
                    ownWindow.Top = SystemParameters.WorkArea.Top;
                    ownWindow.Width = SystemParameters.WorkArea.Width;
                    ownWindow.Height = SystemParameters.WorkArea.Height;


                    ownWindow.ResizeMode = ResizeMode.CanMinimize;

                }

            }


        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            if (true)
            {
                Window ownWindow = (Window)((FrameworkElement)sender).TemplatedParent;

                // Pack URI into the Pro.Client assembly; the icon is set again each time the grid
                // loads.
                var ss = new Uri("/Pro.Client;component/Resources/Images/Logo32_32.ico", UriKind.RelativeOrAbsolute);
                ownWindow.Icon = BitmapFrame.Create(ss);

                // Removing the handler before adding it keeps a single subscription even if Loaded
                // fires more than once.
                ownWindow.StateChanged -= new EventHandler(ownWindow_StateChanged);
                ownWindow.StateChanged += new EventHandler(ownWindow_StateChanged);

                ownWindow.MinWidth = ownWindow.MinWidth < 100 ? 100 : ownWindow.MinWidth;
                ownWindow.MinHeight = ownWindow.MinHeight < 100 ? 100 : ownWindow.MinHeight;

                beginLeft = ownWindow.Left;
                beginTop = ownWindow.Top;
                beginWidth = ownWindow.Width;
                beginHeight = ownWindow.Height;

                // Starts in the normal state with only minimizing offered, so size changes go
                // through ChangeUserWindowState.
                ownWindow.WindowState = WindowState.Normal;

                ownWindow.ResizeMode = ResizeMode.CanMinimize;
            }
        }

        void ownWindow_StateChanged(object sender, EventArgs e)
        {
            if (true)
            {
                Window ownWindow = sender as Window;
                // A real maximize is turned back to Normal and replaced by the same work-area fill
                // that ChangeUserWindowState uses, so big and the saved bounds stay consistent.
                if (ownWindow.WindowState == WindowState.Maximized)
                {
                    ownWindow.WindowState = WindowState.Normal;

                    big = true;

                    this.beginLeft = ownWindow.Left;
                    this.beginTop = ownWindow.Top;
                    this.beginWidth = ownWindow.Width;
                    this.beginHeight = ownWindow.Height;

                    ownWindow.Margin = new Thickness(0);
                    ownWindow.Focus();

                    ownWindow.Left = SystemParameters.WorkArea.Left;
                    ownWindow.Top = SystemParameters.WorkArea.Top;
                    ownWindow.Width = SystemParameters.WorkArea.Width;
                    ownWindow.Height = SystemParameters.WorkArea.Height;


                    ownWindow.ResizeMode = ResizeMode.CanMinimize;
                }
            }
        }

    }

}
