using System;
using System.Collections.Generic;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.Model.Common;
using Report.Model.MPlan;

namespace Report.Bll.PlanReport
{
    /// <summary>
    /// 计划报告([plan]) 业务逻辑数据层
    /// </summary>
    public class BPlan
    {
        /// <summary>
        /// 一段日期内消费最多的10个计划(全部设备合计)
        /// </summary>
        public static List<MPlan> GetTop10CostPlan(DBKey aKey, DateTime aStartDate, DateTime aEndDate)
        {
            try
            {
                string aSql = "select PlanID, PlanName, sum(RCost) RCost, sum(RClick) RClick, sum(RImpression) RImpression from [plan] "
                    + "where RDate between @Start and @End group by PlanID order by RCost desc limit 10;";
                return BReportQuery.GetList(BLLFactory.Plan, aKey, aSql, aStartDate, aEndDate, aReader => new MPlan
                {
                    PlanID = MyConvert.ToLong(aReader["PlanID"]),
                    PlanName = Convert.ToString(aReader["PlanName"]),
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
