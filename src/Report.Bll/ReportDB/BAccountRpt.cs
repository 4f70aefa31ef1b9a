using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Pro.Common;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Response.AccountResponse;
using Pro.QH360API.Services;
using Report.Bll.BLLManager;
using Report.Bll.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.MAccount;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.Bll.ReportDB
{
    /// <summary>
    /// 账户报告(AccountRpt) 业务逻辑数据层
    /// </summary>
    public class BAccountRpt
    {
        /// <summary>
        /// 查询数据
        /// </summary>
        public static List<MAccountRpt> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts = null, List<SqlGroup> aGroups = null)
        {
            try
            {
                List<MAccountRpt> vals = new List<MAccountRpt>();
                DbConnection Con = BLLFactory.DBManager.DbCon.GetConn(aKey);
                DbCommand Comm = BLLFactory.AccountRpt.GetSelectCommand(Con, aWheres, aSorts, aGroups);
                using (DbDataReader aReader = BLLFactory.AccountRpt.ExecuteReader(Comm))
                {
                    while (aReader != null && aReader.Read())
                    {
                        vals.Add(new MAccountRpt
                        {
                            AccountID = MyConvert.ToLong(aReader["AccountID"]),
                            AccountName = Convert.ToString(aReader["AccountName"]),
                            RDate = Convert.ToDateTime(aReader["RDate"]),
                            RType = (DeviceType)MyConvert.ToLong(aReader["RType"]),
                            RCost = MyConvert.ToDouble(aReader["RCost"]),
                            RImpression = MyConvert.ToLong(aReader["RImpression"]),
                            RClick = MyConvert.ToLong(aReader["RClick"]),
                            RCpc = MyConvert.ToDouble(aReader["RCpc"]),
                            RCtr = MyConvert.ToDouble(aReader["RCtr"])
                        });
                    }
                }
                return vals;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 计算机的每日报告
        /// </summary>
        public static List<MAccountRpt> GetPcReportData(DBKey aKey, DateTime aStartDate, DateTime aEndDate)
        {
            return GetDeviceReport(aKey, DeviceType.PC, aStartDate, aEndDate);
        }

        /// <summary>
        /// 移动设备的每日报告
        /// </summary>
        public static List<MAccountRpt> GetMobileReportData(DBKey aKey, DateTime aStartDate, DateTime aEndDate)
        {
            return GetDeviceReport(aKey, DeviceType.Mobile, aStartDate, aEndDate);
        }

        private static List<MAccountRpt> GetDeviceReport(DBKey aKey, DeviceType aDevice, DateTime aStartDate, DateTime aEndDate)
        {
            List<SqlWhere> aWheres = new List<SqlWhere>
            {
                BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.AND, "RType", (short)aDevice),
                BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", aStartDate, aEndDate)
            };
            return GetList(aKey, aWheres, new List<SqlSort> { BLLFactory.AccountRpt.GetSort("RDate", ESqlOrder.ASC) });
        }

        /// <summary>
        /// 一段日期的报告合计(全部设备)
        /// </summary>
        public static AccountSevenCost GetAccountReportFromDateRange(DBKey aKey, DateTime aStartDate, DateTime aEndDate)
        {
            List<MAccountRpt> aList = GetList(aKey, new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.AND, "RDate", aStartDate, aEndDate) });
            if (aList == null)
            {
                return null;
            }
            AccountSevenCost aReport = new AccountSevenCost
            {
                RCost = aList.Sum(aItem => aItem.RCost),
                RImpression = aList.Sum(aItem => aItem.RImpression),
                RClick = aList.Sum(aItem => aItem.RClick)
            };
            aReport.RCtr = aReport.RImpression == 0 ? 0 : (double)aReport.RClick / aReport.RImpression;
            aReport.RCpc = aReport.RClick == 0 ? 0 : aReport.RCost / aReport.RClick;
            return aReport;
        }

        /// <summary>
        /// 账户概况: 最近7天(不含今天)的报告与日均消耗, 360账户信息(预算, 余额, 状态), 余额可用天数
        /// </summary>
        public static AccountSevenCost GetSevenDaysReport(DBKey aKey)
        {
            try
            {
                AccountSevenCost aReport = GetAccountReportFromDateRange(aKey, DateTime.Now.Date.AddDays(-7), DateTime.Now.Date.AddDays(-1));
                if (aReport == null)
                {
                    return null;
                }
                aReport.SevenCostAvg = Math.Round(aReport.RCost / 7, 2);

                APIAuthHeader aAuth = AuthHeaderFactory.GetAuthHeaderByID(aKey.Key);
                InfoType aInfo = null;
                if (aAuth != null && new AccountService(aAuth).getInfo(out aInfo).Status == ResultStatus.OK && aInfo != null)
                {
                    aReport.AccName = aInfo.userName;
                    aReport.CompanyName = aInfo.companyName;
                    aReport.AccEmail = aInfo.email;
                    aReport.AccStatus = aInfo.status;
                    aReport.Budget = aInfo.budget;
                    aReport.Blance = aInfo.balance;
                }
                aReport.LeftDaysString = aReport.SevenCostAvg > 0 ? Math.Floor(aReport.Blance / aReport.SevenCostAvg) + "天" : "-";
                return aReport;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
    }
}
