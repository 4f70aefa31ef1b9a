using System;
using System.Collections.Generic;
using System.Data.Common;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.SQL.Model;

namespace Report.Bll.ReportDB
{
    /// <summary>
    /// 已下载报告的日期(ReportDay) 业务逻辑数据层
    /// </summary>
    public class BReportDay
    {
        /// <summary>
        /// 查询数据
        /// </summary>
        public static List<MReportDay> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts = null, List<SqlGroup> aGroups = null)
        {
            try
            {
                List<MReportDay> vals = new List<MReportDay>();
                DbConnection Con = BLLFactory.DBManager.DbCon.GetConn(aKey);
                DbCommand Comm = BLLFactory.ReportDay.GetSelectCommand(Con, aWheres, aSorts, aGroups);
                GetDataReader(Comm, aReader =>
                {
                    while (aReader.Read())
                    {
                        vals.Add(new MReportDay { RType = MyConvert.ToLong(aReader["RType"]), RDateTime = Convert.ToDateTime(aReader["RDateTime"]) });
                    }
                });
                return vals;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// GetDataReader(需要设置IDbDataReaderCallBack 的实现来处理)
        /// </summary>
        public static void GetDataReader(DbCommand aComm, IDbDataReaderCallBack aCallback)
        {
            try
            {
                using (DbDataReader aReader = BLLFactory.ReportDay.ExecuteReader(aComm))
                {
                    if (aReader != null)
                        aCallback.Invoke(aReader);
                }
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
            }
        }
    }
}
