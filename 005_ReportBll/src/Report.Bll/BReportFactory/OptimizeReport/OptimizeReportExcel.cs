/*
 * Public class meant for optimization report Excel output; currently declares no members.
 */
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.Model.Common;
using Report.Model.CommEnum;

namespace Report.Bll.BReportFactory.OptimizeReport
{
    public class OptimizeReportExcel
    {
    }

    

}
