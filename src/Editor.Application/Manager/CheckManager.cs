using System.Collections.Generic;
using System.Windows;
using Editor.Domain.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 操作前的检查与批量编辑结果的提示
    /// </summary>
    public static class CheckManager
    {
        /// <summary>
        /// 工具栏操作前: 已打开账户, 且该账户没有正在执行的任务
        /// </summary>
        public static bool ActionCheck()
        {
            if (MainManager.CurrentDBKey == null)
            {
                MessageDialog.Show("请先打开一个账户！", "提示", MessageBoxButton.OK);
                return false;
            }
            if (CommandManager.GetCommand(MainManager.CurrentDBKey) != null)
            {
                MessageDialog.Show("当前账户有任务正在执行，请稍后再试！", "提示", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 需要选中数据的操作
        /// </summary>
        public static bool SelectCheck(List<long> aUuids)
        {
            if (aUuids == null || aUuids.Count == 0)
            {
                MessageDialog.Show("请至少选择一条数据！", "提示", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 批量编辑后: 有失败的数据时提示
        /// </summary>
        public static void AdvEditResultCheck(AdvEditResult aResult)
        {
            if (aResult == null || (aResult.FailCount == 0 && string.IsNullOrEmpty(aResult.Message)))
            {
                return;
            }
            string message = string.IsNullOrEmpty(aResult.Message)
                ? string.Format("成功{0}条，失败{1}条。", aResult.SuccessCount, aResult.FailCount) : aResult.Message;
            InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () => MessageDialog.Show(message, "批量编辑", MessageBoxButton.OK));
        }
    }
}
