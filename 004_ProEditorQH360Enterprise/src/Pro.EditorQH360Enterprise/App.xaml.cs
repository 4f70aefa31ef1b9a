/*
 * Routes both WPF dispatcher and app-domain unhandled exceptions to one logging routine, and at
 * startup turns the first command-line argument into the platform user. That argument is decrypted
 * with the local encryptor, then deserialized from JSON into a user view model stored on the user
 * manager; any failure there is logged and PlatformUser is left as it was.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Pro.Common;

namespace Pro.EditorQH360Enterprise
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {

        #region Attribute

        private System.Threading.Mutex mutex;

        #endregion

        #region Constructer

        public App()
        {
            try
            {
                this.DispatcherUnhandledException += App_DispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            }
            catch (Exception ex)
            {
                Logging.LogContext.GetLogParent().Print.Error(ex);
            }
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // Thrown objects that are not Exception instances are skipped without logging.
                if (e.ExceptionObject is Exception)
                {
                    this.ExceptionEncounter((Exception)e.ExceptionObject);
                }
            }
            catch (Exception ex)
            {
                this.ExceptionEncounter(ex);
            }
        }

        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                this.ExceptionEncounter(e.Exception);
                // Marking the exception handled stops WPF from ending the application because of
                // it.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // If logging itself threw, logging is tried once more with that new exception; a
                // second failure escapes the handler.
                this.ExceptionEncounter(ex);
            }
        }

        private void ExceptionEncounter(Exception exp)
        {
            Logging.LogContext.GetLogParent().Print.Error("未经处理的异常", exp);
        }
        #endregion

        #region private Methods

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // Arguments after the first are ignored, and with none the user is not touched.
                if (e.Args != null && e.Args.Length > 0)
                {
                    var textCode = e.Args[0];
                    Manager.UserManager.PlatformUser = MyJson.Deserialize<Pro.ServicesAPI.Model.Data.UserViewModel>(MyEncryptor.Local.MyDecryption(textCode));
                }
            }
            catch (Exception ex)
            {
                Logging.LogContext.GetLogParent().Print.Error(ex);
            }
        }
        #endregion
    }
}
