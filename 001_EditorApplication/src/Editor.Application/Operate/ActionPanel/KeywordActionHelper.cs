/*
 * Connects the buttons and search box of a KeywordAction panel to keyword operations. Each button
 * click must first pass CheckManager.ActionCheck. The operation it runs then reads the current
 * DBKey through GetKey and, for most operations, the selected ids through GetSelectedUuid. It
 * checks them and passes the work, sometimes with a dialog's result, to a command class.
 * Exceptions inside each operation are logged through LogHelper and not rethrown, so a failed
 * operation leaves the panel usable. SetCountText and SetSelectedCountText push count strings into
 * the panel's record counter from any caller.
 */
using Editor.Application.Command;
using Editor.Application.Manager;
using Editor.Application.Operate.Advanced;
using Editor.Application.Selector;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.Report;
using Editor.Domain.CommEnum;
using Microsoft.Win32;
using Pro.Common;
using Pro.ExControls.Windows;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// Holds no keyword data of its own; every operation reads the key, selection and filter state
    /// fresh from its delegates and the shared managers each time it runs.
    /// </summary>
    public class KeywordActionHelper
    {
        /// <summary>
        /// Supplied by the owning code; its list is passed to CheckManager.SelectCheck by every
        /// operation that acts on selected items, and that operation returns early if the check
        /// fails.
        /// </summary>
        public Func<List<long>> GetSelectedUuid;
        /// <summary>
        /// Called first in every operation; a null result makes the operation return without doing
        /// anything. If the delegate itself is unassigned, the call throws inside the operation's
        /// try and is only logged.
        /// </summary>
        public Func<DBKey> GetKey;

        /// <summary>
        /// The panel whose buttons, search combo box and RecordCount display this helper drives.
        /// </summary>
        private KeywordAction UIBase;

        /// <summary>
        /// A failure while wiring is logged, not thrown, so the helper can exist with only some of
        /// its handlers attached.
        /// </summary>
        public KeywordActionHelper(KeywordAction aControl)
        {
            try
            {
                UIBase = aControl;

                // UIBase must be assigned before this call, because InitEventHandler reaches every
                // control through it.
                InitEventHandler();
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        private void InitEventHandler()
        {
            // With EnableKeyword off, no handler is attached and the combo box is left unfilled,
            // so the buttons do nothing through this helper. The internal methods can still be
            // called directly, which is why several of them recheck the flag.
            if (AppConfig.EnableKeyword)
            {
                try
                {
                    //按鈕Click事件
                    UIBase.Button_Add.Click += new RoutedEventHandler(Add_Click);
                    UIBase.Button_Copy.Click += new RoutedEventHandler(Copy_Click);
                    UIBase.Button_Cut.Click += new RoutedEventHandler(Cut_Click);
                    UIBase.Button_Delete.Click += new RoutedEventHandler(Delete_Click);
                    UIBase.Button_DeleteReAdd.Click += new RoutedEventHandler(DeleteReAdd_Click);
                    UIBase.Button_Export.Click += new RoutedEventHandler(Export_Click);
                    UIBase.Button_Paste.Click += new RoutedEventHandler(Paste_Click);
                    UIBase.Button_Price.Click += new RoutedEventHandler(Price_Click);
                    UIBase.Button_Restore.Click += new RoutedEventHandler(Restore_Click);
                    UIBase.Button_Upload.Click += new RoutedEventHandler(Upload_Click);
                    UIBase.Button_URL.Click += new RoutedEventHandler(URL_Click);
                    UIBase.Button_WordEdit.Click += new RoutedEventHandler(WordEdit_Click);

                    //搜尋下拉框
                    this.UIBase.comboBox_Search.SelectedValuePath = "Value";
                    this.UIBase.comboBox_Search.DisplayMemberPath = "Text";
                    this.UIBase.comboBox_Search.ItemsSource = CommonDataSource.KeywordSearchSource;
                    // This is set before the SelectionChanged subscription below, so choosing the
                    // first entry here does not run the search handler or refresh the display
                    // while the panel is being set up.
                    this.UIBase.comboBox_Search.SelectedIndex = 0;
                    this.UIBase.comboBox_Search.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(comboBox_Search_SelectionChanged);

                    //計數顯示標題
                    this.UIBase.RecordCount.RecordLabelStr = "关键词计数：";
                    this.UIBase.RecordCount.RecordCountTextStr = "0";
                    this.UIBase.RecordCount.SelectedCountTextStr = "0";
                }
                catch (Exception ex)
                {
                    LogHelper.Print.Error(ex);
                }
            }
        }

        /// <summary>
        /// Every click handler in this class follows this shape: if ActionCheck returns false, the
        /// click is dropped before the operation runs.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Add();
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Copy();
        }

        private void Cut_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Cut();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Delete();
        }

        private void DeleteReAdd_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            DeleteReAdd();
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Export();
        }

        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Paste();
        }

        private void Price_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Price();
        }

        private void Restore_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Restore();
        }

        private void Upload_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            Upload();
        }

        private void URL_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            URL();
        }

        private void WordEdit_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckManager.ActionCheck())
            {
                return;
            }

            WordEdit();
        }

        /// <summary>
        /// Adds under the groups currently selected in the tree, not under GetSelectedUuid's
        /// selection, and with no SelectCheck, so an empty or null group list goes to AddKeyword
        /// unchecked.
        /// </summary>
        internal void Add()
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var indexs = MainManager.GetTreeSelectGroupIndex();
                AddCommand.AddKeyword(key, indexs, false);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Builds an ExportSelectModel with NeedID false. Its filter is a new GridReportFilter
        /// whose four fields are assigned one by one from FilterManager.ReportFilter, so the model
        /// does not share the manager's filter object.
        /// </summary>
        internal void Copy()
        {
            if (!AppConfig.EnableKeyword)
            {
                return;
            }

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

                ExportSelectModel model = new ExportSelectModel();
                model.Key = key;
                model.NeedID = false;
                model.ReportFilter = new GridReportFilter();
                model.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                model.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                model.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                model.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;

                CopyCutPasteCommand.Copy(key, indexs, model);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Acts only when the stored model holds keyword data with at least one index. Anything
        /// else, including a null model, ends the method with no message.
        /// </summary>
        internal void Paste()
        {
            if (!AppConfig.EnableKeyword)
            {
                return;
            }

            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                var model = CopyCutPasteHelper.GetModel();
                if (model != null && model.DataType == EDataType.Keyword && model.Indexs.Count > 0)
                {
                    List<long> planIds = MainManager.GetTreeSelectPlanIndex();
                    List<long> groupIds = MainManager.GetTreeSelectGroupIndex();

                    //如果有选中一个组，则粘贴到该组下面
                    if (groupIds != null && groupIds.Count == 1)
                    {
                        CopyCutPasteCommand.Paste(key, groupIds[0], model);
                    }
                    else
                    {
                        GroupSelector select = null;

                        //如果有选中计划，则只弹出该计划下的组
                        if (planIds != null && planIds.Count == 1)
                        {
                            select = new GroupSelector(key, planIds[0]);
                        }
                        else //没选择计划则弹出所有组
                        {
                            select = new GroupSelector(key, 0);
                        }

                        // Opens the group selector as a modal dialog, so the paste waits here
                        // until the user closes it.
                        select.ShowDialog();

                        // Closing the selector without a result cancels the paste, and nothing is
                        // written.
                        if (!select.ReturnResult)
                        {
                            return;
                        }

                        long toGrouId = select.ReturnGroupuuid;

                        CopyCutPasteCommand.Paste(key, toGrouId, model);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Builds the model exactly as Copy does; only the command called at the end differs.
        /// </summary>
        internal void Cut()
        {
            if (!AppConfig.EnableKeyword)
            {
                return;
            }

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

                ExportSelectModel model = new ExportSelectModel();
                model.Key = key;
                model.NeedID = false;
                model.ReportFilter = new GridReportFilter();
                model.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                model.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                model.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                model.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;

                CopyCutPasteCommand.Cut(key, indexs, model);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Deletion runs only when the user answers Yes; No or closing the dialog leaves the
        /// selection untouched.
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

                if (MessageDialog.Show("这将删除所选的关键词，是否继续？", "提醒", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    DeleteCommand.Delete(key, indexs);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Unlike Delete, this passes the selection straight to DeleteCommand.DeleteReAdd with no
        /// confirmation dialog.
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

                DeleteCommand.DeleteReAdd(key, indexs);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// The key and selection are checked before the save dialog opens, so a failed check
        /// returns without ever showing it.
        /// </summary>
        internal void Export()
        {
            if (!AppConfig.EnableKeyword)
            {
                return;
            }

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

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // The suggested name is the current account name, an underscore, then the local
                // date as yyyyMMdd, such as "name_" followed by eight digits.
                dialog.FileName = MainManager.CurrentUser.AccountName  + "_"+ DateTime.Now.ToString("yyyyMMdd");
                dialog.DefaultExt = ".xlsx";
                dialog.Filter = @"Excel2010文件|*.xlsx";
                dialog.RestoreDirectory = true;

                // SaveFileDialog.ShowDialog returns bool?, and comparing with true treats both
                // false and null as a cancel.
                if (dialog.ShowDialog() == true)
                {
                    ExportSelectModel model = new ExportSelectModel();
                    model.FilePath = dialog.FileName;
                    model.Key = key;
                    // Unlike Copy and Cut, this sets NeedID to true, and it also sets FilePath
                    // from the chosen file name.
                    model.NeedID = true;
                    model.ReportFilter = new GridReportFilter();
                    model.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                    model.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                    model.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                    model.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;
                    ExportCommand.DoExportKeywordsCsv(key, indexs, model);
                }    
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Gets the editor through URLEdit.GetInstance and opens it for keyword data. Only a true
        /// ReturnResult lets its ReturnData reach URLEditCommand, together with the key and
        /// selection read before the dialog.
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

                URLEdit select = URLEdit.GetInstance();
                // ReturnResult and ReturnData are read right after this call, so the rest of the
                // method depends on the editor having been closed by then.
                select.ToShowDialog(EDataType.Keyword);

                if (!select.ReturnResult)
                {
                    return;
                }

                URLEditModel model = select.ReturnData;
                URLEditCommand.URLEditKeyword(key, indexs, model);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Same flow as URL: select check, then the PriceEdit dialog, then PriceEditCommand.ToEdit
        /// only when ReturnResult is true. ToShowDialog takes no data type here.
        /// </summary>
        internal void Price()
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

                PriceEdit select = PriceEdit.GetInstance();
                select.ToShowDialog();

                if (!select.ReturnResult)
                {
                    return;
                }

                PriceEditModel model = select.ReturnData;
                PriceEditCommand.ToEdit(key, indexs, model);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Like Delete, this needs a Yes in the confirmation dialog before RestoreCommand runs.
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

                if (MessageDialog.Show("这将恢复所选的关键词，确定要恢复吗？", "提醒", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    RestoreCommand.Restore(key, indexs);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Sends the selected ids to UploadCommand with no dialog or confirmation once the key and
        /// selection checks pass.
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

                UploadCommand.UploadKeyword(key, indexs);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Sends the editor's result to one of three commands by EditType. EditModel is cast to the
        /// matching concrete model, so a model of the wrong type throws InvalidCastException, which
        /// is caught and logged. A null model or any other EditType does nothing.
        /// </summary>
        internal void WordEdit()
        {
            if (!AppConfig.EnableKeyword)
            {
                return;
            }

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

                // The full namespace is needed because this method is also named WordEdit, and the
                // bare name would resolve to the method.
                WordEdit select = Editor.Application.Operate.Advanced.WordEdit.GetInstance();
                select.ToShowDialog(EDataType.Keyword);

                if (!select.ReturnResult)
                {
                    return;
                }

                WordEditModel model = select.ReturnData;

                if (model != null)
                {
                    switch (model.EditType)
                    {
                        case EWordEditType.Insert:
                            WordEditCommand.WorkInsertKeyword(key, indexs, (WordInsertEditModel)model.EditModel);
                            break;
                        case EWordEditType.Replace:
                            WordEditCommand.WordReplaceKeyword(key, indexs, (WordReplaceEditModel)model.EditModel);
                            break;
                        case EWordEditType.Delete:
                            WordEditCommand.WorkDeleteKeyword(key, indexs, (WordDeleteEditModel)model.EditModel);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Runs when the user changes the search box. With a null key or no selected item, nothing
        /// changes. An item that is not a CommonControlItem makes the as cast yield null, and the
        /// following Value access throws, which is logged.
        /// </summary>
        void comboBox_Search_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                var key = GetKey();
                if (key == null)
                {
                    return;
                }

                if (UIBase.comboBox_Search.SelectedItem != null)
                {
                    ETemplateSearch search = (ETemplateSearch)(UIBase.comboBox_Search.SelectedItem as CommonControlItem).Value;

                    // None turns off the keyword template search. Any other value reads its search
                    // word from GetAttachBinderData and sets the search with that word.
                    if (search == ETemplateSearch.None)
                    {
                        FilterManager.CloseTemplateSearch(EDataType.Keyword);
                    }
                    else
                    {
                        string word = search.GetAttachBinderData();
                        FilterManager.SetTemplateSearch(EDataType.Keyword, search, word);
                    }

                    if (key != null)
                    {
                        // Refreshes the display for the current key after the filter change, so
                        // the new search takes effect.
                        MainManager.ToDisplayCenter(key);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Passes the assignment to InvokeHelper.Invoke with the panel and
        /// DispatcherPriority.Normal instead of setting the text directly, so callers do not touch
        /// RecordCount themselves. Errors from the call are logged.
        /// </summary>
        internal void SetCountText(string value)
        {
            try
            {
                InvokeHelper.Invoke(UIBase, () =>
                {
                    UIBase.RecordCount.RecordCountTextStr = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        /// <summary>
        /// Same routing as SetCountText, but it updates the selected-count text instead of the
        /// total.
        /// </summary>
        internal void SetSelectedCountText(string value)
        {
            try
            {
                InvokeHelper.Invoke(UIBase, () =>
                {
                    UIBase.RecordCount.SelectedCountTextStr = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }
    }
}
