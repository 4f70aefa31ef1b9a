/*
 * Connects a NavigateTree control to a TreeViewHelper configured for account, plan and group
 * items, and adds a debounced search box. Each text change stores the trimmed text in the timer's
 * Tag and restarts the timer. When the timer ticks it runs ToSearch, which increments searchTag
 * and loads the tree with a name filter. The loading-complete callback reapplies the task's
 * selection only when the task's Tag still equals searchTag, so results from a superseded load are
 * not selected. Selection changes are reported to MainManager.ToDisplayCenter, and most public
 * methods forward directly to the TreeViewHelper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Editor.Domain.Common;
using System.Windows;
using System.Windows.Threading;
using Editor.Application.CustomControls.CustomTreeView;


using Editor.Domain.CommEnum;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 导航栏帮助类
    /// </summary>
    public class NavigateTreeHelper
    {
        

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NavigateTreeHelper(NavigateTree aControl) 
        {
            // The helper must exist before InitControl, because InitMyTree configures it and
            // assigns its callbacks.
            myTreeHelper = new TreeViewHelper();
            control = aControl;
            InitControl();
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitControl()
        {
            try
            {

                // Account, Plan and Group are passed through the params array as the item types
                // the tree displays.
                InitMyTree(control.MyTreeView, control.MyTreeScrollBar, EDataType.Account, EDataType.Plan, EDataType.Group);

                searchDelayTimer = new DispatcherTimer();
                // The config value fills the milliseconds slot of TimeSpan(days, hours, minutes,
                // seconds, milliseconds). For example, a setting of 300 gives a 300 ms pause after
                // the last keystroke.
                searchDelayTimer.Interval = new TimeSpan(0, 0, 0, 0, Editor.Domain.Config.EditorConfig.TextSearchDelay);
                searchDelayTimer.Tick += searchDelayTimer_Tick;
                // The TextChanged handler is attached only after the timer exists, because the
                // handler uses the timer.
                control.textBox_Search.TextChanged += textBox_Search_TextChanged;
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void searchDelayTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Tag is always set by the TextChanged handler before Start, and empty text is
                // stored as string.Empty rather than null.
                string SearchText = searchDelayTimer.Tag.ToString();
                if (myTreeHelper == null) return;
                // No search runs until the tree helper has a TreeKey.
                if (myTreeHelper.TreeKey != null) ToSearch(SearchText);
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
            finally
            {
                // The timer is stopped even if the search throws, so each pause in typing produces
                // at most one search.
                searchDelayTimer.Stop();
            }
        }

        //输入框文本改变搜索
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void textBox_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string SearchText = control.textBox_Search.Text;
                // Stopping and then starting the timer resets the interval. Typing "abc" quickly
                // therefore produces a single search for "abc", run after the delay.
                if (searchDelayTimer.IsEnabled) searchDelayTimer.Stop();
                // An empty box still arms the timer, and ToSearch then loads without a name
                // filter.
                if (string.IsNullOrEmpty(SearchText)) searchDelayTimer.Tag = string.Empty;
                else searchDelayTimer.Tag = SearchText.Trim();
                searchDelayTimer.Start();
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        #endregion

        #region 对外功能

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToSearch(string aText) 
        {
            try
            {
                // Each search gets a new tag number. The loading-complete callback compares a
                // task's tag with this counter to skip results from earlier searches.
                searchTag++;
                TreeViewSearchTask searchTask = new TreeViewSearchTask();
                searchTask.Key = myTreeHelper.TreeKey;
                // The Name filter is added only for non-empty text.
                if (!string.IsNullOrEmpty(aText)) searchTask.Search[TreeViewSearchType.Name] = aText.Trim();
                // The same {-1} selection list is used by ToLoad when no selection is given.
                searchTask.SelectIndex = new List<long> { -1 };
                searchTask.Tag = searchTag;
                SearchTree(searchTask);
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToClearTree()
        {
            try
            {
                // When the box held text, clearing it raises TextChanged, which arms the delay
                // timer again.
                InvokeHelper.Invoke(control, ClearSearchText, DispatcherPriority.Normal);
                // ClearControl runs right after the InvokeHelper call that clears the search text.
                ClearControl();
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToLoad(DBKey aKey)
        {
            try
            {
                // Unlike the two-argument overload, this one does not set Tag. The completion
                // callback applies the selection only if the task's default Tag equals the current
                // searchTag.
                TreeViewSearchTask task = new TreeViewSearchTask();
                task.Key = aKey;
                task.SelectIndex = new List<long> { -1 };
                myTreeHelper.Loading(task);
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToLoad(DBKey aKey, List<long> aSelectIndex)
        {
            try
            {
                TreeViewSearchTask task = new TreeViewSearchTask();
                task.Key = aKey;
                // A null or empty selection list falls back to {-1}.
                if (aSelectIndex != null && aSelectIndex.Count > 0) task.SelectIndex = aSelectIndex;
                else task.SelectIndex = new List<long> { -1 };
                // Uses the current searchTag without incrementing it, so any ToSearch that starts
                // before loading finishes causes this task's selection to be skipped.
                task.Tag = searchTag;
                myTreeHelper.Loading(task);
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToUpdateDisplay()
        {
            try
            {
                myTreeHelper.UpdateData();
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
            
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<TreeViewNode> GetGroupNodes(long planIndex)
        {
            // This and the other one-line forwarders below have no try/catch, so exceptions from
            // the tree helper reach the caller.
            return myTreeHelper.GetGroupNodes(planIndex);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<TreeViewNode> GetPlanNodes()
        {
            return myTreeHelper.GetPlanNodes();
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<long> GetSelectGroupIndex()
        {
            List<long> result = new List<long>();
            try
            {
                // GetSelectIndex returns an object that is either a single long or a List<long>.
                object index = myTreeHelper.GetSelectIndex(EDataType.Group);
                if (index == null) return result;
                if (index is long)
                {
                    // A single index is kept only when positive. For example, 12 gives [12], while
                    // 0 or -1 gives an empty list.
                    if ((long)index > 0) result.Add((long)index);
                }
                else
                {
                    // A list result is returned as the same object the tree helper produced.
                    result = index as List<long>;
                }
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
                return result;
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<long> GetSelectPlanIndex()
        {
            List<long> result = new List<long>();
            try
            {
                object index = myTreeHelper.GetSelectIndex(EDataType.Plan);
                if (index == null) return result;
                if (index is long)
                {
                    // The same rule as for groups applies: a single long is kept only when greater
                    // than zero.
                    if ((long)index > 0) result.Add((long)index);
                }
                else
                {
                    result = index as List<long>;
                }
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
                return result;
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TreeViewNode GetTreeNodeByIndex(long index)
        {
            return myTreeHelper.GetNodeFromIndex(index);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToSelectTreeItem(long aIndex)
        {
            myTreeHelper.SelectAndBringIntoItem(aIndex);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToSelectTreeItem(List<long> aIndexs)
        {
            try
            {
                if (aIndexs != null && aIndexs.Count > 0)
                {
                    foreach (var item in aIndexs)
                    {
                        // Each index is toggled through the checkbox-style multi-select. The view
                        // then scrolls to the first index, and a null or empty list does nothing.
                        myTreeHelper.ToMultiSelect(TreeViewClickType.Checkbox, item);
                    }
                    myTreeHelper.BringInto(aIndexs[0]);
                }
                
            }
            catch (Exception ex)
            {

                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToBringIntotem(long aIndex)
        {
            myTreeHelper.BringInto(aIndex);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToAddNode(long aParentIndex, EDataType aItemType, long aUUID, string aName, int aPause, long aID)
        {
            try
            {
                // Packs the separate arguments into a TreeViewIndexData and adds it under
                // aParentIndex with the same flags the other overload uses.
                TreeViewIndexData treeViewIndexData = new TreeViewIndexData();
                treeViewIndexData.UUID = aUUID;
                treeViewIndexData.Name = aName;
                treeViewIndexData.Pause = aPause;
                treeViewIndexData.ID = aID;
                treeViewIndexData.ItemType = aItemType;
                myTreeHelper.AddNode(aParentIndex, treeViewIndexData, false, true);
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToAddNode(long parentIndex, TreeViewIndexData data)
        {
            myTreeHelper.AddNode(parentIndex, data, false, true);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToRemoveNode(long index)
        {
            myTreeHelper.RemoveNode(index);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToUpdateName(long index, string name)
        {
            myTreeHelper.UpdateName(index, name);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ToUpdatePause(long index, EPause Pause)
        { 
            myTreeHelper.UpdatePause(index, Pause);
        }

        #endregion

        #region 内部功能

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SearchTree(TreeViewSearchTask aSearchTask)
        {
            try
            {
                myTreeHelper.Loading(aSearchTask);
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearControl()
        {
            try
            {
                myTreeHelper.ClearControl();
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitMyTree(CustomTreeView aMyTreeView, System.Windows.Controls.Primitives.ScrollBar aTreeScrollBar, params EDataType[] aViewItemTypes)
        {
            try
            {
                TreeViewSelectType selectType = TreeViewSelectType.Single;
                // Maps the configured select model to the tree's select type. Any value other than
                // Single or Multi keeps the Single default.
                switch (Editor.Domain.Config.EditorConfig.TreeSelectModel)
                {
                    case TreeSelectModel.Single:
                        selectType = TreeViewSelectType.Single;
                        break;
                    case TreeSelectModel.Multi:
                        selectType = TreeViewSelectType.Multi;
                        break;
                }
                myTreeHelper.InitControl(aMyTreeView, aTreeScrollBar, selectType, aViewItemTypes);
                // Both callbacks are assigned after InitControl on the helper.
                myTreeHelper.CallbackTreeLoadingComplete = MyTreeHelper_CallbackTreeLoadingComplete;
                myTreeHelper.CallbackTreeSelectChanged = MyTreeHelper_CallbackTreeSelectChanged;
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MyTreeHelper_CallbackTreeLoadingComplete(TreeViewSearchTask obj)
        {
            try
            {
                // The first check skips tasks with no selection or an outdated tag without taking
                // the lock.
                if (obj != null && obj.SelectIndex != null && obj.SelectIndex.Count > 0 && obj.Tag == searchTag)
                {
                    lock (myTreeHelper)
                    {
                        // The tag is checked again under the lock. If ToSearch ran twice, giving
                        // tags 1 and 2, a completion for task 1 arriving here is ignored.
                        if (obj.Tag != searchTag) return;
                        foreach (var item in obj.SelectIndex)
                        {
                            myTreeHelper.ToMultiSelect(TreeViewClickType.Checkbox, item);
                        }
                        myTreeHelper.BringInto(obj.SelectIndex[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MyTreeHelper_CallbackTreeSelectChanged(long obj)
        {
            try
            {
                //广播节点变化消息
                Editor.Application.Manager.MainManager.ToDisplayCenter(myTreeHelper.TreeKey);

            }
            catch (Exception ex)
            {
                LogHelper.GetInstance().Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearSearchText()
        {
            control.textBox_Search.Text = "";
        }

        #endregion

        #region 属性

        private TreeViewHelper myTreeHelper;
        /// <summary>
        /// Starts at 0 and is incremented only by ToSearch. The two-argument ToLoad copies its
        /// current value into its task.
        /// </summary>
        private long searchTag = 0;
        private NavigateTree control;
        /// <summary>
        /// Created in InitControl, then restarted by each text change and stopped after each tick.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer searchDelayTimer;
        #endregion
    }
}
