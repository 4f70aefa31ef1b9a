using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using Editor.DalInterface;
using Editor.Domain.Common;
using Editor.Domain.Config;

namespace Editor.DalSQLite
{
    /// <summary>
    /// 账户库的连接: 数据目录\Editor\DB\{账户}.db, 同一账户共用一个打开的连接;
    /// 首次打开时按随程序发布的结构(Schema\EditorDB.sql)建库, 旧库先升级(DBSchema)
    /// </summary>
    public class DBConn : IDBConn
    {
        private readonly ConcurrentDictionary<string, SQLiteConnection> mDicConn = new ConcurrentDictionary<string, SQLiteConnection>();
        private readonly ConcurrentDictionary<string, object> mDicLock = new ConcurrentDictionary<string, object>();
        private readonly object mCreateLock = new object();

        /// <summary>
        /// 账户库文件(只按账户区分, 与数据库类型无关)
        /// </summary>
        public static string GetDatabasePath(DBKey aKey)
        {
            return Path.Combine(EditorConfig.DatabaseFolder, aKey.Key + ".db");
        }

        public DbConnection GetConn(DBKey aKey)
        {
            try
            {
                lock (mCreateLock)
                {
                    SQLiteConnection _conn;
                    if (!mDicConn.TryGetValue(aKey.Key, out _conn) || _conn.State != ConnectionState.Open)
                    {
                        _conn = new SQLiteConnection(string.Format("Data Source={0};Version=3;", GetDatabasePath(aKey)));
                        _conn.Open();
                        try
                        {
                            DBSchema.ToCurrent(_conn);
                        }
                        catch (Exception)
                        {
                            _conn.Dispose();
                            throw;
                        }
                        mDicConn[aKey.Key] = _conn;
                    }
                    return _conn;
                }
            }
            catch (Exception ex)
            {
                Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
                return null;
            }
        }

        public object GetWriteLock(DBKey aKey)
        {
            return mDicLock.GetOrAdd(aKey.Key, k => new object());
        }

        public void CloseConn(DBKey aKey)
        {
            lock (mCreateLock)
            {
                SQLiteConnection _conn;
                if (mDicConn.TryRemove(aKey.Key, out _conn))
                {
                    _conn.Close();
                    _conn.Dispose();
                }
            }
        }

        public bool DeleteDatabase(DBKey aKey)
        {
            try
            {
                lock (GetWriteLock(aKey))
                {
                    CloseConn(aKey);
                    SQLiteConnection.ClearAllPools();
                    string _path = GetDatabasePath(aKey);
                    if (File.Exists(_path)) File.Delete(_path);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }

        public bool ClearDatabase(DBKey aKey)
        {
            try
            {
                DbConnection _conn = GetConn(aKey);
                if (_conn == null) return false;
                lock (GetWriteLock(aKey))
                {
                    List<string> _tables = DBSchema.GetTables(_conn);
                    using (DbTransaction _tran = _conn.BeginTransaction())
                    using (DbCommand _comm = _conn.CreateCommand())
                    {
                        _comm.Transaction = _tran;
                        foreach (string _table in _tables)
                        {
                            if (_table == DBSchema.VersionTable || _table == DBSchema.SequenceTable) continue;
                            _comm.CommandText = "DELETE FROM [" + _table + "];";
                            _comm.ExecuteNonQuery();
                        }
                        _tran.Commit();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }
    }
}
