/*
 * Upgrades the local report databases to the versions registered in per-type tables. UpdateVersion
 * maps a version string to the command that produces its SQL for the account, plan, keyword and
 * search-term databases. UpdateDBHelper turns each account into one key per database type, checks
 * the keys in parallel, reads each database's stored version, and selects the registered commands
 * with a higher version. Those commands run together in one transaction per database. The overall
 * result is false if any database fails, and true when there is nothing to do.
 */
using Report.Bll.BLLManager;
using Report.Bll.UpdateDB.Account;
using Report.Bll.UpdateDB.Keyword;
using Report.Bll.UpdateDB.Plan;
using Report.Bll.UpdateDB.Queryword;
using Report.DataSqlite.Manager;
using Report.Model.Common;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Threading.Tasks;

namespace Report.Bll.UpdateDB
{
    /// <summary>
    /// 版本
    /// </summary>
    public class UpdateVersion
    {

        /// <summary>
        /// 计划
        /// </summary>
        public static Dictionary<string, IUpdateCommand> Version_PlanReport = new Dictionary<string, IUpdateCommand>()
        {
            { "1.0.0.1",  new PlanReport_20170923()},
        };

        /// <summary>
        /// 关键词
        /// </summary>
        public static Dictionary<string, IUpdateCommand> Version_KeywordReport = new Dictionary<string, IUpdateCommand>()
        {
            { "1.0.0.1",  new KeywordReport_20170923() }
        };

        /// <summary>
        /// 账户
        /// </summary>
        public static Dictionary<string, IUpdateCommand> Version_AccountReport = new Dictionary<string, IUpdateCommand>()
        {
            { "1.0.0.1",  new AccountReport_20170923()}
        };

        /// <summary>
        /// 搜索词
        /// </summary>
        public static Dictionary<string, IUpdateCommand> Version_QuerywordReport = new Dictionary<string, IUpdateCommand>()
        {
            { "1.0.0.1",  new QuerywordReport_20170923()}
        };

       
      
    }

    /// <summary>
    /// 更新方法类
    /// </summary>
    public class UpdateDBHelper
    {
        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <returns></returns>
        public static bool ToUpdateDB(List<Pro.ServicesAPI.Model.Data.AccountViewModel> aAccountList)
        {
            try
            {
                // No accounts means no databases to check, which counts as success.
                if (aAccountList == null || aAccountList.Count==0)
                {
                    return true; ;
                }
               
                //key列表
                List<DBKey> _DBKeyList = new List<DBKey>();

                // Ten keys are added per account, one for each database type, all sharing the
                // account's OutId; two accounts give twenty keys.
                foreach (Pro.ServicesAPI.Model.Data.AccountViewModel item in aAccountList)
                {
                    DBKey key=null;

                    //账户
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.Account;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                    //计划
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.Plan;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                    //单元
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.Group;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                    //关键词/质量度质量度
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.Keyword;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                    //创意
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.Idea;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                    //搜索词/匹配词
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.Queryword;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                    //计划/设备
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.PlanDevice;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                    //单元/设备
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.GroupDevice;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                   //否定关键词
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.NegativeWord;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                    //待办提醒
                    key = new DBKey();
                    key.DBType = Report.Model.CommEnum.EDBType.RemindTask;
                    key.Key = item.OutId;
                    _DBKeyList.Add(key);

                }

                // Types with no version table, such as Group or Idea, still pass through and
                // resolve to an empty set of updates.
                return ToUpdateDB(_DBKeyList);
            }
            catch (Exception ex)
            {
                Log.BllLog.Bll.Print.Error(ex);
                return false;
            }
        }


        /// <summary>
        /// 更新数据库
        /// </summary>
        public static bool ToUpdateDB(List<DBKey> aKeyList)
        {
            try
            {
                // Any single failed database turns this to false; an exception thrown inside a
                // worker is only logged and leaves it unchanged.
                bool updateResult = true;
                if (aKeyList == null || aKeyList.Count == 0)
                {
                    return true;
                }

                // Each key is a separate database, so the checks run concurrently.
                Parallel.ForEach(aKeyList, (taskKey) =>
                {
                    try
                    {
                        if (!ToUpdateDB(taskKey))
                        {
                            updateResult = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.BllLog.Bll.Print.Error(ex);
                    }
                });
                return updateResult;
            }
            catch (Exception ex)
            {
                Log.BllLog.Bll.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="aKey"></param>
        /// <returns></returns>
        static bool ToUpdateDB(DBKey aKey)
        {
            try
            {
                //数据库
                string path = DBFileManager.GetDatabasePath(aKey);
                //文件不存在，有可能还未下载数据，直接返回true
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    // A missing file means the account has no data of that type yet, so there is
                    // nothing to upgrade.
                    return true;
                }

                //数据库当前版本
                string currentDBversion = GetCurrentVersion(aKey);


                // The command order follows the enumeration order of the version table.
                List<IUpdateCommand> _UpdateCommands = new List<IUpdateCommand>();
                var VersionLists = GetVersions(aKey);
                foreach (var item in VersionLists)
                {
                    if (UpdateDBHelper.CompareVersion(item.Key, currentDBversion) > 0)
                    {
                        //大于当前数据库版本
                        _UpdateCommands.Add(item.Value);
                    }
                }

                // Nothing newer than the stored version means the database is already current.
                if (_UpdateCommands.Count == 0)
                {
                    return true;
                }

                return Execute(aKey, _UpdateCommands);
            }
            catch (Exception ex)
            {
                Log.BllLog.Bll.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 执行更新
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aCommandList"></param>
        /// <returns></returns>
        static bool Execute(DBKey aKey, List<IUpdateCommand> aCommandList)
        {
            // The connection and transaction are created before the try, so errors here reach the
            // caller's catch, not the rollback below.
            DbConnection _Conn = BLLFactory.DBManager.DbCon.GetConn(aKey);
            DbTransaction _Tran = _Conn.BeginTransaction();
            try
            {
                // One command object is reused, with only its text changing for each statement.
                DbCommand command = _Conn.CreateCommand();
                command.Connection = _Conn;

                //执行命令
                foreach (var itemCommand in aCommandList)
                {
                    List<string> listSql = itemCommand.GetCommand();
                    // Null or empty SQL lists, such as those returned after an error in
                    // GetCommand, are skipped rather than failing the upgrade.
                    if (listSql == null || listSql.Count == 0)
                    {
                        continue;
                    }

                    foreach (var item in listSql)
                    {
                        command.CommandText = item;
                        command.ExecuteNonQuery();
                    }
                }

                // Every statement from every selected command commits together.
                _Tran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // One failing statement undoes all statements run in this call, and the database
                // stays at its old version.
                _Tran.Rollback();
                Log.BllLog.Bll.Print.Error(ex);
                return false;
            }
        }


        /// <summary>
        /// 读取数据库的version
        /// </summary>
        /// <param name="aKey"></param>
        /// <returns></returns>
        static string GetCurrentVersion(DBKey aKey)
        {
            try
            {
                DbConnection _Conn = BLLFactory.DBManager.DbCon.GetConn(aKey);
                DbCommand command = _Conn.CreateCommand();
                // Reads the first value of DataBaseVer from the DBVersion table through
                // ExecuteScalar.
                command.CommandText = "SELECT DataBaseVer FROM [DBVersion];";
                object o = command.ExecuteScalar();
                if (o == null || string.IsNullOrEmpty(o.ToString()))
                {
                    Log.BllLog.Bll.Print.Error(aKey.ToString() + "版本号为空");
                    return "1.0.0.1";
                }
                return o.ToString();
            }
            catch (Exception ex)
            {
                Log.BllLog.Bll.Print.Error(ex);
                return "1.0.0.1";
            }
        }

        /// <summary>
        /// 比较version
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        static int CompareVersion(string v1, string v2)
        {
            // A missing version on either side counts as equal, so that entry is never selected.
            if (string.IsNullOrEmpty(v1) || string.IsNullOrEmpty(v2))
            {
                return 0;
            }

            // System.Version throws on a malformed string; the exception reaches
            // ToUpdateDB(DBKey), which logs it and returns false.
            Version old_v = new Version(v1);
            Version new_v = new Version(v2);
            return old_v.CompareTo(new_v);
        }


        /// <summary>
        /// 获取一个数据库的所有版本
        /// </summary>
        /// <param name="aKey"></param>
        /// <returns></returns>
        internal static Dictionary<string,IUpdateCommand> GetVersions(DBKey aKey)
        {
            // A null key throws; the caller's catch logs it and reports failure.
            if (aKey == null)
            {
                throw new Exception("key 不能为空！");
            }

            switch (aKey.GetDBType())
            {
                case Report.Model.CommEnum.EDBType.Account:
                    return UpdateVersion.Version_AccountReport;
                case Report.Model.CommEnum.EDBType.Plan:
                    return UpdateVersion.Version_PlanReport;
                case Report.Model.CommEnum.EDBType.Keyword:
                    return UpdateVersion.Version_KeywordReport;
                case Report.Model.CommEnum.EDBType.Queryword:
                    return UpdateVersion.Version_QuerywordReport;
                // Any other database type gets an empty table, so it never receives an update.
                default:
                    return new Dictionary<string, IUpdateCommand>();
            }
        }

    }
}
