/*
 * Maps a DBKey to its database type and picks the version table and upgrade SQL for that type.
 * Only EDBType.ReportClient is wired up: it gets the static ReportClient version dictionary, and
 * its upgrade commands come from GetDBCommand. Every other type gets a new empty dictionary or
 * list.
 */
namespace Report.DataSqlite.UpdateDB
{
    using Report.DataSqlite.UpdateDB.ReportClient;
    using Report.Model.Common;
    using Report.Model.CommEnum;
    using System;
    using System.Collections.Generic;

    internal class DataBaseVersions
    {
        //================db version==================/

        /// <summary>
        /// Plan Report 版本
        /// </summary>
        private static Dictionary<string, string> PlanReport_DictionayVersions = new Dictionary<string, string>() { { "1.0.0.0", "1.0.0.0" } };

        /// <summary>
        /// Client Report 版本
        /// </summary>
        private static Dictionary<string, string> ReportClient_DictionayVersions = new Dictionary<string, string>() { { "1.0.0.0", "1.0.0.0" } };

        /// <summary>
        /// Group Report 版本
        /// </summary>
        private static Dictionary<string, string> GroupReport_DictionayVersions = new Dictionary<string, string>() { { "1.0.0.0", "1.0.0.0" } };

        /// <summary>
        /// Keyword Report 版本
        /// </summary>
        private static Dictionary<string, string> KeywordReport_DictionayVersions = new Dictionary<string, string>() { { "1.0.0.0", "1.0.0.0" } };

        //================db version /==================/

        #region --指定数据库Version相关函数

        /// <summary>
        /// 获取数据库的版本和程序的
        /// </summary>
        internal static Dictionary<string, string> GetDictionayVersions(DBKey key)
        {
            // A null key throws a plain Exception instead of returning an empty dictionary.
            if (key == null)
                throw new Exception("key 不能为空！");

            EDBType dbType = key.GetDBType();

            switch (dbType)
            {
                case EDBType.ReportClient:
                    // Returns the shared static dictionary itself, so a caller that modifies it
                    // changes what every later call sees; the default branch builds a new
                    // dictionary on each call.
                    return ReportClient_DictionayVersions;
                default:
                    return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// 根据当前数据库的版本返回执行SQL语句列表
        /// </summary>
        internal static List<string> GetVesionCommand(DBKey key, string strDBVesion)
        {

            // Unlike GetDictionayVersions, this method does not check key for null before using
            // it.
            EDBType dbType = key.GetDBType();

            switch (dbType)
            {
                case EDBType.ReportClient:
                    return GetDBCommand.GetVesionCommand(key, strDBVesion);
                default:
                    return new List<string>();
            }
        }
        #endregion
    }
}
