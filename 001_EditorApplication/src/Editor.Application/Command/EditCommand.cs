/*
 * Runs one column edit for each kind of data as a task shown in a progress dialog. Each public
 * *_Edit method logs a tracking click, asks CommandManager for a NetEdit TaskCommand bound to its
 * private act_* worker, and shows a TaskProgressBar with the key, any selected uuids, the column
 * name and the new value. The worker normalises the column through EditColumn, unboxes the value
 * to the type that column expects, and hands it with the task and key to the matching BAccount,
 * BPlan, BGroup, BIdea, BKeyword, BSublink, BPhone or BFengWu method. It then calls
 * MainManager.ToDisplayCenter and ToDisplayTree for the key and completes the task with true,
 * false or null for success, failure or a thrown exception. The class holds no state, and the only
 * link between the two halves is a positional object array.
 */
using Editor.BLL.EditorDB;
using Editor.DalInterface;
using System;
using Editor.Domain;
using Editor.Domain.Common;
using CommEnum = Editor.Domain.CommEnum;
using Editor.Application.Manager;
using System.Collections.Generic;
using FengWuRequest = Pro.QH360API.Model.Request.FengWuRequest;
using Jwsem.Tracking.model;
using Jwsem.Tracking;

namespace Editor.Application.Command
{
    public class EditCommand
    {
        /// <summary>
        /// Logs a single tracking click labelled 编辑 (edit) followed by the text
        /// Pro.Common.EnumExtensions.GetAttachBinderData gives for eDataType. Every public *_Edit
        /// method calls it first, so the click is recorded even when no task is created, or when
        /// the edit is later cancelled or fails.
        /// </summary>
        public static void TrackingEdit(Domain.CommEnum.EDataType eDataType)
        {
            TrackingManager.Click(EModuleCode.Editor, 180, "编辑" + Pro.Common.EnumExtensions.GetAttachBinderData(eDataType), EDepth.Root, "");
        }

        //多选编辑的列名带后缀(Flag / Multi / Mulit / Plus / DataMulti_), 凤舞内容为 "Ad": 取原列名
        private static string EditColumn(object aColumn)
        {
            // Strips a leading DataMulti_ and a trailing Flag, Multi, Mulit or Plus. Regex.Replace
            // removes every match, so both can go at once: DataMulti_PauseFlag becomes Pause, and
            // PricePlus becomes Price. The cast needs aColumn to be a string. A null reaches
            // Regex.Replace, which throws ArgumentNullException, and in the act_* workers that
            // lands in their catch block.
            string strc = System.Text.RegularExpressions.Regex.Replace((string)aColumn, "^DataMulti_|(Flag|Multi|Mulit|Plus)$", "");
            // Restores the names the workers switch on. Start and End gain a Date suffix
            // (StartMulti → Start → StartDate), Ad maps to FengWu_Data, and anything else comes
            // back unchanged, so an unknown column simply matches no case.
            return strc == "Start" || strc == "End" ? strc + "Date" : strc == "Ad" ? "FengWu_Data" : strc;
        }

        //编辑账户
        public static void Account_Edit(DBKey aKey, string aColumn, object aValue)
        {
            TrackingEdit(Domain.CommEnum.EDataType.Account);

            // CreateCommand binds the task to act_Account_Edit as its work handler. On a null
            // return no dialog is shown, nothing is written and no status message is produced.
            TaskCommand oTask = CommandManager.CreateCommand(aKey, "编辑账户",
                 new TaskCommand.WorkEventHandler(act_Account_Edit), Domain.CommEnum.ETaskType.NetEdit);
            if (oTask != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar oTp = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(oTask, true, false);
                // act_Account_Edit reads this array by position (key at 0, column at 1, value at
                // 2), so the order must match. Account edits carry no selection list; the key
                // alone identifies what is changed.
                oTp.ShowDialog(new object[3] { aKey, aColumn, aValue });
            }
        }
        /// <summary>
        /// Worker for account edits. Only Budget and ExcludeIps are handled, and each goes to
        /// BAccount with the task and key.
        /// </summary>
        private static void act_Account_Edit(TaskCommand aTask, object[] aParams)
        {
            try
            {
                // A task cancelled before it starts is completed with no result and left at once.
                // No value is cast, nothing is written and neither view is refreshed.
                if (aTask.IsCancel)
                {
                    aTask.Complate();
                    return;
                }

                // If slot 0 holds something other than a DBKey, the as cast gives null rather than
                // throwing, and that null is passed on unchanged to BAccount and MainManager.
                DBKey oKey = aParams[0] as DBKey;
                string strc = EditColumn(aParams[1]);
                object value = (object)aParams[2];
                bool bResult = false;
                // A column matching no case leaves bResult false, so the task ends with the
                // failure message even though no write was attempted.
                switch (strc)
                {
                    case "Budget":
                        // Unboxing needs the value boxed as exactly a double. A boxed int or
                        // decimal budget throws InvalidCastException here, and the catch turns it
                        // into the exception outcome rather than the failure one.
                        double dblBudget = (double)value;
                        bResult = BAccount.EditBudget(aTask, oKey, dblBudget);
                        break;
                    case "ExcludeIps":
                        string strExcludeIps = (string)value;
                        bResult = BAccount.EditExcludeIps(aTask, oKey, strExcludeIps);
                        break;
                }

                // Both views are refreshed for the key on success and on failure alike, before
                // Complate is called. A thrown exception skips the refresh.
                MainManager.ToDisplayCenter(oKey);
                MainManager.ToDisplayTree(oKey);

                // Complate gets true with 编辑完成 (edit complete) or false with 编辑失败 (edit failed),
                // decided only by the boolean the B* method returned.
                if (bResult)
                {
                    aTask.Complate(true, null, "编辑完成");
                }
                else
                {
                    aTask.Complate(false, null, "编辑失败");
                }
            }
            catch (Exception e)
            {
                // Exceptions from the casts, the B* call or the refresh are logged. They are
                // reported with null as the result and 编辑异常 (edit error), a third outcome distinct
                // from false.
                Log.Print.Error(e);
                aTask.Complate(null, null, "编辑异常");
            }
        }

        //编辑计划
        public static void Plan_Edit(DBKey aKey, List<long> aSelectedUuid, string aColumn, object aValue)
        {
            TrackingEdit(Domain.CommEnum.EDataType.Plan);

            // Same flow as Account_Edit, but bound to act_Plan_Edit and carrying the selected
            // uuids as well.
            TaskCommand oTask = CommandManager.CreateCommand(aKey, "编辑计划",
                 new TaskCommand.WorkEventHandler(act_Plan_Edit), Domain.CommEnum.ETaskType.NetEdit);
            if (oTask != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar oTp = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(oTask, true, false);
                // Four-slot layout shared by every list-based edit: key at 0, selected uuids at 1,
                // column at 2, value at 3. The column sits in slot 2 here, not slot 1 as in the
                // account worker.
                oTp.ShowDialog(new object[4] { aKey, aSelectedUuid, aColumn, aValue });
            }
        }
        /// <summary>
        /// Worker for plan edits. Each recognised column unboxes the value to its own type and
        /// passes it, with the whole lstSelected list, to one BPlan call.
        /// </summary>
        private static void act_Plan_Edit(TaskCommand aTask, object[] aParams)
        {
            try
            {
                if (aTask.IsCancel)
                {
                    aTask.Complate();
                    return;
                }

                DBKey oKey = aParams[0] as DBKey;
                // The as cast yields null when slot 1 is not a List<long>. The list, whether null
                // or empty, is handed to BPlan unchanged.
                List<long> lstSelected = aParams[1] as List<long>;
                string strc = EditColumn(aParams[2]);
                object value = (object)aParams[3];
                bool bResult = false;
                switch (strc)
                {
                    case "Budget":
                        double dblBudget = (double)value;
                        bResult = BPlan.EditBudget(aTask, oKey, lstSelected, dblBudget);
                        break;
                    // Reached from a column named Start, with or without a suffix, because
                    // EditColumn appends Date. The value must be a boxed DateTime.
                    case "StartDate":
                        DateTime dtmStartDate = (DateTime)value;
                        bResult = BPlan.EditStartDate(aTask, oKey, lstSelected, dtmStartDate);
                        break;
                    case "EndDate":
                        DateTime dtmEndDate = (DateTime)value;
                        bResult = BPlan.EditEndDate(aTask, oKey, lstSelected, dtmEndDate);
                        break;
                    case "ExtendAdType":
                        string strExtendAdType = (string)value;
                        bResult = BPlan.EditExtendAdType(aTask, oKey, lstSelected, strExtendAdType);
                        break;
                    case "Name":
                        string strName = (string)value;
                        bResult = BPlan.EditName(aTask, oKey, lstSelected, strName);
                        break;
                    // Both negative-word columns share one call, and the column name is not passed
                    // on, so BPlan receives only the NegativeWordModel. A value of another type
                    // throws InvalidCastException.
                    case "NegativeWord":
                    case "ExactNegativeWord":
                        NegativeWordModel neg = (NegativeWordModel)value;
                        bResult = BPlan.EditNegativeWord(aTask, oKey, lstSelected, neg);
                        break;
                    // Pause, SearchIntention and Precise read the value as their CommEnum enums,
                    // and PriceRatio reads it as a double.
                    case "Pause":
                        CommEnum.EPause eStatus = (CommEnum.EPause)value;
                        bResult = BPlan.EditPause(aTask, oKey, lstSelected, eStatus);
                        break;
                    case "SearchIntention":
                        CommEnum.ESearchIntention eIntention = (CommEnum.ESearchIntention)value;
                        bResult = BPlan.EditSearchIntention(aTask, oKey, lstSelected, eIntention);
                        break;
                    case "Precise":
                        CommEnum.EPrecise ePrecise = (CommEnum.EPrecise)value;
                        bResult = BPlan.EditPrecise(aTask, oKey, lstSelected, ePrecise);
                        break;
                    case "PriceRatio":
                        double dblPriceRatio = (double)value;
                        bResult = BPlan.EditPriceRatio(aTask, oKey, lstSelected, dblPriceRatio);
                        break;
                    // Regions and Schedule both arrive as plain strings and are passed through
                    // without any parsing here.
                    case "Regions":
                        string strRegions = (string)value;
                        bResult = BPlan.EditRegions(aTask, oKey, lstSelected, strRegions);
                        break;
                    case "Schedule":
                        string strSchedule = (string)value;
                        bResult = BPlan.EditSchedule(aTask, oKey, lstSelected, strSchedule);
                        break;
                }

                MainManager.ToDisplayCenter(oKey);
                MainManager.ToDisplayTree(oKey);

                if (bResult)
                {
                    aTask.Complate(true, null, "编辑完成");
                }
                else
                {
                    aTask.Complate(false, null, "编辑失败");
                }
            }
            catch (Exception e)
            {
                Log.Print.Error(e);
                aTask.Complate(null, null, "编辑异常");
            }
        }

        //编辑组
        public static void Group_Edit(DBKey aKey, List<long> aSelectedUuid, string aColumn, object aValue)
        {
            // Same wiring as Plan_Edit except for the tracking type, the task title 编辑组 (edit
            // group) and act_Group_Edit as the handler.
            TrackingEdit(Domain.CommEnum.EDataType.Group);

            TaskCommand oTask = CommandManager.CreateCommand(aKey, "编辑组",
                 new TaskCommand.WorkEventHandler(act_Group_Edit), Domain.CommEnum.ETaskType.NetEdit);
            if (oTask != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar oTp = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(oTask, true, false);
                oTp.ShowDialog(new object[4] { aKey, aSelectedUuid, aColumn, aValue });
            }
        }
        /// <summary>
        /// Worker for group edits. The group bid column is Price, not Budget, so a Budget column
        /// edited on groups matches no case and ends as a failure.
        /// </summary>
        private static void act_Group_Edit(TaskCommand aTask, object[] aParams)
        {
            try
            {
                if (aTask.IsCancel)
                {
                    aTask.Complate();
                    return;
                }

                DBKey oKey = aParams[0] as DBKey;
                List<long> lstSelected = aParams[1] as List<long>;
                string strc = EditColumn(aParams[2]);
                object value = (object)aParams[3];
                bool bResult = false;
                switch (strc)
                {
                    case "Price":
                        double dblPrice = (double)value;
                        bResult = BGroup.EditPrice(aTask, oKey, lstSelected, dblPrice);
                        break;
                    case "Name":
                        string strName = (string)value;
                        bResult = BGroup.EditName(aTask, oKey, lstSelected, strName);
                        break;
                    case "NegativeWord":
                    case "ExactNegativeWord":
                        NegativeWordModel neg = (NegativeWordModel)value;
                        bResult = BGroup.EditNegativeWord(aTask, oKey, lstSelected, neg);
                        break;
                    case "Pause":
                        CommEnum.EPause eStatus = (CommEnum.EPause)value;
                        bResult = BGroup.EditPause(aTask, oKey, lstSelected, eStatus);
                        break;
                }

                MainManager.ToDisplayCenter(oKey);
                MainManager.ToDisplayTree(oKey);

                if (bResult)
                {
                    aTask.Complate(true, null, "编辑完成");
                }
                else
                {
                    aTask.Complate(false, null, "编辑失败");
                }
            }
            catch (Exception e)
            {
                Log.Print.Error(e);
                aTask.Complate(null, null, "编辑异常");
            }
        }

        //编辑创意
        public static void Idea_Edit(DBKey aKey, List<long> aSelectedUuid, string aColumn, object aValue)
        {
            TrackingEdit(Domain.CommEnum.EDataType.Idea);

            TaskCommand oTask = CommandManager.CreateCommand(aKey, "编辑创意",
                 new TaskCommand.WorkEventHandler(act_Idea_Edit), Domain.CommEnum.ETaskType.NetEdit);
            if (oTask != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar oTp = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(oTask, true, false);
                oTp.ShowDialog(new object[4] { aKey, aSelectedUuid, aColumn, aValue });
            }
        }
        /// <summary>
        /// Worker for idea edits. Every text column is a string sent to its own BIdea method:
        /// Title, Desc1, Desc2, and the PC and mobile visit and show URLs. Pause is the only enum
        /// column.
        /// </summary>
        private static void act_Idea_Edit(TaskCommand aTask, object[] aParams)
        {
            try
            {
                if (aTask.IsCancel)
                {
                    aTask.Complate();
                    return;
                }

                DBKey oKey = aParams[0] as DBKey;
                List<long> lstSelected = aParams[1] as List<long>;
                string strc = EditColumn(aParams[2]);
                object value = (object)aParams[3];
                bool bResult = false;
                switch (strc)
                {
                    case "Title":
                        string strName = (string)value;
                        bResult = BIdea.EditTitle(aTask, oKey, lstSelected, strName);
                        break;
                    case "Desc1":
                        string strDesc1 = (string)value;
                        bResult = BIdea.EditDesc1(aTask, oKey, lstSelected, strDesc1);
                        break;
                    case "Desc2":
                        string strDesc2 = (string)value;
                        bResult = BIdea.EditDesc2(aTask, oKey, lstSelected, strDesc2);
                        break;
                    case "VisitUrl":
                        string strVisitUrl = (string)value;
                        bResult = BIdea.EditVisitUrl(aTask, oKey, lstSelected, strVisitUrl);
                        break;
                    case "ShowUrl":
                        string strShowUrl = (string)value;
                        bResult = BIdea.EditShowUrl(aTask, oKey, lstSelected, strShowUrl);
                        break;
                    case "MobileVisitUrl":
                        string strMobileVisitUrl = (string)value;
                        bResult = BIdea.EditMobileVisitUrl(aTask, oKey, lstSelected, strMobileVisitUrl);
                        break;
                    case "MobileShowUrl":
                        string strMobileShowUrl = (string)value;
                        bResult = BIdea.EditMobileShowUrl(aTask, oKey, lstSelected, strMobileShowUrl);
                        break;
                    case "Pause":
                        CommEnum.EPause eStatus = (CommEnum.EPause)value;
                        bResult = BIdea.EditPause(aTask, oKey, lstSelected, eStatus);
                        break;
                }

                MainManager.ToDisplayCenter(oKey);
                MainManager.ToDisplayTree(oKey);

                if (bResult)
                {
                    aTask.Complate(true, null, "编辑完成");
                }
                else
                {
                    aTask.Complate(false, null, "编辑失败");
                }
            }
            catch (Exception e)
            {
                Log.Print.Error(e);
                aTask.Complate(null, null, "编辑异常");
            }
        }

        //编辑关键词
        public static void Keyword_Edit(DBKey aKey, List<long> aSelectedUuid, string aColumn, object aValue)
        {
            TrackingEdit(Domain.CommEnum.EDataType.Keyword);

            TaskCommand oTask = CommandManager.CreateCommand(aKey, "编辑关键词",
                 new TaskCommand.WorkEventHandler(act_Keyword_Edit), Domain.CommEnum.ETaskType.NetEdit);
            if (oTask != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar oTp = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(oTask, true, false);
                oTp.ShowDialog(new object[4] { aKey, aSelectedUuid, aColumn, aValue });
            }
        }
        /// <summary>
        /// Worker for keyword edits. Besides text, enum and price columns, it handles the two
        /// lowest-price columns, whose BKeyword calls take no value.
        /// </summary>
        private static void act_Keyword_Edit(TaskCommand aTask, object[] aParams)
        {
            try
            {
                if(aTask.IsCancel)
                {
                    aTask.Complate();
                    return;
                }

                DBKey oKey = aParams[0] as DBKey;
                List<long> lstSelected = aParams[1] as List<long>;
                string strc = EditColumn(aParams[2]);
                object value = (object)aParams[3];
                bool bResult = false;
                switch (strc)
                {
                    // MatchType is read through the fully qualified
                    // Editor.Domain.CommEnum.EMatchType rather than the CommEnum alias used by the
                    // other cases.
                    case "MatchType":
                        Editor.Domain.CommEnum.EMatchType eType = (Editor.Domain.CommEnum.EMatchType)value;
                        bResult = BKeyword.EditMatchType(aTask, oKey, lstSelected, eType);
                        break;
                    case "MobileVisitUrl":
                        string strMobileVisitUrl = (string)value;
                        bResult = BKeyword.EditMobileVisitUrl(aTask, oKey, lstSelected, strMobileVisitUrl);
                        break;
                    case "Pause":
                        CommEnum.EPause eStatus = (CommEnum.EPause)value;
                        bResult = BKeyword.EditPause(aTask, oKey, lstSelected, eStatus);
                        break;
                    case "VisitUrl":
                        string strVisitUrl = (string)value;
                        bResult = BKeyword.EditVisitUrl(aTask, oKey, lstSelected, strVisitUrl);
                        break;
                    // PCLowestPrice never reads value, so this column goes ahead whatever its cell
                    // holds. BKeyword gets only the task, key and selection.
                    case "PCLowestPrice":
                        bResult = BKeyword.EditPCLowestPrice(aTask, oKey, lstSelected);
                        break;
                    case "MobileLowestPrice":
                        double dblM = (double)value;
                        bResult = BKeyword.EditMobileLowestPrice(aTask, oKey, lstSelected);
                        break;
                    case "Price":
                        double dblPrice = (double)value;
                        bResult = BKeyword.EditPrice(aTask, oKey, lstSelected, dblPrice);
                        break;
                    // Word replaces the keyword text itself and is passed through as a string.
                    case "Word":
                        string strWord = (string)value;
                        bResult = BKeyword.EditWord(aTask, oKey, lstSelected, strWord);
                        break;
                }

                MainManager.ToDisplayCenter(oKey);
                MainManager.ToDisplayTree(oKey);

                if (bResult)
                {
                    aTask.Complate(true, null, "编辑完成");
                }
                else
                {
                    aTask.Complate(false, null, "编辑失败");
                }
            }
            catch (Exception e)
            {
                Log.Print.Error(e);
                aTask.Complate(null, null, "编辑异常");
            }
        }

        //编辑创意链接
        public static void Sublink_Edit(DBKey aKey, List<long> aSelectedUuid, string aColumn, object aValue)
        {
            TrackingEdit(Domain.CommEnum.EDataType.Sublink);

            TaskCommand oTask = CommandManager.CreateCommand(aKey, "编辑创意链接",
                 new TaskCommand.WorkEventHandler(act_Sublink_Edit), Domain.CommEnum.ETaskType.NetEdit);
            if (oTask != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar oTp = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(oTask, true, false);
                oTp.ShowDialog(new object[4] { aKey, aSelectedUuid, aColumn, aValue });
            }
        }
        /// <summary>
        /// Worker for sublink edits. Desc and DescUrl are strings and Pause is the enum status; no
        /// other column is accepted.
        /// </summary>
        private static void act_Sublink_Edit(TaskCommand aTask, object[] aParams)
        {
            try
            {
                if (aTask.IsCancel)
                {
                    aTask.Complate();
                    return;
                }

                DBKey oKey = aParams[0] as DBKey;
                List<long> lstSelected = aParams[1] as List<long>;
                string strc = EditColumn(aParams[2]);
                object value = (object)aParams[3];
                bool bResult = false;
                switch (strc)
                {
                    case "Desc":
                        string strDesc = (string)value;
                        bResult = BSublink.EditDesc(aTask, oKey, lstSelected, strDesc);
                        break;
                    case "DescUrl":
                        string strDescUrl = (string)value;
                        bResult = BSublink.EditDescUrl(aTask, oKey, lstSelected, strDescUrl);
                        break;
                    case "Pause":
                        CommEnum.EPause eStatus = (CommEnum.EPause)value;
                        bResult = BSublink.EditPause(aTask, oKey, lstSelected, eStatus);
                        break;
                }

                MainManager.ToDisplayCenter(oKey);
                MainManager.ToDisplayTree(oKey);

                if (bResult)
                {
                    aTask.Complate(true, null, "编辑完成");
                }
                else
                {
                    aTask.Complate(false, null, "编辑失败");
                }
            }
            catch (Exception e)
            {
                Log.Print.Error(e);
                aTask.Complate(null, null, "编辑异常");
            }
        }

        //编辑推广电话
        public static void Phone_Edit(DBKey aKey, List<long> aSelectedUuid, string aColumn, object aValue)
        {
            TrackingEdit(Domain.CommEnum.EDataType.Phone);

            TaskCommand oTask = CommandManager.CreateCommand(aKey, "编辑推广电话",
                 new TaskCommand.WorkEventHandler(act_Phone_Edit), Domain.CommEnum.ETaskType.NetEdit);
            if (oTask != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar oTp = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(oTask, true, false);
                oTp.ShowDialog(new object[4] { aKey, aSelectedUuid, aColumn, aValue });
            }
        }
        /// <summary>
        /// Worker for phone edits, accepting only Pause and Num.
        /// </summary>
        private static void act_Phone_Edit(TaskCommand aTask, object[] aParams)
        {
            try
            {
                if (aTask.IsCancel)
                {
                    aTask.Complate();
                    return;
                }

                DBKey oKey = aParams[0] as DBKey;
                List<long> lstSelected = aParams[1] as List<long>;
                string strc = EditColumn(aParams[2]);
                object value = (object)aParams[3];
                bool bResult = false;
                switch (strc)
                {
                    case "Pause":
                        CommEnum.EPause eStatus = (CommEnum.EPause)value;
                        bResult = BPhone.EditPause(aTask, oKey, lstSelected, eStatus);
                        break;
                    // Num is taken as a string, so the phone number text is forwarded exactly as
                    // entered, including any leading zeros.
                    case "Num":
                        string strNum = (string)value;
                        bResult = BPhone.EditNum(aTask, oKey, lstSelected, strNum);
                        break;
                }

                MainManager.ToDisplayCenter(oKey);
                MainManager.ToDisplayTree(oKey);

                if (bResult)
                {
                    aTask.Complate(true, null, "编辑完成");
                }
                else
                {
                    aTask.Complate(false, null, "编辑失败");
                }
            }
            catch (Exception e)
            {
                Log.Print.Error(e);
                aTask.Complate(null, null, "编辑异常");
            }
        }

        //编辑风伍
        public static void FengWu_Edit(DBKey aKey, List<long> aSelectedUuid, string aColumn, object aValue)
        {
            // act_FengWu_Edit expects the value to be a CommEnum.EPause for Pause and a
            // FengWuEditModel for content columns.
            TrackingEdit(Domain.CommEnum.EDataType.FengWu);

            TaskCommand oTask = CommandManager.CreateCommand(aKey, "编辑风伍",
                 new TaskCommand.WorkEventHandler(act_FengWu_Edit), Domain.CommEnum.ETaskType.NetEdit);
            if (oTask != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar oTp = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(oTask, true, false);
                oTp.ShowDialog(new object[4] { aKey, aSelectedUuid, aColumn, aValue });
            }
        }
        /// <summary>
        /// Worker for FengWu edits. Pause goes straight to BFengWu. Content edits arrive as
        /// FengWu_Data and are dispatched a second time on the model's FWType.
        /// </summary>
        private static void act_FengWu_Edit(TaskCommand aTask, object[] aParams)
        {
            try
            {
                if (aTask.IsCancel)
                {
                    aTask.Complate();
                    return;
                }

                DBKey oKey = aParams[0] as DBKey;
                List<long> lstSelected = aParams[1] as List<long>;
                string strc = EditColumn(aParams[2]);
                object value = (object)aParams[3];
                bool bResult = false;
                switch (strc)
                {
                    case "Pause":
                        CommEnum.EPause eStatus = (CommEnum.EPause)value;
                        bResult = BFengWu.EditPause(aTask, oKey, lstSelected, eStatus);
                        break;

                    // Reached from a column named Ad, which EditColumn maps to FengWu_Data.
                    case "FengWu_Data":
                        // The as cast gives null if the value is not a FengWuEditModel. Reading
                        // FWType on the next line then throws NullReferenceException, which ends
                        // the task with 编辑异常.
                        FengWuEditModel fmodel = value as FengWuEditModel;
                        // An FWType other than Windows, Guides, Links or Lists leaves bResult
                        // false, so the task ends as a failure.
                        switch (fmodel.FWType)
                        {
                            case CommEnum.EFWType.Windows:
                                // Data is cast with as, so a list of a different element type
                                // reaches BFengWu as null rather than throwing here.
                                var wlist = fmodel.Data as List<FengWuRequest.WindowsType>;
                                bResult = BFengWu.EditWindows(aTask, oKey, lstSelected, wlist);
                                break;
                            case CommEnum.EFWType.Guides:
                                var glist = fmodel.Data as List<FengWuRequest.GuidesType>;
                                bResult = BFengWu.EditGuides(aTask, oKey, lstSelected, glist);
                                break;
                            case CommEnum.EFWType.Links:
                                var llist = fmodel.Data as List<FengWuRequest.LinksType>;
                                bResult = BFengWu.EditLinks(aTask, oKey, lstSelected, llist);
                                break;
                            case CommEnum.EFWType.Lists:
                                var mlist = fmodel.Data as List<FengWuRequest.ListsType>;
                                // Lists is the only type that also forwards fmodel.hasDesc.
                                bResult = BFengWu.EditLists(aTask, oKey, lstSelected, mlist,fmodel.hasDesc);
                                break;
                        }
                        // Ends the outer FengWu_Data case. The inner switch's breaks only leave
                        // the inner switch, and C# forbids falling out of a case section.
                        break;
                }

                // As in every worker, the refresh runs for the key whichever inner case ran,
                // including when none matched.
                MainManager.ToDisplayCenter(oKey);
                MainManager.ToDisplayTree(oKey);

                if (bResult)
                {
                    aTask.Complate(true, null, "编辑完成");
                }
                else
                {
                    aTask.Complate(false, null, "编辑失败");
                }
            }
            catch (Exception e)
            {
                Log.Print.Error(e);
                aTask.Complate(null, null, "编辑异常");
            }
        }
    }
}
