using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;

namespace Report.DataSqlite.Manager
{
    /// <summary>
    /// 记录每个数据库连接上打开的 DataReader, 关闭连接前先关闭它们
    /// </summary>
    public class DataReaderManager
    {
        private static ConcurrentDictionary<string, List<WeakReference<DbDataReader>>> mDicReader = new ConcurrentDictionary<string, List<WeakReference<DbDataReader>>>();

        /// <summary>
        /// 登记打开的 DataReader
        /// </summary>
        public static void Add(string aConnectionString, DbDataReader aReader)
        {
            if (aConnectionString == null || aReader == null) return;
            List<WeakReference<DbDataReader>> _list = mDicReader.GetOrAdd(aConnectionString, k => new List<WeakReference<DbDataReader>>());
            lock (_list)
            {
                _list.RemoveAll(r => { DbDataReader _r; return !r.TryGetTarget(out _r) || _r.IsClosed; });
                _list.Add(new WeakReference<DbDataReader>(aReader));
            }
        }

        /// <summary>
        /// 关闭该连接上仍打开的 DataReader
        /// </summary>
        public static void CloseAll(string aConnectionString)
        {
            List<WeakReference<DbDataReader>> _list;
            if (aConnectionString == null || !mDicReader.TryRemove(aConnectionString, out _list)) return;
            lock (_list)
            {
                foreach (WeakReference<DbDataReader> item in _list)
                {
                    DbDataReader _reader;
                    try
                    {
                        if (item.TryGetTarget(out _reader) && !_reader.IsClosed) _reader.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.DataSqliteLog.DataSqlite.Print.Error(ex);
                    }
                }
            }
        }
    }
}
