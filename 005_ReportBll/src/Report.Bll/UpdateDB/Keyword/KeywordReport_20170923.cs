using System;
using System.Collections.Generic;

namespace Report.Bll.UpdateDB.Keyword
{
    /// <summary>
    /// 2017-09-23
    /// </summary>
    public class KeywordReport_20170923 : IUpdateCommand
    {
        /// <summary>
        /// 获取命令
        /// </summary>
        /// <returns></returns>
        public List<string> GetCommand()
        {
            try
            {
                List<string> list = new List<string>();
                string sql = "update DBVersion set DataBaseVer = '1.0.0.1',ProgramVer='1.0.0.1' ;"; //修改版本号
                list.Add(sql);
                return list;
            }
            catch (Exception ex)
            {
                Bll.Log.BllLog.Bll.Print.Error(ex);
                // On failure the error is logged and null is returned, which the executing helper
                // skips.
                return null;
            }
        }
    }
}
