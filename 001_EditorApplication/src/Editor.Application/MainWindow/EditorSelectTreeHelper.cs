/*
 * Runs the tree view inside an EditorSelectTree through a TreeViewHelper. The constructor sets up
 * the tree, choosing the selection mode from EditorConfig.TreeSelectModel and passing the item
 * types to show, then registers the load-complete and selection-changed callbacks. Callers load or
 * search by building a TreeViewSearchTask that is handed to TreeManager.Loading. They read the
 * selected group or plan indices back as lists of long. When a load finishes, LoadComplete checks
 * each index the task carried and scrolls the first one into view. Errors are logged, not thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using Editor.Application.CustomControls.CustomTreeView;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Config;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// EditorSelectTree 逻辑控制处理
    /// </summary>
    public class EditorSelectTreeHelper
    {
        /// <summary>
        /// 控件
        /// </summary>
        private EditorSelectTree m_Control;

        /// <summary>
        /// 管理器
        /// </summary>
        private TreeViewHelper TreeManager;
        /// <summary>
        /// 构造函数
        /// </summary>
        public EditorSelectTreeHelper(EditorSelectTree aControl, params EDataType[] aViewItemTypes)
        {
            // TreeManager has to exist before Init runs, because InitTree calls InitControl on it
            // and assigns its callbacks.
            this.TreeManager = new TreeViewHelper();
            this.m_Control = aControl;
            Init(aViewItemTypes);
        }

        /// <summary>
        /// 控件初始化
        /// </summary>
        private void Init(params EDataType[] aViewItemTypes)
        {
            try
            {
                // Tree setup runs inside InvokeHelper.Invoke with the control, so the tree and
                // scroll bar are read and configured through that call.
                InvokeHelper.Invoke(m_Control, () =>
                {
                    InitTree(m_Control.MyTreeView, m_Control.MyTreeScrollBar, aViewItemTypes);
                });
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        #region 公共方法

        /// <summary>
        /// 获取选中的分组序号
        /// </summary>
        public List<long> GetSelectGroupIndex()
        {
            List<long> groupIndex = new List<long>();
            try
            {
                // GetSelectIndex returns an object. A single long becomes a one-item list: 5 gives
                // [5], while 0 or a negative value gives an empty list. Any other result is cast
                // with as, so a List<long> is returned unchanged, and any other type makes the
                // cast yield null, which is then returned.
                object obj = this.TreeManager.GetSelectIndex(EDataType.Group);
                if (obj == null)
                {
                    return groupIndex;
                }
                if (obj is long)
                {
                    if ((long)obj > 0)
                    {
                        groupIndex.Add((long)obj);
                    }
                }
                else
                {
                    groupIndex = obj as List<long>;
                }
                return groupIndex;
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
                return groupIndex;
            }
        }

        /// <summary>
        /// 获取选中的创作序号
        /// </summary>
        public List<long> GetSelectPlanIndex()
        {
            List<long> planIndex = new List<long>();
            try
            {
                // Same handling as GetSelectGroupIndex, applied to plan items: one positive long
                // becomes a one-item list, and null gives an empty list.
                object obj = this.TreeManager.GetSelectIndex(EDataType.Plan);
                if (obj == null)
                {
                    return planIndex;
                }
                if (obj is long)
                {
                    if ((long)obj > 0)
                    {
                        planIndex.Add((long)obj);
                    }
                }
                else
                {
                    planIndex = obj as List<long>;
                }
                return planIndex;
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
                return planIndex;
            }
        }

        /// <summary>
        /// 清除控件
        /// </summary>
        public void ToClear()
        {
            try
            {
                ClearTree();
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 树型数据装载
        /// </summary>
        public void ToLoad(DBKey aKey, List<long> aSelectIndex)
        {
            try
            {
                // SelectIndex is not used to load the tree. LoadComplete reads it after loading to
                // check those items again and scroll to the first one.
                TreeViewSearchTask searchTask = new TreeViewSearchTask();
                searchTask.Key = aKey;
                searchTask.SelectIndex = aSelectIndex;
                this.TreeManager.Loading(searchTask);
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 搜索任务
        /// </summary>
        public void ToSearch(TreeViewSearchTask aSearchTask)
        {
            try
            {
                this.SearchTree(aSearchTask);
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 搜索加载树形数据
        /// </summary>
        public void ToSearch(string aText)
        {
            try
            {
                TreeViewSearchTask searchTask = new TreeViewSearchTask();
                // The search reuses the key of the tree's current data, so only the name filter
                // changes.
                searchTask.Key = TreeManager.TreeKey;
                // Null or empty text adds no Name filter, so the tree reloads unfiltered. Other
                // text is trimmed first, so "  abc " filters on "abc".
                if (!string.IsNullOrEmpty(aText))
                {
                    searchTask.Search[TreeViewSearchType.Name] = aText.Trim();
                }
                this.SearchTree(searchTask);
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 搜索加载树形数据
        /// </summary>
        public void SearchTree(TreeViewSearchTask aSearchTask)
        {
            try
            {
                // Both ToSearch overloads end up here, so every search is a full
                // TreeManager.Loading call with the given task.
                this.TreeManager.Loading(aSearchTask);
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 控件清空
        /// </summary>
        private void ClearTree()
        {
            try
            {
                this.TreeManager.ClearControl();
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 树初始化
        /// </summary>
        private void InitTree(CustomTreeView aTreeView, System.Windows.Controls.Primitives.ScrollBar aScrollBar, params EDataType[] aViewItemTypes)
        {
            try
            {
                TreeViewSelectType slectType = TreeViewSelectType.Single;

                // A value of 1 selects multi-select mode; 0 and every other value fall back to
                // single-select mode.
                switch (EditorConfig.TreeSelectModel)
                {
                    case 0:
                        {
                            slectType = TreeViewSelectType.Single;
                        }
                        break;
                    case 1:
                        {
                            slectType = TreeViewSelectType.Multi;
                        }
                        break;
                    default:
                        {
                            slectType = TreeViewSelectType.Single;
                        }
                        break;
                }

                TreeManager.InitControl(aTreeView, aScrollBar, slectType, aViewItemTypes);
                // The callbacks are assigned only after InitControl, so they are in place before
                // any load is started through ToLoad or a search.
                TreeManager.CallbackTreeLoadingComplete = LoadComplete;
                TreeManager.CallbackTreeSelectChanged = SelectChange;
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载完成
        /// </summary>
        private void LoadComplete(TreeViewSearchTask aSearchTask)
        {
            try
            {
                // A task that is null, or has no indices to select, leaves the freshly loaded tree
                // with no selection applied.
                if (aSearchTask != null && aSearchTask.SelectIndex!=null&&aSearchTask.SelectIndex.Count>0)
                {
                    // Each index is checked as a checkbox click, then the view scrolls to the
                    // first index only. For example, SelectIndex [12, 7] checks both items and
                    // brings item 12 into view.
                    foreach(long tv in aSearchTask.SelectIndex)
                    {
                        TreeManager.ToMultiSelect(TreeViewClickType.Checkbox, tv);
                    }
                    TreeManager.BringInto(aSearchTask.SelectIndex[0]);
                }
            }
            catch (Exception ex)
            {
                Domain.Log.LogHelper.LogWindow.Print.Error(ex);
            }
        }

        /// <summary>
        /// 选择发生了变化
        /// </summary>
        private void SelectChange(long aSelectValue)
        {

        }
        #endregion
    }
}
