using Report.Model.CommEnum;

namespace Report.Model.Common
{
    /// <summary>
    /// 一个本地数据库的键: 数据库类型 + 账户
    /// </summary>
    public class DBKey
    {
        /// <summary>
        /// 账户(OutId / 账户ID)
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 数据库类型
        /// </summary>
        public EDBType DBType { get; set; }

        public EDBType GetDBType()
        {
            return DBType;
        }

        /// <summary>
        /// 锁/连接池的键, 也是数据库文件名(类型用数值)
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}_{1}", (int)DBType, Key);
        }
    }
}
