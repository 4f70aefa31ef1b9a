using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.Manager;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Report;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.ExControls.UserControls.Filter;

namespace Editor.Application.Center
{
    /// <summary>
    /// 中间列表面板的共同控制(计划 / 推广组 / 关键词 / 创意 / 子链 / 电话 / 凤舞):
    /// 按树的选择与筛选条件读取索引(DataGridHelper), 分页读取行, 选中后加载编辑面板, 计数显示在操作栏,
    /// 搜索框与筛选标签, 报告列的显示
    /// </summary>
    public abstract class CenterPanelHelper
    {
        #region 定义

        protected readonly EDataType mType;
        protected DataGridHelper mGrid;
        private CustomDataGrid mGridControl;
        private FilterControl mFilter;
        private CheckBox mSelectAll;
        private DBKey mKey;
        private string mTreeSelect;
        private bool mNeedReload = true;
        private List<SqlSort> mSorts;
        private DataGridColumn[] mReportColumns = new DataGridColumn[0];

        private Func<DBKey, GridReportFilter, List<SqlWhere>, List<SqlSort>, SqlColumn[], DbCommand> mIndexCommand;
        private Func<DBKey, long, MBase> mGetByIndex;
        private Action<string> mSetRecordCount;
        private Action<string> mSetSelectedCount;
        private Action<DBKey> mLoadEditData;
        private Action mClearEditData;

        protected CenterPanelHelper(EDataType aType)
        {
            mType = aType;
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 连接面板的列表、滚动条、全选框、筛选标签、搜索框, 以及本类型的索引查询与按UUID读取
        /// </summary>
        protected void InitGrid(UserControl aPanel, CustomDataGrid aGrid, ScrollBar aScrollBar, CheckBox aSelectAll, FilterControl aFilter, TextBox aSearch, DataGridColumn[] aReportColumns,
            Func<DBKey, GridReportFilter, List<SqlWhere>, List<SqlSort>, SqlColumn[], DbCommand> aIndexCommand, Func<DBKey, long, MBase> aGetByIndex,
            Action<string> aSetRecordCount, Action<string> aSetSelectedCount, Action<DBKey> aLoadEditData, Action aClearEditData)
        {
            mGridControl = aGrid;
            mReportColumns = aReportColumns ?? new DataGridColumn[0];
            mFilter = aFilter;
            mSelectAll = aSelectAll;
            mIndexCommand = aIndexCommand;
            mGetByIndex = aGetByIndex;
            mSetRecordCount = aSetRecordCount;
            mSetSelectedCount = aSetSelectedCount;
            mLoadEditData = aLoadEditData;
            mClearEditData = aClearEditData;

            mGrid = new DataGridHelper(aPanel, aGrid, aScrollBar);
            mGrid.IndexColumns = new SqlColumn[] { new SqlColumn() { ColumnName = "UUID" } };
            mGrid.UUIDColumn = "UUID";
            mGrid.GridSelectIndexCommand = (k, w, s, c) => mIndexCommand(k, FilterManager.ReportFilter, w, s, c);
            mGrid.GridLoadData = LoadRows;
            mGrid.GridSetSelectValue = (row, value) => { GridRow r = row as GridRow; if (r != null) r.IsChecked = value; };
            mGrid.GridSelectCountChanged = (selected, total) =>
            {
                mSetRecordCount?.Invoke(total.ToString());
                mSetSelectedCount?.Invoke(selected.ToString());
                if (mSelectAll != null) InvokeHelper.InvokeOnCheck(mSelectAll, () => mSelectAll.IsChecked = total > 0 && selected == total ? true : selected == 0 ? (bool?)false : null);
            };
            mGrid.GridEditorLoad = () => { if (mKey != null) mLoadEditData?.Invoke(mKey); };
            mGrid.GridSortBindingDataIndex = Sort;
            mGrid.InitControl();
            ShowReportColumn(FilterManager.ReportFilter.IsShowReport);

            if (aSelectAll != null)
            {
                aSelectAll.Click += (s, e) => SelectAll(aSelectAll.IsChecked == true);
            }
            if (aFilter != null)
            {
                aFilter.FilterTemplateCloseEvent += (s, e) => { FilterManager.CloseTemplateSearch(mType); Reload(); };
                aFilter.FilterTextCloseEvent += (s, e) => { FilterManager.CloseTextSearch(mType); Reload(); };
                aFilter.FilterHeaderCloseEvent += (s, e) => { FilterManager.CloseHeaderSearch(mType, s == null ? null : s.ToString()); Reload(); };
                aFilter.FilterClearEvent += (s, e) => { FilterManager.CloseAll(mType); Reload(); };
            }
            if (aSearch != null)
            {
                aSearch.KeyDown += (s, e) =>
                {
                    if (e.Key != Key.Enter) return;
                    List<string> texts = aSearch.Text.Split(new[] { ';', '；', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
                    if (texts.Count == 0) FilterManager.CloseTextSearch(mType);
                    else FilterManager.SetTextSearch(mType, texts, false);
                    Reload();
                };
            }
        }

        #endregion

        #region 外部调用(CenterGridHelper)

        /// <summary>
        /// 列表中增加(添加、粘贴)或移除的数据
        /// </summary>
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAdds, List<long> aDeletes = null)
        {
            mGrid.ToBindingDataAddDelete(aKey, aAdds, aDeletes);
            mGrid.ToBindingDataUpdate(aKey);
        }

        public void SetNeedReload()
        {
            mNeedReload = true;
        }

        /// <summary>
        /// 显示: 账户、树的选择或筛选条件改变时重新读取索引, 否则刷新当前页
        /// </summary>
        public void ToDisplayCenter(DBKey aKey)
        {
            if (aKey == null) return;
            string treeSelect = string.Join(",", MainManager.GetTreeSelectPlanIndex() ?? new List<long>()) + "|" + string.Join(",", MainManager.GetTreeSelectGroupIndex() ?? new List<long>());
            if (mNeedReload || mKey == null || mKey.ToString() != aKey.ToString() || treeSelect != mTreeSelect)
            {
                mNeedReload = false;
                mKey = aKey;
                mTreeSelect = treeSelect;
                mGrid.ToClearSelect();
                mGrid.ToLoadBindingDataIndex(aKey, FilterManager.GetFilterSql(mType), mSorts);
            }
            else
            {
                mGrid.ToBindingDataUpdate(aKey);
                mLoadEditData?.Invoke(aKey);
            }
        }

        public void ToClearCenter()
        {
            mKey = null;
            mNeedReload = true;
            mGrid.ToClearSelect();
            mGrid.ToBindingDataClear();
            mClearEditData?.Invoke();
        }

        /// <summary>
        /// 报告列(R 开头: 消费、点击、展现 ...)的显示
        /// </summary>
        public void ShowReportColumn(bool aShow)
        {
            InvokeHelper.InvokeOnCheck(mGridControl, () =>
            {
                foreach (DataGridColumn column in mReportColumns)
                {
                    column.Visibility = aShow ? Visibility.Visible : Visibility.Collapsed;
                }
            });
        }

        /// <summary>
        /// 选中的数据
        /// </summary>
        public List<long> GetSelected()
        {
            return mGrid.ToGetSelected();
        }

        #endregion

        #region 列表数据

        /// <summary>
        /// 读取一页的行
        /// </summary>
        private List<object> LoadRows(DBKey aKey, List<long> aUuids, SqlColumn[] aColumns)
        {
            List<object> rows = new List<object>();
            foreach (long uuid in aUuids ?? new List<long>())
            {
                MBase model = mGetByIndex(aKey, uuid);
                if (model == null) continue;
                GridRow row = CreateRow(aKey, model);
                AddReport(aKey, row, model);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// 一行的显示数据: 模型各列与所属推广组、计划的名称(各类型可加列)
        /// </summary>
        protected virtual GridRow CreateRow(DBKey aKey, MBase aModel)
        {
            GridRow row = new GridRow(aModel);
            AddParentNames(aKey, row, (MItem)aModel);
            return row;
        }

        /// <summary>
        /// 报告列的条件: 编辑器报告(关键词的日报告, ReportCacheInfo)中属于此行的数据(如 "ID = @v"), 没有报告为 null
        /// </summary>
        protected virtual string ReportCondition(MBase aModel, out object aValue)
        {
            aValue = null;
            return null;
        }

        /// <summary>
        /// 报告列: 报告时段(与设备)内的消费、点击、展现、平均点击价格、点击率
        /// </summary>
        private void AddReport(DBKey aKey, GridRow aRow, MBase aModel)
        {
            object value;
            string condition = ReportCondition(aModel, out value);
            GridReportFilter filter = FilterManager.ReportFilter;
            if (!filter.IsShowReport || condition == null) return;
            using (DbCommand command = BLL.Factory.DalFactory.DBManager.DBConn.GetConn(aKey).CreateCommand())
            {
                command.CommandText = "SELECT IFNULL(SUM(Cost),0), IFNULL(SUM(Click),0), IFNULL(SUM(Impression),0) FROM ReportCacheInfo WHERE DataDate >= @s AND DataDate <= @e"
                    + (filter.DeviceType == EDeviceType.All ? "" : " AND DeviceType = " + (int)filter.DeviceType) + " AND " + condition;
                AddParameter(command, "@s", filter.StartDate.ToString("yyyy-MM-dd 00:00:00"));
                AddParameter(command, "@e", filter.EndDate.ToString("yyyy-MM-dd 23:59:59"));
                AddParameter(command, "@v", value);
                using (DbDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read()) return;
                    double cost = Convert.ToDouble(reader[0]), click = Convert.ToDouble(reader[1]), impression = Convert.ToDouble(reader[2]);
                    aRow["RCost"] = cost.ToString("f2");
                    aRow["RClick"] = click;
                    aRow["RImpression"] = impression;
                    aRow["RCpc"] = click > 0 ? (cost / click).ToString("f2") : "0";
                    aRow["RCtr"] = impression > 0 ? (click / impression).ToString("P2") : "0";
                }
            }
        }

        private static void AddParameter(DbCommand aCommand, string aName, object aValue)
        {
            DbParameter parameter = aCommand.CreateParameter();
            parameter.ParameterName = aName;
            parameter.Value = aValue;
            aCommand.Parameters.Add(parameter);
        }

        /// <summary>
        /// 所属推广组与计划的名称(GroupName, PlanName)
        /// </summary>
        private static void AddParentNames(DBKey aKey, GridRow aRow, MItem aModel)
        {
            MGroup group = aModel.GroupUUID > 0 && !(aModel is MGroup) ? BLL.EditorDB.BGroup.GetByIndex(aKey, aModel.GroupUUID) : null;
            MPlan plan = aModel.PlanUUID > 0 && !(aModel is MPlan) ? BLL.EditorDB.BPlan.GetByIndex(aKey, aModel.PlanUUID) : null;
            aRow["GroupName"] = group == null ? "" : group.Name;
            aRow["PlanName"] = plan == null ? "" : plan.Name;
        }

        /// <summary>
        /// 没有内容模板的列: 显示一列数据
        /// </summary>
        protected static void SetTextColumn(DataGridTemplateColumn aColumn, string aHeader, string aPath)
        {
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(aPath));
            aColumn.Header = aHeader;
            aColumn.CellTemplate = new DataTemplate() { VisualTree = text };
        }

        private void SelectAll(bool aSelect)
        {
            if (!aSelect)
            {
                mGrid.ToClearSelect();
                return;
            }
            List<long> all = mGrid.ToGetIndexAll();
            foreach (long uuid in all) mGridControl.SelectIndexDic[uuid] = 0;
            mGrid.ToSetSelect(all.FirstOrDefault());
        }

        /// <summary>
        /// 按列排序(列的 SortMemberPath 为数据列)
        /// </summary>
        private void Sort(string aColumn, ListSortDirection? aDirection)
        {
            mSorts = new List<SqlSort>() { new SqlSort() { ColumnName = aColumn, Order = aDirection == ListSortDirection.Descending ? ESqlOrder.DESC : ESqlOrder.ASC } };
            Reload();
        }

        private void Reload()
        {
            mNeedReload = true;
            ToDisplayCenter(mKey ?? MainManager.CurrentDBKey);
        }

        #endregion
    }
}
