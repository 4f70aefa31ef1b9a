/*
 * Connects the account-management button on an AccountTitle control to the account window, and
 * lets callers set or clear the text on that button. The constructor stores the control and
 * subscribes the click handler. ToSetTile and ToClear both write the button's Content inside
 * InvokeHelper.Invoke, passing the control, rather than writing it directly. Every method catches
 * its own exceptions and logs them, so a failure here never reaches the caller.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Editor.Domain.Config;

namespace Editor.Application.MainWindow
{
    public class AccountTitleHelper
    {
        private AccountTitle m_Control;

        /// <summary>
        /// If aControl is null, the subscription in ToRegistEvent throws, and that exception is
        /// caught and logged there. The helper still exists afterwards, and ToClear and ToSetTile
        /// skip their work because of their null checks.
        /// </summary>
        public AccountTitleHelper(AccountTitle aControl)
        {
            try
            {
                m_Control = aControl;
                this.ToRegistEvent();
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        #region 事件

        /// <summary>
        /// 注册事件绑定
        /// </summary>
        private void ToRegistEvent()
        {
            try
            {
                this.m_Control.Button_AccountManage.Click += Button_AccountManage_Click;
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// The account window is opened through MainManager, and the long it writes out is
        /// discarded.
        /// </summary>
        private void Button_AccountManage_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                long i;
                MainManager.ToShowAccountWindow(out i);
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除标题
        /// </summary>
        public void ToClear()
        {
            try
            {
                // m_Control is null only when the constructor was given null; in that case
                // clearing does nothing.
                if (this.m_Control != null)
                {
                    InvokeHelper.Invoke(m_Control, () =>
                    {
                        this.m_Control.Button_AccountManage.Content = "";
                    });
                }
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置标题栏
        /// </summary>
        public void ToSetTile(string aName)
        {
            try
            {
                // A null or empty aName is assigned as is; an empty string has the same effect as
                // ToClear.
                if (this.m_Control != null)
                {
                    InvokeHelper.Invoke(m_Control, () =>
                    {
                        this.m_Control.Button_AccountManage.Content = aName;
                    });
                }
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }
    }
}
