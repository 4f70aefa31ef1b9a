using System.Data.Common;

using Pro.Common.Enum;
using Pro.Common.Extension;
using Pro.Common.Serialization;

using Report.Model;
using Report.Model.Common;
using Report.Model.DataResault;
using Report.Model.MReportClient;
using Report.Model.MEChange;

using Report.DataInterface.ReportDB.Local;

using Report.Bll.BLLManager;
using Report.Bll.Emun;
using Pro.Common;
using Report.Bll.CommonManager;
using Report.Bll.ReportManager;
using Report.Bll.SetManager;
using Report.Bll.Tool.Convert;

using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

using Report.ToolsHelp.Excel;

using Report.DataInterface.DataMonitor.Qihoo;
using Report.Bll.QihooAPI.Common;
using Report.Model.DataMonitor;
using Report.DataInterface.ReportDB.Qihoo;
using Report.Model.MReportBase;
using Report.Model.MReportBase.MReportBaseModel;
using Report.Model.MReportBase.MReportBaseModel.Search;
using Report.Model.MReportBase.MReportBaseModel.Data;
using Report.Model.MReportBase.MReportBaseModel.Data.ShowReport;
using Report.Model.MReportBase.MReportBaseModel.Data.ShowReport.ShowReportItemComparer;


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
