using System;
using System.IO;

namespace Pro.Common
{
    /// <summary>
    /// 常用工具
    /// </summary>
    public static class MyTools
    {
        /// <summary>
        /// 点击率等比率存为整数时的倍数(0.1234 → 1234)
        /// </summary>
        public const int CtrMultiples = 10000;

        /// <summary>
        /// 新的GUID字符串(也用作锁对象)
        /// </summary>
        public static string NewGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 客户端数据目录: 环境变量 QH360_DATA_DIR, 否则用户的应用数据目录
        /// </summary>
        public static string DataFolder
        {
            get
            {
                string aFolder = Environment.GetEnvironmentVariable("QH360_DATA_DIR");
                if (string.IsNullOrEmpty(aFolder))
                {
                    aFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Pro.EditorQH360Enterprise");
                }
                Directory.CreateDirectory(aFolder);
                return aFolder;
            }
        }
    }
}
