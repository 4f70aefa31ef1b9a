using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.StringCache;
using Editor.Domain.Common.Upload;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Online;
using Pro.QH360API.Model.Response.AccountResponse;
using Pro.QH360API.Services;
using Report.Model;

namespace Editor.BLL.Online.Upload
{
    /// <summary>
    /// 上传检查通过的数据到360: 账户设置, 然后按计划、推广组、关键词、创意、子链、电话、凤舞的顺序, 每类先删除再修改后新增。
    /// 成功的写回线上ID与状态、清除本地修改标记(删除的连同其下数据删去); 被拒绝的保留标记, 错误码与信息写入 LocalStatus。
    /// 每条经 TaskCommand.ReportValue 报告(UploadWorkProgressItem: 成功 / 失败 / 忽略: 上级未上传的新增)
    /// </summary>
    public class UploadWorkHelper
    {
        private readonly TaskCommand mTask;
        private readonly DBKey mKey;
        private readonly UploadCheckResult mCheck;
        private int mDone, mTotal;

        /// <param name="aSameString">窗口的共用文字缓冲(业务层不用)</param>
        public UploadWorkHelper(TaskCommand aTask, DBKey aKey, UploadCheckResult aCheck, StringReference aSameString)
        {
            mTask = aTask;
            mKey = aKey;
            mCheck = aCheck;
        }

        /// <summary>
        /// 上传, 全部成功为 true
        /// </summary>
        public bool? Upload()
        {
            try
            {
                APIAuthHeader _auth = AccountManager.GetAuthHeader(mKey);
                if (_auth == null)
                {
                    mTask.ReportMessage("账户不存在或未登录");
                    return false;
                }
                mTotal = mCheck.Result.Values.Sum(s => s.Values.Sum(l => l.Count));
                bool _ok = true;
                DbConnection _conn = BEditor.Conn(mKey);
                if (mCheck.Result.ContainsKey(EUploadDataType.Account))
                {
                    MAccount _account = BAccount.GetByAccountID(mKey, MyConvert.ToLong(mKey.Key));
                    APIResult _result = new AccountService(_auth).updateInfo(new InfoType() { budget = _account.Budget, excludeIp = JsonHelper.Deserialize<List<string>>(_account.ExcludeIps) ?? new List<string>() });
                    _ok &= Apply(BEditor.Account, EUploadDataType.Account, _account, _account.Name, _result, null);
                }
                // 计划与推广组的线上ID(新增成功后更新), 新增的下级用
                Dictionary<long, long> _ids = BEditor.Plan.Dal.Select(_conn, null).Cast<MItem>().Concat(BEditor.Group.Dal.Select(_conn, null)).ToDictionary(r => r.UUID, r => r.ID);
                foreach (IOnlineTable _table in OnlineTables.All)
                {
                    ConcurrentDictionary<EEditStatus, List<long>> _status;
                    if (!mCheck.Result.TryGetValue(_table.UploadType, out _status)) continue;
                    mTask.ReportMessage("正在上传" + _table.UploadType.GetAttachBinderData());
                    List<SqlWhere> _wheres = new List<SqlWhere>() { BEditor.Plan.UuidWhere("UUID", _status.Values.SelectMany(l => l)) };
                    foreach (MItem _row in _table.Local.SelectBase(_conn, _wheres).Cast<MItem>().Where(r => r.EditStatus != EEditStatus.None)
                        .OrderBy(r => r.EditStatus == EEditStatus.Delete ? 0 : r.EditStatus == EEditStatus.Edit ? 1 : 2).ToList())
                    {
                        if (mTask.IsCancel) return false;
                        long _plan = 0, _group = 0;
                        if (_table != OnlineTables.Plan) _ids.TryGetValue(_row.PlanUUID, out _plan);
                        if (_table != OnlineTables.Plan && _table != OnlineTables.Group) _ids.TryGetValue(_row.GroupUUID, out _group);
                        if (_row.EditStatus == EEditStatus.Add && (_plan == 0 && _table != OnlineTables.Plan || _group == 0 && _table != OnlineTables.Plan && _table != OnlineTables.Group))
                        {
                            mTask.ReportValue(++mDone, mTotal, new UploadWorkProgressItem() { DataType = _table.UploadType, isError = null });
                            continue;
                        }
                        OnlineItem _back;
                        APIResult _result = _table.Upload(_auth, mKey, _row, _plan, _group, out _back);
                        _ok &= Apply(_table.Local, _table.UploadType, _row, _table.NameOf(_row), _result, _back);
                        if (_back != null) _ids[_row.UUID] = _back.id;
                    }
                }
                TreeEditStatusHelper.Update(mKey);
                return _ok;
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 一条的结果写回账户库并报告: 成功的清除修改标记(删除的连同其下数据删去), 失败的写入错误
        /// </summary>
        private bool Apply(IBTable aTable, EUploadDataType aType, MBase aRow, string aName, APIResult aResult, OnlineItem aBack)
        {
            bool _ok = aResult.Status == ResultStatus.OK;
            bool _deleted = _ok && aRow.EditStatus == EEditStatus.Delete;
            if (_ok)
            {
                if (aBack != null)
                {
                    aRow.ID = aBack.id;
                    aRow.OnlineStatus = (EOnlineStatus)aBack.status;
                }
                aRow.EditStatus = EEditStatus.None;
                aRow.LocalStatus = "";
                aRow.ConflictsStatus = 0;
                BEditor.UpdateBak(aRow);
            }
            else
            {
                aRow.LocalStatus = JsonHelper.SerializeObject(new List<LocalStatusModel>() { new LocalStatusModel() { ErrorCode = aResult.ResultCode, Message = OnlineTables.Message(aResult) } });
            }
            BEditor.Write(mKey, c =>
            {
                if (!_deleted)
                {
                    aTable.UpdateBase(c, new MBase[] { aRow });
                    return 1;
                }
                foreach (IGrouping<IBTable, KeyValuePair<IBTable, MItem>> _table in BEditor.WithChildren(c, aTable.DataType, new List<long>() { aRow.UUID }).GroupBy(r => r.Key))
                {
                    _table.Key.DeleteUuids(c, _table.Select(r => r.Value.UUID).ToList());
                }
                return 0;
            });
            mTask.ReportValue(++mDone, mTotal, new UploadWorkProgressItem()
            {
                DataType = aType,
                isError = !_ok,
                ErrorData = _ok ? null : new UploadWorkErrorItem() { DataType = aType, UUID = aRow.UUID, Name = aName, ErrorCode = aResult.ResultCode, Message = OnlineTables.Message(aResult) }
            });
            return _ok;
        }
    }
}
