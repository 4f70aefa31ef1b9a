/*
 * Downloads report data for an account or for a given key as Write tasks. Account_Report and
 * Editor_Report record a tracking click and show a TaskProgressBar, while
 * Account_Report_Background starts the same account callback through Excute with no dialog and no
 * tracking. Each callback checks its ConfigValue flag and the cancel state, reads the key and
 * dates by position, downloads, refreshes the main view and completes the task; exceptions are
 * logged and end the task with a null status.
 */
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Application.Manager;
using Editor.BLL.Report;
using Editor.DAL;
using Editor.Domain.Common;
using Pro.Common;
using System;
using Jwsem.Tracking;
using Jwsem.Tracking.model;

namespace Editor.Application.Command
{
    public class ReportCommand
    {
        /// <summary>
        /// 数据报表
        /// </summary>
        /// <param name="aID"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        public static void Account_Report(long aID, DateTime aStartDate, DateTime aEndDate)
        {
            // When ACCOUNT_REPORT_OLD is false this method does nothing: no tracking and no task.
            if (ConfigValue.ACCOUNT_REPORT_OLD)
            {
                TrackingManager.Click(EModuleCode.Common, 1, "strAccountReport");

                // The key is built from the account id: for aID 1001 it has DBType Account and Key
                // "1001".
                DBKey jDBKey = new DBKey();
                jDBKey.DBType = Domain.CommEnum.EDBType.Account;
                jDBKey.Key = aID.ToString();
                TaskCommand jTaskCommand = Editor.Application.Manager.CommandManager.CreateCommand(jDBKey, "strAccountReportCallBack", AccountReportCallBack, Domain.CommEnum.ETaskType.Write, true);

                if (jTaskCommand != null)
                {
                    TaskProgressBar jTaskProgressBar = new TaskProgressBar(jTaskCommand, true, false, false);

                    // AccountReportCallBack reads these as aParams[0] DBKey, aParams[1] start date
                    // and aParams[2] end date.
                    jTaskProgressBar.ShowDialog(jDBKey, aStartDate, aEndDate);
                }
            }
        }

        /// <summary>
        /// 后台下载数据
        /// </summary>
        /// <param name="aID"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        public static void Account_Report_Background(long aID, DateTime aStartDate, DateTime aEndDate)
        {
            // No flag check or tracking happens here; the flag is checked only inside the
            // callback, which completes the task as cancelled when it is false.
            DBKey jDBKey = new DBKey();
            jDBKey.DBType = Domain.CommEnum.EDBType.Account;
            jDBKey.Key = aID.ToString();
            TaskCommand jTaskCommand = Editor.Application.Manager.CommandManager.CreateCommand(jDBKey, "strAccountReportCallBack", AccountReportCallBack, Domain.CommEnum.ETaskType.Write, true);
            if (jTaskCommand != null)
            {
                // Excute runs the command without a TaskProgressBar, passing the same three
                // arguments in the same order as Account_Report.
                jTaskCommand.Excute(jDBKey, aStartDate, aEndDate);
            }
        }
         
        /// <summary>
        /// 账户数据报表回调方法
        /// </summary>
        /// <param name="aTaskCommand"></param>
        /// <param name="aParams"></param>
        private static void AccountReportCallBack(TaskCommand aTaskCommand, object[] aParams)
        {
            if (!ConfigValue.ACCOUNT_REPORT_OLD)
            {
                aTaskCommand.Complate(null, null, "strTaskCancel");
                return;
            }

            try
            {
                if (aTaskCommand.IsCancel)
                {
                    aTaskCommand.Complate(null, null, "strTaskCancel");
                    return;
                }
                
                DBKey jDBKey = aParams[0] as DBKey;
                // These are unboxing casts: a missing or wrongly typed element throws, and the
                // catch turns that into a strRunError completion.
                DateTime jStartDate = (DateTime)aParams[1];
                DateTime jEndDate = (DateTime)aParams[2];

                // The download runs first, then the account report data is reloaded for the key,
                // and only then is success reported.
                new BAccountReport(aTaskCommand).Download(jStartDate, jEndDate);
                MainManager.ToAccountLoadReportData(jDBKey, true);

                aTaskCommand.Complate(true, null, "strRunSuccess");
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
                aTaskCommand.Complate(null, null, "strRunError");
            }
        }

        /// <summary>
        /// 推广计划数据报表
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        /// <param name="forceDownload"></param>
        public static void Editor_Report(DBKey aKey, DateTime aStartDate, DateTime aEndDate,bool forceDownload = false)
        {
            // Editor_Report has no config check of its own; EDITOR_REPORT_OLD is checked only in
            // the callback.
            TrackingManager.Click(EModuleCode.Common, 2, "strEditorReport");
            TaskCommand jTaskCommand = Editor.Application.Manager.CommandManager.CreateCommand(aKey, "strEditorReportCallBack", EditorReportCallBack, Domain.CommEnum.ETaskType.Write, true);

            if (jTaskCommand != null)
            {
                TaskProgressBar jTaskProgressBar = new TaskProgressBar(jTaskCommand, true, false, false);

                // forceDownload travels as the fourth argument and is read back as aParams[3].
                jTaskProgressBar.ShowDialog(aKey, aStartDate, aEndDate,forceDownload);
            }
        }

        /// <summary>
        /// 推广计划数据报表回调方法
        /// </summary>
        /// <param name="aTaskCommand"></param>
        /// <param name="aParams"></param>
        private static void EditorReportCallBack(TaskCommand aTaskCommand, object[] aParams)
        {
            if (!ConfigValue.EDITOR_REPORT_OLD)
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

                DateTime jStartDate = (DateTime)aParams[1];
                DateTime jEndDate = (DateTime)aParams[2];
                // When the caller leaves forceDownload at its default, a boxed false arrives here
                // and the cast succeeds.
                bool forceDownload = (bool)aParams[3];

                // forceDownload goes to BEditorReport.Download together with the date range.
                new BEditorReport(aTaskCommand).Download(jStartDate, jEndDate,forceDownload);

                // Only the center view is refreshed after this download; the tree is not.
                MainManager.ToDisplayCenter(jDBKey);

                aTaskCommand.Complate(true, null, "strRunSuccess");
            }
            catch (Exception ex)
            {
                ExceptionManager.Print.Error(ex);
                aTaskCommand.Complate(null, null, "strRunError");
            }
        }
    }
}
