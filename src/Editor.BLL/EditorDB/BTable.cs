using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Editor.DalSQLite;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 一个表的业务操作(B* 类共用): 读取, 写入, 本地状态
    /// </summary>
    internal interface IBTable
    {
        EDataType DataType { get; }

        string TableName { get; }

        List<MBase> SelectBase(DbConnection aConn, List<SqlWhere> aWheres);

        void InsertBase(DbConnection aConn, IEnumerable<MBase> aRows);

        void UpdateBase(DbConnection aConn, IEnumerable<MBase> aRows);

        void DeleteUuids(DbConnection aConn, List<long> aUuids);

        /// <summary>
        /// 备份(Bak)中的内容, 本地ID与上级不变
        /// </summary>
        MBase FromBak(MBase aRow);

        string GetRepeatKey(MBase aRow);
    }

    /// <summary>
    /// 一个表的业务操作
    /// </summary>
    internal class BTable<T> : IBTable where T : MBase, new()
    {
        private readonly Func<T, string> mRepeatKey;

        public BTable(EDataType aDataType, DTable<T> aDal, Func<T, string> aRepeatKey)
        {
            DataType = aDataType;
            Dal = aDal;
            mRepeatKey = aRepeatKey;
        }

        public EDataType DataType { get; private set; }

        public DTable<T> Dal { get; private set; }

        public string TableName
        {
            get { return Dal.TableName; }
        }

        #region 读取

        /// <summary>
        /// UUID 在列表中的条件
        /// </summary>
        public SqlWhere UuidWhere(string aColumn, IEnumerable<long> aUuids)
        {
            return Dal.GetWhereContain(ESqlConnectionSign.And, aColumn, aUuids.Distinct().ToArray());
        }

        public T GetByIndex(DBKey aKey, long aUuid, params SqlColumn[] aColumns)
        {
            T _result = default(T);
            GetDataReader(BEditor.Conn(aKey), new List<SqlWhere>() { Dal.GetWhereEqual(ESqlConnectionSign.And, "UUID", aUuid) }, null, null, r =>
            {
                if (r.Read()) _result = Dal.Read(r);
            }, aColumns);
            return _result;
        }

        public List<T> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts)
        {
            return Dal.Select(BEditor.Conn(aKey), aWheres, aSorts);
        }

        public List<T> GetByIndexs(DBKey aKey, IEnumerable<long> aUuids)
        {
            return GetList(aKey, new List<SqlWhere>() { UuidWhere("UUID", aUuids) }, null);
        }

        public void GetDataReader(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts, List<SqlGroup> aGroups, Action<DbDataReader> aRead, params SqlColumn[] aColumns)
        {
            using (DbCommand _comm = Dal.GetSelectCommand(aConn, aWheres, aSorts, aGroups, aColumns))
            using (DbDataReader _reader = _comm.ExecuteReader())
            {
                aRead(_reader);
            }
        }

        #endregion

        #region 写入

        public void UpdateRepeat(T aRow)
        {
            aRow.RepeatKey = GetRepeatKey(aRow);
        }

        #endregion

        #region IBTable

        public List<MBase> SelectBase(DbConnection aConn, List<SqlWhere> aWheres)
        {
            return Dal.Select(aConn, aWheres).Cast<MBase>().ToList();
        }

        public void InsertBase(DbConnection aConn, IEnumerable<MBase> aRows)
        {
            Dal.Insert(aConn, aRows.Cast<T>());
        }

        public void UpdateBase(DbConnection aConn, IEnumerable<MBase> aRows)
        {
            Dal.Update(aConn, aRows.Cast<T>());
        }

        public void DeleteUuids(DbConnection aConn, List<long> aUuids)
        {
            if (aUuids.Count > 0) Dal.Delete(aConn, new List<SqlWhere>() { UuidWhere("UUID", aUuids) });
        }

        public MBase FromBak(MBase aRow)
        {
            T _bak = JsonHelper.Deserialize<T>(aRow.Bak);
            if (_bak == null) return aRow;
            _bak.UUID = aRow.UUID;
            _bak.ID = aRow.ID;
            _bak.Bak = aRow.Bak;
            MItem _item = _bak as MItem;
            if (_item != null)
            {
                _item.PlanUUID = ((MItem)aRow).PlanUUID;
                _item.GroupUUID = ((MItem)aRow).GroupUUID;
            }
            return _bak;
        }

        public string GetRepeatKey(MBase aRow)
        {
            return (mRepeatKey((T)aRow) ?? "").Trim().ToLowerInvariant();
        }

        #endregion
    }
}
