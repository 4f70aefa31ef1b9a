/*
 * Declares reader and writer locking per DBKey. The timeout overloads return a bool, while the
 * others return nothing; each acquire has a matching release.
 */
using Report.Model.Common;

namespace Report.DataInterface.Manager
{
    /// <summary>
    /// 数据库锁
    /// </summary>
    public interface IDBLockManager
    {
        void AcquireReader(DBKey aKey);
        bool AcquireReader(DBKey aKey, int aTimeout);

        void AcquireWriter(DBKey aKey);
        bool AcquireWriter(DBKey aKey, int aTimeout);

        void ReleaseReader(DBKey aKey);
        void ReleaseWriter(DBKey aKey);
    }
}
