using System;
using System.Collections.Generic;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Center
{
    /// <summary>
    /// 账户面板的控制: 操作栏(上传整个账户), 账户信息与编辑, 账户报告(最近7天, 按报告设备; 刷新时重新下载)
    /// </summary>
    public class CenterAccountHelper
    {
        private readonly CenterAccount mPanel;
        private readonly AccountActionHelper mAction;
        private readonly AccountEditHelper mEdit;
        private DBKey mKey;

        public CenterAccountHelper(CenterAccount aPanel)
        {
            mPanel = aPanel;
            mAction = new AccountActionHelper(aPanel.ActionPanel_Account);
            mEdit = new AccountEditHelper(aPanel.Edit_Account);
            // 刷新报告: 在前台重新下载最近7天的账户报告
            aPanel.Button_ReportRefresh.Click += (s, e) =>
            {
                if (!CheckManager.ActionCheck()) return;
                Command.ReportCommand.Account_Report(Pro.Common.MyConvert.ToLong(MainManager.CurrentDBKey.Key), AccountReportManager.StartDate, AccountReportManager.EndDate);
            };
        }

        /// <summary>
        /// 账户面板没有列表
        /// </summary>
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAdds, List<long> aDeletes = null)
        {
        }

        public void ToDisplayCenter(DBKey aKey)
        {
            if (aKey == null) return;
            mKey = aKey;
            mEdit.ToLoadData(aKey);
            ToLoadReportData(false);
        }

        public void ToLoadEditData(DBKey aKey)
        {
            mEdit.ToLoadData(aKey);
        }

        public void ToSetStatus(DBKey aKey, EOnlineStatus aStatus)
        {
            mEdit.ToSetStatus(aKey, aStatus);
        }

        /// <summary>
        /// 账户报告: 关键词、搜索词、地域(最近7天)
        /// </summary>
        public void ToLoadReportData(bool aReload)
        {
            DBKey key = mKey ?? MainManager.CurrentDBKey;
            if (key == null) return;
            DateTime start = AccountReportManager.StartDate, end = AccountReportManager.EndDate;
            EDeviceType device = FilterManager.ReportFilter.DeviceType;
            InvokeHelper.InvokeOnCheck(mPanel, () =>
            {
                mPanel.Report_Keyword.LoadDataSource(key, start, end, device);
                mPanel.Report_Queryword.LoadDataSource(key, start, end, device);
                mPanel.Report_Region.LoadDataSource(key, start, end, device);
            });
        }

        public void ToClearCenter()
        {
            mKey = null;
            mEdit.ToClear();
            InvokeHelper.InvokeOnCheck(mPanel, () =>
            {
                mPanel.Report_Keyword.ClearDataSource();
                mPanel.Report_Queryword.ClearDataSource();
                mPanel.Report_Region.ClearDataSource();
            });
        }
    }
}
