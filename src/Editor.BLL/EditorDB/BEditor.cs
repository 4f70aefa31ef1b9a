using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 账户库的表与层级(账户 → 计划 → 推广组 → 关键词/创意/子链/电话/凤舞)和结构性操作:
    /// 添加, 复制/剪切后粘贴, 删除, 删除后重新添加, 恢复。操作只改本地数据与本地状态(EditStatus), 上传时再发往线上。
    /// </summary>
    internal static class BEditor
    {
        #region 表

        public static readonly BTable<MAccount> Account = new BTable<MAccount>(EDataType.Account, DalFactory.EditorDB.Account, m => "");
        public static readonly BTable<MPlan> Plan = new BTable<MPlan>(EDataType.Plan, DalFactory.EditorDB.Plan, m => m.Name);
        public static readonly BTable<MGroup> Group = new BTable<MGroup>(EDataType.Group, DalFactory.EditorDB.Group, m => m.Name);
        public static readonly BTable<MKeyword> Keyword = new BTable<MKeyword>(EDataType.Keyword, DalFactory.EditorDB.Keyword, m => m.Word);
        public static readonly BTable<MIdea> Idea = new BTable<MIdea>(EDataType.Idea, DalFactory.EditorDB.Idea, m => m.Title + "|" + m.Desc1 + "|" + m.Desc2);
        public static readonly BTable<MSublink> Sublink = new BTable<MSublink>(EDataType.Sublink, DalFactory.EditorDB.Sublink, m => m.Desc + "|" + m.DescUrl);
        public static readonly BTable<MPhone> Phone = new BTable<MPhone>(EDataType.Phone, DalFactory.EditorDB.Phone, m => m.Num);
        public static readonly BTable<MFengWu> FengWu = new BTable<MFengWu>(EDataType.FengWu, DalFactory.EditorDB.FengWu, m => (int)m.FWType + "|" + m.Content);

        /// <summary>
        /// 推广组之下的表
        /// </summary>
        private static readonly IBTable[] GroupChildren = { Keyword, Idea, Sublink, Phone, FengWu };

        public static IBTable Get(EDataType aType)
        {
            switch (aType)
            {
                case EDataType.Plan: return Plan;
                case EDataType.Group: return Group;
                case EDataType.Keyword: return Keyword;
                case EDataType.Idea: return Idea;
                case EDataType.Sublink: return Sublink;
                case EDataType.Phone: return Phone;
                case EDataType.FengWu: return FengWu;
                default: throw new ArgumentException("EDataType " + aType);
            }
        }

        /// <summary>
        /// 上级(计划 / 推广组)的列; 计划在账户之下, 没有上级
        /// </summary>
        internal static string ParentColumn(EDataType aType)
        {
            return aType == EDataType.Plan ? null : aType == EDataType.Group ? "PlanUUID" : "GroupUUID";
        }

        /// <summary>
        /// 上级(计划 / 推广组)的UUID; 计划为 0
        /// </summary>
        public static long ParentUuid(EDataType aType, MItem aRow)
        {
            return aType == EDataType.Plan ? 0 : aType == EDataType.Group ? aRow.PlanUUID : aRow.GroupUUID;
        }

        #endregion

        #region 公共

        public static DbConnection Conn(DBKey aKey)
        {
            return DalFactory.DBManager.DBConn.GetConn(aKey);
        }

        /// <summary>
        /// 在账户库的写入锁和事务中执行
        /// </summary>
        public static TResult Write<TResult>(DBKey aKey, Func<DbConnection, TResult> aWork)
        {
            DbConnection _conn = Conn(aKey);
            lock (DalFactory.DBManager.DBConn.GetWriteLock(aKey))
            {
                using (DbTransaction _tran = _conn.BeginTransaction())
                {
                    TResult _result = aWork(_conn);
                    _tran.Commit();
                    return _result;
                }
            }
        }

        /// <summary>
        /// 标记为修改: 未修改的改为修改, 记下修改时间
        /// </summary>
        public static void MarkEdited(MBase aRow)
        {
            if (aRow.EditStatus == EEditStatus.None) aRow.EditStatus = EEditStatus.Edit;
            aRow.EditTime = BEditor.Now();
        }

        /// <summary>
        /// 备份: 当前内容写入 Bak(JSON, 不含 Bak)
        /// </summary>
        public static void UpdateBak(MBase aRow)
        {
            aRow.Bak = JsonHelper.SerializeObject(aRow);
        }

        /// <summary>
        /// 当前时间(到秒, 与存储格式一致)
        /// </summary>
        public static DateTime Now()
        {
            DateTime _now = DateTime.Now;
            return _now.AddTicks(-(_now.Ticks % TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// 分配本地UUID(账户库内各表唯一), 须在写入锁中调用
        /// </summary>
        public static long NewUuid(DbConnection aConn)
        {
            using (DbCommand _comm = aConn.CreateCommand())
            {
                _comm.CommandText = "INSERT OR IGNORE INTO [JW_Sequence] ([Name], [Value]) SELECT 'UUID', IFNULL(MAX([M]), 0) FROM ("
                    + string.Join(" UNION ALL ", new[] { JW_Account.TableName, JW_Plan.TableName, JW_Group.TableName, JW_Keyword.TableName, JW_Idea.TableName,
                        JW_Sublink.TableName, JW_Phone.TableName, JW_FengWu.TableName }.Select(t => "SELECT MAX([UUID]) AS [M] FROM [" + t + "]")) + ");"
                    + "UPDATE [JW_Sequence] SET [Value] = [Value] + 1 WHERE [Name] = 'UUID';"
                    + "SELECT [Value] FROM [JW_Sequence] WHERE [Name] = 'UUID';";
                return Convert.ToInt64(_comm.ExecuteScalar());
            }
        }

        private static List<SqlWhere> Where(string aColumn, IEnumerable<long> aUuids)
        {
            return new List<SqlWhere>() { Plan.UuidWhere(aColumn, aUuids) };
        }

        private static void Report(TaskCommand aTask, int aValue, int aMax)
        {
            if (aTask != null) aTask.ReportValue(aValue, aMax);
        }

        private static bool IsCancel(TaskCommand aTask)
        {
            return aTask != null && aTask.IsCancel;
        }

        /// <summary>
        /// 新增的数据: 新UUID, 无线上ID, 状态为新增, 上级为给定的计划/推广组(计划的 PlanUUID、推广组的 GroupUUID 即自身)
        /// </summary>
        private static void ToAdded(DbConnection aConn, MItem aRow, EDataType aType, long aPlanUuid, long aGroupUuid)
        {
            aRow.UUID = NewUuid(aConn);
            aRow.ID = 0;
            aRow.EditStatus = EEditStatus.Add;
            aRow.OnlineStatus = EOnlineStatus.NoDefined;
            aRow.LocalStatus = "";
            aRow.ConflictsStatus = 0;
            aRow.EditTime = Now();
            aRow.PlanUUID = aType == EDataType.Plan ? aRow.UUID : aPlanUuid;
            aRow.GroupUUID = aType == EDataType.Group ? aRow.UUID : aType == EDataType.Plan ? 0 : aGroupUuid;
            aRow.RepeatKey = Get(aType).GetRepeatKey(aRow);
            UpdateBak(aRow);
        }

        /// <summary>
        /// 重复的错误码(Error.resx): 同一上级下(计划在账户内)有内容相同的其他未删除数据
        /// </summary>
        internal const long RepeatCode = 1090;

        /// <summary>
        /// 重复状态: 有重复时为 RepeatCode, 否则为 0
        /// </summary>
        internal static void UpdateRepeatStatus(DbConnection aConn, MItem aRow, EDataType aType)
        {
            List<SqlWhere> _wheres = new List<SqlWhere>()
            {
                Plan.Dal.GetWhereEqual(ESqlConnectionSign.And, "RepeatKey", aRow.RepeatKey),
                Plan.Dal.GetWhereNotEqual(ESqlConnectionSign.And, "UUID", aRow.UUID),
                Plan.Dal.GetWhereNotEqual(ESqlConnectionSign.And, "EditStatus", EEditStatus.Delete)
            };
            string _parent = ParentColumn(aType);
            if (_parent != null) _wheres.Add(Plan.Dal.GetWhereEqual(ESqlConnectionSign.And, _parent, ParentUuid(aType, aRow)));
            aRow.RepeatStatus = !string.IsNullOrEmpty(aRow.RepeatKey) && Get(aType).SelectBase(aConn, _wheres).Count > 0 ? RepeatCode : 0;
        }

        /// <summary>
        /// 删除、恢复或修改之后: 同一上级下与这些数据(改前或改后)内容相同的未删除数据重新判断重复, 并保存
        /// </summary>
        internal static void UpdateRepeatStatus(DbConnection aConn, EDataType aType, IEnumerable<MItem> aRows)
        {
            foreach (IGrouping<long, MItem> _parent in aRows.GroupBy(r => ParentUuid(aType, r)))
            {
                HashSet<string> _keys = new HashSet<string>(_parent.Select(r => r.RepeatKey).Where(k => !string.IsNullOrEmpty(k)));
                List<MItem> _same = Children(aConn, Get(aType), ParentColumn(aType), new long[] { _parent.Key }).Where(r => _keys.Contains(r.RepeatKey)).ToList();
                _same.ForEach(r => UpdateRepeatStatus(aConn, r, aType));
                Get(aType).UpdateBase(aConn, _same);
            }
        }

        /// <summary>
        /// 界面: 列表与树的新节点
        /// </summary>
        private static void NotifyAdded(DBKey aKey, List<KeyValuePair<EDataType, MItem>> aAdded)
        {
            foreach (IGrouping<EDataType, KeyValuePair<EDataType, MItem>> _type in aAdded.GroupBy(a => a.Key))
            {
                GridIndexFactory.Add(aKey, _type.Key, _type.Select(a => a.Value.UUID).ToList());
            }
            if (TreeNodeFactory.TreeAddFun == null) return;
            foreach (KeyValuePair<EDataType, MItem> _add in aAdded.Where(a => a.Key == EDataType.Plan || a.Key == EDataType.Group))
            {
                TreeNodeFactory.TreeAddFun(aKey, new TreeFactoryAddModel()
                {
                    ParentIndex = _add.Key == EDataType.Plan ? -1 : _add.Value.PlanUUID,
                    ItemType = _add.Key,
                    UUID = _add.Value.UUID,
                    ID = _add.Value.ID,
                    Name = _add.Key == EDataType.Plan ? ((MPlan)_add.Value).Name : ((MGroup)_add.Value).Name,
                    Pause = _add.Value.Pause
                });
            }
        }

        #endregion

        #region 添加

        /// <summary>
        /// 添加: 每个上级(计划之下为推广组UUID, 推广组之下为计划UUID, 计划为空)各加一份模型, 返回新数据的UUID
        /// </summary>
        public static List<long> Add<T>(TaskCommand aTask, DBKey aKey, EDataType aType, List<long> aParents, List<T> aModels) where T : MItem
        {
            List<KeyValuePair<EDataType, MItem>> _added = Write(aKey, c =>
            {
                List<KeyValuePair<EDataType, MItem>> _list = new List<KeyValuePair<EDataType, MItem>>();
                List<long[]> _parents = new List<long[]>();
                if (aType == EDataType.Plan) _parents.Add(new long[] { 0, 0 });
                else if (aType == EDataType.Group) _parents.AddRange(aParents.Select(p => new long[] { p, 0 }));
                else _parents.AddRange(Group.Dal.Select(c, Where("UUID", aParents)).Select(g => new long[] { g.PlanUUID, g.UUID }));
                int _total = _parents.Count * aModels.Count;
                foreach (long[] _parent in _parents)
                {
                    foreach (T _model in aModels)
                    {
                        if (IsCancel(aTask)) return _list;
                        T _row = (T)_model.Clone();
                        ToAdded(c, _row, aType, _parent[0], _parent[1]);
                        UpdateRepeatStatus(c, _row, aType);
                        Get(aType).InsertBase(c, new MBase[] { _row });
                        _list.Add(new KeyValuePair<EDataType, MItem>(aType, _row));
                        Report(aTask, _list.Count, _total);
                    }
                }
                return _list;
            });
            NotifyAdded(aKey, _added);
            return _added.Select(a => a.Value.UUID).ToList();
        }

        #endregion

        #region 复制粘贴

        /// <summary>
        /// 粘贴: 复制的数据(连同其下未删除的数据)作为新增加到目标(计划之下为推广组UUID, 推广组之下为计划UUID, 计划为 0);
        /// 剪切的再删除原数据。返回新数据(顶层)的UUID
        /// </summary>
        public static List<long> Paste(TaskCommand aTask, DBKey aKey, long aTarget, CopyCutPasteModel aModel)
        {
            EDataType _type = aModel.DataType;
            List<KeyValuePair<EDataType, MItem>> _added = Write(aKey, c =>
            {
                long _plan = aTarget, _group = 0;
                if (_type != EDataType.Plan && _type != EDataType.Group)
                {
                    MGroup _target = Group.Dal.Select(c, Where("UUID", new long[] { aTarget })).FirstOrDefault();
                    if (_target == null) return new List<KeyValuePair<EDataType, MItem>>();
                    _plan = _target.PlanUUID;
                    _group = _target.UUID;
                }
                List<MItem> _sources = Get(_type).SelectBase(c, Where("UUID", aModel.Indexs)).Cast<MItem>().ToList();
                List<KeyValuePair<EDataType, MItem>> _list = new List<KeyValuePair<EDataType, MItem>>();
                CopyRows(aTask, c, _type, _sources, _plan, _group, _list);
                return _list;
            });
            NotifyAdded(aKey, _added);
            if (aModel.IsCut) Delete(aTask, aKey, _type, aModel.Indexs);
            return _added.Where(a => a.Key == _type).Select(a => a.Value.UUID).ToList();
        }

        /// <summary>
        /// 复制数据及其下的数据
        /// </summary>
        private static void CopyRows(TaskCommand aTask, DbConnection aConn, EDataType aType, List<MItem> aSources, long aPlan, long aGroup, List<KeyValuePair<EDataType, MItem>> aAdded)
        {
            foreach (MItem _source in aSources)
            {
                if (IsCancel(aTask)) return;
                MItem _row = (MItem)_source.Clone();
                ToAdded(aConn, _row, aType, aPlan, aGroup);
                UpdateRepeatStatus(aConn, _row, aType);
                Get(aType).InsertBase(aConn, new MBase[] { _row });
                aAdded.Add(new KeyValuePair<EDataType, MItem>(aType, _row));
                if (aType == EDataType.Plan)
                {
                    CopyRows(aTask, aConn, EDataType.Group, Children(aConn, Group, "PlanUUID", new long[] { _source.UUID }), _row.UUID, 0, aAdded);
                }
                else if (aType == EDataType.Group)
                {
                    foreach (IBTable _child in GroupChildren)
                    {
                        CopyRows(aTask, aConn, _child.DataType, Children(aConn, _child, "GroupUUID", new long[] { _source.UUID }), _row.PlanUUID, _row.UUID, aAdded);
                    }
                }
            }
        }

        /// <summary>
        /// 上级之下未删除的数据(没有上级列时: 全部未删除的数据)
        /// </summary>
        internal static List<MItem> Children(DbConnection aConn, IBTable aTable, string aParentColumn, IEnumerable<long> aParents)
        {
            List<SqlWhere> _wheres = aParentColumn == null ? new List<SqlWhere>() : Where(aParentColumn, aParents);
            _wheres.Add(Plan.Dal.GetWhereNotEqual(ESqlConnectionSign.And, "EditStatus", EEditStatus.Delete));
            return aTable.SelectBase(aConn, _wheres).Cast<MItem>().ToList();
        }

        #endregion

        #region 删除与恢复

        /// <summary>
        /// 数据及其下的全部数据(计划之下按 PlanUUID, 推广组之下按 GroupUUID)
        /// </summary>
        internal static List<KeyValuePair<IBTable, MItem>> WithChildren(DbConnection aConn, EDataType aType, List<long> aUuids)
        {
            List<KeyValuePair<IBTable, MItem>> _rows = new List<KeyValuePair<IBTable, MItem>>();
            IBTable _table = Get(aType);
            _rows.AddRange(_table.SelectBase(aConn, Where("UUID", aUuids)).Select(r => new KeyValuePair<IBTable, MItem>(_table, (MItem)r)));
            if (aType == EDataType.Plan || aType == EDataType.Group)
            {
                string _column = aType == EDataType.Plan ? "PlanUUID" : "GroupUUID";
                IEnumerable<IBTable> _children = aType == EDataType.Plan ? new IBTable[] { Group }.Concat(GroupChildren) : GroupChildren;
                foreach (IBTable _child in _children)
                {
                    _rows.AddRange(_child.SelectBase(aConn, Where(_column, aUuids)).Where(r => !aUuids.Contains(r.UUID)).Select(r => new KeyValuePair<IBTable, MItem>(_child, (MItem)r)));
                }
            }
            return _rows;
        }

        /// <summary>
        /// 删除: 本地新增(无线上ID)的数据直接删去, 线上的数据标记为删除(上传时删除线上数据); 其下的数据同样处理
        /// </summary>
        public static bool Delete(TaskCommand aTask, DBKey aKey, EDataType aType, List<long> aUuids)
        {
            List<KeyValuePair<IBTable, MItem>> _removed = Write(aKey, c =>
            {
                List<KeyValuePair<IBTable, MItem>> _rows = WithChildren(c, aType, aUuids);
                List<KeyValuePair<IBTable, MItem>> _remove = _rows.Where(r => r.Value.ID == 0).ToList();
                foreach (IGrouping<IBTable, KeyValuePair<IBTable, MItem>> _table in _remove.GroupBy(r => r.Key))
                {
                    _table.Key.DeleteUuids(c, _table.Select(r => r.Value.UUID).ToList());
                }
                foreach (IGrouping<IBTable, KeyValuePair<IBTable, MItem>> _table in _rows.Where(r => r.Value.ID != 0).GroupBy(r => r.Key))
                {
                    foreach (KeyValuePair<IBTable, MItem> _row in _table)
                    {
                        _row.Value.EditStatus = EEditStatus.Delete;
                        _row.Value.EditTime = Now();
                    }
                    _table.Key.UpdateBase(c, _table.Select(r => (MBase)r.Value));
                }
                foreach (IGrouping<IBTable, KeyValuePair<IBTable, MItem>> _table in _rows.GroupBy(r => r.Key)) UpdateRepeatStatus(c, _table.Key.DataType, _table.Select(r => r.Value));
                Report(aTask, _rows.Count, _rows.Count);
                return _remove;
            });
            foreach (IGrouping<IBTable, KeyValuePair<IBTable, MItem>> _table in _removed.GroupBy(r => r.Key))
            {
                List<long> _uuids = _table.Select(r => r.Value.UUID).ToList();
                GridIndexFactory.Delete(aKey, _table.Key.DataType, _uuids);
                if (TreeNodeFactory.TreeRemoveFun != null && (_table.Key == Plan || _table.Key == Group))
                {
                    _uuids.ForEach(u => TreeNodeFactory.TreeRemoveFun(aKey, u));
                }
            }
            TreeEditStatusHelper.Update(aKey);
            return true;
        }

        /// <summary>
        /// 删除后重新添加: 线上的数据复制一份作为新增(连同其下数据), 原数据标记为删除; 返回新数据的UUID
        /// </summary>
        public static List<long> DeleteReAdd(TaskCommand aTask, DBKey aKey, EDataType aType, List<long> aUuids)
        {
            List<long> _result = new List<long>();
            foreach (IGrouping<long, MItem> _parent in Write(aKey, c => Get(aType).SelectBase(c, Where("UUID", aUuids)).Cast<MItem>().Where(r => r.ID != 0).ToList())
                .GroupBy(r => ParentUuid(aType, r)))
            {
                List<long> _uuids = _parent.Select(r => r.UUID).ToList();
                _result.AddRange(Paste(aTask, aKey, _parent.Key, new CopyCutPasteModel() { DataType = aType, Indexs = _uuids, IsCut = true }));
            }
            return _result;
        }

        /// <summary>
        /// 恢复: 修改或删除的线上数据改回备份(最近一次下载)的内容, 状态为未修改; 计划/推广组之下删除的数据一同恢复
        /// </summary>
        public static bool Restore(TaskCommand aTask, DBKey aKey, EDataType aType, List<long> aUuids)
        {
            Write(aKey, c =>
            {
                List<KeyValuePair<IBTable, MItem>> _rows = WithChildren(c, aType, aUuids)
                    .Where(r => r.Value.ID != 0 && (r.Value.EditStatus == EEditStatus.Delete || (aUuids.Contains(r.Value.UUID) && r.Value.EditStatus == EEditStatus.Edit))).ToList();
                foreach (IGrouping<IBTable, KeyValuePair<IBTable, MItem>> _table in _rows.GroupBy(r => r.Key))
                {
                    List<MItem> _restored = _table.Select(r => (MItem)Restored(_table.Key, r.Value)).ToList();
                    _table.Key.UpdateBase(c, _restored);
                    UpdateRepeatStatus(c, _table.Key.DataType, _restored.Concat(_table.Select(r => r.Value)));
                }
                Report(aTask, _rows.Count, _rows.Count);
                return _rows.Count;
            });
            TreeEditStatusHelper.Update(aKey);
            return true;
        }

        /// <summary>
        /// 备份的内容, 状态为未修改
        /// </summary>
        public static MBase Restored(IBTable aTable, MBase aRow)
        {
            MBase _row = aTable.FromBak(aRow);
            _row.EditStatus = EEditStatus.None;
            _row.LocalStatus = "";
            _row.ConflictsStatus = 0;
            return _row;
        }

        #endregion
    }
}
