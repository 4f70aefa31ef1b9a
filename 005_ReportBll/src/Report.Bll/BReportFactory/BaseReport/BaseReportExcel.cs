/*
 * Declares the public class BaseReportExcel, whose only member is a public parameterless
 * constructor.
 */
using Report.Model;
using Report.DataInterface.ReportDB.Local;


using Report.Bll.BLLManager;

using Report.Model.Common;
using Report.Bll.Log;

namespace Report.Bll.BReportFactory.BaseReport
{
    /// <summary>
    /// 查询条件
    /// </summary>
    public class BaseReportExcel
    {
        public BaseReportExcel()
        {
        }
    }
}
