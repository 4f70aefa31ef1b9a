/*
 * Starts exports of accounts, plans, groups, keywords and ideas as background tasks shown in a
 * progress dialog. Each internal DoExport method records a tracking click, asks CommandManager for
 * a TaskCommand bound to one private callback, and, when a command comes back, opens a
 * TaskProgressBar whose ShowDialog arguments reach that callback as aParams. Each callback checks
 * its ConfigValue flag, then the cancel state, then unpacks aParams by position and runs the
 * matching BLL exporter. Every callback path ends in a Complate call: true on success, false when
 * the exporter returns false, and null for a cleared flag, a cancel or an exception.
 */
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Application.Manager;
using Editor.BLL;
using Editor.BLL.ImportExport.Export;
using Editor.DAL;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.CommEnum;
using Jwsem.Tracking;
using Jwsem.Tracking.model;
using Pro.Common;
using System;
using System.Collections.Generic;

namespace Editor.Application.Command
{
    /// <summary>
    /// 导出命令类
    /// </summary>
    public class ExportCommand
    {
        /// <summary>
        /// 数据导出记录
        /// </summary>
        /// <param name="eDataType"></param>
        public static void TrackingExport(EDataType eDataType)
        {
            // Sends a click with module Common and the fixed id 140; the text joins
            // GetAttachBinderData of the key strExport with that of the data type, so each export
            // kind is told apart only by its EDataType.
            TrackingManager.Click(EModuleCode.Common, 140, "strExport".GetAttachBinderData() + eDataType.GetAttachBinderData());
        }

        /// <summary>
        /// 导出账户计划Excel
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectModel"></param>
        internal static void DoExportAccountsExcel(DBKey aKey, ExportSelectModel aSelectModel)
        {
            // Any exception from tracking, command creation or the dialog is logged here and not
            // rethrown, so the caller never sees a failed export start.
            try
            {
                // Tracking happens before the command is created, so the click is counted even
                // when CreateCommand returns null and no dialog opens.
                TrackingExport(EDataType.Account);
                TaskCommand jTaskCommand = CommandManager.CreateCommand(aKey, "strExportFWPlanTemplet", CExportAccountExcel, ETaskType.Transclude, true);
                // A null command means no task was created; the method then ends without showing
                // anything.
                if (null != jTaskCommand)
                {
                    TaskProgressBar jTaskProgressBar = new TaskProgressBar(jTaskCommand, true, true, false);
                    // The callback reads aParams[0] as DBKey and aParams[1] as ExportSelectModel,
                    // so these arguments keep that order.
                    jTaskProgressBar.ShowDialog(aKey, aSelectModel);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 导出账户计划Excel
        /// </summary>
        /// <param name="aTaskCommand"></param>
        /// <param name="aParams"></param>
        private static void CExportAccountExcel(TaskCommand aTaskCommand, object[] aParams)
        {
            // With ACCOUNT_EXPORT_OLD false the task is completed with a null status and the
            // cancel text before the try block, so nothing is exported.
            if (!ConfigValue.ACCOUNT_EXPORT_OLD)
            {
                aTaskCommand.Complate(null, null, "strTaskCancel");
                return;
            }

            try
            {
                // A task cancelled before any work ends with the same null status and text as the
                // flag check.
                if (aTaskCommand.IsCancel)
                {
                    aTaskCommand.Complate(null, null, "strTaskCancel");
                    return;
                }

                // The as casts give null when an element has another type; that null is then
                // passed on to the exporter unchanged.
                DBKey jDBKey = aParams[0] as DBKey;

                ExportSelectModel jSelectModel = aParams[1] as ExportSelectModel;

                // AccountExport does the work and reports progress through aTaskCommand; its bool
                // return picks the outcome, true giving Complate(true, ..., strRunSuccess) and
                // false giving Complate(false, ..., strRunError).
                if (new AccountExport(aTaskCommand, jDBKey, jSelectModel).ToAccountExport())
                {
                    aTaskCommand.Complate(true, null, "strRunSuccess");
                }
                else
                {
                    aTaskCommand.Complate(false, null, "strRunError");
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the task is completed with a null status and the
                // error text, so exceptions still end the task.
                ExceptionManager.Print.Error(ex);
                aTaskCommand.Complate(null, null, "strRunError");
            }
        }

        /// <summary>
        /// 导出计划CSV文件
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectUuids"></param>
        /// <param name="aSelectModel"></param>
        internal static void DoExportPlansCsv(DBKey aKey, List<long> aSelectUuids, ExportSelectModel aSelectModel)
        {
            try
            {
                TrackingExport(EDataType.Plan);
                // Same pattern as the account export, with the plan CSV title key and
                // CExportPlanCsv as the callback.
                TaskCommand jTaskCommand = CommandManager.CreateCommand(aKey, "strExportFWPlanCsv", CExportPlanCsv, ETaskType.Transclude, true);
                if (jTaskCommand != null)
                {
                    TaskProgressBar jTaskProgressBar = new TaskProgressBar(jTaskCommand, true, true, false);
                    // Three arguments here: the callback reads the selected uuid list at index 1
                    // and the selection model at index 2.
                    jTaskProgressBar.ShowDialog(aKey, aSelectUuids, aSelectModel);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 导出计划csv
        /// </summary>
        /// <param name="aTaskCommand"></param>
        /// <param name="aParams"></param>
        private static void CExportPlanCsv(TaskCommand aTaskCommand, object[] aParams)
        {
            // PLAN_EXPORT_OLD gates this export the way ACCOUNT_EXPORT_OLD gates the account
            // export.
            if (!ConfigValue.PLAN_EXPORT_OLD)
            {
                aTaskCommand.Complate(null, null, "strTaskCancel");
                return;
            }

            try
            {
                if (aTaskCommand.IsCancel)
                {
                    aTaskCommand.Complate(null, null, "strTaskCancel");//判断任务是否已经取消
                    return;
                }

                DBKey jDBKey = aParams[0] as DBKey;

                // The list goes to PlanExportCsv unchanged; this method does not check it for null
                // or empty.
                List<long> jIdeaUuids = aParams[1] as List<long>;

                ExportSelectModel jSelectModel = aParams[2] as ExportSelectModel;

                // ToPlanExport decides success; its result maps to a true or false status as in
                // the account export.
                if (new PlanExportCsv(aTaskCommand, jDBKey, jIdeaUuids, jSelectModel).ToPlanExport())
                {
                    aTaskCommand.Complate(true, null, "strRunSuccess");
                }
                else
                {
                    aTaskCommand.Complate(false, null, "strRunError");
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
                aTaskCommand.Complate(null, null, "strRunError");
            }
        }

        /// <summary>
        /// 导出组CSV文件
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectUuids"></param>
        /// <param name="aSelectModel"></param>
        internal static void DoExportGroupsCsv(DBKey aKey, List<long> aSelectUuids, ExportSelectModel aSelectModel)
        {
            try
            {
                TrackingExport(EDataType.Group);

                // CExportGroupCsv is bound as the callback, with strExportFWGroupCsv as the title
                // key.
                TaskCommand jTaskCommand = CommandManager.CreateCommand(aKey, "strExportFWGroupCsv", CExportGroupCsv, ETaskType.Transclude, true);

                if (jTaskCommand != null)
                {
                    TaskProgressBar jTaskProgressBar = new TaskProgressBar(jTaskCommand, true, true, false);

                    jTaskProgressBar.ShowDialog(aKey, aSelectUuids, aSelectModel);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 导出分组csv
        /// </summary>
        /// <param name="aTaskCommand"></param>
        /// <param name="aParams"></param>
        private static void CExportGroupCsv(TaskCommand aTaskCommand, object[] aParams)
        {
            // GROUP_EXPORT_OLD false ends the task as cancelled before the cancel check and before
            // any export.
            if (!ConfigValue.GROUP_EXPORT_OLD)
            {
                aTaskCommand.Complate(null, null, "strTaskCancel");
                return;
            }

            try
            {
                if (aTaskCommand.IsCancel)
                {
                    aTaskCommand.Complate(null, null, "strTaskCancel");//判断任务是否已经取消
                    return;
                }

                DBKey jDBKey = aParams[0] as DBKey;

                List<long> jSelectUuids = aParams[1] as List<long>;

                ExportSelectModel jSelectModel = aParams[2] as ExportSelectModel;

                // GroupExportCsv receives the same key, uuid list and selection model the dialog
                // was given; its bool result chooses success or error.
                if (new GroupExportCsv(aTaskCommand, jDBKey, jSelectUuids, jSelectModel).ToGroupExport())
                {
                    aTaskCommand.Complate(true, null, "strRunSuccess");
                }
                else
                {
                    aTaskCommand.Complate(false, null, "strRunError");
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
                aTaskCommand.Complate(null, null, "strRunError");
            }
        }

        /// <summary>
        /// 导出关键词CSV文件
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectUuids"></param>
        /// <param name="aSelectModel"></param>
        internal static void DoExportKeywordsCsv(DBKey aKey, List<long> aSelectUuids, ExportSelectModel aSelectModel)
        {
            try
            {
                // Recorded as EDataType.Keyword before the keyword CSV command is created.
                TrackingExport(EDataType.Keyword);
                TaskCommand jTaskCommand = CommandManager.CreateCommand(aKey, "strExportFWKeywordCsv", CExportKeywordCsv, ETaskType.Transclude, true);

                if (jTaskCommand != null)
                {
                    TaskProgressBar jTaskProgressBar = new TaskProgressBar(jTaskCommand, true, true, false);

                    jTaskProgressBar.ShowDialog(aKey, aSelectUuids, aSelectModel);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 导出关键词CSV文件执行方法
        /// </summary>
        /// <param name="aTaskCommand"></param>
        /// <param name="aParams"></param>
        private static void CExportKeywordCsv(TaskCommand aTaskCommand, object[] aParams)
        {
            // KEYWORD_EXPORT_OLD false ends the task as cancelled.
            if (!ConfigValue.KEYWORD_EXPORT_OLD)
            {
                aTaskCommand.Complate(null, null, "strTaskCancel");
                return;
            }

            try
            {
                if (aTaskCommand.IsCancel)
                {
                    aTaskCommand.Complate(null, null, "strTaskCancel");//判断任务是否已经取消
                    return;
                }

                DBKey jDBKey = aParams[0] as DBKey;

                List<long> jSelectUuids = aParams[1] as List<long>;

                ExportSelectModel jSelectModel = aParams[2] as ExportSelectModel;

                // KeywordExportCsv.ToKeywordExport decides the true or false status.
                if (new KeywordExportCsv(aTaskCommand, jDBKey, jSelectUuids, jSelectModel).ToKeywordExport())
                {
                    aTaskCommand.Complate(true, null, "strRunSuccess");
                }
                else
                {
                    aTaskCommand.Complate(false, null, "strRunError");
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
                aTaskCommand.Complate(null, null, "strRunError");
            }
        }

        /// <summary>
        /// 导出创意CSV文件
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectUuids"></param>
        /// <param name="aSelectModel"></param>
        internal static void DoExportIdeasCsv(DBKey aKey, List<long> aSelectUuids, ExportSelectModel aSelectModel)
        {
            try
            {
                // Recorded as EDataType.Idea before the idea CSV command is created.
                TrackingExport(EDataType.Idea);
                TaskCommand jTaskCommand = CommandManager.CreateCommand(aKey, "strExportFWIdeaCsv", CExportIdeaCsv, ETaskType.Transclude, true);

                if (jTaskCommand != null)
                {
                    TaskProgressBar jTaskProgressBar = new TaskProgressBar(jTaskCommand, true, true, false);

                    jTaskProgressBar.ShowDialog(aKey, aSelectUuids, aSelectModel);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
            }
        }

        /// <summary>
        /// 导出创意csv
        /// </summary>
        /// <param name="aTaskCommand"></param>
        /// <param name="aParams"></param>
        private static void CExportIdeaCsv(TaskCommand aTaskCommand, object[] aParams)
        {
            // IDEA_EXPORT_OLD false ends the task as cancelled.
            if (!ConfigValue.IDEA_EXPORT_OLD)
            {
                aTaskCommand.Complate(null, null, "strTaskCancel");
                return;
            }

            try
            {
                if (aTaskCommand.IsCancel)
                {
                    aTaskCommand.Complate(null, null, "strTaskCancel");//判断任务是否已经取消
                    return;
                }

                DBKey jDBKey = aParams[0] as DBKey;

                List<long> jSelectUuids = aParams[1] as List<long>;

                ExportSelectModel jSelectModel = aParams[2] as ExportSelectModel;

                // IdeaExportCsv.ToIdeaExport decides the true or false status.
                if (new IdeaExportCsv(aTaskCommand, jDBKey, jSelectUuids, jSelectModel).ToIdeaExport())
                {
                    aTaskCommand.Complate(true, null, "strRunSuccess");
                }
                else
                {
                    aTaskCommand.Complate(false, null, "strRunError");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and end the task with a null status and the error text.
                ExceptionManager.Print.Error(ex);
                aTaskCommand.Complate(null, null, "strRunError");
            }
        }
    }
}
