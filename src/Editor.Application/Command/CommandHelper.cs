using System;
using System.Windows;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Application.Manager;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Command
{
    /// <summary>
    /// 命令的共同步骤: 为账户创建任务, 显示进度, 执行业务方法, 刷新列表与树, 报告结果
    /// </summary>
    internal static class CommandHelper
    {
        /// <summary>
        /// aWork 返回 true 成功, false 失败; 完成后调用 aDone(成功时, aAlwaysDone 时总是调用); 任务未能创建时返回 false
        /// </summary>
        internal static bool Run(DBKey aKey, string aName, ETaskType aType, Func<TaskCommand, bool> aWork, Action aDone = null, bool aAlwaysDone = false)
        {
            TaskCommand task = CommandManager.CreateCommand(aKey, aName, (t, p) =>
            {
                bool result = false;
                try
                {
                    if (t.IsCancel)
                    {
                        t.Complate(null, null, "任务被取消");
                        return;
                    }
                    result = aWork(t);
                    MainManager.ToDisplayCenter(aKey);
                    MainManager.ToDisplayTree(aKey);
                    t.Complate(result, null, aName + (result ? "成功！" : "失败！"));
                }
                catch (Exception ex)
                {
                    LogManager.Print.Error(ex);
                    t.Complate(null, null, "线程发生异常");
                }
                finally
                {
                    if (aDone != null && (result || aAlwaysDone))
                    {
                        aDone();
                    }
                }
            }, aType, true);
            if (task == null)
            {
                return false;
            }
            new TaskProgressBar(task, true, false, false).ShowDialog(aKey);
            return true;
        }

        /// <summary>
        /// 在主窗口(或指定窗口)中间打开对话框
        /// </summary>
        internal static void ShowDialog(Window aWindow, Window aOwner = null)
        {
            aWindow.Owner = aOwner ?? System.Windows.Application.Current.MainWindow;
            aWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            aWindow.ShowDialog();
        }

        /// <summary>
        /// 数据的类型(UUID 在账户的各表中唯一)
        /// </summary>
        internal static EDataType GetDataType(DBKey aKey, long aUuid)
        {
            if (BPlan.GetByIndex(aKey, aUuid) != null) return EDataType.Plan;
            if (BGroup.GetByIndex(aKey, aUuid) != null) return EDataType.Group;
            if (BKeyword.GetByIndex(aKey, aUuid) != null) return EDataType.Keyword;
            if (BIdea.GetByIndex(aKey, aUuid) != null) return EDataType.Idea;
            if (BSublink.GetByIndex(aKey, aUuid) != null) return EDataType.Sublink;
            if (BPhone.GetByIndex(aKey, aUuid) != null) return EDataType.Phone;
            if (BFengWu.GetByIndex(aKey, aUuid) != null) return EDataType.FengWu;
            return EDataType.None;
        }
    }
}
