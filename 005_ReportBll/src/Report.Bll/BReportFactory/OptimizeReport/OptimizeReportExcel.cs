using Pro.Common.File;
using Pro.Common.Time;
using Report.Bll.Log;
using Report.Bll.ReportDB;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.MAccountReport;
using Report.Model.MDataUser;
using Report.Model.MSeoReport;
using Report.Model.ModelEnum;
using Report.Model.QueryParam;
using Report.Model.ReportConfig;

namespace Report.Bll.BReportFactory.OptimizeReport
{
    public class OptimizeReportExcel
    {
    }

    

}
