using System;
using System.Collections.Generic;
using System.IO;
using Editor.BLL.Factory;
using Editor.DalSQLite;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.ServicesAPI.Model.Data;

namespace Editor.BLL.UpdateDB
{
    /// <summary>
    /// 启动时升级账户库: 已有的账户库文件升到当前结构(补上缺少的表和列)
    /// </summary>
    public static class UpdateDBHelper
    {
        public static bool ToUpdateDB(List<AccountViewModel> aAccounts)
        {
            bool _result = true;
            if (aAccounts == null) return _result;
            foreach (AccountViewModel _account in aAccounts)
            {
                DBKey _key = new DBKey() { DBType = EDBType.Account, Key = _account.PlatformAccountID.ToString() };
                if (!File.Exists(DBConn.GetDatabasePath(_key))) continue;
                try
                {
                    //打开时升级
                    _result &= DalFactory.DBManager.DBConn.GetConn(_key) != null;
                }
                catch (Exception ex)
                {
                    Log.LogHelper.Instance.Print.Error(ex);
                    _result = false;
                }
            }
            return _result;
        }
    }
}
