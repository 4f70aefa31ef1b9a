using System;
using System.Collections.Generic;
using Editor.Domain.Common;
using System.Windows;
using Editor.Application.Manager;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Domain.Common.FWEdit;
namespace Editor.Application.Command
{
    /// <summary>
    /// Each URL edit comes as a pair: an entry that creates the task and opens the progress dialog,
    /// and a private handler that the task runs. Each CommandLang value must stay paired with its
    /// handler: EditIdeaUrl with MyWorkEventHandler, EditKeywordUrl with 1, EditSublinkUrl with 2
    /// and EditFWIdeaUrl with 3.
    /// </summary>
    public class URLEditCommand
    {
        /// <summary>
        /// 修改创意URL
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectedUuid"></param>
        /// <param name="se"></param>
        internal static void URLEditIdea(DBKey aKey, List<long> aSelectedUuid, URLEditModel se)
        {
            TaskCommand tc = CommandManager.CreateCommand(aKey, CommandLang.EditIdeaUrl, MyWorkEventHandler, Editor.Domain.CommEnum.ETaskType.Modify, true);
            // A null command means no task was created, so the edit is skipped and no dialog is
            // shown.
            if (tc != null)
            {
                TaskProgressBar work = new TaskProgressBar(tc, true);
                // These arguments reach the handler as objAarrary in this order: key, ids, model.
                // The handler reads them by position, so the order here and there must match.
                work.ShowDialog(aKey, aSelectedUuid,se);
            }
        }
        /// <summary>
        /// 执行修改创意URL
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="objAarrary"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void MyWorkEventHandler(TaskCommand tc, object[] objAarrary)
        {
            try
            {
                // Cancellation is checked only once, before the edit starts. After that, tc is
                // handed to the BLL call.
                if (tc.IsCancel)
                {
                    // Complate gets three states: null when cancelled or on an exception, false
                    // when the edit reports failure, and true on success.
                    tc.Complate(null, null);
                    return;
                }
                DBKey aKey = objAarrary[0] as DBKey;
                List<long> aSelectedUuid = objAarrary[1] as List<long>;
                URLEditModel se = objAarrary[2] as URLEditModel;
                AdvEditResult aer = new AdvEditResult();
                aer = Editor.BLL.EditorDB.BIdea.URLEdit(tc, aKey, aSelectedUuid, se);
                // The centre view and the tree are refreshed on both success and failure, and
                // before the task is completed.
                MainManager.ToDisplayCenter(aKey);
                MainManager.ToDisplayTree(aKey);
                if (aer.Result)
                {
                    // The result check runs only on success, and only after the task has been
                    // completed.
                    tc.Complate(true, null);
                    CheckManager.AdvEditResultCheck(aer);
                }
                else
                {
                    tc.Complate(false, null);
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and completes the task with null, the same value a cancel
                // gives. The result alone cannot tell the two apart.
                LogHelper.Instance().Print.Error(ex);
                tc.Complate(null, null);
            }
        }
        /// <summary>
        /// 修改关键词URL
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectedUuid"></param>
        /// <param name="se"></param>
        internal static void URLEditKeyword(DBKey aKey, List<long> aSelectedUuid, URLEditModel se)
        {
            TaskCommand tc = CommandManager.CreateCommand(aKey, CommandLang.EditKeywordUrl, MyWorkEventHandler1, Editor.Domain.CommEnum.ETaskType.Modify, true);
            if (tc != null)
            {
                TaskProgressBar work = new TaskProgressBar(tc, true);
                work.ShowDialog(aKey, aSelectedUuid, se);
            }
        }
        /// <summary>
        /// 执行修改关键词URL
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="objAarrary"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void MyWorkEventHandler1(TaskCommand tc, object[] objAarrary)
        {
            try
            {
                if (tc.IsCancel)
                {
                    tc.Complate(null, null);
                    return;
                }
                DBKey aKey = objAarrary[0] as DBKey;
                List<long> aSelectedUuid = objAarrary[1] as List<long>;
                URLEditModel se = objAarrary[2] as URLEditModel;
                AdvEditResult aer = new AdvEditResult();
                // Same steps as MyWorkEventHandler; only this BLL call differs.
                aer = Editor.BLL.EditorDB.BKeyword.URLEdit(tc, aKey, aSelectedUuid, se);
                MainManager.ToDisplayCenter(aKey);
                MainManager.ToDisplayTree(aKey);
                if (aer.Result)
                {
                    tc.Complate(true, null);
                    CheckManager.AdvEditResultCheck(aer);
                }
                else
                {
                    tc.Complate(false, null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                tc.Complate(null, null);
            }
        }
        /// <summary>
        /// 修改子链URL
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectedUuid"></param>
        /// <param name="se"></param>
        internal static void URLEditSublink(DBKey aKey, List<long> aSelectedUuid, URLEditModel se)
        {
            TaskCommand tc = CommandManager.CreateCommand(aKey, CommandLang.EditSublinkUrl, MyWorkEventHandler2, Editor.Domain.CommEnum.ETaskType.Modify, true);
            if (tc != null)
            {
                TaskProgressBar work = new TaskProgressBar(tc, true);
                work.ShowDialog(aKey, aSelectedUuid, se);
            }
        }
        /// <summary>
        /// 执行修改子链URL
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="objAarrary"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void MyWorkEventHandler2(TaskCommand tc, object[] objAarrary)
        {
            try
            {
                if (tc.IsCancel)
                {
                    tc.Complate(null, null);
                    return;
                }
                DBKey aKey = objAarrary[0] as DBKey;
                List<long> aSelectedUuid = objAarrary[1] as List<long>;
                URLEditModel se = objAarrary[2] as URLEditModel;
                AdvEditResult aer = new AdvEditResult();
                // Same steps as MyWorkEventHandler; only this BLL call differs.
                aer = Editor.BLL.EditorDB.BSublink.URLEdit(tc, aKey, aSelectedUuid, se);
                MainManager.ToDisplayCenter(aKey);
                MainManager.ToDisplayTree(aKey);
                if (aer.Result)
                {
                    tc.Complate(true, null);
                    CheckManager.AdvEditResultCheck(aer);
                }
                else
                {
                    tc.Complate(false, null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                tc.Complate(null, null);
            }
        }
        /// <summary>
        /// 修改凤舞创意URL
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectedUuid"></param>
        /// <param name="se"></param>
        internal static void URLEditFWIdea(DBKey aKey, List<Int64> aSelectedUuid, FWURLEditModel se)
        {
            // List<Int64> and List<long> are the same type, so the handler's cast of objAarrary[1]
            // succeeds.
            TaskCommand tc = CommandManager.CreateCommand(aKey, CommandLang.EditFWIdeaUrl, MyWorkEventHandler3, Editor.Domain.CommEnum.ETaskType.Modify, true);
            if (tc != null)
            {
                TaskProgressBar work = new TaskProgressBar(tc, true);
                work.ShowDialog(aKey, aSelectedUuid, se);
            }
        }
        /// <summary>
        /// 执行修改凤舞创意URL
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="objAarrary"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void MyWorkEventHandler3(TaskCommand tc, object[] objAarrary)
        {
            try
            {
                if (tc.IsCancel)
                {
                    tc.Complate(null, null);
                    return;
                }
                DBKey aKey = objAarrary[0] as DBKey;
                List<long> aSelectedUuid = objAarrary[1] as List<long>;
                // Here the model is FWURLEditModel, not URLEditModel. Any other type in
                // objAarrary[2] makes the as-cast yield null.
                FWURLEditModel se = objAarrary[2] as FWURLEditModel;
                AdvEditResult aer = new AdvEditResult();
                aer = Editor.BLL.EditorDB.BFengWu.URLEdit(tc, aKey, aSelectedUuid, se);
                MainManager.ToDisplayCenter(aKey);
                MainManager.ToDisplayTree(aKey);
                if (aer.Result)
                {
                    tc.Complate(true, null);
                    CheckManager.AdvEditResultCheck(aer);
                }
                else
                {
                    tc.Complate(false, null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
                tc.Complate(null, null);
            }
        }
    }
}
