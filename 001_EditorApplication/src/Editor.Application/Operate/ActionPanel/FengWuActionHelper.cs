using Editor.Application.Command;
using Editor.Application.Manager;
using Editor.Application.Operate.Advanced;
using Editor.Application.Selector;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.FWEdit;
using Editor.Domain.Common.Report;
using Editor.Domain.CommEnum;
using Pro.Common;
using Pro.ExControls.Windows;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// 飞捷word模板动作控件事件辅助类
    /// </summary>
    public class FengWuActionHelper
    {
        public Func<List<long>> GetSelectedUuid;

        public Func<DBKey> GetKey;

        private FengWuAction mControl;

        public FengWuActionHelper(FengWuAction aControl)
        {
            try
            {
                mControl = aControl;
                Init();
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }
       
        private void Init()
        {
#if V10
#else
            try
            {
               
                //组操作
                mControl.Button_Windows_Add.Click += Button_Add_Click;
                mControl.Button_Guides_Add.Click += Button_AddGuide_Click;
                mControl.Button_Links_Add.Click += Button_AddLink_Click;
                mControl.Button_Lists_Add.Click += Button_AddList_Click;
                mControl.Button_Copy.Click += Button_Copy_Click;
                mControl.Button_Cut.Click += Button_Cut_Click;
                mControl.Button_Delete.Click += Button_Delete_Click;
                mControl.Button_DeleteReAdd.Click += Button_DeleteAndAdd_Click;
                mControl.Button_Paste.Click += Button_Paste_Click;
                mControl.Button_Restore.Click += Button_Restore_Click;
                mControl.Button_Upload.Click += Button_Upload_Click;
                //高级编辑
                mControl.Button_WordEdit.Click += Button_WordEdit_Click;
                mControl.Button_URL.Click += Button_URL_Click;
                mControl.Button_Image.Click += Button_Image_Click;
                //搜索控件
                mControl.comboBox_Search.SelectedValuePath = "Value";
                mControl.comboBox_Search.DisplayMemberPath = "Text";
                mControl.comboBox_Search.ItemsSource = CommonDataSource.FengWuSearchSource;
                mControl.comboBox_Search.SelectedIndex = 0;
                mControl.comboBox_Search.SelectionChanged += Cbx_Search_SelectionChanged;
                mControl.RecordCount.RecordLabelStr = "记录数：";
                mControl.RecordCount.RecordCountTextStr = "0";
                mControl.RecordCount.SelectedCountTextStr = "0";


                
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
#endif
        }
#region 按钮处理
        /// <summary>
        /// 组操作
        /// </summary>
        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            AddGroup();
#endif
        }

        private void Button_AddGuide_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            AddGuide();
#endif
        }

        private void Button_AddLink_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            AddLink();
#endif
        }

        private void Button_AddList_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            AddList();
#endif
        }

        private void Button_Copy_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            Copy();
#endif
        }

        private void Button_Cut_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            Cut();
#endif
        }

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            Delete();
#endif
        }

        private void Button_DeleteAndAdd_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            DeleteAndAdd();
#endif
        }

        private void Button_Paste_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            Paste();
#endif
        }

        private void Button_Restore_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            Restore();
#endif
        }

        private void Button_Upload_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            Upload();
#endif
        }

        private void Button_Image_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            ImageEdit();
#endif
        }

        private void Button_URL_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            URLEdit();
#endif
        }

        private void Button_WordEdit_Click(object sender, RoutedEventArgs e)
        {
#if V10
#else
            if (!CheckManager.ActionCheck())
            {
                return;
            }
            WordEdit();
#endif
        }
#endregion

#region 飞捷模板方法

        /// <summary>
        /// 组操作
        /// </summary>
        internal void AddGroup()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> lGroup = MainManager.GetTreeSelectGroupIndex();
                
                AddCommand.AddFengWuWindows(key, lGroup);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        internal void AddGuide()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> lGroup = MainManager.GetTreeSelectGroupIndex();
                AddCommand.AddFengWuGuides(key, lGroup);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        internal void AddLink()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> lGroup = MainManager.GetTreeSelectGroupIndex();
                AddCommand.AddFengWuLinks(key, lGroup);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        internal void AddList()
        {
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> lGroup = MainManager.GetTreeSelectGroupIndex();
                AddCommand.AddFengWuLists(key, lGroup);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

        internal void Paste()
		{
#if V10
#else
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                CopyCutPasteModel cmodel = CopyCutPasteHelper.GetModel();
                if (cmodel != null && cmodel.DataType == EDataType.FengWu && cmodel.Indexs.Count > 0)
                {
                    List<long> listIndex = MainManager.GetTreeSelectPlanIndex();
                    List<long> lGroup = MainManager.GetTreeSelectGroupIndex();
                    if (lGroup != null && lGroup.Count == 1)
                    {
                        CopyCutPasteCommand.Paste(key, lGroup[0], cmodel);
                    }
                    else
                    {
                        GroupSelector selector = null;
                        if (listIndex != null && listIndex.Count == 1)
                        {
                            selector = new GroupSelector(key, listIndex[0]);
                        }
                        else
                        {
                            selector = new GroupSelector(key, 0);
                        }
                        selector.ShowDialog();
                        if (selector.ReturnResult)
                        {
                            long gId = selector.ReturnGroupuuid;
                            CopyCutPasteCommand.Paste(key, gId, cmodel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
#endif
        }

		internal void Copy()
		{
#if V10
#else
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
                ExportSelectModel selectModel = new ExportSelectModel();
                selectModel.Key = key;
                selectModel.NeedID = false;
                selectModel.ReportFilter = new GridReportFilter();
                selectModel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                selectModel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                selectModel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                selectModel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;
                CopyCutPasteCommand.Copy(key, indexs, selectModel);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
#endif
        }

		internal void Cut()
		{
#if V10
#else
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
                ExportSelectModel selectModel = new ExportSelectModel();
                selectModel.Key = key;
                selectModel.NeedID = false;
                selectModel.ReportFilter = new GridReportFilter();
                selectModel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                selectModel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                selectModel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                selectModel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;
                CopyCutPasteCommand.Cut(key, indexs, selectModel);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
#endif
        }

		internal void Delete()
		{
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
                MessageBoxResult result = MessageDialog.Show(ConstValue.MSG_DELETE_NOT_RESTORE, "提示", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    DeleteCommand.Delete(key, indexs);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

		internal void DeleteAndAdd()
		{
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
#if V10
#else
                DeleteCommand.DeleteReAdd(key, indexs);
#endif
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

		internal void Restore()
		{
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
                MessageBoxResult result = MessageDialog.Show(ConstValue.MSG_RESTORE_COVER, "提示", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    RestoreCommand.Restore(key, indexs);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

		internal void Upload()
		{
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
                UploadCommand.UploadFWIdea(key, indexs);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }

		internal void URLEdit()
		{
#if V10
#else
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
                FengWuURLEdit edit = FengWuURLEdit.GetInstance();
                edit.ToShowDialog();
                if (!edit.ReturnResult)
                {
                    return;
                }
                FWURLEditModel editModel = edit.ReturnData;
                URLEditCommand.URLEditFWIdea(key, indexs, editModel);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
#endif
        }

		internal void ImageEdit()
		{
#if V10
#else
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
                FengWuImageEdit edit = FengWuImageEdit.GetInstance();
                edit.ToShowDialog(key);
                if (!edit.ReturnResult)
                {
                    return;
                }
                FWImageEditModel editModel = edit.ReturnData;
                ImageEditCommand.FWImageEdit(key, indexs, editModel);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
#endif
        }

		internal void WordEdit()
		{
#if V10
#else
            try
            {
                DBKey key = GetKey();
                if (key == null) return;
                List<long> indexs = GetSelectedUuid();
                if (!CheckManager.SelectCheck(indexs)) { return; }
                FengWuWordEdit edit = FengWuWordEdit.GetInstance();
                edit.ToShowDialog();
                if (!edit.ReturnResult)
                {
                    return;
                }
                WordEditModel editModel = edit.ReturnData;
                if (editModel != null)
                {
                    switch (editModel.EditType)
                    {
                        case EWordEditType.Insert:
                            WordEditCommand.WorkInsertFwGroup(key, indexs, (FWInsertEditModel)editModel.EditModel);
                            break;
                        case EWordEditType.Replace:
                            WordEditCommand.WordReplaceFwGroup(key, indexs, (FWReplaceEditModel)editModel.EditModel);
                            break;
                        case EWordEditType.Delete:
                            WordEditCommand.WorkDeleteFwGroup(key, indexs, (FWDeleteEditModel)editModel.EditModel);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
#endif
        }
		#endregion
		#region 飞捷的搜索方法

		/// <summary>
		/// 飞捷的搜索
		/// </summary>

		private void Cbx_Search_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
#if V10
#else
            try
            {
				DBKey key = GetKey();
				if (key == null) return;
				if (mControl.comboBox_Search.SelectedItem != null)
                {
                    ETemplateSearch value = (ETemplateSearch)(mControl.comboBox_Search.SelectedItem as CommonControlItem).Value;
                    if (value == ETemplateSearch.None)
                    {
                        FilterManager.CloseTemplateSearch(EDataType.FengWu);
                    }
                    else
                    {
                        string binder = EnumExtensions.GetAttachBinderData(value);
                        FilterManager.SetTemplateSearch(EDataType.FengWu, value, binder);
                    }
                    if (key != null) MainManager.ToDisplayCenter(key);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
#endif
        }
        #endregion
        internal void SetRecordCount(string value)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(mControl, () =>
                {

                    mControl.RecordCount.RecordCountTextStr = value;

                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }
        internal void SetSelectedCount(string value)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(mControl, () =>
                {

                    mControl.RecordCount.SelectedCountTextStr = value;

                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                LogHelper.Print.Error(ex);
            }
        }
    }
}
