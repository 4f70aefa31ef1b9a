using System;
using System.Collections.Generic;
using System.Data.Common;
using Report.Bll.BLLManager;
using Report.DataInterface.Basic;
using Report.Model.Common;

namespace Report.Bll.ReportDB
{
    /// <summary>
    /// 报告表的统计查询(自定义SQL, 日期参数 @Start / @End 为当天开始与结束)
    /// </summary>
    internal class BReportQuery
    {
        internal static List<T> GetList<T>(IBasic aDal, DBKey aKey, string aSql, DateTime aStartDate, DateTime aEndDate, Func<DbDataReader, T> aRow)
        {
            List<T> aList = new List<T>();
            DbCommand aComm = aDal.GetCustomCommand(BLLFactory.DBManager.DbCon.GetConn(aKey), aSql);
            aDal.SetParameter(aComm, "@Start", aStartDate.ToString("yyyy-MM-dd 00:00:00"));
            aDal.SetParameter(aComm, "@End", aEndDate.ToString("yyyy-MM-dd 23:59:59"));
            using (DbDataReader aReader = aDal.ExecuteReader(aComm))
            {
                while (aReader != null && aReader.Read())
                {
                    aList.Add(aRow(aReader));
                }
            }
            return aList;
        }
    }
}
