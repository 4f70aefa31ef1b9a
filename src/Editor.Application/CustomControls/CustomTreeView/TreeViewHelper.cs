using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>
    /// 树的控制: 由 TreeViewTask 在后台读取账户、计划、推广组, 在界面线程建立节点; 选择、勾选、定位、增删改节点
    /// </summary>
    public class TreeViewHelper
    {
        #region 定义

        private CustomTreeView mTree;
        private TreeViewSelectType mSelectType = TreeViewSelectType.Single;
        private TreeViewTask mTask;
        private TreeViewSearchTask mLastTask;
        private readonly ObservableCollection<TreeViewNode> mRoots = new ObservableCollection<TreeViewNode>();
        private readonly ConcurrentDictionary<long, TreeViewNode> mNodes = new ConcurrentDictionary<long, TreeViewNode>();
        private TreeViewNode mSelected;

        /// <summary>
        /// 树当前的账户
        /// </summary>
        public DBKey TreeKey { get; private set; }

        /// <summary>
        /// 加载完成
        /// </summary>
        public Action<TreeViewSearchTask> CallbackTreeLoadingComplete;

        /// <summary>
        /// 选择改变(节点的UUID)
        /// </summary>
        public Action<long> CallbackTreeSelectChanged;

        #endregion

        #region 初始化与加载

        public void InitControl(CustomTreeView aTree, ScrollBar aScrollBar, TreeViewSelectType aSelectType, params EDataType[] aViewItemTypes)
        {
            mTree = aTree;
            mSelectType = aSelectType;
            if (aScrollBar != null)
            {
                // 树自己滚动
                aScrollBar.Visibility = Visibility.Collapsed;
            }
            mTree.ItemsSource = mRoots;
            mTask = new TreeViewTask(aViewItemTypes);
            mTask.TaskClearIndex = () => OnUI(ClearNodes);
            mTask.TaskAddRoot = d => OnUI(() => AddNode(-1, d, false, true));
            mTask.TaskAddChilds = (p, list) => OnUI(() => list.ForEach(d => AddNode(p, d, false, false)));
            mTask.TaskLoadingComplete = t => OnUI(() => CallbackTreeLoadingComplete?.Invoke(t));
        }

        /// <summary>
        /// 按搜索条件(重新)加载
        /// </summary>
        public void Loading(TreeViewSearchTask aTask)
        {
            if (aTask == null || mTask == null) return;
            TreeKey = aTask.Key;
            mLastTask = aTask;
            OnUI(ClearNodes);
            mTask.AddTask(aTask);
        }

        /// <summary>
        /// 以上次的条件重新加载, 保持选中
        /// </summary>
        public void UpdateData()
        {
            if (mLastTask == null || TreeKey == null) return;
            List<long> selected = new List<long>();
            OnUI(() => selected = mNodes.Values.Where(n => n.IsSelected || n.IsChecked).Select(n => n.Data.UUID).ToList());
            TreeViewSearchTask task = new TreeViewSearchTask() { Key = TreeKey, Search = mLastTask.Search, SortType = mLastTask.SortType, Tag = mLastTask.Tag };
            task.SelectIndex = selected.Count > 0 ? selected : mLastTask.SelectIndex;
            Loading(task);
        }

        public void ClearControl()
        {
            if (mTask != null) mTask.StopTask();
            TreeKey = null;
            OnUI(ClearNodes);
        }

        private void ClearNodes()
        {
            mSelected = null;
            mNodes.Clear();
            mRoots.Clear();
        }

        #endregion

        #region 节点

        public void AddNode(long aParentIndex, TreeViewIndexData aData, bool aIsSelect, bool aIsExpand)
        {
            OnUI(() =>
            {
                TreeViewNode parent;
                mNodes.TryGetValue(aParentIndex, out parent);
                if (mNodes.ContainsKey(aData.UUID)) return;
                TreeViewNode node = new TreeViewNode(aData, parent, mSelectType == TreeViewSelectType.Multi);
                node.SelectChanged = Node_SelectChanged;
                mNodes[aData.UUID] = node;
                if (parent == null) mRoots.Add(node);
                else
                {
                    parent.Children.Add(node);
                    if (aIsExpand) parent.IsExpanded = true;
                }
                if (aData.ItemType == EDataType.Account) node.IsExpanded = true;
                if (aIsSelect) Select(node);
            });
        }

        public void RemoveNode(long aIndex)
        {
            OnUI(() =>
            {
                TreeViewNode node;
                if (!mNodes.TryGetValue(aIndex, out node)) return;
                foreach (TreeViewNode child in node.Children.ToList()) RemoveNode(child.Data.UUID);
                mNodes.TryRemove(aIndex, out node);
                if (node.Parent == null) mRoots.Remove(node);
                else node.Parent.Children.Remove(node);
                if (mSelected == node) mSelected = null;
            });
        }

        public void UpdateName(long aIndex, string aName)
        {
            OnUI(() =>
            {
                TreeViewNode node;
                if (!mNodes.TryGetValue(aIndex, out node)) return;
                node.Data.Name = aName;
                node.Refresh();
            });
        }

        public void UpdatePause(long aIndex, EPause aPause)
        {
            OnUI(() =>
            {
                TreeViewNode node;
                if (!mNodes.TryGetValue(aIndex, out node)) return;
                node.Data.Pause = (int)aPause;
                node.Refresh();
            });
        }

        public TreeViewNode GetNodeFromIndex(long aIndex)
        {
            TreeViewNode node;
            return mNodes.TryGetValue(aIndex, out node) ? node : null;
        }

        /// <summary>
        /// 计划下的推广组节点
        /// </summary>
        public List<TreeViewNode> GetGroupNodes(long aPlanIndex)
        {
            TreeViewNode plan = GetNodeFromIndex(aPlanIndex);
            return plan == null ? new List<TreeViewNode>() : plan.Children.ToList();
        }

        /// <summary>
        /// 计划节点
        /// </summary>
        public List<TreeViewNode> GetPlanNodes()
        {
            return mNodes.Values.Where(n => n.Data.ItemType == EDataType.Plan).ToList();
        }

        #endregion

        #region 选择

        /// <summary>
        /// 选中的数据: 单选时为 long(无为 0, 选中推广组时其计划也算选中), 多选时为勾选的 List&lt;long&gt;
        /// </summary>
        public object GetSelectIndex(EDataType aType)
        {
            if (mSelectType == TreeViewSelectType.Multi)
            {
                return mNodes.Values.Where(n => n.IsChecked && n.Data.ItemType == aType).Select(n => n.Data.UUID).ToList();
            }
            TreeViewNode node = mSelected;
            while (node != null && node.Data.ItemType != aType)
            {
                node = node.Parent;
            }
            return node == null ? 0L : node.Data.UUID;
        }

        /// <summary>
        /// 选中一个节点(多选时勾选)
        /// </summary>
        public void ToMultiSelect(TreeViewClickType aClickType, long aIndex)
        {
            OnUI(() =>
            {
                TreeViewNode node = GetNodeFromIndex(aIndex);
                if (node == null) return;
                if (mSelectType == TreeViewSelectType.Multi && aClickType == TreeViewClickType.Checkbox) node.IsChecked = true;
                else Select(node);
            });
        }

        public void SelectAndBringIntoItem(long aIndex)
        {
            OnUI(() =>
            {
                TreeViewNode node = GetNodeFromIndex(aIndex);
                if (node == null) return;
                Select(node);
                BringInto(aIndex);
            });
        }

        /// <summary>
        /// 展开上级并滚动到节点
        /// </summary>
        public void BringInto(long aIndex)
        {
            OnUI(() =>
            {
                TreeViewNode node = GetNodeFromIndex(aIndex);
                if (node == null) return;
                for (TreeViewNode parent = node.Parent; parent != null; parent = parent.Parent) parent.IsExpanded = true;
                mTree.UpdateLayout();
                TreeViewItem item = FindContainer(node);
                if (item != null) item.BringIntoView();
            });
        }

        private void Select(TreeViewNode aNode)
        {
            for (TreeViewNode parent = aNode.Parent; parent != null; parent = parent.Parent) parent.IsExpanded = true;
            aNode.IsSelected = true;
        }

        private void Node_SelectChanged(TreeViewNode aNode)
        {
            if (aNode.IsSelected) mSelected = aNode;
            CallbackTreeSelectChanged?.Invoke(aNode.Data.UUID);
        }

        private TreeViewItem FindContainer(TreeViewNode aNode)
        {
            ItemsControl parent = aNode.Parent == null ? (ItemsControl)mTree : FindContainer(aNode.Parent);
            return parent == null ? null : parent.ItemContainerGenerator.ContainerFromItem(aNode) as TreeViewItem;
        }

        private void OnUI(Action aAction)
        {
            if (mTree == null) return;
            InvokeHelper.InvokeOnCheck(mTree, aAction);
        }

        #endregion
    }
}
