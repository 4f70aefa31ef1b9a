/*
 * Connects the buttons, search combo box and record counter of a PhoneAction control to the
 * commands that act on phone records. Each button handler first asks CheckManager.ActionCheck and
 * then calls one action method. Each action reads the current DBKey through the GetKey delegate
 * and stops if it is null; all but Add and Paste also read the grid selection through
 * GetSelectedUuid and stop if CheckManager.SelectCheck rejects it. Both delegates are invoked
 * without a null check, so the owner must assign them before the first click or search change.
 * Exceptions are passed to LogManager.Error rather than rethrown, and the two Set methods update
 * the counter texts through InvokeHelper.
 */
using Pro.ExControls.Windows;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Editor.Application.Command;
using Editor.Application.Manager;
using Editor.Application.Operate.Advanced;
using Editor.Application.Selector;
using Editor.Domain;
using Editor.Domain.Common;
using CommEnum = Editor.Domain.CommEnum;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.Report;
using Pro.Common;

namespace Editor.Application.Operate.ActionPanel
{
    public class PhoneActionHelper
    {
        /// <summary>
        /// 界面调用获取当前选择的集合
        /// </summary>
        public Func<List<long>> GetSelectedUuid;


        /// <summary>
        /// 获取类型界面
        /// </summary>
        public Func<DBKey> GetKey;

        /// <summary>
        /// The control whose buttons, search combo box and record counter this helper drives; it is
        /// set once in the constructor and every method reads it.
        /// </summary>
        private PhoneAction _aControl;


        /// <summary>
        /// Stores the control and subscribes its events through Init; if wiring throws, the error
        /// is logged and the helper is left with only the handlers attached before the failure.
        /// </summary>
        public PhoneActionHelper(PhoneAction aControl)
        {
            try
            {
                this._aControl = aControl;
                Init();
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

        /// <summary>
        /// 初始化的UI设置
        /// </summary>
        private void Init()
        {
            try
            {
                // Every button is routed to a handler that checks CheckManager.ActionCheck before
                // running the matching action method.
                this._aControl.Button_Add.Click += this.Button_Add_Click;
                this._aControl.Button_Copy.Click += this.Button_Copy_Click;
                this._aControl.Button_Cut.Click += this.Button_Cut_Click;
                this._aControl.Button_Delete.Click += this.Button_Delete_Click;
                this._aControl.Button_DeleteReAdd.Click += this.Button_DeleteReAdd_Click;
                this._aControl.Button_Paste.Click += this.Button_Paste_Click;
                this._aControl.Button_Restore.Click += this.Button_Restore_Click;
                this._aControl.Button_Upload.Click += this.Button_Upload_Click;
                this._aControl.Button_WordEdit.Click += this.Button_WordEdit_Click;

                // Items in CommonDataSource.PhoneSearchSource are read through their Value and
                // Text members; the SelectionChanged handler later treats the Value as an
                // ETemplateSearch.
                this._aControl.comboBox_Search.SelectedValuePath = "Value";
                this._aControl.comboBox_Search.DisplayMemberPath = "Text";
                this._aControl.comboBox_Search.ItemsSource = CommonDataSource.PhoneSearchSource;
                // The first item is selected before SelectionChanged is subscribed, so this
                // initial selection applies no filter and triggers no redisplay.
                this._aControl.comboBox_Search.SelectedIndex = 0;
                this._aControl.comboBox_Search.SelectionChanged += this.comboBox_Search_SelectionChanged;

                // Starting texts for the counter; SetRecordCount and SetSelectedCount replace them
                // later in the same "0/0" and "(0)" shapes.
                this._aControl.RecordCount.RecordLabelStr = "第几条/共(总数):";
                this._aControl.RecordCount.RecordCountTextStr = "0/0";
                this._aControl.RecordCount.SelectedCountTextStr = "(0)";

            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }

        }

        private void Button_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // When ActionCheck returns false the click does nothing further and shows nothing from
            // this handler; every button handler below follows the same pattern.
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.Add();
        }

        private void Button_Copy_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.Copy();
        }

        private void Button_Cut_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.Cut();
        }

        private void Button_Delete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.Delete();
        }

        private void Button_DeleteReAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.DeleteReAdd();
        }

        private void Button_Export_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.Export();
        }

        private void Button_Paste_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.Paste();
        }

        private void Button_Restore_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.Restore();
        }

        private void Button_Upload_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.Upload();
        }

        private void Button_WordEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Manager.CheckManager.ActionCheck() == false)
            {
                return;
            }
            this.WordEdit();
        }


        /// <summary>
        /// 文档处理
        /// </summary>
        internal void Add()
        {
            try
            {
                // A null key means no data type is active, so nothing is added.
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                // Add takes the groups selected in the main tree, not the grid selection, and
                // passes that list unchanged to AddCommand.AddPhone.
                List<long> mainSelectGroupIndexs = MainManager.GetTreeSelectGroupIndex();
                AddCommand.AddPhone(key, mainSelectGroupIndexs);

            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }

        }




        /// <summary>
        /// 复制
        /// </summary>
        internal void Copy()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                // The grid selection is validated by CheckManager.SelectCheck, and a rejected
                // selection ends the copy.
                List<long> indexs = GetSelectedUuid();
                if (CheckManager.SelectCheck(indexs) == false)
                {
                    return;
                }

                // NeedID is set to false, and the filter is a new GridReportFilter holding the
                // current DeviceType, StartDate, EndDate and IsShowReport from
                // FilterManager.ReportFilter, not a reference to that shared object.
                ExportSelectModel ddSyncModel = new ExportSelectModel();
                ddSyncModel.Key = key;
                ddSyncModel.NeedID = false;

                ddSyncModel.ReportFilter = new GridReportFilter();
                ddSyncModel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                ddSyncModel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                ddSyncModel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                ddSyncModel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;

                CopyCutPasteCommand.Copy(key, indexs, ddSyncModel);
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

        /// <summary>
        /// 剪切
        /// </summary>
        internal void Cut()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                List<long> indexs = GetSelectedUuid();
                if (CheckManager.SelectCheck(indexs) == false)
                {
                    return;
                }

                // Cut builds the same model as Copy; the two differ only in calling
                // CopyCutPasteCommand.Cut.
                ExportSelectModel ddSyncModel = new ExportSelectModel();
                ddSyncModel.Key = key;
                ddSyncModel.NeedID = false;

                ddSyncModel.ReportFilter = new GridReportFilter();
                ddSyncModel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                ddSyncModel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                ddSyncModel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                ddSyncModel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;

                CopyCutPasteCommand.Cut(key, indexs, ddSyncModel);
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

        /// <summary>
        /// 粘贴
        /// </summary>
        internal void Paste()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }

                // Pasting goes ahead only when the stored model exists, holds phone data and has
                // at least one index; otherwise the method returns without any message.
                CopyCutPasteModel pasteModel = CopyCutPasteHelper.GetModel();
                if (pasteModel != null && pasteModel.DataType == CommEnum.EDataType.Phone && pasteModel.Indexs.Count > 0)
                {
                    List<long> planIndexs = MainManager.GetTreeSelectPlanIndex();
                    List<long> groupIndexs = MainManager.GetTreeSelectGroupIndex();
                    // With exactly one group selected in the main tree, the data is pasted
                    // straight into that group; with none, several, or a null list, the user picks
                    // a target group instead.
                    if (groupIndexs != null && groupIndexs.Count == 1)
                    {
                        CopyCutPasteCommand.Paste(key, groupIndexs[0], pasteModel);
                    }
                    else
                    {
                        GroupSelector selector = null;
                        // The group picker is limited to the single selected plan when exactly one
                        // is selected; otherwise it is opened with 0 as the plan index.
                        if (planIndexs != null && planIndexs.Count == 1)
                        {
                            selector = new GroupSelector(key, planIndexs[0]);
                        }
                        else
                        {
                            selector = new GroupSelector(key, 0);
                        }
                        selector.ShowDialog();
                        // Closing or cancelling the picker ends the paste without changing
                        // anything.
                        if (selector.ReturnResult == false)
                        {
                            return;
                        }
                        long uuid = selector.ReturnGroupuuid;
                        CopyCutPasteCommand.Paste(key, uuid, pasteModel);
                    }
                }
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        internal void Delete()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                List<long> indexs = GetSelectedUuid();
                if (CheckManager.SelectCheck(indexs) == false)
                {
                    return;
                }
                // Deletion runs only when the user answers Yes in the confirmation dialog.
                if (MessageDialog.Show("您确认要删除选中的项吗", "确认删除", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                {
                    DeleteCommand.Delete(key, indexs);
                }
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

        /// <summary>
        /// 删除并重新导入
        /// </summary>
        internal void DeleteReAdd()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                List<long> indexs = GetSelectedUuid();
                if (CheckManager.SelectCheck(indexs) == false)
                {
                    return;
                }
                // Unlike Delete and Restore, this goes straight to DeleteCommand.DeleteReAdd
                // without asking for confirmation.
                DeleteCommand.DeleteReAdd(key, indexs);
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }


        internal void Export()
        {
        }

        /// <summary>
        /// 恢复
        /// </summary>
        internal void Restore()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                List<long> indexs = GetSelectedUuid();
                if (CheckManager.SelectCheck(indexs) == false)
                {
                    return;
                }
                // Restore runs only when the user answers Yes in the confirmation dialog.
                if (MessageDialog.Show("您确认要恢复选中的项吗", "确认恢复", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                {
                    RestoreCommand.Restore(key, indexs);
                }

            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

        /// <summary>
        /// 上传文档
        /// </summary>
        internal void Upload()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                List<long> indexs = GetSelectedUuid();
                if (CheckManager.SelectCheck(indexs) == false)
                {
                    return;
                }
                // The key and the validated selection are passed unchanged to
                // UploadCommand.UploadFWSublink.
                UploadCommand.UploadFWSublink(key, indexs);
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        internal void WordEdit()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                List<long> indexs = GetSelectedUuid();
                if (CheckManager.SelectCheck(indexs) == false)
                {
                    return;
                }
                // The editor comes from WordEdit.GetInstance and is shown as a dialog for the
                // phone data type; a false ReturnResult means the user cancelled, and nothing is
                // changed.
                WordEdit wordEdit = Advanced.WordEdit.GetInstance();
                wordEdit.ToShowDialog(CommEnum.EDataType.Phone);
                if (wordEdit.ReturnResult == false)
                {
                    return;
                }
                WordEditModel model = wordEdit.ReturnData;
                // The edit type selects the command, and EditModel is cast to the model type for
                // that command; a mismatched model throws an InvalidCastException, which is
                // logged, and any other edit type does nothing.
                if (model != null)
                {
                    if (model.EditType == CommEnum.EWordEditType.Insert)
                    {
                        WordEditCommand.WorkInsertPhone(key, indexs, (WordInsertEditModel)model.EditModel);
                    }
                    else if (model.EditType == CommEnum.EWordEditType.Replace)
                    {
                        WordEditCommand.WordReplacePhone(key, indexs, (WordReplaceEditModel)model.EditModel);
                    }
                    else if (model.EditType == CommEnum.EWordEditType.Delete)
                    {
                        WordEditCommand.WorkDeletePhone(key, indexs, (WordDeleteEditModel)model.EditModel);
                    }
                }
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

        #region 查询条件

        /// <summary>
        /// 查询条件改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_Search_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A null key means no data type is active, so the change of search condition is
                // ignored and no filter is changed.
                DBKey key = GetKey();
                if (key == null)
                {
                    return;
                }
                if (this._aControl.comboBox_Search.SelectedItem != null)
                {
                    // The selected item is read as a CommonControlItem and its Value is cast to
                    // ETemplateSearch; an item of another type gives null, and the resulting
                    // exception is logged.
                    CommEnum.ETemplateSearch search = (CommEnum.ETemplateSearch)(this._aControl.comboBox_Search.SelectedItem as CommonControlItem).Value;
                    // None turns off template searching for phone data; any other value turns it
                    // on together with the string returned by GetAttachBinderData.
                    if (search == CommEnum.ETemplateSearch.None)
                    {
                        FilterManager.CloseTemplateSearch(CommEnum.EDataType.Phone);
                    }
                    else
                    {
                        string attachData = search.GetAttachBinderData();
                        FilterManager.SetTemplateSearch(CommEnum.EDataType.Phone, search, attachData);
                    }
                    if (key != null)
                    {
                        // Redisplays the data for the current key so that the new search condition
                        // is shown.
                        MainManager.ToDisplayCenter(key);
                    }
                }
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }
        #endregion

        /// <summary>
        /// 设置当前记录
        /// </summary>
        /// <param name="value"></param>
        internal void SetRecordCount(string value)
        {
            try
            {
                // The text is assigned inside InvokeHelper.Invoke on the control at Normal
                // dispatcher priority rather than directly, and is shown as given, e.g. "3/120"
                // for record 3 of 120.
                InvokeHelper.Invoke(this._aControl,()=> {

                    this._aControl.RecordCount.RecordCountTextStr = value;

                }, System.Windows.Threading.DispatcherPriority.Normal);
               
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }

        }

        /// <summary>
        /// 设置当前选中数量
        /// </summary>
        /// <param name="value"></param>
        internal void SetSelectedCount(string value)
        {
            try
            {
                // Same route as SetRecordCount, for the selected-count text, e.g. "(5)" when five
                // rows are selected.
                InvokeHelper.Invoke(this._aControl, () => {

                    this._aControl.RecordCount.SelectedCountTextStr = value;
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception err)
            {
                LogManager.Error(err);
            }
        }

    }
}
