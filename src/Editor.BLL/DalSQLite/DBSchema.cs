using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace Editor.DalSQLite
{
    /// <summary>
    /// 账户库的结构: 新库执行随程序发布的建表SQL; 版本低于当前的旧库补上缺少的表、索引和列, 再记录当前版本
    /// </summary>
    public static class DBSchema
    {
        /// <summary>
        /// 当前结构的版本
        /// </summary>
        public const int CurrentVersion = 1;

        public const string VersionTable = "DBVersion";

        public const string SequenceTable = "JW_Sequence";

        private static string mSchemaSql;

        /// <summary>
        /// 随程序发布的建表SQL
        /// </summary>
        public static string SchemaSql
        {
            get
            {
                if (mSchemaSql == null)
                {
                    using (Stream _stream = typeof(DBSchema).Assembly.GetManifestResourceStream("Editor.BLL.Schema.EditorDB.sql"))
                    using (StreamReader _reader = new StreamReader(_stream))
                    {
                        mSchemaSql = _reader.ReadToEnd();
                    }
                }
                return mSchemaSql;
            }
        }

        /// <summary>
        /// 库的版本(没有版本表为 0)
        /// </summary>
        public static int GetVersion(DbConnection aConn)
        {
            if (!GetTables(aConn).Contains(VersionTable)) return 0;
            using (DbCommand _comm = aConn.CreateCommand())
            {
                _comm.CommandText = "SELECT MAX([Version]) FROM [" + VersionTable + "];";
                object _value = _comm.ExecuteScalar();
                return _value == null || _value is DBNull ? 0 : Convert.ToInt32(_value);
            }
        }

        /// <summary>
        /// 建库, 或把旧库升到当前版本
        /// </summary>
        public static void ToCurrent(SQLiteConnection aConn)
        {
            int _version = GetVersion(aConn);
            if (_version >= CurrentVersion) return;
            Dictionary<string, List<string[]>> _current = ReadCurrentColumns();
            using (SQLiteTransaction _tran = aConn.BeginTransaction())
            using (SQLiteCommand _comm = aConn.CreateCommand())
            {
                _comm.Transaction = _tran;
                //缺少的表与索引(建表SQL都是 IF NOT EXISTS)
                _comm.CommandText = SchemaSql;
                _comm.ExecuteNonQuery();
                //旧表缺少的列
                foreach (KeyValuePair<string, List<string[]>> _table in _current)
                {
                    List<string> _has = GetColumns(aConn, _table.Key);
                    foreach (string[] _column in _table.Value)
                    {
                        if (_has.Contains(_column[0])) continue;
                        _comm.CommandText = string.Format("ALTER TABLE [{0}] ADD COLUMN [{1}] {2}{3};", _table.Key, _column[0], _column[1],
                            _column[2] == null ? "" : " DEFAULT " + _column[2]);
                        _comm.ExecuteNonQuery();
                    }
                }
                _comm.CommandText = "CREATE TABLE IF NOT EXISTS [" + VersionTable + "] ([Version] INTEGER);"
                    + "DELETE FROM [" + VersionTable + "];"
                    + "INSERT INTO [" + VersionTable + "] ([Version]) VALUES (" + CurrentVersion + ");";
                _comm.ExecuteNonQuery();
                _tran.Commit();
            }
        }

        /// <summary>
        /// 当前结构的表与列(名称, 类型, 默认值): 在内存库中执行建表SQL后读取
        /// </summary>
        private static Dictionary<string, List<string[]>> ReadCurrentColumns()
        {
            Dictionary<string, List<string[]>> _result = new Dictionary<string, List<string[]>>();
            using (SQLiteConnection _memory = new SQLiteConnection("Data Source=:memory:;Version=3;"))
            {
                _memory.Open();
                using (SQLiteCommand _comm = _memory.CreateCommand())
                {
                    _comm.CommandText = SchemaSql;
                    _comm.ExecuteNonQuery();
                }
                foreach (string _table in GetTables(_memory))
                {
                    List<string[]> _columns = new List<string[]>();
                    using (SQLiteCommand _comm = _memory.CreateCommand())
                    {
                        _comm.CommandText = "PRAGMA table_info([" + _table + "]);";
                        using (DbDataReader _reader = _comm.ExecuteReader())
                        {
                            while (_reader.Read())
                            {
                                _columns.Add(new string[] { _reader["name"].ToString(), _reader["type"].ToString(),
                                    _reader["dflt_value"] is DBNull ? null : _reader["dflt_value"].ToString() });
                            }
                        }
                    }
                    _result[_table] = _columns;
                }
            }
            return _result;
        }

        public static List<string> GetTables(DbConnection aConn)
        {
            List<string> _tables = new List<string>();
            using (DbCommand _comm = aConn.CreateCommand())
            {
                _comm.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%';";
                using (DbDataReader _reader = _comm.ExecuteReader())
                {
                    while (_reader.Read()) _tables.Add(_reader.GetString(0));
                }
            }
            return _tables;
        }

        public static List<string> GetColumns(DbConnection aConn, string aTable)
        {
            List<string> _columns = new List<string>();
            using (DbCommand _comm = aConn.CreateCommand())
            {
                _comm.CommandText = "PRAGMA table_info([" + aTable + "]);";
                using (DbDataReader _reader = _comm.ExecuteReader())
                {
                    while (_reader.Read()) _columns.Add(_reader["name"].ToString());
                }
            }
            return _columns;
        }
    }
}
