using System;
using System.Collections.Concurrent;
using System.Data.Common;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// 否定词与其UUID(账户库 JW_NegativeWord; 计划/推广组的否定词列保存UUID), 经 CacheManager 缓存
    /// </summary>
    public static class NegativeWordFactory
    {
        /// <summary>
        /// 词的UUID(没有则新建); 空词为 0
        /// </summary>
        public static long GetNegativeUUID(DBKey aKey, string aWord)
        {
            try
            {
                aWord = aWord == null ? "" : aWord.Trim();
                if (aWord.Length == 0) return 0;
                NegativeWordCache _cache = CacheManager.GetNegativeWords(aKey);
                long _uuid;
                if (_cache.Uuids.TryGetValue(aWord, out _uuid)) return _uuid;
                DbConnection _conn = DalFactory.DBManager.DBConn.GetConn(aKey);
                lock (DalFactory.DBManager.DBConn.GetWriteLock(aKey))
                {
                    using (DbCommand _comm = _conn.CreateCommand())
                    {
                        DbParameter _word = _comm.CreateParameter();
                        _word.ParameterName = "@word";
                        _word.Value = aWord;
                        _comm.Parameters.Add(_word);
                        _comm.CommandText = "INSERT OR IGNORE INTO [" + JW_NegativeWord.TableName + "] ([Word]) VALUES (@word);"
                            + "SELECT [UUID] FROM [" + JW_NegativeWord.TableName + "] WHERE [Word] = @word;";
                        _uuid = Convert.ToInt64(_comm.ExecuteScalar());
                    }
                }
                _cache.Add(aWord, _uuid);
                return _uuid;
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return 0;
            }
        }

        /// <summary>
        /// UUID 的词(没有为 "")
        /// </summary>
        public static string GetNegativeWord(DBKey aKey, long aUuid)
        {
            try
            {
                string _word;
                return CacheManager.GetNegativeWords(aKey).Words.TryGetValue(aUuid, out _word) ? _word : "";
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return "";
            }
        }
    }

    /// <summary>
    /// 一个账户的否定词缓存
    /// </summary>
    internal class NegativeWordCache
    {
        public readonly ConcurrentDictionary<string, long> Uuids = new ConcurrentDictionary<string, long>();

        public readonly ConcurrentDictionary<long, string> Words = new ConcurrentDictionary<long, string>();

        public void Add(string aWord, long aUuid)
        {
            Uuids[aWord] = aUuid;
            Words[aUuid] = aWord;
        }
    }

    /// <summary>
    /// 账户数据的缓存: 打开账户时预读, 关闭账户时清除
    /// </summary>
    public static class CacheManager
    {
        private static readonly ConcurrentDictionary<string, NegativeWordCache> mNegativeWords = new ConcurrentDictionary<string, NegativeWordCache>();

        /// <summary>
        /// 预读账户的缓存
        /// </summary>
        public static void PreloadCache(DBKey aKey)
        {
            try
            {
                GetNegativeWords(aKey);
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除账户的缓存
        /// </summary>
        public static void ClearCache(DBKey aKey)
        {
            NegativeWordCache _cache;
            mNegativeWords.TryRemove(aKey.Key, out _cache);
        }

        internal static NegativeWordCache GetNegativeWords(DBKey aKey)
        {
            return mNegativeWords.GetOrAdd(aKey.Key, k =>
            {
                NegativeWordCache _cache = new NegativeWordCache();
                using (DbCommand _comm = DalFactory.DBManager.DBConn.GetConn(aKey).CreateCommand())
                {
                    _comm.CommandText = "SELECT [UUID], [Word] FROM [" + JW_NegativeWord.TableName + "];";
                    using (DbDataReader _reader = _comm.ExecuteReader())
                    {
                        while (_reader.Read()) _cache.Add(_reader.GetString(1), _reader.GetInt64(0));
                    }
                }
                return _cache;
            });
        }
    }
}
