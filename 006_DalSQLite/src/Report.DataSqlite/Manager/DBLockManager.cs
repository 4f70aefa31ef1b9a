/*
 * Keeps one ReaderWriterLockSlim per database key, created on first use, so several threads can
 * read a database together while a writer holds it alone. Each public method turns the DBKey into
 * a string with ToString, makes sure a lock exists for it, then enters or exits that lock. An
 * acquire and its release must run on the same thread.
 */
using Pro.Common;
using Report.DataInterface.Manager;
using Report.Model.Common;
using System.Collections.Concurrent;
using System.Data.SQLite;
using System.Data.Common;
using System.Threading;

namespace Report.DataSqlite.Manager
{
    public class DBLockManager : IDBLockManager
    {
        private ConcurrentDictionary<string, ReaderWriterLockSlim> mDicLock = new ConcurrentDictionary<string, ReaderWriterLockSlim>();
        private object mCreateLock = MyTools.NewGuid();
        private void CreateLock(string aKey)
        {
            lock (mCreateLock)
            {
                if (!mDicLock.ContainsKey(aKey))
                {
                    // The default constructor allows no recursion, so a thread that already holds
                    // a key's read lock and asks for it again, or for its write lock, gets
                    // LockRecursionException.
                    mDicLock[aKey] = new ReaderWriterLockSlim();
                }
            }
        }
        private void CheckLock(string aKey)
        {
            if (!mDicLock.ContainsKey(aKey))
            {
                // The unlocked check is the fast path; CreateLock checks again under mCreateLock,
                // so two threads racing on a new key keep one lock rather than overwriting each
                // other's.
                CreateLock(aKey);
            }
        }
        /// <summary>
        /// 获得读取锁(同一时间可被多个线程同时使用【这里程序初始需要获得使用该方式，达到记录内存中对数据的使用记录，以防写改Master保护数据】)
        /// </summary>
        /// <param name="aKey"></param>
        public void AcquireReader(DBKey aKey)
        {
            var _key = aKey.ToString();
            CheckLock(_key);
            mDicLock[_key].EnterReadLock();
        }
        /// <summary>
        /// 获得读取锁(同一时间可被多个线程同时使用【这里程序初始需要获得使用该方式，达到记录内存中对数据的使用记录，以防写改Master保护数据】)
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aTimeout">超时时间）单位：毫秒</param>
        public bool AcquireReader(DBKey aKey, int aTimeout)
        {
            var _key = aKey.ToString();
            CheckLock(_key);
            // Returns false if the lock is not granted within aTimeout milliseconds (-1 waits
            // forever, 0 tries once); after false, ReleaseReader must not be called.
            return mDicLock[_key].TryEnterReadLock(aTimeout);
        }
        /// <summary>
        /// 获得写入锁(同一时间同一数据库只能被一个线程获得【数据库Master加锁主要是为了保护基础数据，防止改写】)
        /// </summary>
        /// <param name="aKey"></param>
        public void AcquireWriter(DBKey aKey)
        {
            var _key = aKey.ToString();
            CheckLock(_key);
            mDicLock[_key].EnterWriteLock();
        }

        /// <summary>
        /// 获得写入锁(同一时间同一数据库只能被一个线程获得【数据库Master加锁主要是为了保护基础数据，防止改写】)
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aTimeout">超时时间）单位：毫秒</param>
        public bool AcquireWriter(DBKey aKey, int aTimeout)
        {
            var _key = aKey.ToString();
            CheckLock(_key);
            return mDicLock[_key].TryEnterWriteLock(aTimeout);
        }

        /// <summary>
        /// 释放读取锁
        /// </summary>
        /// <param name="aKey"></param>
        public void ReleaseReader(DBKey aKey)
        {
            var _key = aKey.ToString();
            CheckLock(_key);
            // Exiting a lock this thread does not hold throws SynchronizationLockException; for a
            // key never acquired, CheckLock first creates a fresh lock, which then throws the same
            // way.
            mDicLock[_key].ExitReadLock();
        }
        /// <summary>
        /// 释放写入锁
        /// </summary>
        /// <param name="aKey"></param>
        public void ReleaseWriter(DBKey aKey)
        {
            var _key = aKey.ToString();
            CheckLock(_key);
            mDicLock[_key].ExitWriteLock();
        }
    }
}
