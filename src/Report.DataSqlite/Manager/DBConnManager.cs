using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using Pro.Common;
using Report.DataInterface.Manager;
using Report.DataSqlite.UpdateDB;
using Report.Model.Common;

namespace Report.DataSqlite.Manager
{
    /// <summary>
    /// 数据库连接池: 每个 DBKey 一个 SQLite 文件, 首次打开时按随程序发布的结构(Schema\ReportDB.sql)建表
    /// </summary>
    public class DBConnManager : IDBConnManager
    {
        private ConcurrentDictionary<string, SQLiteConnection> mDicConn = new ConcurrentDictionary<string, SQLiteConnection>();
        private object mCreateLock = MyTools.NewGuid();
        private static string mSchemaSql;

        #region 连接

        /// <summary>
        /// 获取数据库连接池的连接对象(同一 DBKey 共用一个打开的连接)
        /// </summary>
        public DbConnection GetConn(DBKey aKey)
        {
            try
            {
                string _key = aKey.ToString();
                lock (mCreateLock)
                {
                    SQLiteConnection _conn;
                    if (!mDicConn.TryGetValue(_key, out _conn) || _conn.State != ConnectionState.Open)
                    {
                        _conn = OpenConn(aKey);
                        mDicConn[_key] = _conn;
                    }
                    return _conn;
                }
            }
            catch (Exception ex)
            {
                Log.DataSqliteLog.DataSqlite.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 获取数据库连接对象(不进连接池, 由调用方关闭)
        /// </summary>
        public DbConnection GetConnOnce(DBKey aKey)
        {
            try
            {
                return OpenConn(aKey);
            }
            catch (Exception ex)
            {
                Log.DataSqliteLog.DataSqlite.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public void CloseConn(DBKey aKey)
        {
            try
            {
                SQLiteConnection _conn;
                if (mDicConn.TryRemove(aKey.ToString(), out _conn))
                {
                    DataReaderManager.CloseAll(_conn.ConnectionString);
                    _conn.Close();
                    _conn.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.DataSqliteLog.DataSqlite.Print.Error(ex);
            }
        }

        #endregion

        #region 数据库

        /// <summary>
        /// 删除数据库(文件)
        /// </summary>
        public bool DeleteDatabase(DBKey aKey)
        {
            try
            {
                CloseConn(aKey);
                string _path = DBFileManager.GetDatabasePath(aKey);
                if (File.Exists(_path))
                {
                    File.Delete(_path);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.DataSqliteLog.DataSqlite.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 清除数据库(删除各表数据, 保留表结构与版本)
        /// </summary>
        public bool ClearDatabase(DBKey aKey)
        {
            try
            {
                DbConnection _conn = GetConn(aKey);
                if (_conn == null) return false;
                List<string> _tables = new List<string>();
                using (DbCommand _comm = _conn.CreateCommand())
                {
                    _comm.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%' AND name <> 'DBVersion';";
                    using (DbDataReader _reader = _comm.ExecuteReader())
                    {
                        while (_reader.Read()) _tables.Add(_reader.GetString(0));
                    }
                    using (DbTransaction _tran = _conn.BeginTransaction())
                    {
                        _comm.Transaction = _tran;
                        foreach (string _table in _tables)
                        {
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
                Log.DataSqliteLog.DataSqlite.Print.Error(ex);
                return false;
            }
        }

        #endregion

        #region 打开与建库

        /// <summary>
        /// 打开数据库文件(不存在则创建), 没有版本表时建表
        /// </summary>
        private static SQLiteConnection OpenConn(DBKey aKey)
        {
            //自定义排序规则须在打开连接前注册
            DBRegist.DoRegist();
            SQLiteConnection _conn = new SQLiteConnection(string.Format("Data Source={0};Version=3;", DBFileManager.GetDatabasePath(aKey)));
            _conn.Open();
            try
            {
                CreateTables(_conn);
            }
            catch (Exception)
            {
                _conn.Dispose();
                throw;
            }
            return _conn;
        }

        /// <summary>
        /// 首次打开: 执行随程序发布的建表SQL, 最后建版本表(有版本表即已建库)
        /// </summary>
        private static void CreateTables(SQLiteConnection aConn)
        {
            using (SQLiteCommand _comm = aConn.CreateCommand())
            {
                _comm.CommandText = DataBaseUpdaterCommand.sql_Exist_DBVersion;
                if (Convert.ToInt32(_comm.ExecuteScalar()) > 0)
                {
                    return;
                }
                using (SQLiteTransaction _tran = aConn.BeginTransaction())
                {
                    _comm.Transaction = _tran;
                    _comm.CommandText = GetSchemaSql();
                    _comm.ExecuteNonQuery();
                    _comm.CommandText = DataBaseUpdaterCommand.sql_Create_DBVersion;
                    _comm.ExecuteNonQuery();
                    _comm.CommandText = DataBaseUpdaterCommand.sql_Insert_DBVersion;
                    _comm.ExecuteNonQuery();
                    _tran.Commit();
                }
            }
        }

        /// <summary>
        /// 读取嵌入的建表SQL
        /// </summary>
        private static string GetSchemaSql()
        {
            if (mSchemaSql == null)
            {
                using (Stream _stream = typeof(DBConnManager).Assembly.GetManifestResourceStream("Report.DataSqlite.Schema.ReportDB.sql"))
                using (StreamReader _reader = new StreamReader(_stream))
                {
                    mSchemaSql = _reader.ReadToEnd();
                }
            }
            return mSchemaSql;
        }

        #endregion
    }
}
