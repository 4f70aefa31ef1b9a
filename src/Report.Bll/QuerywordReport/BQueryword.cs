using System;
using System.Collections.Generic;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.Model.Common;
using Report.Model.MQueryword;

namespace Report.Bll.QuerywordReport
{
    /// <summary>
    /// 搜索词报告(queryword) 业务逻辑数据层
    /// </summary>
    public class BQueryword
    {
        /// <summary>
        /// 一段日期内点击最多的20个搜索词(全部设备合计)
        /// </summary>
        public static List<MQueryword> GetTop20(DBKey aKey, DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                string aSql = "select Queryword, sum(RClick) RClick from [queryword] "
                    + "where RStartDate >= @Start and REndDate <= @End group by Queryword order by RClick desc limit 20;";
                return BReportQuery.GetList(BLLFactory.Queryword, aKey, aSql, aStartDate, aEndDate, aReader => new MQueryword
                {
                    Queryword = Convert.ToString(aReader["Queryword"]),
                    RClick = MyConvert.ToLong(aReader["RClick"])
                });
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
    }
}
