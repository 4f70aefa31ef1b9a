/*
 * Runs batch word edits (replace, insert or delete) over selected records of seven kinds:
 * keywords, plans, groups, phones, ideas, sublinks and FW groups. Each internal entry method asks
 * CommandManager for an edit task bound to a private DoWork handler, then opens a TaskProgressBar
 * with the database key, the selected ids and the edit model. The handler unpacks those three
 * values from aParams by position and returns early if the task is already cancelled. Otherwise it
 * hands the work to the matching BLL.EditorDB class, refreshes the center and tree views for the
 * key, and reports the outcome through aTask.Complate. Only a successful result goes on to
 * CheckManager.AdvEditResultCheck, and any exception is logged and completes the task with a null
 * status.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Manager;
using Editor.Domain.Common;

namespace Editor.Application.Command
{
    /// <summary>
    /// Holds only static methods and no fields, so every run carries its state in the task and its
    /// aParams array rather than in the class.
    /// </summary>
    public class WordEditCommand
    {
        #region 关键词批处理

        /// <summary>
        /// 关键词批处理（词语替换）
        /// </summary>
        internal static void WordReplaceKeyword(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordReplaceEditModel aWordReplaceEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "关键词批处理", new TaskCommand.WorkEventHandler(WordReplaceKeyword_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // CreateCommand can return null; then no dialog opens and no work runs, and because
            // the method returns void the caller gets no sign of it.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                // The argument order here (key, id list, replace model) must match the slots
                // DoWork reads from aParams. Each slot is read with an as-cast, which gives null
                // rather than an error when the type does not match.
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordReplaceEditModel);
            }
        }

        /// <summary>
        /// Work handler registered with the keyword replace task; aParams holds the three values
        /// given to ShowDialog, in the same order.
        /// </summary>
        private static void WordReplaceKeyword_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // Cancellation is tested only once, before any data is read. After the BLL call
                // starts, the task object travels with it, so any later cancel handling rests with
                // BKeyword.WordReplace.
                if (aTask.IsCancel)
                {
                    // The first argument is null on this path and on the exception path, true on
                    // success and false on failure, so Complate gets three distinct outcomes. The
                    // message means the task was cancelled.
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                // Slot 0 is the key, slot 1 the selected ids and slot 2 the model. For ids 101 and
                // 102, aParams[1] is that same two-item list; an empty list is passed on
                // unchanged.
                DBKey dbKey = aParams[0] as DBKey;
                // List<long> in the entry signature and List<Int64> here are the same type, so
                // this cast succeeds for the list handed to ShowDialog.
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                WordReplaceEditModel wordReplaceEditModel = aParams[2] as WordReplaceEditModel;

                AdvEditResult result = new AdvEditResult();
                // BKeyword.WordReplace performs the edit and returns the AdvEditResult whose
                // Result flag picks the branch below. If it returned null, reading Result would
                // throw and the catch block would run.
                result = BLL.EditorDB.BKeyword.WordReplace(aTask, dbKey, selectedUuid, wordReplaceEditModel);

                // Both views are refreshed before the outcome is reported, on the success and the
                // failure branch alike, so the display shows whatever the BLL call changed even
                // when it reports failure.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "关键词批处理成功！");
                    // The check runs after Complate and only when Result is true; a failed batch
                    // never reaches CheckManager.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "关键词批处理失败！");
                }

            }
            catch (Exception ex)
            {
                // Exceptions from unpacking, the BLL call, the refresh or the check all end here.
                // When the throw comes from the BLL call or earlier, the views are not refreshed.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 关键词批处理（词语插入）
        /// </summary>
        internal static void WorkInsertKeyword(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordInsertEditModel aWordInsertEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "关键词批处理", new TaskCommand.WorkEventHandler(WorkInsertKeyword_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Same launch steps as the replace entry, but the dialog carries a
            // WordInsertEditModel, which WorkInsertKeyword_DoWork expects in slot 2.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordInsertEditModel);
            }
        }

        /// <summary>
        /// Insert counterpart of the keyword replace handler; only the model type and the BKeyword
        /// method differ.
        /// </summary>
        private static void WorkInsertKeyword_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // When the task is cancelled before it starts, neither view is refreshed and
                // nothing is written.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // If slot 2 holds another model type, this cast leaves wordInsertModel null, and
                // that null goes straight on to BKeyword.WordInsert.
                WordInsertEditModel wordInsertModel = aParams[2] as WordInsertEditModel;

                AdvEditResult result = new AdvEditResult();
                // aTask is passed with the data, so the BLL call works on the same task object
                // that Complate is called on afterwards.
                result = BLL.EditorDB.BKeyword.WordInsert(aTask, dbKey, selectedUuid, wordInsertModel);

                // The center view is refreshed first and then the tree, both for the same dbKey
                // that was edited.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "关键词批处理成功！");
                    // Success is reported to the task first, and only then is the result passed on
                    // for checking.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "关键词批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log before the task is completed with a null status
                // and an exception message.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 关键词批处理（词语删除）
        /// </summary>
        internal static void WorkDeleteKeyword(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordDeleteEditModel aWordDeleteEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "关键词批处理", new TaskCommand.WorkEventHandler(WorkDeleteKeyword_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // The delete entry follows the same pattern; the WordDeleteEditModel given here
            // becomes slot 2 for WorkDeleteKeyword_DoWork.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordDeleteEditModel);
            }
        }

        /// <summary>
        /// Handler for keyword deletion through BKeyword.WordDelete.
        /// </summary>
        private static void WorkDeleteKeyword_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // A task cancelled before this point completes without reading aParams.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The model is read last; all three casts happen before any call that changes
                // data.
                WordDeleteEditModel wordDeleteModel = aParams[2] as WordDeleteEditModel;
                AdvEditResult result = new AdvEditResult();
                // The deletion scope is the selected id list from slot 1; how an empty list is
                // treated is decided inside BKeyword.WordDelete.
                result = BLL.EditorDB.BKeyword.WordDelete(aTask, dbKey, selectedUuid, wordDeleteModel);

                // The refresh runs whether or not the delete reports success, so a partly applied
                // batch still shows in both views.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "关键词批处理成功！");
                    // AdvEditResultCheck receives the same result object whose Result flag was
                    // true.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "关键词批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // The catch also covers the refresh and check calls, not just the database work.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        #endregion

        #region 方案批处理

        /// <summary>
        /// 方案批处理（词语替换）
        /// </summary>
        internal static void WordReplacePlan(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordReplaceEditModel aWordReplaceEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "方案批处理", new TaskCommand.WorkEventHandler(WordReplacePlan_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Plan batches use a separate task title, passed to CreateCommand, but the same
            // EditTask type and flag as the keyword batches.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                // The replace model is the same WordReplaceEditModel type as the keyword batch;
                // only the BLL class that receives it differs.
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordReplaceEditModel);
            }
        }

        /// <summary>
        /// Replace handler for plans; it routes to BLL.EditorDB.BPlan instead of BKeyword.
        /// </summary>
        private static void WordReplacePlan_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // As in every handler here, the cancel test comes before unpacking, so a cancelled
                // task never touches the database.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The local name propertyModel still holds a WordReplaceEditModel from slot 2.
                WordReplaceEditModel propertyModel = aParams[2] as WordReplaceEditModel;

                AdvEditResult result = new AdvEditResult();
                // BPlan.WordReplace receives the task, the key, the ids and the model, in that
                // order.
                result = BLL.EditorDB.BPlan.WordReplace(aTask, dbKey, selectedUuid, propertyModel);

                // Views are refreshed for the plan's database key before the outcome is reported.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    // The success and failure messages name the plan batch, matching the title
                    // given to CreateCommand.
                    aTask.Complate(true, null, "方案批处理成功！");
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "方案批处理失败！");
                }

            }
            catch (Exception ex)
            {
                // Logging comes first so the exception is kept even if Complate fails.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 方案批处理（词语插入）
        /// </summary>
        internal static void WorkInsertPlan(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordInsertEditModel aWordInsertEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "方案批处理", new TaskCommand.WorkEventHandler(WorkInsertPlan_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // A null task from CreateCommand means the insert into plans never starts and no
            // progress dialog is shown.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                // These three arguments become aParams for WorkInsertPlan_DoWork, indexed 0, 1 and
                // 2.
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordInsertEditModel);
            }
        }
        /// <summary>
        /// 方案批处理（词语插入）
        /// </summary>
        private static void WorkInsertPlan_DoWork(TaskCommand aTask, object[] aParams)
        {
            // Everything from unpacking through the check sits inside one try, so a failure at any
            // step completes the task with a null status.
            try
            {
                // Cancel checked before the insert; there is no later check in this method.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The insert model is read with an as-cast; a wrong type gives null, not an
                // exception here.
                WordInsertEditModel wordInsertModel = aParams[2] as WordInsertEditModel;



                AdvEditResult result = new AdvEditResult();
                // BPlan.WordInsert returns the result that decides the branch below.
                result = BLL.EditorDB.BPlan.WordInsert(aTask, dbKey, selectedUuid, wordInsertModel);

                // The refresh happens even on failure, so the plan views and tree stay in step
                // with the database.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "方案批处理成功！");
                    // Only a successful insert is handed to CheckManager.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "方案批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // The exception text goes to the log; the task sees only the general exception
                // message.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 方案批处理（词语删除）
        /// </summary>
        internal static void WorkDeletePlan(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordDeleteEditModel aWordDeleteEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "方案批处理", new TaskCommand.WorkEventHandler(WorkDeletePlan_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // The delete entry for plans passes a WordDeleteEditModel, which WorkDeletePlan_DoWork
            // reads from slot 2.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordDeleteEditModel);
            }
        }

        /// <summary>
        /// Plan delete handler; its structure matches the other plan handlers, with
        /// BPlan.WordDelete as the call.
        /// </summary>
        private static void WorkDeletePlan_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // An early return here leaves the views as they were.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }
                // dbKey is needed both for the BLL call and for the two refresh calls that follow
                // it.
                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                WordDeleteEditModel wordDeleteModel = aParams[2] as WordDeleteEditModel;

                AdvEditResult result = new AdvEditResult();
                // The selected ids go to BPlan.WordDelete as received from the dialog.
                result = BLL.EditorDB.BPlan.WordDelete(aTask, dbKey, selectedUuid, wordDeleteModel);

                // Center and tree are refreshed before Complate, so the display is up to date when
                // the outcome is reported.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "方案批处理成功！");
                    // The check follows the success report; the failure branch skips it.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "方案批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Any throw, including a failed cast use inside the BLL call, completes the task
                // with a null status here.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        #endregion

        #region 组批处理

        /// <summary>
        /// 组批处理（词语替换）
        /// </summary>
        internal static void WordReplaceGroup(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordReplaceEditModel aWordReplaceEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "组批处理", new TaskCommand.WorkEventHandler(WordReplaceGroup_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Group batches share the launch steps; the title given to CreateCommand names the
            // group batch.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                // The replace model travels through the dialog to slot 2 of
                // WordReplaceGroup_DoWork.
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordReplaceEditModel);
            }
        }

        /// <summary>
        /// Group replace handler; it calls BLL.EditorDB.BGroup.WordReplace.
        /// </summary>
        private static void WordReplaceGroup_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // A cancelled task stops here, before the key or ids are read.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // Slot 2 must hold a WordReplaceEditModel; anything else gives null.
                WordReplaceEditModel wordReplaceEditModel = aParams[2] as WordReplaceEditModel;

                AdvEditResult result = new AdvEditResult();

                // BGroup.WordReplace does the edit; its AdvEditResult decides which completion
                // message is sent.
                result = BLL.EditorDB.BGroup.WordReplace(aTask, dbKey, selectedUuid, wordReplaceEditModel);

                // Both refreshes run before the outcome is reported, whatever the result.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey); 

                if (result.Result)
                {
                    // The success message names the group batch.
                    aTask.Complate(true, null, "组批处理成功！");
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "组批处理失败！");
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported to the task as a thread exception.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }


        /// <summary>
        /// 组批处理（词语插入）
        /// </summary>
        internal static void WorkInsertGroup(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordInsertEditModel aWordInsertEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "组批处理", new TaskCommand.WorkEventHandler(WorkInsertGroup_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // The insert entry for groups sets up the task the same way, with
            // WorkInsertGroup_DoWork as its handler.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordInsertEditModel);
            }
        }

        /// <summary>
        /// Group insert handler, calling BGroup.WordInsert.
        /// </summary>
        private static void WorkInsertGroup_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // Cancel test before any work.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The insert model comes from slot 2 and must be a WordInsertEditModel.
                WordInsertEditModel wordInsertModel = aParams[2] as WordInsertEditModel;

                AdvEditResult result = new AdvEditResult();

                // BGroup.WordInsert receives the task so it works with the same task object this
                // handler completes.
                result = BLL.EditorDB.BGroup.WordInsert(aTask, dbKey, selectedUuid, wordInsertModel);

                // Refresh runs for the group's key on both success and failure.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "组批处理成功！");
                    // The check runs only after a successful insert.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "组批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // The catch covers every step of the insert, including refresh and check.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 组批处理（词语删除）
        /// </summary>
        internal static void WorkDeleteGroup(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordDeleteEditModel aWordDeleteEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "组批处理", new TaskCommand.WorkEventHandler(WorkDeleteGroup_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Group delete uses WorkDeleteGroup_DoWork and a WordDeleteEditModel.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordDeleteEditModel);
            }
        }

        /// <summary>
        /// Group delete handler, calling BGroup.WordDelete.
        /// </summary>
        private static void WorkDeleteGroup_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // A task cancelled before start completes with a null status and is not refreshed.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The delete model is unpacked from slot 2.
                WordDeleteEditModel wordDeleteModel = aParams[2] as WordDeleteEditModel;

                AdvEditResult result = new AdvEditResult();

                // The ids in slot 1 select which groups BGroup.WordDelete works on.
                result = BLL.EditorDB.BGroup.WordDelete(aTask, dbKey, selectedUuid, wordDeleteModel);

                // The views are refreshed even when the delete reports failure.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "组批处理成功！");
                    // Only a successful delete reaches the check.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "组批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, then the task is completed with the thread exception
                // message.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        #endregion

        #region 电话批处理

        /// <summary>
        /// 电话批处理（词语替换）
        /// </summary>
        internal static void WordReplacePhone(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordReplaceEditModel aWordReplaceEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "电话批处理", new TaskCommand.WorkEventHandler(WordReplacePhone_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Phone batches launch the same way; the title names the phone batch.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                // The replace model here becomes slot 2 for WordReplacePhone_DoWork.
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordReplaceEditModel);
            }
        }

        /// <summary>
        /// Phone replace handler, calling BLL.EditorDB.BPhone.WordReplace.
        /// </summary>
        private static void WordReplacePhone_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // Returns before reading any parameters when the task was cancelled.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // Slot 2 must be a WordReplaceEditModel, the same type the other replace batches
                // use.
                WordReplaceEditModel wordReplaceEditModel = aParams[2] as WordReplaceEditModel;

                AdvEditResult result = new AdvEditResult();
                // BPhone.WordReplace performs the edit and returns the result flag used below.
                result = BLL.EditorDB.BPhone.WordReplace(aTask, dbKey, selectedUuid, wordReplaceEditModel);

                // Center and tree views are refreshed for this key before the outcome is reported.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "电话批处理成功！");
                    // Success goes to the task, then the result goes to CheckManager.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "电话批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // All failures in this handler complete the task with a null status after logging.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 电话批处理（词语插入）
        /// </summary>
        internal static void WorkInsertPhone(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordInsertEditModel aWordInsertEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "电话批处理", new TaskCommand.WorkEventHandler(WorkInsertPhone_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Phone insert entry; no dialog opens if the task cannot be created.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordInsertEditModel);
            }
        }

        /// <summary>
        /// Phone insert handler, calling BPhone.WordInsert.
        /// </summary>
        private static void WorkInsertPhone_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // The only cancel check comes before the insert.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The insert model is read from slot 2 and may be null if the type does not match.
                WordInsertEditModel wordInsertModel = aParams[2] as WordInsertEditModel;

                AdvEditResult result = new AdvEditResult();
                // BPhone.WordInsert gets the task, key, ids and model.
                result = BLL.EditorDB.BPhone.WordInsert(aTask, dbKey, selectedUuid, wordInsertModel);

                // The refresh runs whatever the insert's result.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "电话批处理成功！");
                    // The check is limited to a successful insert.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "电话批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Logging comes before completion, so the error is kept even if Complate fails.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 电话批处理（词语删除）
        /// </summary>
        internal static void WorkDeletePhone(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordDeleteEditModel aWordDeleteEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "电话批处理", new TaskCommand.WorkEventHandler(WorkDeletePhone_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Phone delete entry; it passes a WordDeleteEditModel through the dialog.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordDeleteEditModel);
            }
        }

        /// <summary>
        /// Phone delete handler, calling BPhone.WordDelete.
        /// </summary>
        private static void WorkDeletePhone_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // An early return leaves the database and views untouched.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The delete model is read from slot 2.
                WordDeleteEditModel wordDeleteModel = aParams[2] as WordDeleteEditModel;

                AdvEditResult result = new AdvEditResult();
                // BPhone.WordDelete applies the deletion to the ids from slot 1.
                result = BLL.EditorDB.BPhone.WordDelete(aTask, dbKey, selectedUuid, wordDeleteModel);

                // The views are refreshed after the delete, on both branches.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "电话批处理成功！");
                    // Only a successful delete reaches CheckManager.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "电话批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and completes the task with a null status.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        #endregion

        #region 创意批处理

        /// <summary>
        /// 创意批处理（词语替换）
        /// </summary>
        internal static void WordReplaceIdea(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordReplaceEditModel aWordReplaceEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "创意批处理", new TaskCommand.WorkEventHandler(WordReplaceIdea_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Idea batches use their own task title but the same task type and flag.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                // The replace model reaches WordReplaceIdea_DoWork in slot 2.
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordReplaceEditModel);
            }
        }

        /// <summary>
        /// Idea replace handler, calling BLL.EditorDB.BIdea.WordReplace.
        /// </summary>
        private static void WordReplaceIdea_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // A cancelled task completes before any parameter is read.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // Slot 2 must be a WordReplaceEditModel.
                WordReplaceEditModel wordReplaceEditModel = aParams[2] as WordReplaceEditModel;

                AdvEditResult result = new AdvEditResult();

                // BIdea.WordReplace returns the result whose flag selects the message.
                result = BLL.EditorDB.BIdea.WordReplace(aTask, dbKey, selectedUuid, wordReplaceEditModel);

                // Both views are refreshed before the outcome is reported.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "创意批处理成功！");
                    // The check runs after the success report and only on success.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "创意批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, then reported to the task.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 创意批处理（词语插入）
        /// </summary>
        internal static void WorkInsertIdea(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordInsertEditModel aWordInsertEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "创意批处理", new TaskCommand.WorkEventHandler(WorkInsertIdea_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Idea insert entry; the handler is WorkInsertIdea_DoWork.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordInsertEditModel);
            }
        }

        /// <summary>
        /// Idea insert handler, calling BIdea.WordInsert.
        /// </summary>
        private static void WorkInsertIdea_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // The cancel test comes before all other steps.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                WordInsertEditModel wordInsertModel = aParams[2] as WordInsertEditModel;
                // The insert model from slot 2 is passed unchecked to the BLL call.
                AdvEditResult result = new AdvEditResult();
                // BIdea.WordInsert performs the insert for the selected ids.
                result = BLL.EditorDB.BIdea.WordInsert(aTask, dbKey, selectedUuid, wordInsertModel);

                // The refresh runs on both the success and the failure path.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "创意批处理成功！");
                    // Only a successful insert is checked.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "创意批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the task completes with a null status.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 创意批处理（词语删除）
        /// </summary>
        internal static void WorkDeleteIdea(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordDeleteEditModel aWordDeleteEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "创意批处理", new TaskCommand.WorkEventHandler(WorkDeleteIdea_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Idea delete entry; the WordDeleteEditModel becomes slot 2.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordDeleteEditModel);
            }
        }

        /// <summary>
        /// Idea delete handler, calling BIdea.WordDelete.
        /// </summary>
        private static void WorkDeleteIdea_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // Returns before touching data when the task was cancelled.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The delete model is unpacked last, after the key and ids.
                WordDeleteEditModel wordDeleteModel = aParams[2] as WordDeleteEditModel;
                AdvEditResult result = new AdvEditResult();
                // BIdea.WordDelete applies the deletion.
                result = BLL.EditorDB.BIdea.WordDelete(aTask, dbKey, selectedUuid, wordDeleteModel);

                // The views are refreshed whatever the result.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "创意批处理成功！");
                    // Only a successful delete reaches CheckManager.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "创意批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Logging comes first, then the task is completed with a null status.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        #endregion

        #region 附加URL批处理

        /// <summary>
        /// 附加URL批处理（词语替换）
        /// </summary>
        internal static void WordReplaceSublink(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordReplaceEditModel aWordReplaceEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "附加URL批处理", new TaskCommand.WorkEventHandler(WordReplaceSublink_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Sublink batches launch the same way, under their own task title.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                // The replace model reaches WordReplaceSublink_DoWork in slot 2.
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordReplaceEditModel);
            }
        }

        /// <summary>
        /// Sublink replace handler, calling BLL.EditorDB.BSublink.WordReplace.
        /// </summary>
        private static void WordReplaceSublink_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // The cancel check comes before unpacking.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // Slot 2 must be a WordReplaceEditModel.
                WordReplaceEditModel wordReplaceEditModel = aParams[2] as WordReplaceEditModel;

                AdvEditResult result = new AdvEditResult();

                // BSublink.WordReplace returns the result used for branching.
                result = BLL.EditorDB.BSublink.WordReplace(aTask, dbKey, selectedUuid, wordReplaceEditModel);

                // Both views are refreshed for the key before the outcome is reported.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "附加URL批处理成功！");
                    // The check follows a successful report only.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "附加URL批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the task completes with a null status.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 附加URL批处理（词语插入）
        /// </summary>
        internal static void WorkInsertSublink(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordInsertEditModel aWordInsertEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "附件URL批处理", new TaskCommand.WorkEventHandler(WorkInsertSublink_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // The title given to CreateCommand here is its own string; the completion messages
            // come from WorkInsertSublink_DoWork.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordInsertEditModel);
            }
        }

        /// <summary>
        /// Sublink insert handler, calling BSublink.WordInsert.
        /// </summary>
        private static void WorkInsertSublink_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // A cancelled task stops before the insert.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The insert model is read from slot 2.
                WordInsertEditModel wordInsertModel = aParams[2] as WordInsertEditModel;

                AdvEditResult result = new AdvEditResult();
                // BSublink.WordInsert does the work for the selected ids.
                result = BLL.EditorDB.BSublink.WordInsert(aTask, dbKey, selectedUuid, wordInsertModel);

                // The refresh runs on both the success and the failure path.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "附加URL批处理成功！");
                    // Only a successful insert is checked.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "附加URL批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Logging comes before the null-status completion.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 附加URL批处理（词语删除）
        /// </summary>
        internal static void WorkDeleteSublink(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.WordDeleteEditModel aWordDeleteEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "附加URL批处理", new TaskCommand.WorkEventHandler(WorkDeleteSublink_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // Sublink delete entry; the WordDeleteEditModel becomes slot 2.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordDeleteEditModel);
            }
        }

        /// <summary>
        /// Sublink delete handler, calling BSublink.WordDelete.
        /// </summary>
        private static void WorkDeleteSublink_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // Returns before any work when the task was cancelled.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // The delete model is unpacked from slot 2.
                WordDeleteEditModel wordDeleteModel = aParams[2] as WordDeleteEditModel;

                AdvEditResult result = new AdvEditResult();
                // BSublink.WordDelete applies the deletion.
                result = BLL.EditorDB.BSublink.WordDelete(aTask, dbKey, selectedUuid, wordDeleteModel);

                // The views are refreshed after the delete, whatever its result.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "附加URL批处理成功！");
                    // Only a successful delete is checked.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "附加URL批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported to the task.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        #endregion

        #region 凤巢批处理

        #region 单元

        /// <summary>
        /// 凤巢批处理（词语替换）
        /// </summary>
        internal static void WordReplaceFwGroup(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.FWEdit.FWReplaceEditModel aWordReplaceEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "单元批处理", new TaskCommand.WorkEventHandler(WordReplaceFwGroup_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // The FW group batches take FWEdit models instead of the shared Word edit models; the
            // launch steps are the same.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                // The FWReplaceEditModel passed here is the type WordReplaceFwGroup_DoWork casts
                // slot 2 to.
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordReplaceEditModel);
            }
        }

        /// <summary>
        /// FW group replace handler, calling BLL.EditorDB.BFengWu.WordReplace.
        /// </summary>
        private static void WordReplaceFwGroup_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // A cancelled task completes before reading parameters.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // Slot 2 must be a Domain.Common.FWEdit.FWReplaceEditModel; a plain
                // WordReplaceEditModel would give null here.
                Domain.Common.FWEdit.FWReplaceEditModel wordReplaceEditModel = aParams[2] as Domain.Common.FWEdit.FWReplaceEditModel;

                AdvEditResult result = new AdvEditResult();
                // BFengWu.WordReplace performs the edit and returns the result flag.
                result = BLL.EditorDB.BFengWu.WordReplace(aTask, dbKey, selectedUuid, wordReplaceEditModel);

                // Both views are refreshed before the outcome is reported.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "凤巢单元批处理成功！");
                    // The check runs only after success.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "凤巢单元批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the task completes with a null status.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 凤巢单元批处理（词语插入）
        /// </summary>
        internal static void WorkInsertFwGroup(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.FWEdit.FWInsertEditModel aWordInsertEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "凤巢单元批处理", new TaskCommand.WorkEventHandler(WorkInsertFwGroup_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // FW group insert entry; it passes an FWInsertEditModel through the dialog.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordInsertEditModel);
            }
        }


        /// <summary>
        /// FW group insert handler, calling BFengWu.WordInsert.
        /// </summary>
        private static void WorkInsertFwGroup_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // The cancel test comes before any work.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }

                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // Slot 2 must be an FWInsertEditModel; another type gives null.
                Domain.Common.FWEdit.FWInsertEditModel wordInsertModel = aParams[2] as Domain.Common.FWEdit.FWInsertEditModel;

                AdvEditResult result = new AdvEditResult();
                // BFengWu.WordInsert gets the task, key, ids and FW model.
                result = BLL.EditorDB.BFengWu.WordInsert(aTask, dbKey, selectedUuid, wordInsertModel);

                // The refresh runs whatever the insert's result.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "凤巢单元批处理成功！");
                    // Only a successful insert reaches CheckManager.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "凤巢单元批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Logging comes before the null-status completion.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        /// <summary>
        /// 凤巢批处理（词语删除）
        /// </summary>
        internal static void WorkDeleteFwGroup(Domain.Common.DBKey aDBKey, List<long> aSelectedUuid, Domain.Common.FWEdit.FWDeleteEditModel aWordDeleteEditModel)
        {
            //分配线程
            TaskCommand task = CommandManager.CreateCommand(aDBKey, "凤巢单元批处理", new TaskCommand.WorkEventHandler(WorkDeleteFwGroup_DoWork), Domain.CommEnum.ETaskType.EditTask, true);
            // FW group delete entry; the FWDeleteEditModel becomes slot 2.
            if (task != null)
            {
                CustomControls.CustomProgressBar.TaskProgressBar bar = new CustomControls.CustomProgressBar.TaskProgressBar(task, true, false, false);
                bar.ShowDialog(aDBKey, aSelectedUuid, aWordDeleteEditModel);
            }
        }

        /// <summary>
        /// FW group delete handler, calling BFengWu.WordDelete.
        /// </summary>
        private static void WorkDeleteFwGroup_DoWork(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // Returns before touching data when the task was cancelled.
                if (aTask.IsCancel)
                {
                    aTask.Complate(null, null, "任务被取消");
                    return;
                }
                DBKey dbKey = aParams[0] as DBKey;
                List<Int64> selectedUuid = aParams[1] as List<System.Int64>;
                // Slot 2 must be an FWDeleteEditModel.
                Domain.Common.FWEdit.FWDeleteEditModel wordDeleteModel = aParams[2] as Domain.Common.FWEdit.FWDeleteEditModel;

                AdvEditResult result = new AdvEditResult();
                // BFengWu.WordDelete applies the deletion to the selected ids.
                result = BLL.EditorDB.BFengWu.WordDelete(aTask, dbKey, selectedUuid, wordDeleteModel);

                // The views are refreshed on both branches after the delete.
                MainManager.ToDisplayCenter(dbKey);
                MainManager.ToDisplayTree(dbKey);

                if (result.Result)
                {
                    aTask.Complate(true, null, "凤巢单元批处理成功！");
                    // Only a successful delete is checked.
                    CheckManager.AdvEditResultCheck(result);
                }
                else
                {
                    aTask.Complate(false, null, "凤巢单元批处理失败！");
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, then the task completes with the thread exception
                // message.
                LogHelper.Instance().Print.Error(ex);
                aTask.Complate(null, null, "线程发生异常");
            }
        }

        #endregion

        #endregion
    }
}
