using Editor.Domain.CommEnum;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 一个本地数据库的键: 数据库类型 + 账户(PlatformAccountID)
    /// 数据库文件只按账户区分; ToString 是任务/连接池的键
    /// </summary>
    public class DBKey
    {
        /// <summary>
        /// 账户(PlatformAccountID)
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

        public override string ToString()
        {
            return string.Format("{0}_{1}", (int)DBType, Key);
        }
    }
}
