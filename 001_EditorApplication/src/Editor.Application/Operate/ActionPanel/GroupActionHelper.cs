/*
 * Drives the group action panel: it binds each toolbar button, the template search combo box and
 * the record count labels of a GroupAction control to group operations. The owner supplies two
 * delegates, GetKey for the current database key and GetSelectedUuid for the selected group ids,
 * and every operation reads them on each call rather than caching them. A click first passes
 * CheckManager.ActionCheck, then the operation checks for a key and usually a selection, may ask
 * the user through a dialog, and hands the work to a static command class. Exceptions are caught
 * and logged at each level.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Editor.Application.Command;
using Editor.Application.ImportExport.Export;
using Editor.Application.Manager;
using Editor.Application.Operate.Advanced;
using Editor.Application.Selector;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.Report;
using Editor.Domain.CommEnum;
using Pro.Common;
using Pro.ExControls.UserControls;
using Pro.ExControls.Windows;
using Res = Editor.Domain.Common.Resources.Resources;
using Log = Editor.Domain.Common.NLogHelper;
namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// 分组的panel
    /// </summary>
    public class GroupActionHelper
    {
        #region 属性
        /// <summary>
        /// Supplied by the owner and read on each operation; it must be set before any button
        /// except Add and Paste is used, or the call throws inside the try and is only logged.
        /// </summary>
        public Func<List<long>> GetSelectedUuid = null;
        /// <summary>
        /// Supplied by the owner and must be set before use; a null result makes every operation
        /// and the search combo box return without effect.
        /// </summary>
        public Func<DBKey> GetKey = null;
        #endregion

        #region 初始化
        /// <summary>
        /// The panel whose named controls are wired in InitEvent and updated by the Set...Txt
        /// methods.
        /// </summary>
        GroupAction Control;
        public GroupActionHelper(GroupAction aControl)
        {
            try
            {
                this.Control = aControl;
                this.InitEvent();
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        private void InitEvent()
        {
            try
            {
                #region button
                // Every button follows the same pattern: CheckManager.ActionCheck runs first and a
                // false result drops the click before any key or selection is read.
                this.Control.Button_Add.Click += (a, b) => {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.Add();
                };

                this.Control.Button_Copy.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.Copy();
                };

                this.Control.Button_Cut.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.Cut();
                };

                this.Control.Button_Delete.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    Delete();
                };

                this.Control.Button_DeleteReAdd.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.DeleteReAdd();
                };

                this.Control.Button_Export.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.Export();
                };

                this.Control.Button_Paste.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.Paste();
                };

                this.Control.Button_Price.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    Price();
                };

                this.Control.Button_Restore.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.Restore();
                };

                this.Control.Button_Upload.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.Upload();
                };

                this.Control.Button_WordEdit.Click += (a, b) =>
                {
                    #region CheckCanUse
                    if (!CheckManager.ActionCheck()) return;
                    #endregion

                    this.WordEdit();
                }; 
                #endregion

                #region ComboBox
                // The display and value paths are set before ItemsSource so the items bind with
                // them, and SelectedIndex is set before SelectionChanged is subscribed, so the
                // initial selection of the first entry does not run the handler.
                this.Control.comboBox_Search.SelectedValuePath = Res.Value;
                this.Control.comboBox_Search.DisplayMemberPath = Res.Display;
                this.Control.comboBox_Search.ItemsSource = CommonDataSource.GroupSearchSource;
                this.Control.comboBox_Search.SelectedIndex = 0;
                this.Control.comboBox_Search.SelectionChanged += (a, b) =>
                {
                    try
                    {
                        #region CheckCanUse
                        var key = GetKey();
                        if (key == null) return;
                        #endregion

                        if (this.Control.comboBox_Search.SelectedItem != null)
                        {
                            // Each item must be a CommonControlItem whose Value is an
                            // ETemplateSearch; any other item makes this cast throw, which the
                            // catch below only logs.
                            var cur_pss = ((this.Control.comboBox_Search.SelectedItem as CommonControlItem).Value as ETemplateSearch?).Value;

                            // None switches the group template search off; any other value gets
                            // its attached binder data and becomes the group template filter.
                            if (cur_pss == ETemplateSearch.None)
                            {
                                FilterManager.CloseTemplateSearch(EDataType.Group);
                            }
                            else
                            {
                                var data = cur_pss.GetAttachBinderData();
                                FilterManager.SetTemplateSearch(EDataType.Group, cur_pss, data);
                            }

                            if (key != null)
                            {
                                // The display is refreshed for the key so the changed filter takes
                                // effect.
                                MainManager.ToDisplayCenter(key);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Global.Print.Error(ex);
                    }
                }; 
                #endregion

                #region RecordCount
                // The label is the two resource strings joined with no separator.
                this.Control.RecordCount.RecordLabelStr = Res.Group + Res.GroupList;
                this.Control.RecordCount.RecordCountTextStr = Res.RecordCount;
                this.Control.RecordCount.SelectedCountTextStr = Res.SelectedCount;
                #endregion
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }
        #endregion

        #region Func
        /// <summary>
        /// Adds a group under the plans selected in the tree; unlike the other operations it needs
        /// no group selection, and the index list is passed on as returned.
        /// </summary>
        internal void Add()
        {
            try
            {
                var key = GetKey();
                if (key == null) return;

                var index = MainManager.GetTreeSelectPlanIndex();

                AddCommand.AddGroup(key, index);
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Pastes only when the clipboard model holds group data with at least one index; any other
        /// clipboard content is ignored.
        /// </summary>
        internal void Paste()
        {
            try
            {
                #region CheckCanUse
                var key = GetKey();
                if (key == null) return;
                #endregion

                var model = CopyCutPasteHelper.GetModel();
                if (model != null&&model.DataType==EDataType.Group&& model.Indexs.Count>0)
                {
                    var index = MainManager.GetTreeSelectPlanIndex();
                    // With exactly one plan selected in the tree the groups go straight into it;
                    // with none or several the user picks a target plan, and cancelling the
                    // selector pastes nothing.
                    if (index != null && index.Count == 1)
                    {
                        CopyCutPasteCommand.Paste(key, index[0], model);
                    }
                    else
                    {
                        var selector = new PlanSelector(key);
                        selector.ShowDialog();
                        if (!selector.ReturnResult)
                        {
                            return;
                        }

                        var uuid = selector.ReturnPlanuuid;

                        CopyCutPasteCommand.Paste(key, uuid, model);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Copies the selected groups. The model records the key, NeedID = false, and a separate
        /// GridReportFilter filled from FilterManager.ReportFilter at click time, so the copied
        /// data carries the report settings of that moment.
        /// </summary>
        internal void Copy()
        {
            try
            {
                #region  CheckCanUse
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }
                #endregion

                var pasteModel = new ExportSelectModel();
                pasteModel.Key = key;
                pasteModel.NeedID = false;
                pasteModel.ReportFilter = new GridReportFilter();
                pasteModel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                pasteModel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                pasteModel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                pasteModel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;

                CopyCutPasteCommand.Copy(key, selected, pasteModel);
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Built exactly like Copy; only the final command differs.
        /// </summary>
        internal void Cut()
        {
            try
            {
                #region  CheckCanUse
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }
                #endregion

                var pasteModel = new ExportSelectModel();
                pasteModel.Key = key;
                pasteModel.NeedID = false;
                pasteModel.ReportFilter = new GridReportFilter();
                pasteModel.ReportFilter.DeviceType = FilterManager.ReportFilter.DeviceType;
                pasteModel.ReportFilter.StartDate = FilterManager.ReportFilter.StartDate;
                pasteModel.ReportFilter.EndDate = FilterManager.ReportFilter.EndDate;
                pasteModel.ReportFilter.IsShowReport = FilterManager.ReportFilter.IsShowReport;

                CopyCutPasteCommand.Cut(key, selected, pasteModel);
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// The delete needs an explicit Yes in the confirmation dialog; any other answer leaves the
        /// groups untouched.
        /// </summary>
        internal void Delete()
        {
            try
            {
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }

                if (MessageDialog.Show(Res.DeleteConfirm, Res.Delete, MessageBoxButton.YesNo)== MessageBoxResult.Yes)
                {
                    DeleteCommand.Delete(key, selected);
                }

            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Unlike Delete, no confirmation is asked before DeleteReAdd runs on the selection.
        /// </summary>
        internal void DeleteReAdd()
        {
            try
            {
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }

                DeleteCommand.DeleteReAdd(key, selected);
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Export options come from a modal window owned by and centred on the main window. Closing
        /// it without a positive ReturnResult stops the export; otherwise its ReturnData, the key
        /// and the selection go to the group CSV export.
        /// </summary>
        internal void Export()
        {
            try
            {
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }

                var win = new GroupExportWindow(key);
                win.Owner = System.Windows.Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                win.ShowDialog();
                if (!win.ReturnResult)
                {
                    return;
                }
                var data = win.ReturnData;

                ExportCommand.DoExportGroupsCsv(key,selected, data);

            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// The price editor is obtained through PriceEdit.GetInstance rather than constructed here;
        /// the price change is applied to the selected groups only when the dialog reports success.
        /// </summary>
        internal void Price()
        {
            try
            {
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }

                var win = PriceEdit.GetInstance();
                win.ToShowDialog();
                if (!win.ReturnResult)
                {
                    return;
                }
                var data = win.ReturnData;

                PriceEditCommand.Group(key, selected, data);

            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Restore of the selected groups runs only after the user answers Yes to the confirmation
        /// dialog.
        /// </summary>
        internal void Restore()
        {
            try
            {
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }

                if (MessageDialog.Show(Res.RestoreEntityConfirm, Res.Recover, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    RestoreCommand.Restore(key, selected);
                }

            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Uploads only the selected groups under the current key, whereas AccountActionHelper
        /// uploads the whole scheme.
        /// </summary>
        internal void Upload()
        {
            try
            {
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }

                UploadCommand.UploadUnit(key,selected);

            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Opens the word edit dialog in group mode. Its result names an edit type, and EditModel
        /// is cast to the model class matching that type before the group command is called.
        /// </summary>
        internal void WordEdit()
        {
            try
            {
                var key = GetKey();
                if (key == null) return;

                var selected = GetSelectedUuid();
                if (!CheckManager.SelectCheck(selected))
                {
                    return;
                }
                var win = Advanced.WordEdit.GetInstance();
                win.ToShowDialog(EDataType.Group);
                if (!win.ReturnResult)
                {
                    return;
                }
                var data = win.ReturnData;
                if (data != null)
                {
                    // Only Insert, Replace and Delete are handled; any other edit type, or a null
                    // result, ends the method without changes.
                    switch (data.EditType)
                    {
                        case EWordEditType.Insert:
                            WordEditCommand.WorkInsertGroup(key, selected, (WordInsertEditModel)data.EditModel);
                            break;
                        case EWordEditType.Replace:
                            WordEditCommand.WordReplaceGroup(key, selected, (WordReplaceEditModel)data.EditModel);
                            break;
                        case EWordEditType.Delete:
                            WordEditCommand.WorkDeleteGroup(key, selected, (WordDeleteEditModel)data.EditModel);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
        }

        /// <summary>
        /// Replaces the record count text of the panel; the assignment is passed to
        /// InvokeHelper.Invoke with the control and Normal dispatcher priority instead of being set
        /// directly.
        /// </summary>
        internal void SetRecordCountTxt(string value)
        {
            #region 设置RecordCountText
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this.Control, () =>
                {
                    this.Control.RecordCount.RecordCountTextStr = value;
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
            #endregion
        }

        /// <summary>
        /// Same pattern as SetRecordCountTxt, but for the selected count text.
        /// </summary>
        internal void SetChooseCountTxt(string value)
        {
            #region 设置ChooseCountText
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this.Control, () =>
                {
                    this.Control.RecordCount.SelectedCountTextStr = value;
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Log.Global.Print.Error(ex);
            }
            #endregion
        }
        #endregion
    }
}
