/*
 * Connects the buttons of an idea action panel to handlers, and feeds search and record-count
 * state back to the panel. Each action first reads the product-library key through the GetKey
 * delegate. Most actions then read the selected idea ids through GetSelectedUuid and pass key, ids
 * and any dialog result to a command class. Both delegates are public fields that the owner must
 * assign before the first click; if one is still null, the call throws, and the handler's catch
 * logs it. Each method body catches exceptions and logs them to MainManager.CommLog. Choosing a
 * search option updates FilterManager and redisplays the data, and SetRecordCount and
 * SetSelectedCount update the record labels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Editor.Domain.CommEnum;
using Editor.Application.Selector;
using Pro.Common;
using Microsoft.Win32;
using Editor.Application.Command;
using Editor.Domain.Common;
using System.Windows.Threading;
using Pro.ServicesAPI;
using Pro.ServicesAPI.Model;
using Pro.ExControls.UserControls;
using Pro.ExControls.Windows;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.Report;
using Editor.Application.Manager;
namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// IdeaAction.xaml 的交互逻辑
    /// </summary>
    public partial class IdeaAction : UserControl
    {
        public IdeaAction()
        {
            // Creates the named elements (Button_Add, comboBox_Search, RecordCount and the rest)
            // that IdeaActionHelper reaches; before this call those fields are null.
            InitializeComponent();
        }

    }

    /// <summary>
    /// Holds the behaviour for one IdeaAction panel, so the control's code-behind stays free of
    /// logic. It is built once per panel, and the owner supplies the selection and key through the
    /// two delegate fields.
    /// </summary>
    public class IdeaActionHelper
    {
        /// <summary>
        /// 获取选择的Uuid(思路)
        /// </summary>
        public Func<List<long>> GetSelectedUuid;
        /// <summary>
        /// 获取产品库
        /// </summary>
        public Func<DBKey> GetKey;

        /// <summary>
        /// The panel whose buttons, search combo and record labels are bound and updated; it is set
        /// once in the constructor.
        /// </summary>
        private IdeaAction actionControl;

        /// <summary>
        /// 绑定按钮控件
        /// </summary>
        /// <param name="aControl"></param>
        public IdeaActionHelper(IdeaAction aControl)
        {
            try
            {
                // Stored before binding, because BindControls and every handler reach the panel's
                // elements through this field.
                actionControl = aControl;
                
                // Binding only attaches handlers and does not call GetKey or GetSelectedUuid, so
                // those delegates may be assigned after construction.
                BindControls();
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// Attaches one click handler per button and sets up the search combo and the record-count
        /// labels.
        /// </summary>
        private void BindControls()
        {
            try
            {
                //按钮绑定
                actionControl.Button_Add.Click += (a, b) => { if (CheckManager.ActionCheck()) Add(); };
                // Each click first asks CheckManager.ActionCheck and skips the action when it
                // returns false; that call sits outside the action's own try block.
                actionControl.Button_Copy.Click += (a, b) => { if (CheckManager.ActionCheck()) Copy(); };
                actionControl.Button_Cut.Click += (a, b) => { if (CheckManager.ActionCheck()) Cut(); };
                actionControl.Button_Delete.Click += (a, b) => { if (CheckManager.ActionCheck()) Delete(); };
                // The delete-and-re-add button is routed to DeleteCompletely, which calls
                // DeleteCommand.DeleteReAdd.
                actionControl.Button_DeleteReAdd.Click += (a, b) => { if (CheckManager.ActionCheck()) DeleteCompletely(); };
                actionControl.Button_Export.Click += (a, b) => { if (CheckManager.ActionCheck()) Export(); };
                actionControl.Button_Paste.Click += (a, b) => { if (CheckManager.ActionCheck()) Paste(); };
                actionControl.Button_Restore.Click += (a, b) => { if (CheckManager.ActionCheck()) Restore(); };
                actionControl.Button_Upload.Click += (a, b) => { if (CheckManager.ActionCheck()) Upload(); };
                actionControl.Button_URL.Click += (a, b) => { if (CheckManager.ActionCheck()) EditUrl(); };
                actionControl.Button_WordEdit.Click += (a, b) => { if (CheckManager.ActionCheck()) EditWord(); };
                // Items are read through their Value and Text members;
                // ComboBoxSearch_SelectionChanged later casts the selected item to
                // CommonControlItem and its Value to ETemplateSearch.
                actionControl.comboBox_Search.SelectedValuePath = "Value";
                actionControl.comboBox_Search.DisplayMemberPath = "Text";
                actionControl.comboBox_Search.ItemsSource = CommonDataSource.IdeaSearchSource;
                // The first item is selected before the SelectionChanged handler is attached
                // below, so this initial selection does not run a search or call GetKey.
                actionControl.comboBox_Search.SelectedIndex = 0;
                actionControl.comboBox_Search.SelectionChanged += new SelectionChangedEventHandler(ComboBoxSearch_SelectionChanged);

                // The "000" texts are placeholders until SetRecordCount and SetSelectedCount write
                // real values.
                actionControl.RecordCount.RecordLabelStr = "记录总数";
                actionControl.RecordCount.RecordCountTextStr = "000";
                actionControl.RecordCount.SelectedCountTextStr = "000";
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }
        /// <summary>
        /// 增加
        /// </summary>
        internal void Add()
        {
            try
            {
                // A null key ends the action silently; every action here begins with this guard.
                DBKey key = GetKey();
                if (key == null)
                    return;
                // The new idea is placed using the tree's selected group ids, passed on as-is
                // whether the list holds one id, several or none.
                List<long> selectGroupIndex = MainManager.GetTreeSelectGroupIndex();
                AddCommand.AddIdea(key, selectGroupIndex);
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// 黏贴
        /// </summary>
        internal void Paste()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                    return;
                // Pasting proceeds only when the stored clipboard model holds ideas with at least
                // one index; otherwise the method returns without a message.
                CopyCutPasteModel model = CopyCutPasteHelper.GetModel();
                if (model != null && model.DataType == EDataType.Idea && model.Indexs.Count > 0)
                {
                    List<long> selectedPlanId = MainManager.GetTreeSelectPlanIndex();
                    List<long> selectedGroupId = MainManager.GetTreeSelectGroupIndex();
                    // Exactly one selected group is pasted into directly; a null list, an empty
                    // list or several groups fall through to a group picker.
                    if (selectedGroupId != null && selectedGroupId.Count == 1)
                    {
                        CopyCutPasteCommand.Paste(key, selectedGroupId[0], model);
                    }
                    else
                    {
                        GroupSelector selector = null;
                        // With exactly one selected plan, the picker is opened for that plan;
                        // otherwise plan id 0 is passed.
                        if (selectedPlanId != null && selectedPlanId.Count == 1)
                        {
                            selector = new GroupSelector(key, selectedPlanId[0]);
                        }
                        else
                        {
                            selector = new GroupSelector(key, 0);
                        }
                        selector.ShowDialog();
                        // Closing the picker without a result cancels the paste.
                        if (!selector.ReturnResult)
                            return;
                        long groupId = selector.ReturnGroupuuid;
                        CopyCutPasteCommand.Paste(key, groupId, model);
                    }
                }
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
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
                    return;
                List<long> selectUuid = GetSelectedUuid();
                // SelectCheck decides whether the selection is usable; when it returns false the
                // action stops.
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                // The copy model gets a fresh GridReportFilter filled from the four current
                // FilterManager.ReportFilter values, rather than a reference to that shared filter
                // object.
                ExportSelectModel model = new ExportSelectModel();
                model.Key = key;
                // NeedID is false for copy and cut, whereas Export sets it to true.
                model.NeedID = false;
                model.ReportFilter = new GridReportFilter();
                model.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                model.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                model.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                model.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;
                CopyCutPasteCommand.Copy(key, selectUuid, model);
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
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
                    return;
                List<long> selectUuid = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                ExportSelectModel model = new ExportSelectModel();
                model.Key = key;
                model.NeedID = false;
                model.ReportFilter = new GridReportFilter();
                model.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                model.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                model.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                model.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;
                // Built the same way as in Copy; only the command called differs.
                CopyCutPasteCommand.Cut(key, selectUuid, model);
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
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
                    return;
                List<long> selectUuid = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                // Deletion runs only when the user answers Yes; any other answer leaves the ideas
                // unchanged.
                if (MessageDialog.Show("确定要删除选择的思路吗？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    DeleteCommand.Delete(key, selectUuid);
                }
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// 彻底删除
        /// </summary>
        internal void DeleteCompletely()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                    return;
                List<long> selectUuid = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                // Unlike Delete and Restore, this path shows no confirmation before calling the
                // command.
                DeleteCommand.DeleteReAdd(key, selectUuid);
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// 导出(思路)
        /// </summary>
        internal void Export()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                    return;
                List<long> selectUuid = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                SaveFileDialog downLoad = new SaveFileDialog();
                // The dialog opens on the desktop, and the suggested file name is the current
                // account name plus a timestamp, for example "name_" followed by the formatted
                // date and time.
                downLoad.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                downLoad.FileName = MainManager.CurrentUser.AccountName + "_" + DateTime.Now.ToString("yyyy年MM月dd日hh時mm分ss秒");
                downLoad.DefaultExt = ".xls";
                downLoad.Filter = "EXCEL 文档 (.xls)|*.xls";
                downLoad.RestoreDirectory = true;
                // ShowDialog returns a nullable bool, so a cancel (false) or a null result skips
                // the export.
                if (downLoad.ShowDialog() == true)
                {
                    ExportSelectModel model = new ExportSelectModel();
                    // The path chosen in the dialog travels in the model, together with the same
                    // filter copy used by Copy and Cut.
                    model.FilePath = downLoad.FileName;
                    model.Key = key;
                    model.NeedID = true;
                    model.ReportFilter = new GridReportFilter();
                    model.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                    model.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                    model.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                    model.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;
                    ExportCommand.DoExportIdeasCsv(key, selectUuid, model);
                }
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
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
                    return;
                List<long> selectUuid = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                // Restore runs only after the user confirms with Yes.
                if (MessageDialog.Show("确定要恢复选择(勾选)的思路吗？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    RestoreCommand.Restore(key, selectUuid);
                }
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        internal void Upload()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                    return;
                List<long> selectUuid = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                // No confirmation is shown; the selected ids go straight to the upload command.
                UploadCommand.UploadIdea(key, selectUuid);
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// URL编辑
        /// </summary>
        internal void EditUrl()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                    return;
                List<long> selectUuid = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                // The URL editor is obtained through its static GetInstance and shown for ideas;
                // if it returns without ReturnResult set, nothing is changed.
                var view = Operate.Advanced.URLEdit.GetInstance();
                view.ToShowDialog(EDataType.Idea);
                if (!view.ReturnResult)
                    return;
                // The edit settings come from the dialog's ReturnData and are applied to every
                // selected idea.
                URLEditModel model = view.ReturnData;
                URLEditCommand.URLEditIdea(key, selectUuid, model);
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// 文字编辑
        /// </summary>
        internal void EditWord()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                    return;
                List<long> selectUuid = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selectUuid))
                    return;
                // The word editor is obtained the same way as the URL editor, and a false
                // ReturnResult ends the action.
                var view = Operate.Advanced.WordEdit.GetInstance();
                view.ToShowDialog(EDataType.Idea);
                if (!view.ReturnResult)
                    return;
                WordEditModel model = view.ReturnData;
                // A null model does nothing; otherwise EditType chooses the command, and EditModel
                // is cast to the matching subtype.
                if (model != null)
                {
                    switch (model.EditType)
                    {
                        case EWordEditType.Insert:
                            // If EditModel is not a WordInsertEditModel, this cast throws
                            // InvalidCastException, which the catch below logs.
                            WordEditCommand.WorkInsertIdea(key, selectUuid, (WordInsertEditModel)model.EditModel);
                            break;
                        case EWordEditType.Replace:
                            WordEditCommand.WordReplaceIdea(key, selectUuid, (WordReplaceEditModel)model.EditModel);
                            break;
                        case EWordEditType.Delete:
                            WordEditCommand.WorkDeleteIdea(key, selectUuid, (WordDeleteEditModel)model.EditModel);
                            break;
                        // Any other edit type falls through without calling a command.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void ComboBoxSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DBKey key = GetKey();
                if (key == null)
                    return;
                // When the selection is cleared, SelectedItem is null and no filter change is
                // made.
                if (actionControl.comboBox_Search.SelectedItem != null)
                {
                    ETemplateSearch search = (ETemplateSearch)(actionControl.comboBox_Search.SelectedItem as CommonControlItem).Value;
                    // The None option closes template search for ideas. Any other option is sent
                    // to FilterManager with the string attached to that enum value through
                    // GetAttachBinderData.
                    if (search == ETemplateSearch.None)
                    {
                        FilterManager.CloseTemplateSearch(EDataType.Idea);
                    }
                    else
                    {
                        string searchStr = search.GetAttachBinderData();
                        FilterManager.SetTemplateSearch(EDataType.Idea, search, searchStr);
                    }
                    // After the filter changes, the display for this key is refreshed through
                    // MainManager.ToDisplayCenter.
                    if (key != null)
                        MainManager.ToDisplayCenter(key);
                }
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// Updates the total-record label by passing the assignment to InvokeHelper.Invoke with
        /// actionControl and Normal dispatcher priority, instead of setting the property directly.
        /// </summary>
        internal void SetRecordCount(string value)
        {
            try
            {
                InvokeHelper.Invoke(actionControl, () =>
                {
                    actionControl.RecordCount.RecordCountTextStr = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }

        /// <summary>
        /// Updates the selected-count label the same way, through InvokeHelper.Invoke with
        /// actionControl and Normal priority.
        /// </summary>
        internal void SetSelectedCount(string value)
        {
            try
            {
                InvokeHelper.Invoke(actionControl, () =>
                {
                    actionControl.RecordCount.SelectedCountTextStr = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MainManager.CommLog.Print.Error(ex);
            }
        }
    }
}
