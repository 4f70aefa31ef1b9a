using Report.Model;
using Report.DataInterface.ReportDB.Local;

using Pro.Common.Extension;
using Pro.Common.Echarts;

using Report.Bll.BLLManager;
using Pro.Common.IO;
using Report.Bll.CommonManager;
using Report.Bll.ReportManager;

using Report.ToolsHelp.Excel;
using Report.Model.Common;
using Report.Bll.WkHtmlToXImg;
using Report.Bll.Log;
using Report.Model.MReportBase;
using Report.Model.MReportBase.MReportBaseModel;
using Report.Model.MReportBase.MReportBaseModel.Search;
using Report.Model.MReportBase.MReportBaseModel.Data;
using Report.Model.MReportBase.MReportBaseModel.Data.ShowReport;
using Pro.WkHtmlToXImg;
using Report.Model.MReportBase.MReportBaseModel.Data.EXC;
using Report.Model.MReportBase.MReportBaseModel.Data.EXC.ReportData;
using Pro.Common.IO.Excel;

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
