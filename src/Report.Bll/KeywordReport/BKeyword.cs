using System;
using System.Collections.Generic;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.Model.Common;
using Report.Model.MKeyword;

namespace Report.Bll.KeywordReport
{
    /// <summary>
    /// 关键词报告([keyword]) 业务逻辑数据层
    /// </summary>
    public class BKeyword
    {
        /// <summary>
        /// 一段日期内消费最多的关键词(全部设备合计), 两页各 aPageCount 个(报告的 1-10 与 11-20)
        /// </summary>
        public static List<KeywordTopViewModel> GetKeywordTop10Cost(DBKey aKey, DateTime aStartDate, DateTime aEndDate, int aPageCount)
        {
            try
            {
                string aSql = "select PlanID, PlanName, GroupID, GroupName, KeywordID, KeywordName, sum(RCost) RCost, sum(RClick) RClick, sum(RImpression) RImpression "
                    + "from [keyword] where RDate between @Start and @End group by KeywordID order by RCost desc limit " + (aPageCount * 2) + ";";
                return BReportQuery.GetList(BLLFactory.Keyword, aKey, aSql, aStartDate, aEndDate, aReader => new KeywordTopViewModel
                {
                    PlanID = MyConvert.ToLong(aReader["PlanID"]),
                    PlanName = Convert.ToString(aReader["PlanName"]),
                    GroupID = MyConvert.ToLong(aReader["GroupID"]),
                    GroupName = Convert.ToString(aReader["GroupName"]),
                    KeywordID = MyConvert.ToLong(aReader["KeywordID"]),
                    KeywordName = Convert.ToString(aReader["KeywordName"]),
                    RCost = MyConvert.ToDouble(aReader["RCost"]),
                    RClick = MyConvert.ToLong(aReader["RClick"]),
                    RImpression = MyConvert.ToLong(aReader["RImpression"])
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
