/*
 * Keeps a process-wide static map from a long index to an int quota in a ConcurrentDictionary.
 * GetQuota returns -1 for any index never set, and SetQuota adds the entry or overwrites an
 * existing one.
 */
using System.Collections.Concurrent;

namespace Editor.Application.Manager
{
    public class QuotaManager
    {
        /// <summary>
        /// 报价序号存储，Key 为序号
        /// </summary>
        static ConcurrentDictionary<long, int> m_QuotaDict = new ConcurrentDictionary<long, int>();

        /// <summary>
        /// 获取报价序号，不存在时返回 -1
        /// </summary>
        public static int GetQuota(long aIndex)
        {
            if (m_QuotaDict.ContainsKey(aIndex))
            {
                return m_QuotaDict[aIndex];
            }
            return -1;
        }

        /// <summary>
        /// 设置报价序号
        /// </summary>
        public static void SetQuota(long aIndex, int aQuota)
        {
            m_QuotaDict[aIndex] = aQuota;
        }
    }
}
