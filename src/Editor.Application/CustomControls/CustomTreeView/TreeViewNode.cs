using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>
    /// 树的选择方式: 单选(点击) / 多选(勾选)
    /// </summary>
    public enum TreeViewSelectType
    {
        Single,
        Multi
    }

    /// <summary>
    /// 选择节点的方式
    /// </summary>
    public enum TreeViewClickType
    {
        Click,
        Checkbox
    }

    /// <summary>
    /// 树节点: 数据(账户 / 计划 / 推广组), 上级, 下级, 展开、选中与勾选
    /// </summary>
    public class TreeViewNode : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool mIsSelected;
        private bool mIsExpanded;
        private bool mIsChecked;

        public TreeViewNode(TreeViewIndexData aData, TreeViewNode aParent, bool aShowCheck)
        {
            Data = aData;
            Parent = aParent;
            CheckVisibility = aShowCheck ? Visibility.Visible : Visibility.Collapsed;
        }

        public TreeViewIndexData Data { get; private set; }

        public TreeViewNode Parent { get; private set; }

        public ObservableCollection<TreeViewNode> Children { get; } = new ObservableCollection<TreeViewNode>();

        public Visibility CheckVisibility { get; private set; }

        /// <summary>
        /// 单选或勾选改变时
        /// </summary>
        internal Action<TreeViewNode> SelectChanged;

        public bool IsSelected
        {
            get { return mIsSelected; }
            set
            {
                if (mIsSelected == value) return;
                mIsSelected = value;
                OnChanged(nameof(IsSelected));
                if (value) SelectChanged?.Invoke(this);
            }
        }

        public bool IsExpanded
        {
            get { return mIsExpanded; }
            set { mIsExpanded = value; OnChanged(nameof(IsExpanded)); }
        }

        public bool IsChecked
        {
            get { return mIsChecked; }
            set
            {
                if (mIsChecked == value) return;
                mIsChecked = value;
                OnChanged(nameof(IsChecked));
                SelectChanged?.Invoke(this);
            }
        }

        /// <summary>
        /// 显示文字: 名称, 暂停的加注
        /// </summary>
        public string Text
        {
            get { return Data.Name + (Data.Pause == (int)EPause.Pause ? "(暂停)" : ""); }
        }

        public Brush Foreground
        {
            get { return Data.Pause == (int)EPause.Pause ? Brushes.Gray : Brushes.Black; }
        }

        /// <summary>
        /// 名称或暂停改变后刷新显示
        /// </summary>
        internal void Refresh()
        {
            OnChanged(nameof(Text));
            OnChanged(nameof(Foreground));
        }

        private void OnChanged(string aName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(aName));
        }
    }
}
