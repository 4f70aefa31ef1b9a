/*
 * Drives a breadcrumb bar of account, plan and group buttons. Their names and UUIDs are kept in
 * one static model shared by every instance. ToSetNavigateBar and ToClear overwrite all six model
 * values, then pass RefreshBar to InvokeHelper, which shows or hides each segment. Clicking a
 * button sends a plan or group UUID from that shared model, or -1 for the account, to
 * MainManager.ToSelectTreeItem. When the tree select model is not Single, the bar is collapsed and
 * no click handlers are attached.
 */
using System;
using System.Linq;
using System.Windows;
using Editor.Domain.Common;
using System.Windows.Threading;

namespace Editor.Application.MainWindow
{
    public class NavigateBarHelper
    {
        /// <summary>
        /// Stays null when the constructor receives a null control, and in that case InitControl is
        /// never run.
        /// </summary>
        NavigateBar control;
        /// <summary>
        /// Static, so every NavigateBarHelper reads and writes the same values, and a click handler
        /// on one instance sees what another instance last set.
        /// </summary>
        static NavigateBarModel model;

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NavigateBarHelper(NavigateBar aControl)
        {
            try
            {
                // A null control skips all setup: no handlers are wired and nothing is collapsed.
                if (aControl != null) 
                {
                    control = aControl;
                    InitControl(); 
                }

            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitControl()
        {
            try
            {
                // Outside Single mode the bar is hidden and the method returns before wiring the
                // click handlers, so the buttons never navigate.
                if (Editor.Domain.Config.EditorConfig.TreeSelectModel != TreeSelectModel.Single)
                {
                    control.Visibility = Visibility.Collapsed;
                    return;
                }
                control.Button_Account.Click += Button_Account_Click;
                control.Button_Plan.Click += Button_Plan_Click;
                control.Button_Group.Click += Button_Group_Click;

            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }


        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_Group_Click(object sender, RoutedEventArgs e)
        {
            // Reads the group UUID at click time, so the value is whatever the most recent
            // ToSetNavigateBar or ToClear stored.
            Editor.Application.Manager.MainManager.ToSelectTreeItem(model.GroupUUID);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_Plan_Click(object sender, RoutedEventArgs e)
        {
            Editor.Application.Manager.MainManager.ToSelectTreeItem(model.PlanUUID);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_Account_Click(object sender, RoutedEventArgs e)
        {
            // The account button passes -1 rather than model.AccountUUID.
            Editor.Application.Manager.MainManager.ToSelectTreeItem(-1);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToSetNavigateBar(string aAccountName = "",
                                        long aAccountUUID = 0,
                                        string aPlanName = "",
                                        long aPlanUUID = 0,
                                        string aGroupName = "",
                                        long aGroupUUID = 0)
        {
            try
            {
                // All six fields are always overwritten, and the optional parameters default to an
                // empty name and 0. For example, ToSetNavigateBar("A", 5, "P", 7) clears the
                // group, and RefreshBar then hides the group button.
                model.AccountName = aAccountName;
                model.AccountUUID = aAccountUUID;
                model.PlanName = aPlanName;
                model.PlanUUID = aPlanUUID;
                model.GroupName = aGroupName;
                model.GroupUUID = aGroupUUID;
                UpdateDisplay();
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToClear()
        {
            try
            {
                // Writes the same values ToSetNavigateBar uses when called with no arguments, so
                // afterwards every segment is hidden.
                model.AccountName = "";
                model.AccountUUID = 0;
                model.PlanName = "";
                model.PlanUUID = 0;
                model.GroupName = "";
                model.GroupUUID = 0;
                UpdateDisplay();
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateDisplay()
        {
            try
            {
                // RefreshBar is not called directly. It is handed to InvokeHelper together with
                // the control and a Normal dispatcher priority.
                InvokeHelper.Invoke(control, RefreshBar, DispatcherPriority.Normal);
                
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static NavigateBarHelper()
        {
            // The static constructor runs before the type is first used, so the shared model
            // already exists when any instance method touches it.
            model = new NavigateBarModel();
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshBar()
        {
            // Visibility depends on the UUID, not the name. A nonzero UUID with an empty name
            // still shows a visible, empty button.
            if (model.AccountUUID == 0)
            {
                control.Button_Account.Content = "";
                control.Button_Account.Visibility = Visibility.Collapsed;
            }
            else
            {
                control.Button_Account.Content = model.AccountName;
                control.Button_Account.Visibility = Visibility.Visible;
            }
            // The plan and group segments also toggle their splitter labels alongside their
            // buttons. The account button has no splitter here.
            if (model.PlanUUID == 0)
            {
                control.Button_Plan.Content = "";
                control.Button_Plan.Visibility = Visibility.Collapsed;
                control.Label_Plan_Spliter.Visibility = Visibility.Collapsed;
            }
            else
            {
                control.Button_Plan.Content = model.PlanName;
                control.Button_Plan.Visibility = Visibility.Visible;
                control.Label_Plan_Spliter.Visibility = Visibility.Visible;
            }

            // With AccountUUID 5, PlanUUID 7 and GroupUUID 0, the account and plan buttons plus
            // the plan splitter are shown, while the group button and group splitter are
            // collapsed.
            if (model.GroupUUID == 0)
            {
                control.Button_Group.Content = "";
                control.Button_Group.Visibility = Visibility.Collapsed;
                control.Label_Group_Spliter.Visibility = Visibility.Collapsed;
            }
            else
            {
                control.Button_Group.Content = model.GroupName;
                control.Button_Group.Visibility = Visibility.Visible;
                control.Label_Group_Spliter.Visibility = Visibility.Visible;
            }
        }
    }

}
