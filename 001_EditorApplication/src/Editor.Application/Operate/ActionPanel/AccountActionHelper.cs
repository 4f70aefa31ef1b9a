/*
 * Connects the upload button of an AccountAction panel to scheme upload. The constructor stores
 * the control and subscribes the click handler. Each click must pass CheckManager.ActionCheck and
 * then uploads the scheme for MainManager.CurrentDBKey. Every step catches its own exceptions and
 * only logs them.
 */
using System;
using System.Windows;
using Editor.Application.Command;
using Editor.Application.Manager;
using Log = Editor.Domain.Common.NLogHelper;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// 帐户的panel
    /// </summary>
    public class AccountActionHelper
    {
        AccountAction Control;
        public AccountActionHelper(AccountAction aControl)
        {
            try
            {
                this.Control = aControl;
                this.InitEvent();
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        private void InitEvent()
        {
            try
            {
                this.Control.Button_Upload.Click += Button_Upload_Click;
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        private void Button_Upload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region CheckCanUse
                if (!CheckManager.ActionCheck()) return;
                #endregion


                // The key comes from the shared MainManager.CurrentDBKey, not from anything the
                // panel holds; with no current key the click does nothing.
                if (MainManager.CurrentDBKey != null)
                {
                    UploadCommand.UploadScheme(MainManager.CurrentDBKey);
                }
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }
    }
}
