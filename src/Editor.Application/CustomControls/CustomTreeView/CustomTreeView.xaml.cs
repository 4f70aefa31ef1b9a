using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>
    /// 账户 / 计划 / 推广组树: 节点为 TreeViewNode, 由 TreeViewHelper 加载与选择
    /// </summary>
    public partial class CustomTreeView : TreeView
    {
        public CustomTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选中的节点滚动到可见
        /// </summary>
        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == sender)
            {
                ((TreeViewItem)sender).BringIntoView();
            }
        }
    }
}
