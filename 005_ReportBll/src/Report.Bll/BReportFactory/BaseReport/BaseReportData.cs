using System.Data.Common;

using Pro.Common.Extension;
using Pro.Common.Csv;
using Pro.TopSdkAPI.HttpAPI;
using Pro.QH360API.APIModel;

using Report.Model;
using Report.Model.CommonManager;
using Report.Model.DataResault;
using Report.Model.Common;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Model.MReportClient;

using Report.ToolsHelp.Excel;

using Report.DataInterface.Basic;
using Report.DataInterface.ReportDB.Local;

using Report.Bll.CommonManager;
using Report.Bll.QihooAPI.Common;
using Report.Bll.BLLManager;
using Report.Bll.SetManager.RSE;
using Report.Bll.Log;

using Report.DataInterface.ReportDB.Qihoo;
using Report.Model.MReportBase;
using Report.Model.MReportBase.MReportBaseModel;
using Report.Model.MReportBase.MReportBaseModel.Search;
using Report.Model.MReportBase.MReportBaseModel.Data;
using Report.Model.MReportBase.MReportBaseModel.Data.ShowReport;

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
