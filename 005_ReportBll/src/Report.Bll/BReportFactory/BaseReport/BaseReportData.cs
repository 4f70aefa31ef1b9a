/*
 * Declares the public class BaseReportData, which holds nothing but a public parameterless
 * constructor.
 */
using System.Data.Common;


using Report.Model;
using Report.Model.Common;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Model.MReportClient;


using Report.DataInterface.Basic;
using Report.DataInterface.ReportDB.Local;

using Report.Bll.BLLManager;
using Report.Bll.Log;


namespace Report.Bll.BReportFactory.BaseReport
{
    /// <summary>
    /// 查询条件
    /// </summary>
    public class BaseReportData
    {
        public BaseReportData()
        {
        }
    }
}
