/*
 * Runs a batch image edit on selected items as a Write task shown in a progress dialog.
 * FWImageEdit creates the TaskCommand and passes the key, the uuid list and the edit model to the
 * dialog; FWImageEditCallBack reads them back by position, calls BFengWu.ImageEdit, refreshes the
 * center view and the tree, and completes the task with a status taken from the edit result.
 */
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Application.Manager;
using Editor.BLL;
using Editor.BLL.EditorDB;
using Editor.DAL;
using Editor.Domain.Common;
using Editor.Domain.Common.FWEdit;
using Editor.Domain.CommEnum;
using Pro.Common;
using System;
using System.Collections.Generic;

namespace Editor.Application.Command
{
    public class ImageEditCommand
    {
        /// <summary>
        /// 图文批量编辑
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aSelectedUuid"></param>
        /// <param name="aEditModel"></param>
        internal static void FWImageEdit(DBKey aKey, List<long> aSelectedUuid, FWImageEditModel aEditModel)
        {
            // Unlike the exports, the task type is Write, and no try/catch surrounds creation
            // here, so exceptions from CreateCommand or the dialog reach the caller.
            TaskCommand jTaskCommand = CommandManager.CreateCommand(aKey, "strEditorImageEditCommand", FWImageEditCallBack, ETaskType.Write, true);

            if (jTaskCommand != null)
            {
                // The second flag is false here, whereas the export dialogs pass true.
                TaskProgressBar jProgressBar = new TaskProgressBar(jTaskCommand, true, false, false);

                jProgressBar.ShowDialog(aKey, aSelectedUuid, aEditModel);
            }
        }

        /// <summary>
        /// 图文批量编辑回调方法
        /// </summary>
        /// <param name="aTaskCommand"></param>
        /// <param name="aParams"></param>
        private static void FWImageEditCallBack(TaskCommand aTaskCommand, object[] aParams)
        {
            // WRITE_OLD false ends the task as cancelled before any edit is made.
            if (!ConfigValue.WRITE_OLD)
            {
                aTaskCommand.Complate(null, null, "strTaskCancel");
                return;
            }

            try
            {
                if (aTaskCommand.IsCancel) { aTaskCommand.Complate(null, null, "strTaskCancel"); return; }

                DBKey jKey = aParams[0] as DBKey;

                List<long> jSelectUuids = aParams[1] as List<long>;

                FWImageEditModel jEditModel = aParams[2] as FWImageEditModel;

                AdvEditResult jResult = new AdvEditResult();

                // The edit reports progress through aTaskCommand, and the returned AdvEditResult
                // carries the Result flag read below.
                jResult = BFengWu.ImageEdit(aTaskCommand, jKey, jSelectUuids, jEditModel);

                // Both views are refreshed whether or not the edit succeeded, and before Complate
                // is called.
                MainManager.ToDisplayCenter(jKey);

                MainManager.ToDisplayTree(jKey);
                
                if (jResult.Result)
                {
                    aTaskCommand.Complate(true, null, "strRunSuccess");

                    // Only on success is the result handed to CheckManager.AdvEditResultCheck, and
                    // only after the task has been completed.
                    CheckManager.AdvEditResultCheck(jResult);
                }
                else
                {
                    aTaskCommand.Complate(false, null, "strRunError");
                }
            }
            catch (Exception jOuter)
            {
                ExceptionManager.Print.Error(jOuter);

                aTaskCommand.Complate(null, null, "strRunError");
            }
        }
    }
}
