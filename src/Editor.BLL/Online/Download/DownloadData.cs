using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Download;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Online;
using Pro.QH360API.Model.Response.AccountResponse;
using Pro.QH360API.Services;

namespace Editor.BLL.Online.Download.DownloadData
{
    /// <summary>
    /// 下载账户: 账户信息, 所选计划(或全部计划)及其下的全部数据从360写入账户库(TaskCommand.Key), 内容与状态为线上的;
    /// 已下载的计划中线上已没有的数据删去。选项: 不下载凤舞, 清除本地的其他数据(本地新增与未选的计划)
    /// </summary>
    public class DownloadData
    {
        protected readonly TaskCommand mTask;
        protected readonly DownloadSelectInfo mSelect;

        public DownloadData(TaskCommand aTask, DownloadSelectInfo aSelect)
        {
            mTask = aTask;
            mSelect = aSelect;
        }

        /// <summary>
        /// 下载, 成功为 true
        /// </summary>
        public bool? Download()
        {
            try
            {
                DBKey _key = mTask.Key;
                int _steps = OnlineTables.All.Length + 3;
                mTask.ReportValue(0, _steps, new DownloadReportValueModel() { Step = DownloadReportValueStep.Login, StepMaxValue = 1 });
                APIAuthHeader _auth = AccountManager.GetAuthHeader(_key);
                if (_auth == null || mTask.IsCancel) return false;
                mTask.ReportValue(1, _steps, new DownloadReportValueModel() { Step = DownloadReportValueStep.Account, StepMaxValue = 1 });
                InfoType _info;
                if (!AccountInfoManager.SaveInfo(_key, new AccountService(_auth).getInfo(out _info), _info)) return false;
                Dictionary<IOnlineTable, List<OnlineItem>> _online = OnlineTables.Fetch(mTask, _auth, mSelect.IsAllAccount ? null : mSelect.PlanIDs, mSelect.IsDownloadFengWu);
                if (_online == null) return false;
                BEditor.Write(_key, c => Save(c, _key, _online));
                mTask.ReportValue(_steps, _steps, new DownloadReportValueModel() { Step = DownloadReportValueStep.Complete, StepCurrentValue = 1, StepMaxValue = 1 });
                return true;
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 写入账户库(在写入锁与事务中)
        /// </summary>
        private protected virtual int Save(DbConnection aConn, DBKey aKey, Dictionary<IOnlineTable, List<OnlineItem>> aOnline)
        {
            // 所下载的计划: 所选的(或全部)已下载计划, 及线上读到的计划
            HashSet<long> _scope = new HashSet<long>(BEditor.Plan.Dal.Select(aConn, null).Where(p => p.ID != 0 && (mSelect.IsAllAccount || mSelect.PlanIDs.Contains(p.ID))).Select(p => p.UUID));
            HashSet<long> _saved = new HashSet<long>();
            Dictionary<long, MItem> _plans = SaveRows(aConn, aKey, OnlineTables.Plan, aOnline[OnlineTables.Plan], null, _saved);
            _scope.UnionWith(_plans.Values.Select(p => p.UUID));
            Dictionary<long, MItem> _groups = SaveRows(aConn, aKey, OnlineTables.Group, aOnline[OnlineTables.Group], _plans, _saved);
            foreach (IOnlineTable _table in aOnline.Keys.Where(t => t != OnlineTables.Plan && t != OnlineTables.Group))
            {
                SaveRows(aConn, aKey, _table, aOnline[_table], _groups, _saved);
            }
            foreach (IOnlineTable _table in aOnline.Keys)
            {
                _table.Local.DeleteUuids(aConn, _table.Local.SelectBase(aConn, null).Cast<MItem>()
                    .Where(r => !_saved.Contains(r.UUID) && (mSelect.ClearOther || (r.ID != 0 && _scope.Contains(r.PlanUUID)))).Select(r => r.UUID).ToList());
            }
            return _saved.Count;
        }

        /// <summary>
        /// 线上对象写入一个表: 已有(同线上ID)的改为线上的内容, 没有的新增; 状态为未修改, 备份为线上的内容。返回 线上ID → 行
        /// </summary>
        private static Dictionary<long, MItem> SaveRows(DbConnection aConn, DBKey aKey, IOnlineTable aTable, List<OnlineItem> aItems, Dictionary<long, MItem> aParents, HashSet<long> aSaved)
        {
            Dictionary<long, MBase> _local = aTable.Local.SelectBase(aConn, null).Where(r => r.ID != 0).GroupBy(r => r.ID).ToDictionary(g => g.Key, g => g.First());
            Dictionary<long, MItem> _result = new Dictionary<long, MItem>();
            foreach (OnlineItem _item in aItems)
            {
                MItem _parent = null;
                if (aParents != null && !aParents.TryGetValue(aTable == OnlineTables.Group ? _item.campaignId : _item.groupId, out _parent)) continue;
                MItem _row = aTable.ToLocal(aKey, _item);
                MBase _old;
                bool _exists = _local.TryGetValue(_item.id, out _old);
                _row.UUID = _exists ? _old.UUID : BEditor.NewUuid(aConn);
                _row.PlanUUID = _parent == null ? _row.UUID : _parent.PlanUUID;
                _row.GroupUUID = _parent == null ? 0 : aTable == OnlineTables.Group ? _row.UUID : _parent.UUID;
                _row.EslTime = BEditor.Now();
                _row.RepeatKey = aTable.Local.GetRepeatKey(_row);
                BEditor.UpdateBak(_row);
                if (_exists) aTable.Local.UpdateBase(aConn, new MBase[] { _row });
                else aTable.Local.InsertBase(aConn, new MBase[] { _row });
                _result[_item.id] = _row;
                aSaved.Add(_row.UUID);
            }
            return _result;
        }
    }
}
