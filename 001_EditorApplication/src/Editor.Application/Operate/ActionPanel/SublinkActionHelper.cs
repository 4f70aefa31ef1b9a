/*
 * Connects a SublinkAction control's buttons, search combo box and record counter to sublink
 * operations. The owner has to assign GetKey and GetSelectedUuid before any action runs: both
 * start as null, and invoking a null delegate throws, which the action's catch logs, so the action
 * silently does nothing. Each click handler first passes CheckManager.ActionCheck, then calls a
 * Function method. That method reads the key and selection, may ask for confirmation or open a
 * dialog, and hands the work to a static command class. Exceptions are logged through LogService
 * instead of propagating to the UI, and SetCount and SetSelectCount send counter text updates
 * through InvokeHelper.
 */
using Editor.Application.Command;
using Editor.Application.Manager;
using Editor.Application.Selector;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.CommEnum;
using Pro.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Editor.Application.Operate.ActionPanel
{
    public class SublinkActionHelper
    {
        /// <summary>
        /// Supplies the selected sublink uuids. The result is passed to CheckManager.SelectCheck
        /// before any command receives it, so an empty or rejected selection stops the action.
        /// </summary>
        public Func<List<long>> GetSelectedUuid = null;

        /// <summary>
        /// Supplies the key of the data set being acted on. A null result makes every action and
        /// the search handler return without changing anything.
        /// </summary>
        public Func<DBKey> GetKey = null;

        /// <summary>
        /// The view whose named children are wired in Init and whose RecordCount is updated by
        /// SetCount and SetSelectCount.
        /// </summary>
        SublinkAction Control;

        /// <summary>
        /// Init logs its own failures. This catch covers anything thrown outside it, and the helper
        /// is still constructed with whatever handlers were attached before the failure.
        /// </summary>
        public SublinkActionHelper(SublinkAction aControl)
        {
            try
            {
                Control = aControl;
                Init();
            }
            catch (Exception e)
            {             
                LogService.Print.Error(e);
            }        
        }

        void Init()
        {
            if ("No".IsEquals("No"))
            {
                try
                {
                    // Handlers are attached once per helper. A second helper built for the same
                    // control would add a second set, and each click would then run its action
                    // twice.
                    Control.Button_Add.Click += Button_Add_Click;
                    Control.Button_Copy.Click += Button_Copy_Click;
                    Control.Button_Cut.Click += Button_Cut_Click;
                    Control.Button_Delete.Click += Button_Delete_Click;
                    Control.Button_DeleteReAdd.Click += Button_DeleteReAdd_Click;
                    Control.Button_Paste.Click += Button_Paste_Click;
                    Control.Button_Restore.Click += Button_Restore_Click;
                    Control.Button_Upload.Click += Button_Upload_Click;
                    Control.Button_URL.Click += Button_URL_Click;
                    Control.Button_WordEdit.Click += Button_WordEdit_Click;

                    // The items are bound through their Value and Text properties.
                    // ComboBox_Search_SelectionChanged casts the selected item's Value to
                    // ETemplateSearch, so the source items must carry those values.
                    Control.comboBox_Search.SelectedValuePath = "Value";
                    Control.comboBox_Search.DisplayMemberPath = "Text";
                    Control.comboBox_Search.ItemsSource = CommonDataSource.SublinkSearchSource;
                    // The index is set before SelectionChanged is subscribed on the next line.
                    // Because of that order, the initial selection does not trigger a template
                    // search change.
                    Control.comboBox_Search.SelectedIndex = 0;
                    Control.comboBox_Search.SelectionChanged += ComboBox_Search_SelectionChanged;

                    // Both the total and selected counts start as "0" until SetCount or
                    // SetSelectCount replace the text.
                    Control.RecordCount.RecordLabelStr = "子链计数：";
                    Control.RecordCount.RecordCountTextStr = "0";
                    Control.RecordCount.SelectedCountTextStr = "0";
                }
                catch (Exception e)
                {                 
                    LogService.Print.Error(e);
                }
            }
        }

        #region Action

        /// <summary>
        /// Every click handler follows the same gate: if CheckManager.ActionCheck returns false,
        /// the click is dropped before any key or selection is read.
        /// </summary>
        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
           
            Add();
        }

        private void Button_Copy_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
      
            Copy();
        }

        private void Button_Cut_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
         
            Cut();
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
          
            Delete();
        }

        private void Button_DeleteReAdd_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
           
            DeleteReAdd();
        }

        private void Button_Look_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Look();
        }

        private void Button_Paste_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
         
            Paste();
        }

        private void Button_Restore_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Restore();
        }

        private void Button_Upload_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
           
            Upload();
        }

        private void Button_URL_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
        
            URL();
        }

        private void Button_WordEdit_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }
          
            WordEdit();
        }

        #endregion

        #region Function

        /// <summary>
        /// Add
        /// </summary>
        internal void Add()
        {
            try
            {
                // Add needs only a key, not a selection, so it works with nothing selected in the
                // grid.
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                //获取当前选择的分组
                var group = MainManager.GetTreeSelectGroupIndex();

                // The tree's selected groups go to AddSublink unchecked, unlike Paste, which
                // requires exactly one group or asks the user for one.
                AddCommand.AddSublink(key, group);
            }
            catch (Exception e)
            {              
                LogService.Print.Error(e);
            }
        }

        /// <summary>
        /// Paste
        /// </summary>
        internal void Paste()
        {
            if ("No".IsEquals("No"))
            {
                try
                {
                    var key = GetKey();
                    if (key == null)
                    {
                        return;
                    }

                    // The pasted model comes from CopyCutPasteHelper, which Copy and Cut fill
                    // through CopyCutPasteCommand. Pasting happens only when the model holds
                    // sublinks and at least one index; a missing model, another data type or an
                    // empty index list does nothing.
                    var model = CopyCutPasteHelper.GetModel();
                    if (model != null && model.DataType == EDataType.Sublink)
                    {
                        int num = model.Indexs.Count;
                        if (num > 0)
                        {
                            var plans = MainManager.GetTreeSelectPlanIndex();
                            //获取当前选择的分组
                            var groups = MainManager.GetTreeSelectGroupIndex();
                            // Exactly one selected group is used as the target directly. Zero or
                            // several selected groups open a GroupSelector so the user picks one.
                            if (groups != null && groups.Count == 1)
                            {
                                CopyCutPasteCommand.Paste(key, groups[0], model);
                            }
                            else
                            {
                                GroupSelector viewer = null;
                                // The selector is scoped to the plan when exactly one plan is
                                // selected; with none or several selected, it receives 0 instead.
                                if (plans != null && plans.Count == 1)
                                {
                                    viewer = new GroupSelector(key, plans[0]);
                                }
                                else
                                {
                                    viewer = new GroupSelector(key, 0);
                                }
                                viewer.ShowDialog();
                                // If the user closes the selector without confirming, the paste is
                                // abandoned and the clipboard model is left as it was.
                                if (!viewer.ReturnResult)
                                {
                                    return;
                                }
                                long group = viewer.ReturnGroupuuid;
                                CopyCutPasteCommand.Paste(key, group, model);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogService.Print.Error(e);
                }
            }
        }

        /// <summary>
        /// Copy
        /// </summary>
        internal void Copy()
        {
            if ("No".IsEquals("No"))
            {
                try
                {
                    var key = GetKey();
                    if (key == null)
                    {
                        return;
                    }

                    var indexs = GetSelectedUuid();
                    if (!CheckManager.SelectCheck(indexs))
                    {
                        return;
                    }

                    // The export model carries the key and a new GridReportFilter. Into it are
                    // copied the device type, start and end dates, and report-visibility flag from
                    // FilterManager's current filter. Because the filter object is new, later
                    // reassignments of those properties on FilterManager.ReportFilter do not
                    // change what was copied. NeedID is set to false for the copied data.
                    ExportSelectModel model = new ExportSelectModel();
                    model.Key = key;
                    model.NeedID = false;
                    model.ReportFilter = new Domain.Common.Report.GridReportFilter();
                    model.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                    model.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                    model.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                    model.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;
                    CopyCutPasteCommand.Copy(key, indexs, model);
                }
                catch (Exception e)
                {
                    LogService.Print.Error(e);
                }
            }
        }

        /// <summary>
        /// Cut
        /// </summary>
        internal void Cut()
        {
            if ("No".IsEquals("No"))
            {
                try
                {
                    var key = GetKey();
                    if (key == null)
                    {
                        return;
                    }

                    var indexs = GetSelectedUuid();
                    if (!CheckManager.SelectCheck(indexs))
                    {
                        return;
                    }

                    // Cut builds the same model as Copy. Only the final command call differs, so
                    // any change to the filter snapshot has to be made in both methods.
                    ExportSelectModel model = new ExportSelectModel();
                    model.Key = key;
                    model.NeedID = false;
                    model.ReportFilter = new Domain.Common.Report.GridReportFilter();
                    model.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                    model.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                    model.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                    model.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;
                    CopyCutPasteCommand.Cut(key, indexs, model);
                }
                catch (Exception e)
                {
                    LogService.Print.Error(e);
                }
            }
        }

        /// <summary>
        /// Delete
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

                var indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs))
                {
                    return;
                }

                // The dialog asks whether to go on deleting the selected sublinks. Any answer
                // other than Yes leaves the data untouched.
                if (Pro.ExControls.Windows.MessageDialog.Show(
                    "这将删除所选的子链，是否继续？",
                    "提醒",
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    DeleteCommand.Delete(key, indexs);
                }
            }
            catch (Exception e)
            {                
                LogService.Print.Error(e);
            }
        }

        /// <summary>
        /// DeleteReAdd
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

                var indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs))
                {
                    return;
                }

                // Unlike Delete and Restore, DeleteReAdd runs without a confirmation dialog once
                // the key and selection pass their checks.
                DeleteCommand.DeleteReAdd(key, indexs);
            }
            catch (Exception e)
            {              
                LogService.Print.Error(e);
            }
        }

        /// <summary>
        /// Look
        /// </summary>
        internal void Look()
        {
        }

        /// <summary>
        /// Restore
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

                var indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs))
                {
                    return;
                }

                // The dialog asks whether to go on restoring the selected sublinks. Only Yes
                // reaches RestoreCommand.
                if (Pro.ExControls.Windows.MessageDialog.Show(
                    "这将还原所选的子链，是否继续？",
                    "提醒",
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    RestoreCommand.Restore(key, indexs);
                }
            }
            catch (Exception e)
            {
                LogService.Print.Error(e);
            }
        }

        /// <summary>
        /// Upload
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

                var indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs))
                {
                    return;
                }

                // Upload acts on every selected uuid in one call and asks for no confirmation.
                UploadCommand.UploadSublink(key, indexs);
            }
            catch (Exception e)
            {
                LogService.Print.Error(e);
            }
        }

        /// <summary>
        /// URL
        /// </summary>
        internal void URL()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs))
                {
                    return;
                }

                //获取URLEdit
                var viewer = Advanced.URLEdit.GetInstance();
                // URLEdit is obtained through GetInstance and shown for the Sublink data type. A
                // false ReturnResult means the user cancelled, and nothing is changed.
                viewer.ToShowDialog(EDataType.Sublink);
                if (!viewer.ReturnResult)
                {
                    return;
                }

                // The single edit model returned by the dialog is applied to all selected sublinks
                // in one URLEditSublink call.
                var model = viewer.ReturnData;
                URLEditCommand.URLEditSublink(key, indexs, model);
            }
            catch (Exception e)
            {               
                LogService.Print.Error(e);
            }
        }

        /// <summary>
        /// WordEdit
        /// </summary>
        internal void WordEdit()
        {
            if ("Yes".IsEquals("No"))
            {
                return;
            }

            try
            {
                //获取选择的唯一键
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                //获取选择的下标
                var indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs))
                {
                    return;
                }

                //获取WordEdit
                var viewer = Advanced.WordEdit.GetInstance();
                // WordEdit is obtained through GetInstance and opened for sublinks. A false
                // ReturnResult or null ReturnData ends the action without changes.
                viewer.ToShowDialog(EDataType.Sublink);
                if (!viewer.ReturnResult)
                {
                    return;
                }

                var data = viewer.ReturnData;
                if (data != null)
                {
                    // EditModel is cast to the model type matching EditType. A mismatched model
                    // throws InvalidCastException, which the catch logs, and an EditType outside
                    // these three cases does nothing.
                    switch (data.EditType)
                    {
                        case EWordEditType.Insert: WordEditCommand.WorkInsertSublink(key, indexs, (WordInsertEditModel)data.EditModel); break;
                        case EWordEditType.Replace: WordEditCommand.WordReplaceSublink(key, indexs, (WordReplaceEditModel)data.EditModel); break;
                        case EWordEditType.Delete: WordEditCommand.WorkDeleteSublink(key, indexs, (WordDeleteEditModel)data.EditModel); break;
                    }
                }
            }
            catch (Exception e)
            {                
                LogService.Print.Error(e);
            }
        }

        #endregion     

        #region SearchAction

        private void ComboBox_Search_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null key returns before the filter is touched. In that case the combo box
                // keeps showing the new choice even though it was not applied.
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                if (Control.comboBox_Search.SelectedItem != null)
                {
                    //获取选择的字段
                    var search = (ETemplateSearch)(Control.comboBox_Search.SelectedItem as CommonControlItem).Value;

                    // None turns the sublink template search off. Any other value is turned into a
                    // field name by GetAttachBinderData and set on FilterManager together with the
                    // enum value.
                    if (search == ETemplateSearch.None)
                    {
                        FilterManager.CloseTemplateSearch(EDataType.Sublink);
                    }
                    else
                    {
                        string searchField = search.GetAttachBinderData();
                        //设置Search字段
                        FilterManager.SetTemplateSearch(EDataType.Sublink, search, searchField);
                    }

                    if (key != null)
                    {
                        // This runs after either branch, so both closing and setting the search
                        // end by passing the key to MainManager.ToDisplayCenter.
                        MainManager.ToDisplayCenter(key);
                    }
                }
            }
            catch (Exception ex)
            {               
                LogService.Print.Error(ex);
            }
        }

        #endregion

        internal void SetCount(string value)
        {
            try
            {
                // The update is passed, with the control and DispatcherPriority.Normal, to
                // InvokeHelper, so callers off the UI thread can set the total count text.
                InvokeHelper.Invoke(Control, new Action(() =>
                {
                    Control.RecordCount.RecordCountTextStr = value;
                }), DispatcherPriority.Normal);
            }
            catch (Exception e)
            {              
                LogService.Print.Error(e);
            }
        }

        internal void SetSelectCount(string value)
        {
            try
            {
                // Works like SetCount but writes the selected-count text. The string is shown as
                // given, with no formatting or validation.
                InvokeHelper.Invoke(Control, new Action(() =>
                {
                    Control.RecordCount.SelectedCountTextStr = value;
                }), DispatcherPriority.Normal);
            }
            catch (Exception e)
            {               
                LogService.Print.Error(e);
            }
        }
    }
}
