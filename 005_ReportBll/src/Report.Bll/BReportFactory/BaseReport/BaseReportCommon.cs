/*
 * Declares the internal class BaseReportCommon, which has a public parameterless constructor and
 * no other members.
 */
using System.Data.Common;


using Report.Model;
using Report.Model.Common;
using Report.Model.MReportClient;

using Report.DataInterface.ReportDB.Local;

using Report.Bll.BLLManager;
using Pro.Common;

using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;




namespace Report.Bll.BReportFactory.BaseReport
{
    /// <summary>
    /// 查询条件 通用处理
    /// </summary>
    class BaseReportCommon
    {
        public BaseReportCommon()
        {
        }
    }
}
