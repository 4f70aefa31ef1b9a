/*
 * Keeps a process-wide, thread-safe map from string keys to DBKey values, plus a helper that
 * builds such keys by joining two parts with an underscore.
 */
using Report.Bll.Log;
using Report.Model.Common;
using System.Collections.Concurrent;
using Report.Bll.BReportClient;
using Report.Model.SQL.Model;
using System.Data.Common;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// 数据库账户密码
    /// </summary>
    public class BAuth
    {
        static ConcurrentDictionary<string, DBKey> dicNameDBKey = new ConcurrentDictionary<string, DBKey>();

        #region 组合
        static string GetKeyStr(string k1, string k2)
        {
            // For "a" and "b" the result is "a_b"; a null part concatenates as empty, so (null,
            // "b") gives "_b".
            return k1 + "_" + k2;
        }
        #endregion


    }
}
