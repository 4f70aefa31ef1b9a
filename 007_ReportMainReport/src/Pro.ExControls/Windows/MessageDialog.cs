/*
 * Static helpers that show a modal MessageWindow and return the button the user chose. Each
 * overload builds a new window, sets its text, title and buttons, picks an owner, calls ShowDialog
 * and reads Result after the window closes. Overloads without a caption use a fixed title, and
 * those without a button choice show OK only. For the owner, a loaded explicit owner is used
 * first, then the loaded application main window, and otherwise there is no owner and the window
 * is centred on screen.
 */
using System.Windows;

namespace Pro.ExControls.Windows
{
    public class MessageDialog
    {
        /// <summary>
        /// Holds the most recently created window; each Show call overwrites it.
        /// </summary>
        private static MessageWindow win;

        #region Show
        /// <summary>
        /// Blocks until the dialog closes, because ShowDialog is modal.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            win = new MessageWindow();
            win.Desc = messageBoxText;
            win.Title = "提示";
            win.ButtonType = MessageBoxButton.OK;
            // A main window that exists but has not loaded yet is not used as owner, so dialogs
            // shown during startup are centred on screen instead.
            if (Application.Current.MainWindow != null
                && Application.Current.MainWindow.IsLoaded)
            {
                win.Owner = Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            win.ShowDialog();
            // Result is read after ShowDialog returns, so it reflects the user's choice.
            return win.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            win = new MessageWindow();
            win.Desc = messageBoxText;
            win.Title = caption;
            win.ButtonType = MessageBoxButton.OK;
            if (Application.Current.MainWindow != null
                && Application.Current.MainWindow.IsLoaded)
            {
                win.Owner = Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            win.ShowDialog();
            return win.Result;
        }

        /// <summary>
        /// The only overload without an owner that takes a button set, such as Yes/No, whose answer
        /// comes back as the matching MessageBoxResult.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            win = new MessageWindow();
            win.Desc = messageBoxText;
            win.Title = caption;
            win.ButtonType = button;
            if (Application.Current.MainWindow != null
                && Application.Current.MainWindow.IsLoaded)
            {
                win.Owner = Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            win.ShowDialog();
            return win.Result;
        }

        /// <summary>
        /// The owner overloads fall back to the main window when the given owner is null or not
        /// loaded yet.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText)
        {
            win = new MessageWindow();
            win.Desc = messageBoxText;
            win.Title = "提示";
            win.ButtonType = MessageBoxButton.OK;
            // Checking IsLoaded keeps an owner that is not yet shown from being assigned.
            if (owner != null
                && owner.IsLoaded)
            {
                win.Owner = owner;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else if (Application.Current.MainWindow != null
                && Application.Current.MainWindow.IsLoaded)
            {
                win.Owner = Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            win.ShowDialog();
            return win.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
        {
            win = new MessageWindow();
            win.Desc = messageBoxText;
            win.Title = caption;
            win.ButtonType = MessageBoxButton.OK;
            if (owner != null
                && owner.IsLoaded)
            {
                win.Owner = owner;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else if (Application.Current.MainWindow != null
                && Application.Current.MainWindow.IsLoaded)
            {
                win.Owner = Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            win.ShowDialog();
            return win.Result;
        }

        /// <summary>
        /// The most general form; the other owner overloads repeat it with OK buttons, the fixed
        /// title, or both.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            win = new MessageWindow();
            win.Desc = messageBoxText;
            win.Title = caption;
            win.ButtonType = button;
            if (owner != null
                && owner.IsLoaded)
            {
                win.Owner = owner;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else if (Application.Current.MainWindow != null
                && Application.Current.MainWindow.IsLoaded)
            {
                win.Owner = Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            win.ShowDialog();
            return win.Result;
        }
        #endregion
    }
}
