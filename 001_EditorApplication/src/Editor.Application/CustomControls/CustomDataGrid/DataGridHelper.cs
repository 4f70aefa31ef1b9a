/*
 * Shows database query results in a CustomDataGrid by loading an ordered index of row ids first
 * and fetching row objects one page at a time through caller-supplied delegates. A load clears the
 * grid and the index, builds a DbCommand through GridSelectIndexCommand and queues it on a
 * DataGridTask, which returns index rows through TaskReadIndex and resets the grid through
 * TaskClearIndex. While rows arrive, the scrollbar and the visible data are refreshed at growing
 * intervals. The grid pulls ids and row objects through GetIndexByPage and GetDataByPage, and the
 * selection lives in m_dicIndexPos, a dictionary this class shares with the grid. Each public
 * method catches, logs and swallows exceptions, returning null, an empty list or zero where it has
 * a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Threading;
using Editor.Domain.SQL.Model;
using Editor.Domain.Common;
using Editor.Domain.Config;
using Editor.Domain.SQL;
using System.Data.Common;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Concurrent;
using Pro.Common;

namespace Editor.Application.CustomControls.CustomDataGrid
{
    public class DataGridHelper
    {
        /// <summary>
        /// The parent control whose PreviewMouseMove events are forwarded to the grid once
        /// InitControl has run.
        /// </summary>
        private UserControl m_dataGridParent;
        private CustomDataGrid m_customDataGrid;
        private ScrollBar m_scrollBar;
        #region 数据加载模块
        /// <summary>
        /// Selected row ids. InitControl hands this same dictionary object to the grid as
        /// SelectIndexDic, so ToGetSelected and ToGetSelectCount read whatever the grid stores in
        /// it.
        /// </summary>
        private ConcurrentDictionary<long, int> m_dicIndexPos = new ConcurrentDictionary<long, int>();
        /// <summary>
        /// Holds the ids of the current query in display order. Its indexKey records which DBKey
        /// they were loaded for, and add, delete and update requests for any other key are ignored.
        /// </summary>
        private DataGridIndex m_dataGridIndex = new DataGridIndex();
        /// <summary>
        /// Baseline refresh interval in rows. m_nPerReadCount is reset to this value on completion
        /// and in GridClear.
        /// </summary>
        private int m_nPageReadCount = EditorConfig.DataGridPerReadCount;
        /// <summary>
        /// Lock taken only by ToLoadBindingDataIndex, so overlapping reload requests run one after
        /// another. TaskReadIndex and GridClear do not take it.
        /// </summary>
        private object m_synchObj =MyTools.NewGuid();
        /// <summary>
        /// Created on the first load that has a command, then reused. Its callbacks and columns are
        /// assigned only at creation, so reassigning UUIDColumn or DataColumns later does not reach
        /// it.
        /// </summary>
        private DataGridTask m_dataGridTask;
        //每次读取数据量，自动增加
        private int m_nMaxReadCount = EditorConfig.DataGridMaxReadCount;
        /// <summary>
        /// Row interval between refreshes during a load. It doubles after each refresh, up to
        /// m_nMaxReadCount. ToLoadBindingDataIndex does not reset it, so a load starts from
        /// whatever the last completion or GridClear left.
        /// </summary>
        private int m_nPerReadCount = EditorConfig.DataGridPerReadCount;

        #endregion
        public System.Action GridClearMateInfo { get; set; }
        public System.Action<object, object> GridCopyItem { get; set; }//拷贝操作
        public System.Action<object> GridDoubleClick { get; set; }//双击Grid行
        public System.Action GridEditorLoad { get; set; }
        /// <summary>
        /// Turns a key, a list of ids and the shown columns into row objects. GetDataByPage calls
        /// it for every page request.
        /// </summary>
        public Func<DBKey, List<long>,SqlColumn[], List<object>> GridLoadData { get; set; }
        public System.Action<int,int> GridSelectCountChanged { get; set; }//选中行数改变
        /// <summary>
        /// Builds the index query from the key, the filters, the sorts and IndexColumns. When it is
        /// unset, a load clears the grid and queues nothing.
        /// </summary>
        public Func<DBKey, List<SqlWhere>, List<SqlSort>, SqlColumn[], DbCommand> GridSelectIndexCommand { get; set; }
        public System.Action<object,bool> GridSetSelectValue { get; set; }
        public System.Action<long> GridButtonClick { get; set; }//Grid行里的按钮被点击
        public System.Action<long> GridSelectAdd { get; set; }
        public System.Action<long> GridSelectRemove { get; set; }
        public System.Action GridSelectClear { get; set; }
        //排序规则,升序或者降序
        public System.Action<string, ListSortDirection?> GridSortBindingDataIndex { get; set; }
        public System.Action GridLoadEditData { get; set; }
        public System.Action GridUpdateSrcoll { get; set; }
        /// <summary>
        /// Used by ToLoadBindingDataIndex whenever the caller passes null or an empty sort list.
        /// </summary>
        public List<SqlSort> DefaultSorts { get; set; }
         public SqlColumn[] GridShowColumns { get; set; }// DataGrid显示列
        public SqlColumn[] IndexColumns { get; set; }// DataGrid索引列
        public string UUIDColumn { get; set; }
        public List<string> DataColumns { get; set; }
        /// <summary>
        /// Only stores the three controls. Nothing is connected until InitControl runs.
        /// </summary>
        public DataGridHelper(UserControl aDataGridParent,
            CustomDataGrid aControl,ScrollBar aScrollBar)
        {
            try
            {
                m_dataGridParent = aDataGridParent;
                m_customDataGrid = aControl;
                m_scrollBar = aScrollBar;
            }
            catch (Exception exp)
            {
                //输出log4net日志信息
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        #region Grid控件初始化
        /// <summary>
        /// Runs its body through InvokeHelper on the grid's dispatcher. The delegate properties are
        /// copied into the grid at that moment, so handlers assigned later, such as GridCopyItem or
        /// GridSelectAdd, do not reach the grid. GridDoubleClick and GridSelectCountChanged are
        /// different: they are called through wrapper methods in this class and are read only when
        /// an event fires.
        /// </summary>
        public void InitControl()
        {
            try
            {
                InvokeHelper.InvokeOnCheck((System.Windows.Threading.DispatcherObject)m_customDataGrid, () =>
                {
                    m_dataGridParent.PreviewMouseMove += new MouseEventHandler(ParentControl_PreviewMouseMove);
                    // The grid and this class then work on the same dictionary object, so
                    // selection changes made on either side are visible to both.
                    m_customDataGrid.SelectIndexDic = m_dicIndexPos;
                    m_customDataGrid.MScrollBar = m_scrollBar;
                    m_customDataGrid.InitControl();
                    //拷贝记录操作
                    m_customDataGrid.GridCopyItem = GridCopyItem;
                    //获取数据事件
                    m_customDataGrid.GridGetIndexByPost = GetIndexByPage;
                    //加载数据事件
                    m_customDataGrid.GridLoadDataByPost = GetDataByPage;
                    //设置选中状态的值
                    m_customDataGrid.GridSetSelectValue = GridSetSelectValue;
                    //排序规则
                    m_customDataGrid.GridSortBindingDataIndex = GridSortBindingDataIndex;
                    //查看编辑数据加载
                    m_customDataGrid.GridEditorLoad = GridEditorLoad;
                    //选中消息成功后
                    m_customDataGrid.GridSelectCountChanged = GridSelectCountChange;
                    //双击表格行数据
                    m_customDataGrid.GridDoubleClick = GridRowDoubleClick;
                    //表格行的按钮事件
                    m_customDataGrid.GridButtonClick = GridButtonClick;
                    m_customDataGrid.GridSelectAdd = GridSelectAdd;
                    m_customDataGrid.GridSelectClear = GridSelectClear;
                    m_customDataGrid.GridSelectRemove = GridSelectRemove;
                }, DispatcherPriority.Normal);
            }
            catch (Exception exp)
            {
                //输出log4net日志信息
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        #endregion
        #region 数据操作事件
        /// <summary>
        /// Applies incremental changes to the loaded index. New rows are inserted at the front, and
        /// deleted ids are removed from both the index and the selection. The grid is not redrawn
        /// here; ToBindingDataUpdate does that.
        /// </summary>
        public void ToBindingDataAddDelete(DBKey key,List<DataGridIndexData> addDatas, List<long> deleteuuids)
        {
            try
            {
                // Keys are compared by their ToString text, so two separate DBKey objects with the
                // same text match. A null key, or no load yet, makes the call a no-op.
                if (key != null && m_dataGridIndex.indexKey != null && m_dataGridIndex.indexKey.ToString() == key.ToString())
                {
                    if(addDatas!=null)
                    {
                        m_dataGridIndex.AddFirst(addDatas);
                    }
                    if(deleteuuids!=null)
                    {
                        m_dataGridIndex.Remove(deleteuuids);
                        m_customDataGrid.DicIndexPosRemove(deleteuuids);
                    }
                   
                }
                
            }
            catch (Exception exp)
            {
                //输出log4net日志信息
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 重置Grid数据
        /// </summary>
        public void ToBindingDataClear()
        {
            try
            {
                GridClear();
            }
            catch (Exception exp)
            {
                //输出log4net日志信息
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="key"></param>
        public void ToBindingDataUpdate(DBKey key)
        {
            try
            {
                // Same key check as ToBindingDataAddDelete, so a refresh for another table or
                // query does nothing.
                if (key != null && m_dataGridIndex.indexKey != null && m_dataGridIndex.indexKey.ToString() == key.ToString())
                {
                    UpdateUIData();
                }
            }
            catch (Exception exp)
            {

                LogHelper.GetInstance().Print.Error(exp);
            }
            
        }
        /// <summary>
        /// 索引 数据加载
        /// </summary>
        /// <param name="key">key用来确保加载的数据是否是当前grid要的数据</param>
        /// <param name="wheres"></param>
        /// <param name="sorts"></param>
        public void ToLoadBindingDataIndex(DBKey key, List<SqlWhere> wheres, List<SqlSort> sorts)
        {
            try
            {
                lock (m_synchObj)
                {
                    m_customDataGrid.BindingDataClear();
                    if (GridClearMateInfo != null)
                    {
                        GridClearMateInfo();
                    }
                   
                    if (sorts==null || sorts.Count == 0)
                    {
                        if (DefaultSorts != null)
                        {
                            sorts = DefaultSorts;
                        }
                    }
                    m_dataGridIndex.Clear();
                    m_dataGridIndex.indexKey = key;
                    if (GridSelectIndexCommand != null)
                    {
                        DbCommand command = GridSelectIndexCommand(key, wheres, sorts, IndexColumns);
                        // The task is built once and reused for every later load.
                        if (m_dataGridTask == null)
                        {
                            m_dataGridTask = new DataGridTask();
                            m_dataGridTask.TaskReadIndex = TaskReadIndex;
                            m_dataGridTask.TaskClearIndex = TaskClearIndex;
                            m_dataGridTask.TaskUUIDColumn = UUIDColumn;
                            m_dataGridTask.TaskDataColumns = DataColumns;
                        }
                        m_dataGridTask.AddTask(key, command, IndexColumns.ToList());
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        /// <summary>
        /// Called by the task to reset the grid. It does a full GridClear, which redraws an empty
        /// grid.
        /// </summary>
        private void TaskClearIndex()
        {
            try
            {
                GridClear();
                
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        //任务读取获取索引
        private void TaskReadIndex(DataGridIndexData data, bool bComplate)
        {
            try
            {
                
                // Readers of BindingComplate see false while rows are still arriving.
                BindingComplate = bComplate;
                if (BindingComplate)
                {
                    //完成读取后更新UI,需要被选中的索引和id赋值
                    m_nPerReadCount = m_nPageReadCount;
                    UpdateScroll();
                    UpdateUIData();
                }
                else
                {

                    if (data != null)
                    {
                        int nowIndex = m_dataGridIndex.GetCount();
                        m_dataGridIndex.AddLast(data);
                        //每次数据读取增量加大，最多不超过数据量
                        if (nowIndex != 0 && nowIndex % m_nPerReadCount == 0)
                        {
                            UpdateScroll();
                            // Only the first refresh of a load also loads visible rows, so the
                            // first screen fills early. Later refreshes only resize the scrollbar.
                            if(nowIndex==m_nPageReadCount)
                            {
                                UpdateUIData();
                            }
                            m_nPerReadCount = m_nPerReadCount * 2;
                            if (m_nPerReadCount >= m_nMaxReadCount)
                            {
                                m_nPerReadCount = m_nMaxReadCount;
                            }
                        }
                       
                    }
                }
            }
            catch (Exception exp)
            {

                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        /// <summary>
        /// 通过索引获取数据
        /// </summary>
        public DataGridIndexData ToGetDataByIndex(long uUID)
        {
            try
            { 
                return m_dataGridIndex[uUID];
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
                return null;
            }
        }
        /// <summary>
        /// 获取全部索引ID
        /// </summary>
        public List<long> ToGetIndexAll()
        {
            try
            {
                return m_dataGridIndex.GetAll();
            }
            catch (Exception exp)
            {

                LogHelper.GetInstance().Print.Error(exp);
                return new List<long>();
            }
        }
        /// <summary>
        /// 获取数据直总数
        /// </summary>
        /// <returns></returns>
        public int ToGetIndexCount()
        {
            try
            {
                return m_dataGridIndex.GetCount();
            }
            catch (Exception exp)
            {

                LogHelper.GetInstance().Print.Error(exp);
                return 0;
            }

        }
       
        /// <summary>
        /// 获取被选中的记录ID
        /// </summary>
        /// <returns></returns>
        public List<long> ToGetSelected()
        {
            try
            {
                // Returns a copy of the selected ids, so later selection changes do not alter the
                // returned list.
                return m_dicIndexPos.Keys.ToList();
            }
            catch (Exception exp)
            {

                LogHelper.GetInstance().Print.Error(exp);
                return new List<long>();
            }
        }
        /// <summary>
        /// 获取被选中的记录数
        /// </summary>
        /// <returns></returns>
        public int ToGetSelectCount()
        {
            try
            {
                return m_dicIndexPos.Count;
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
                return 0;
            }
        }
        /// <summary>
        /// 清理选择信息
        /// </summary>
        public void ToClearSelect()
        {
            try
            {
                m_customDataGrid.DicIndexPosClear();
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
                
            }
            
        }
        /// <summary>
        /// 设置选中项
        /// </summary>
        /// <param name="index"></param>
        public void ToSetSelect(long index)
        {
            try
            {
                // Stores the id in the shared selection with 0 as its value.
                m_customDataGrid.DicIndexPosAdd(index,0);
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);

            }
        }
        #endregion
        #region 事件操作模块
        /// <summary>
        /// Resets the interval, the index and the grid, then marks the binding complete so an empty
        /// grid counts as finished. Scroll and UI updates with a count of 0 let the selection-count
        /// callback report the cleared totals. It ends with a forced garbage collection.
        /// </summary>
        private void GridClear()
        {
            try
            {
                m_nPerReadCount = m_nPageReadCount;
                m_dataGridIndex.Clear();
                m_customDataGrid.BindingDataClear();
                if (GridClearMateInfo != null)
                {
                    GridClearMateInfo();
                }
                BindingComplate = true;
                UpdateScroll();
                UpdateUIData();
                GC.Collect();
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        //双击表格数据行
        private void GridRowDoubleClick(int index)
        {
            try
            {
                if (GridDoubleClick != null)
                {
                    ObservableCollection<object> collect = GetDataByPage(index, 1);
                    if (collect != null && collect.Count > 0)
                    {
                        GridDoubleClick(collect[0]);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        //分页获取数据索引
        private List<long> GetIndexByPage(int index, int length)
        {
            try
            {
                List<long> collect = new List<long>();
                if (m_dataGridIndex != null)
                {
                    if (m_dataGridIndex.GetCount() > index + length - 1)
                    {
                        collect = m_dataGridIndex[index, index + length - 1];
                        return collect;
                    }
                    else
                    {
                        return collect;
                    }
                }
                return collect;

            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
                return new List<long>();
            }
        }
        //分页获取数据
        private ObservableCollection<object> GetDataByPage(int index, int length)
        {
            ObservableCollection<object> collect = new ObservableCollection<object>();
            try
            {
                ConcurrentDictionary<long, int> tempPosDic = new ConcurrentDictionary<long, int>();
                List<long> uuids = new List<long>();
                int goalLength = index + length - 1;
                if ( goalLength<m_dataGridIndex.GetCount())
                {
                    uuids = m_dataGridIndex[index, goalLength];
                }
                if (uuids != null && uuids.Count > 0)
                {
                    for (int i = 0; i < uuids.Count; i++)
                    {
                        tempPosDic[uuids[i]] = index + i;
                    }
                    
                }
                if (GridLoadData != null)
                {
                    List<object> init = GridLoadData(m_dataGridIndex.indexKey, uuids, GridShowColumns);
                    foreach (var item in init)
                    {
                        collect.Add(item);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
            return collect;
        }
        //数据绑定完毕后发生改变
        private void UpdateUIData()
        {
            try
            {
                m_customDataGrid.UpdateBindingData(m_dataGridIndex.GetCount());
                //设置被选中的数据
                if (GridLoadEditData != null)
                {
                    GridLoadEditData();
                }
                int totalCount = m_dataGridIndex.GetCount();
                int selectCount = m_dicIndexPos.Count;
                if (GridSelectCountChanged != null)
                {
                    GridSelectCountChanged(selectCount, totalCount);
                }
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        //更新滚动条
        private void UpdateScroll()
        {
            try
            {
                m_customDataGrid.UpdateBindingScroll(m_dataGridIndex.GetCount());
                if (GridUpdateSrcoll != null)
                {
                    GridUpdateSrcoll();
                }
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        #endregion
        #region 公共操作事件
        //选中行个数改变
        void GridSelectCountChange()
        {
            try
            {
                int selectCount = m_dicIndexPos.Count;
                int totalCount = m_dataGridIndex.GetCount();
                GridSelectCountChanged(selectCount, totalCount);
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        //判断是否选中拖动
        void ParentControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                m_customDataGrid.ParentControl_PreviewMouseMove(sender, e);
            }
            catch (Exception exp)
            {
                LogHelper.GetInstance().Print.Error(exp);
            }
        }
        #endregion
        #region Properities
        /// <summary>
        /// 数据缓冲绑定数据
        /// </summary>
        public bool BindingComplate { get; set; }

        #endregion
    }
}
