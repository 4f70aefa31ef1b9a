using System;
using System.Collections.Generic;
using System.Data.Common;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Report;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 计划及其下数据的业务类(BPlan, BGroup, BKeyword, BIdea, BSublink, BPhone, BFengWu)共有的静态方法:
    /// 读取, 新建的默认值/重复/备份, 添加, 粘贴, 删除, 删除后重新添加, 恢复
    /// 各业务类的其他部分写作 public partial class BPlan(不加 static: 本基类在第一部分上)
    /// </summary>
    public abstract partial class BEditorItem<T> where T : MItem, new()
    {
        #region 定义

        internal static BTable<T> Table
        {
            get { return (BTable<T>)BEditor.Get(DataType); }
        }

        internal static EDataType DataType
        {
            get
            {
                Type _type = typeof(T);
                return _type == typeof(MPlan) ? EDataType.Plan : _type == typeof(MGroup) ? EDataType.Group : _type == typeof(MKeyword) ? EDataType.Keyword
                    : _type == typeof(MIdea) ? EDataType.Idea : _type == typeof(MSublink) ? EDataType.Sublink : _type == typeof(MPhone) ? EDataType.Phone : EDataType.FengWu;
            }
        }

        #endregion

        #region 读取

        /// <summary>
        /// 按UUID读取(可只读部分列), 没有为 null
        /// </summary>
        public static T GetByIndex(DBKey aKey, long aUuid, params SqlColumn[] aColumns)
        {
            try
            {
                return Table.GetByIndex(aKey, aUuid, aColumns);
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return null;
            }
        }

        public static List<T> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts = null)
        {
            return Table.GetList(aKey, aWheres, aSorts);
        }

        public static void GetDataReader(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, Action<DbDataReader> aRead, params SqlColumn[] aColumns)
        {
            GetDataReader(BEditor.Conn(aKey), aWheres, aSorts, aGroups, aRead, aColumns);
        }

        public static void GetDataReader(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, Action<DbDataReader> aRead, params SqlColumn[] aColumns)
        {
            Table.GetDataReader(aConn, aWheres, aSorts, aGroups, aRead, aColumns);
        }

        /// <summary>
        /// 列表的索引查询: SELECT 列 FROM 表 WHERE 条件 ORDER BY 排序(报告列由列表另行读取)
        /// </summary>
        public static DbCommand GridSelectIndexCommand(DBKey aKey, GridReportFilter aFilter, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn[] aColumns)
        {
            return Table.Dal.GetSelectCommand(BEditor.Conn(aKey), aWheres, aSorts, null, aColumns);
        }

        /// <summary>
        /// 树上选中的计划/推广组(UUID)之下的数据: 计划按 PlanUUID, 推广组按 GroupUUID, 其余按 UUID
        /// 不带表名, 用于本表和其下各表的列表
        /// </summary>
        public static SqlWhere GetIndexSearchWhere(List<long> aUuids)
        {
            string _column = DataType == EDataType.Plan ? "PlanUUID" : DataType == EDataType.Group ? "GroupUUID" : "UUID";
            return Table.UuidWhere(_column, aUuids ?? new List<long>());
        }

        #endregion

        #region 新建

        /// <summary>
        /// 新建数据的默认值: 新增状态, 启用, 以及各类型的默认内容
        /// </summary>
        public static void SetAddDefault(DBKey aKey, T aModel)
        {
            aModel.UUID = 0;
            aModel.ID = 0;
            aModel.EditStatus = EEditStatus.Add;
            aModel.OnlineStatus = EOnlineStatus.NoDefined;
            aModel.Pause = EPause.Normal;
            aModel.EditTime = BEditor.Now();
            MPlan _plan = aModel as MPlan;
            if (_plan != null)
            {
                _plan.Regions = Define.DEFAULTREGIONS;
                _plan.Schedule = Define.DEFAULTSCHEDULE;
                _plan.StartDate = DateTime.Today;
                _plan.EndDate = DafaultValueConfig.DafaultEndTime();
                _plan.PriceRatio = 1;
                _plan.DevicePriceRatio = 1;
            }
            MKeyword _keyword = aModel as MKeyword;
            if (_keyword != null) _keyword.MatchType = EMatchType.MatchPhrase;
            MSublink _sublink = aModel as MSublink;
            if (_sublink != null) _sublink.DeviceType = EDeviceType.PC;
        }

        /// <summary>
        /// 判断重复的键(RepeatKey)
        /// </summary>
        public static void UpdateRepeat(T aModel)
        {
            Table.UpdateRepeat(aModel);
        }

        /// <summary>
        /// 备份当前内容(Bak), 恢复时写回
        /// </summary>
        public static void UpdateBak(T aModel)
        {
            BEditor.UpdateBak(aModel);
        }

        /// <summary>
        /// 添加: 每个上级(推广组之下为推广组UUID, 推广组为计划UUID)各加一份, 返回新数据的UUID
        /// </summary>
        public static List<long> Add(TaskCommand aTask, DBKey aKey, List<long> aParents, List<T> aModels)
        {
            return BEditor.Add(aTask, aKey, DataType, aParents, aModels);
        }

        #endregion

        #region 结构与状态

        /// <summary>
        /// 粘贴复制/剪切的数据到目标(推广组之下为推广组UUID, 推广组为计划UUID), 返回新数据的UUID
        /// </summary>
        public static List<long> Paste(TaskCommand aTask, DBKey aKey, long aTarget, CopyCutPasteModel aModel)
        {
            return BEditor.Paste(aTask, aKey, aTarget, aModel);
        }

        /// <summary>
        /// 删除: 本地新增的直接删去, 线上的标记为删除(连同其下数据)
        /// </summary>
        public static bool Delete(TaskCommand aTask, DBKey aKey, List<long> aUuids)
        {
            return BEditor.Delete(aTask, aKey, DataType, aUuids);
        }

        /// <summary>
        /// 删除后重新添加: 线上的数据复制为新增, 原数据标记为删除, 返回新数据的UUID
        /// </summary>
        public static List<long> DeleteReAdd(TaskCommand aTask, DBKey aKey, List<long> aUuids)
        {
            return BEditor.DeleteReAdd(aTask, aKey, DataType, aUuids);
        }

        /// <summary>
        /// 恢复为最近一次下载的内容
        /// </summary>
        public static bool Restore(TaskCommand aTask, DBKey aKey, List<long> aUuids)
        {
            return BEditor.Restore(aTask, aKey, DataType, aUuids);
        }

        /// <summary>
        /// 保存修改的数据: 标记为修改(新增的仍为新增)
        /// </summary>
        public static void Update(DBKey aKey, T aModel)
        {
            BEditor.MarkEdited(aModel);
            BEditor.Write(aKey, c => Table.Dal.Update(c, new T[] { aModel }));
            TreeEditStatusHelper.Update(aKey);
        }

        #endregion
    }
}
