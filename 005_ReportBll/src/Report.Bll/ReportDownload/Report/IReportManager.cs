/*
 * Contract for a report job that starts over a date range, with an event carrying API failure
 * results.
 */
using System;
using Pro.QH360API.Common;
using Report.Model;


namespace Report.Bll.ReportDownload.Report
{
    public interface IReportManager
    {
        void StartMission(DateTime aStartdate, DateTime aEnddate);

        event Action<APIResult, DeviceType, ReportOrCount> APIFailureCallBack;
    }
}
