/*
 * Connects a plan action panel's buttons and search combo box to plan operations, and keeps the
 * panel's record-count labels current. Each click handler first needs CheckManager.ActionCheck to
 * pass, then calls one internal operation method. Operations read the current database key through
 * GetKey and, when they act on rows, the selected ids through GetSelectedUuid; they return early
 * when either check fails and otherwise hand off to a command class. Both delegates must be
 * assigned before any click or search change; an unassigned one throws on invocation, and that
 * exception is only logged. Each operation method catches and logs its own exceptions instead of
 * passing them on.
 */
using Editor.Application.Command;
using Editor.Application.ImportExport.Export;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.Report;
using Editor.Domain.CommEnum;
using Pro.Common;
using Pro.ExControls.UserControls;
using Pro.ExControls.Windows;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// 计划操作帮助类
    /// </summary>
    public class PlanActionHelper
    {
        /// <summary>
        /// 获取选中的数据唯一编码
        /// </summary>
        public Func<List<long>> GetSelectedUuid;
        /// <summary>
        /// 获取当前选择的库
        /// </summary>
        public Func<DBKey> GetKey;
        
        /// <summary>
        /// Panel whose buttons, search box and record-count display this helper drives; it is set
        /// once in the constructor and used by every handler afterwards.
        /// </summary>
        private PlanAction Control;
        /// <summary>
        /// 计划操作帮助类构造函数
        /// </summary>
        /// <param name="aControl">操作面板控件</param>
        public PlanActionHelper(PlanAction aControl)
        {
            // Initialize has its own catch, so this one only logs failures outside it; either way
            // the helper is still built, possibly with only part of its wiring in place.
            try
            {
                Control = aControl;
                Initialize();
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        #region 初始化
        private void Initialize()
        {
            try
            {
                // Event subscriptions add up, so building a second helper over the same control
                // would attach a second handler and run each operation twice per click. If a line
                // here throws, handlers attached before it stay active.
                Control.Button_Add.Click += new RoutedEventHandler(AddSqlServerClick);
                Control.Button_Copy.Click += new RoutedEventHandler(CopySqlServerClick);
                Control.Button_Cut.Click += new RoutedEventHandler(CutSqlServerClick);
                Control.Button_Delete.Click += new RoutedEventHandler(DeleteSqlServerClick);
                Control.Button_DeleteReAdd.Click += new RoutedEventHandler(DeleteReAddSqlServerClick);
                Control.Button_Export.Click += new RoutedEventHandler(ExportSqlServerClick);
                Control.Button_Paste.Click += new RoutedEventHandler(PasteSqlServerClick);
                Control.Button_Restore.Click += new RoutedEventHandler(RestoreSqlServerClick);
                Control.Button_Upload.Click += new RoutedEventHandler(UploadSqlServerClick);
                Control.Button_WordEdit.Click += new RoutedEventHandler(WordEditSqlServerClick);

                // The value and display paths are set before ItemsSource so the items are bound
                // with them from the start.
                Control.comboBox_Search.SelectedValuePath = PlanTestField.PlanSearch;
                Control.comboBox_Search.DisplayMemberPath = PlanTestField.PlanSearchName;
                Control.comboBox_Search.ItemsSource = CommonDataSource.PlanSearchSource;
                // The first item is selected before SelectionChanged is hooked up, so this initial
                // selection does not change the template search or refresh the display.
                Control.comboBox_Search.SelectedIndex = 0;
                Control.comboBox_Search.SelectionChanged += new SelectionChangedEventHandler(comboBox_Search_SelectionChanged);
                Control.RecordCount.RecordLabelStr = ItemStrRes.Plan;
                Control.RecordCount.RecordCountTextStr = CtlStrRes.Plan_RecordCount;
                Control.RecordCount.SelectedCountTextStr = CtlStrRes.Plan_SelectedCount;
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }
        #endregion
        #region 点击事件
        /// <summary>
        /// Every click handler follows this pattern: a false result from ActionCheck drops the
        /// click silently; the check runs outside any try block, so only the operation itself is
        /// protected by logging.
        /// </summary>
        private void AddSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Add();
        }

        private void CopySqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Copy();
        }

        private void CutSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Cut();
        }

        private void DeleteSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Delete();
        }

        private void DeleteReAddSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            DeleteReAdd();
        }

        private void ExportSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Export();
        }

        private void PasteSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Paste();
        }

        private void RestoreSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Restore();
        }

        private void UploadSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Upload();
        }

        private void WordEditSqlServerClick(Object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            WordEdit();
        }
        #endregion
        #region 操作动作
        /// <summary>
        /// 添加
        /// </summary>
        internal void Add()
        {
            try
            {
                // Adding needs only a database key; unlike most operations it does not read or
                // check the current selection.
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                AddCommand.AddPlan(key);
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 复制粘贴计划
        /// </summary>
        internal void Paste()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                // Paste only acts when the stored copy/cut model holds plan data with at least one
                // index; an empty store, another data type or an empty index list is ignored with
                // no message.
                var modelc = CopyCutPasteHelper.GetModel();
                if (modelc != null && modelc.DataType == EDataType.Plan && modelc.Indexs.Count > 0)
                {
                    CopyCutPasteCommand.Paste(key, modelc);
                }
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 复制计划
        /// </summary>
        internal void Copy()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                // SelectCheck decides whether the selected ids can be used; when it returns false
                // the copy stops here.
                var uuids = GetSelectedUuid();
                if (!CheckManager.SelectCheck(uuids))
                {
                    return;
                }

                // The export model gets its own GridReportFilter with four values read from the
                // shared FilterManager filter at this moment, so reassigning those properties on
                // the shared filter later does not change what was copied. Any other filter
                // properties keep their defaults, and NeedID is false.
                ExportSelectModel emodel = new ExportSelectModel();
                emodel.Key = key;
                emodel.NeedID = false;
                emodel.ReportFilter = new GridReportFilter();
                emodel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                emodel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                emodel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                emodel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;

                CopyCutPasteCommand.Copy(key, uuids, emodel);
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 剪切计划
        /// </summary>
        internal void Cut()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var uuids = GetSelectedUuid();
                if (!CheckManager.SelectCheck(uuids))
                {
                    return;
                }

                // This model is built exactly as in Copy; a change to the copied filter fields in
                // one method should be matched in the other so cut and copied plans carry the same
                // settings.
                ExportSelectModel emodel = new ExportSelectModel();
                emodel.Key = key;
                emodel.NeedID = false;
                emodel.ReportFilter = new GridReportFilter();
                emodel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                emodel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                emodel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                emodel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;

                CopyCutPasteCommand.Cut(key, uuids, emodel);
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 删除计划
        /// </summary>
        internal void Delete()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var uuids = GetSelectedUuid();
                if (!CheckManager.SelectCheck(uuids))
                {
                    return;
                }

                // Deletion runs only on Yes; No or closing the dialog leaves the plans untouched.
                if (MessageDialog.Show(DeleteTipStrRes.Plan, PlanTestField.PlanDeleteCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    DeleteCommand.Delete(key, uuids);
                }
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 删除并重加计划
        /// </summary>
        internal void DeleteReAdd()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var uuids = GetSelectedUuid();
                if (!CheckManager.SelectCheck(uuids))
                {
                    return;
                }

                // Unlike Delete, this path asks for no confirmation before handing the selection
                // to DeleteCommand.DeleteReAdd.
                DeleteCommand.DeleteReAdd(key, uuids);
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 导出计划
        /// </summary>
        internal void Export()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var uuids = GetSelectedUuid();
                if (!CheckManager.SelectCheck(uuids))
                {
                    return;
                }

                // The selection is read before the dialog opens. The dialog is modal and centred
                // on the main window; ShowDialog blocks until it closes, and a false ReturnResult
                // ends the export with nothing written.
                PlanExportWindow window = new PlanExportWindow(key);
                window.Owner = System.Windows.Application.Current.MainWindow;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.ShowDialog();
                if (!window.ReturnResult)
                {
                    return;
                }

                // The options chosen in the dialog, together with the key and the earlier selected
                // ids, go to DoExportPlansCsv.
                var emodel = window.ReturnData;
                ExportCommand.DoExportPlansCsv(key, uuids, emodel);
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 还原计划
        /// </summary>
        internal void Restore()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var uuids = GetSelectedUuid();
                if (!CheckManager.SelectCheck(uuids))
                {
                    return;
                }

                // As with Delete, RestoreCommand.Restore runs only when the user answers Yes.
                if (MessageDialog.Show(DeleteTipStrRes.PlanRestore, PlanTestField.PlanRestoreCaption, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    RestoreCommand.Restore(key, uuids);
                }
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 上传计划
        /// </summary>
        internal void Upload()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var uuids = GetSelectedUuid();
                if (!CheckManager.SelectCheck(uuids))
                {
                    return;
                }

                // The key and selected ids go straight to UploadCommand.UploadSubject with no
                // confirmation step.
                UploadCommand.UploadSubject(key, uuids);
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 编辑Word
        /// </summary>
        internal void WordEdit()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var uuids = GetSelectedUuid();
                if (!CheckManager.SelectCheck(uuids))
                {
                    return;
                }

                // The Word edit dialog comes from GetInstance rather than a constructor and is
                // shown for plan data; its ReturnResult and ReturnData are read after the modal
                // call returns.
                Editor.Application.Operate.Advanced.WordEdit w = Editor.Application.Operate.Advanced.WordEdit.GetInstance();
                w.ToShowDialog(EDataType.Plan);
                if (!w.ReturnResult)
                {
                    return;
                }

                var value = w.ReturnData;
                if (value != null)
                {
                    // EditType picks the command, and EditModel is cast through object to the
                    // matching model class. If the model does not match its EditType, the cast
                    // throws and the catch below logs it. An EditType outside these three cases
                    // does nothing.
                    switch (value.EditType)
                    {
                        case EWordEditType.Insert:
                            WordEditCommand.WorkInsertPlan(key, uuids, (WordInsertEditModel)(object)value.EditModel);
                            break;
                        case EWordEditType.Replace:
                            WordEditCommand.WordReplacePlan(key, uuids, (WordReplaceEditModel)(object)value.EditModel);
                            break;
                        case EWordEditType.Delete:
                            WordEditCommand.WorkDeletePlan(key, uuids, (WordDeleteEditModel)(object)value.EditModel);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }
        #endregion
        #region 界面状态管理
        private void comboBox_Search_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Without a database key a new selection is ignored, leaving the template search
                // filter as it was.
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                if (Control.comboBox_Search.SelectedItem != null)
                {
                    // If the selected item is not a CommonControlItem, the as cast gives null and
                    // reading Value throws; that exception is logged. Its Value is read as an
                    // ETemplateSearch.
                    var search = (ETemplateSearch)(Control.comboBox_Search.SelectedItem as CommonControlItem).Value;
                    if (search == ETemplateSearch.None)
                    {
                        // Choosing None turns template search off for plans; any other choice
                        // installs that search with binder data taken from the enum value.
                        FilterManager.CloseTemplateSearch(EDataType.Plan);
                    }
                    else
                    {
                        var b = search.GetAttachBinderData();
                        FilterManager.SetTemplateSearch(EDataType.Plan, search, b);
                    }

                    if (key != null)
                    {
                        // This runs only after the filter has been changed, so the display for
                        // this key reflects the newly chosen search.
                        MainManager.ToDisplayCenter(key);
                    }
                }
            }
            catch (Exception ex)
            {
                Domain.Common.LogHelper.Error(ex);
            }
        }

        /// <summary>
        /// 状态显示窗口赋值-条数
        /// </summary>
        /// <param name="value"></param>
        internal void SetRecordCount(string value)
        {
            try
            {
                // The assignment is handed to InvokeHelper.Invoke with the control and
                // DispatcherPriority.Normal instead of being written directly, which routes the
                // label update through the control's dispatcher.
                Domain.Common.InvokeHelper.Invoke(Control, new Action(() =>
                {
                    Control.RecordCount.RecordCountTextStr = value;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }

        /// <summary>
        /// 状态显示窗口赋值-选中条数
        /// </summary>
        /// <param name="value"></param>
        internal void SetSelectedCount(string value)
        {
            try
            {
                // Same dispatch as SetRecordCount, but for the selected-count text.
                Domain.Common.InvokeHelper.Invoke(Control, new Action(() =>
                {
                    Control.RecordCount.SelectedCountTextStr = value;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception e)
            {
                Domain.Common.LogHelper.Error(e);
            }
        }
        #endregion
    }
}
