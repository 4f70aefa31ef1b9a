using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.DalSQLite;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorReport;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Response.ReportResponse;
using Pro.QH360API.Services;
using Request = Pro.QH360API.Model.Request.ReportRequest;
using Response = Pro.QH360API.Model.Response.ReportResponse;

namespace Editor.BLL.Report
{
    /// <summary>
    /// 编辑器报告: 关键词的日报告(计算机与移动, 写入账户库的 ReportCacheInfo), 从360按天下载;
    /// 已有数据的天不再下载, aForce 为 true 时重新下载
    /// </summary>
    public class BEditorReport
    {
        protected readonly TaskCommand mTask;

        public BEditorReport(TaskCommand aTask)
        {
            mTask = aTask;
        }

        /// <summary>
        /// 下载日期范围的报告, 全部下载为 true
        /// </summary>
        public bool Download(DateTime aStartDate, DateTime aEndDate, bool aForce)
        {
            return Download(aStartDate, aEndDate, aForce, DalFactory.EditorReport.KeywordRpt, "DataDate", (s, r) =>
            {
                Response.KeywordType _page;
                return Ok(s.keyword(new Request.KeywordType() { startDate = r.startDate, endDate = r.endDate, type = r.type, page = r.page }, out _page)) ? _page.keywordList.Cast<ReportItem>().ToList() : null;
            }, (r, d) => new MReportCache()
            {
                DataType = EDataType.Keyword,
                ID = r.keywordId,
                PlanName = r.campaignName ?? "",
                GroupName = r.groupName ?? "",
                Word = r.keyword ?? "",
                Impression = r.views,
                Click = r.clicks,
                Cost = r.totalCost,
                DataDate = r.date.Date,
                DeviceType = d
            });
        }

        /// <summary>
        /// 一个报告表: 逐天(没有数据的或强制下载的), 计算机与移动逐页读取, 替换该天的行
        /// </summary>
        protected bool Download<T>(DateTime aStartDate, DateTime aEndDate, bool aForce, DTable<T> aTable, string aDateColumn,
            Func<ReportService, Request.ReportPageRequest, List<ReportItem>> aPage, Func<ReportItem, EDeviceType, T> aToRow) where T : new()
        {
            APIAuthHeader _auth = AccountManager.GetAuthHeader(mTask.Key);
            if (_auth == null) return false;
            ReportService _service = new ReportService(_auth);
            DbConnection _conn = BEditor.Conn(mTask.Key);
            int _days = (aEndDate.Date - aStartDate.Date).Days + 1, _done = 0;
            for (DateTime _day = aStartDate.Date; _day <= aEndDate.Date; _day = _day.AddDays(1))
            {
                if (mTask.IsCancel) return false;
                mTask.ReportValue(_done++, _days);
                List<SqlWhere> _wheres = new List<SqlWhere>() { aTable.GetWhereEqual(ESqlConnectionSign.And, aDateColumn, _day) };
                if (!aForce && aTable.Select(_conn, _wheres).Count > 0) continue;
                List<T> _rows = new List<T>();
                foreach (EDeviceType _device in new[] { EDeviceType.PC, EDeviceType.Mobile })
                {
                    for (int _page = 1; ; _page++)
                    {
                        string _date = _day.ToString("yyyy-MM-dd");
                        List<ReportItem> _list = aPage(_service, new Request.ReportPageRequest()
                        {
                            startDate = _date,
                            endDate = _date,
                            type = (_device == EDeviceType.PC ? ReportDeviceType.pc : ReportDeviceType.mobile).ToString(),
                            page = _page
                        });
                        if (_list == null) return false;
                        _rows.AddRange(_list.Select(r => aToRow(r, _device)));
                        if (_list.Count < ReportService.PageSize) break;
                    }
                }
                BEditor.Write(mTask.Key, c => aTable.Delete(c, _wheres) + aTable.Insert(c, _rows));
            }
            mTask.ReportValue(_days, _days);
            return true;
        }

        protected static bool Ok(APIResult aResult)
        {
            return aResult.Status == global::Report.Model.ResultStatus.OK;
        }
    }

    /// <summary>
    /// 账户报告: 关键词报告(编辑器报告), 搜索词报告(jw_queryword_report) 与地域报告(JW_RegionRpt), 已有数据的天不再下载
    /// </summary>
    public class BAccountReport : BEditorReport
    {
        public BAccountReport(TaskCommand aTask) : base(aTask)
        {
        }

        public bool Download(DateTime aStartDate, DateTime aEndDate)
        {
            return Download(aStartDate, aEndDate, false)
                && Download(aStartDate, aEndDate, false, DalFactory.EditorReport.QuerywordRpt, "Date", (s, r) =>
                {
                    Response.QuerywordType _page;
                    return Ok(s.queryword(new Request.QuerywordType() { startDate = r.startDate, endDate = r.endDate, type = r.type, page = r.page }, out _page)) ? _page.querywordList.Cast<ReportItem>().ToList() : null;
                }, (r, d) => new MQuerywordRpt() { Queryword = r.queryword ?? "", Cost = r.totalCost, Click = r.clicks, Impression = r.views, Date = r.date.Date, LastDeviceType = d })
                && Download(aStartDate, aEndDate, false, DalFactory.EditorReport.RegionRpt, "Date", (s, r) =>
                {
                    Response.RegionType _page;
                    return Ok(s.region(new Request.RegionType() { startDate = r.startDate, endDate = r.endDate, type = r.type, page = r.page }, out _page)) ? _page.regionList.Cast<ReportItem>().ToList() : null;
                }, (r, d) => new MRegionRpt() { RegionID = r.regionId, Cost = r.totalCost, Click = r.clicks, Impression = r.views, Date = r.date.Date, DeviceType = d });
        }
    }
}
