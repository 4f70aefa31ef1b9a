using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Editor.Domain.Common;

namespace Editor.Application.CustomControls.CustomDataGrid
{
    /// <summary>
    /// 分页显示的列表: 只绑定当前一页的行(GridLoadDataByPost), 旁边的滚动条(MScrollBar)按索引总数翻页;
    /// 选中的行记在 SelectIndexDic(UUID → 位置), 翻页后保持
    /// </summary>
    public class CustomDataGrid : DataGrid
    {
        #region 由 DataGridHelper 设置

        public ConcurrentDictionary<long, int> SelectIndexDic { get; set; } = new ConcurrentDictionary<long, int>();

        public ScrollBar MScrollBar { get; set; }

        public Action<object, object> GridCopyItem { get; set; }

        public Func<int, int, List<long>> GridGetIndexByPost { get; set; }

        public Func<int, int, ObservableCollection<object>> GridLoadDataByPost { get; set; }

        public Action<object, bool> GridSetSelectValue { get; set; }

        public Action<string, ListSortDirection?> GridSortBindingDataIndex { get; set; }

        public Action GridEditorLoad { get; set; }

        public Action GridSelectCountChanged { get; set; }

        public Action<int> GridDoubleClick { get; set; }

        public Action<long> GridButtonClick { get; set; }

        public Action<long> GridSelectAdd { get; set; }

        public Action<long> GridSelectRemove { get; set; }

        public Action GridSelectClear { get; set; }

        #endregion

        private const double DefaultRowHeight = 24;

        /// <summary>
        /// 索引总数, 当前页第一行的位置, 当前页各行的UUID
        /// </summary>
        private int mTotal;
        private int mFirst;
        private List<long> mPageUuids = new List<long>();
        private bool mLoading;

        /// <summary>
        /// 初始化: 选择、翻页、排序、双击与行内按钮
        /// </summary>
        public void InitControl()
        {
            if (double.IsNaN(RowHeight)) RowHeight = DefaultRowHeight;
            SelectionMode = DataGridSelectionMode.Extended;
            VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            SelectionChanged += CustomDataGrid_SelectionChanged;
            PreviewMouseWheel += CustomDataGrid_PreviewMouseWheel;
            MouseDoubleClick += CustomDataGrid_MouseDoubleClick;
            Sorting += CustomDataGrid_Sorting;
            SizeChanged += (s, e) => LoadPage();
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(Row_ButtonClick));
            if (MScrollBar != null)
            {
                MScrollBar.Minimum = 0;
                MScrollBar.SmallChange = 1;
                MScrollBar.ValueChanged += (s, e) =>
                {
                    if (mFirst != (int)MScrollBar.Value)
                    {
                        mFirst = (int)MScrollBar.Value;
                        LoadPage();
                    }
                };
            }
        }

        #region 选中

        public void DicIndexPosAdd(long aUuid, int aPos)
        {
            SelectIndexDic[aUuid] = aPos;
            GridSelectAdd?.Invoke(aUuid);
            RefreshSelect();
        }

        public void DicIndexPosRemove(List<long> aUuids)
        {
            int removed;
            foreach (long uuid in aUuids)
            {
                if (SelectIndexDic.TryRemove(uuid, out removed)) GridSelectRemove?.Invoke(uuid);
            }
            RefreshSelect();
        }

        public void DicIndexPosClear()
        {
            SelectIndexDic.Clear();
            GridSelectClear?.Invoke();
            RefreshSelect();
        }

        /// <summary>
        /// 选中改变后: 当前页的勾选、计数、编辑面板
        /// </summary>
        private void RefreshSelect()
        {
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                ShowSelected();
                GridSelectCountChanged?.Invoke();
                GridEditorLoad?.Invoke();
            });
        }

        private void CustomDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mLoading || e.OriginalSource != this) return;
            int removed;
            foreach (object row in e.RemovedItems)
            {
                long uuid = GetUuid(row);
                if (SelectIndexDic.TryRemove(uuid, out removed)) GridSelectRemove?.Invoke(uuid);
                GridSetSelectValue?.Invoke(row, false);
            }
            foreach (object row in e.AddedItems)
            {
                long uuid = GetUuid(row);
                if (uuid == 0) continue;
                SelectIndexDic[uuid] = mFirst + Items.IndexOf(row);
                GridSelectAdd?.Invoke(uuid);
                GridSetSelectValue?.Invoke(row, true);
            }
            GridSelectCountChanged?.Invoke();
            GridEditorLoad?.Invoke();
        }

        /// <summary>
        /// 当前页中已选中的行: 表格选中与勾选
        /// </summary>
        private void ShowSelected()
        {
            mLoading = true;
            try
            {
                SelectedItems.Clear();
                foreach (object row in Items)
                {
                    bool selected = SelectIndexDic.ContainsKey(GetUuid(row));
                    GridSetSelectValue?.Invoke(row, selected);
                    if (selected) SelectedItems.Add(row);
                }
            }
            finally
            {
                mLoading = false;
            }
        }

        #endregion

        #region 数据

        /// <summary>
        /// 清空列表
        /// </summary>
        public void BindingDataClear()
        {
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                mLoading = true;
                mTotal = 0;
                mFirst = 0;
                mPageUuids = new List<long>();
                ItemsSource = null;
                mLoading = false;
            });
        }

        /// <summary>
        /// 索引读取完成或改变后: 重新显示当前页
        /// </summary>
        public void UpdateBindingData(int aCount)
        {
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                mTotal = aCount;
                UpdateScroll();
                LoadPage();
            });
        }

        /// <summary>
        /// 索引读取中: 只更新滚动条
        /// </summary>
        public void UpdateBindingScroll(int aCount)
        {
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                mTotal = aCount;
                UpdateScroll();
                if (Items.Count < PageSize && Items.Count < mTotal) LoadPage();
            });
        }

        private int PageSize
        {
            get
            {
                double height = ActualHeight - ColumnHeaderHeight - 30;
                return Math.Max(10, (int)(height / (double.IsNaN(RowHeight) ? DefaultRowHeight : RowHeight)));
            }
        }

        private void UpdateScroll()
        {
            mFirst = Math.Max(0, Math.Min(mFirst, mTotal - PageSize));
            if (MScrollBar == null) return;
            MScrollBar.Maximum = Math.Max(0, mTotal - PageSize);
            MScrollBar.ViewportSize = PageSize;
            MScrollBar.LargeChange = PageSize;
            MScrollBar.Value = mFirst;
        }

        /// <summary>
        /// 读取并绑定当前页
        /// </summary>
        private void LoadPage()
        {
            if (GridLoadDataByPost == null) return;
            int length = Math.Min(PageSize, mTotal - mFirst);
            ObservableCollection<object> rows = length > 0 ? GridLoadDataByPost(mFirst, length) : new ObservableCollection<object>();
            mLoading = true;
            try
            {
                ItemsSource = rows;
            }
            finally
            {
                mLoading = false;
            }
            List<long> uuids = GridGetIndexByPost == null || length <= 0 ? null : GridGetIndexByPost(mFirst, length);
            mPageUuids = uuids != null && uuids.Count == rows.Count ? uuids : rows.Select(GetUuidProperty).ToList();
            ShowSelected();
        }

        /// <summary>
        /// 行的UUID: 按当前页的位置, 或行的 UUID 属性
        /// </summary>
        private long GetUuid(object aRow)
        {
            int index = Items.IndexOf(aRow);
            return index >= 0 && index < mPageUuids.Count ? mPageUuids[index] : GetUuidProperty(aRow);
        }

        private static long GetUuidProperty(object aRow)
        {
            var property = aRow == null ? null : aRow.GetType().GetProperty("UUID");
            return property == null ? 0 : Pro.Common.MyConvert.ToLong(property.GetValue(aRow));
        }

        #endregion

        #region 事件

        private void CustomDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            int first = Math.Max(0, Math.Min(mFirst - e.Delta / 40, mTotal - PageSize));
            if (first != mFirst)
            {
                mFirst = first;
                UpdateScroll();
                LoadPage();
            }
            e.Handled = true;
        }

        private void CustomDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (SelectedItem != null) GridDoubleClick?.Invoke(mFirst + Items.IndexOf(SelectedItem));
        }

        /// <summary>
        /// 排序交给索引: 重新读取索引后显示
        /// </summary>
        private void CustomDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;
            if (GridSortBindingDataIndex == null) return;
            ListSortDirection direction = e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            foreach (DataGridColumn column in Columns) column.SortDirection = null;
            e.Column.SortDirection = direction;
            string name = string.IsNullOrEmpty(e.Column.SortMemberPath) ? e.Column.Header as string : e.Column.SortMemberPath;
            GridSortBindingDataIndex(name, direction);
        }

        /// <summary>
        /// 行内按钮: 按行的UUID回调
        /// </summary>
        private void Row_ButtonClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            if (source == null || source is DataGridColumnHeader || !(source is Button) || GridButtonClick == null) return;
            long uuid = GetUuid(source.DataContext);
            if (uuid != 0) GridButtonClick(uuid);
        }

        /// <summary>
        /// 拖动选择(鼠标移动时): 按住左键拖过的行由表格的扩展选择选中, 这里不另做处理
        /// </summary>
        public void ParentControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        #endregion
    }
}
