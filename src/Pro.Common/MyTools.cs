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
        /// 测试运行(界面帮助类此时不加载数据)
        /// </summary>
        public static bool IsTest;

        /// <summary>
        /// 当前时间
        /// </summary>
        public static DateTime CurrentDateTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// 文字相等(区分大小写)
        /// </summary>
        public static bool IsEquals(this string aValue, string aOther)
        {
            return string.Equals(aValue, aOther);
        }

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
