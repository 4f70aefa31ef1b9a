using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.StringCache;
using Editor.Domain.Common.Upload;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.GardeLio;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.BLL.Online.Upload
{
    /// <summary>
    /// 上传前的检查: 所选范围(整个账户, 所选计划或推广组及其下, 或所选数据)内本地新增、修改、删除的数据逐条校验,
    /// 每条经 TaskCommand.ReportValue 报告(UploadCheckProgressItem: 通过 / 失败 / 忽略), 返回可上传的数据。
    /// 忽略: 上级也被删除的删除(随上级删除), 上级是本地新增而未通过检查(或不在范围内)的数据
    /// </summary>
    public class UploadCheckData
    {
        private readonly TaskCommand mTask;
        private readonly UploadSelectResult mSelect;

        /// <param name="aSameString">窗口的共用文字缓冲(业务层不用)</param>
        public UploadCheckData(TaskCommand aTask, StringReference aSameString, UploadSelectResult aSelect)
        {
            mTask = aTask;
            mSelect = aSelect;
        }

        public UploadCheckResult Check()
        {
            UploadCheckResult _result = new UploadCheckResult();
            DBKey _key = mTask.Key;
            DbConnection _conn = BEditor.Conn(_key);
            bool _whole = mSelect.DataType == EDataType.Account || mSelect.DataType == EDataType.None;
            List<KeyValuePair<IOnlineTable, List<MItem>>> _rows = OnlineTables.All.Select(t => new KeyValuePair<IOnlineTable, List<MItem>>(t, Changed(_conn, t, _whole))).ToList();
            MAccount _account = _whole ? BAccount.GetByAccountID(_key, MyConvert.ToLong(_key.Key)) : null;
            if (_account != null && _account.EditStatus != EEditStatus.Edit) _account = null;
            int _total = _rows.Sum(r => r.Value.Count) + (_account == null ? 0 : 1), _done = 0;
            if (_account != null)
            {
                Add(_result, EUploadDataType.Account, EEditStatus.Edit, _account.UUID);
                mTask.ReportValue(++_done, _total, new UploadCheckProgressItem() { DataType = EUploadDataType.Account, isError = false });
            }
            Dictionary<long, MItem> _parents = BEditor.Plan.Dal.Select(_conn, null).Cast<MItem>().Concat(BEditor.Group.Dal.Select(_conn, null)).ToDictionary(r => r.UUID);
            HashSet<long> _passed = new HashSet<long>();
            foreach (KeyValuePair<IOnlineTable, List<MItem>> _table in _rows)
            {
                foreach (MItem _row in _table.Value)
                {
                    if (mTask.IsCancel) return _result;
                    MItem _parent = null;
                    if (_table.Key != OnlineTables.Plan) _parents.TryGetValue(_table.Key == OnlineTables.Group ? _row.PlanUUID : _row.GroupUUID, out _parent);
                    bool? _state = null;
                    UploadCheckErrorItem _error = null;
                    if (_parent == null || !((_row.EditStatus == EEditStatus.Delete && _parent.EditStatus == EEditStatus.Delete) || (_parent.ID == 0 && !_passed.Contains(_parent.UUID))))
                    {
                        List<ValidResult> _errors = _row.EditStatus == EEditStatus.Delete ? new List<ValidResult>() : Valid(_key, _row);
                        _state = _errors.Count > 0;
                        if (_state == true)
                        {
                            _error = new UploadCheckErrorItem()
                            {
                                DataType = _table.Key.UploadType,
                                UUID = _row.UUID,
                                Name = _table.Key.NameOf(_row),
                                ErrorCode = _errors[0].ErrorCode,
                                Message = string.Join("; ", _errors.Select(e => string.IsNullOrEmpty(e.Message) ? ErrorManager.GetErrorMessage(e.ErrorCode) : e.Message))
                            };
                        }
                        else
                        {
                            _passed.Add(_row.UUID);
                            Add(_result, _table.Key.UploadType, _row.EditStatus, _row.UUID);
                        }
                    }
                    mTask.ReportValue(++_done, _total, new UploadCheckProgressItem() { DataType = _table.Key.UploadType, isError = _state, ErrorData = _error });
                }
            }
            return _result;
        }

        /// <summary>
        /// 范围内有本地修改(新增/修改/删除)的数据: 计划之下按 PlanUUID, 推广组之下按 GroupUUID, 其余按 UUID
        /// </summary>
        private List<MItem> Changed(DbConnection aConn, IOnlineTable aTable, bool aWhole)
        {
            EDataType _type = mSelect.DataType;
            List<SqlWhere> _wheres = new List<SqlWhere>() { BEditor.Plan.Dal.GetWhereNotEqual(ESqlConnectionSign.And, "EditStatus", EEditStatus.None) };
            if (!aWhole)
            {
                bool _tree = _type == EDataType.Plan || _type == EDataType.Group;
                if (_tree ? _type == EDataType.Group && aTable == OnlineTables.Plan : aTable.Local.DataType != _type) return new List<MItem>();
                _wheres.Add(BEditor.Plan.UuidWhere(_type == EDataType.Plan ? "PlanUUID" : _type == EDataType.Group ? "GroupUUID" : "UUID", mSelect.UuidList ?? new List<long>()));
            }
            return aTable.Local.SelectBase(aConn, _wheres).Cast<MItem>().ToList();
        }

        /// <summary>
        /// 新增与修改的数据的校验(B*.ToValid 的规则 ItemValidate; 凤舞按类型校验内容)
        /// </summary>
        private static List<ValidResult> Valid(DBKey aKey, MItem aRow)
        {
            MFengWu _fengWu = aRow as MFengWu;
            if (_fengWu == null) return ItemValidate.Validate(aRow, null, true);
            ValidResult _result = _fengWu.FWType == EFWType.Windows ? FengWuWindowsValidate.Validate(aKey, JsonHelper.Deserialize<List<WindowsType>>(_fengWu.Content))
                : _fengWu.FWType == EFWType.Guides ? FengWuGuidesValidate.Validate(aKey, JsonHelper.Deserialize<List<GuidesType>>(_fengWu.Content))
                : _fengWu.FWType == EFWType.Links ? FengWuLinksValidate.Validate(aKey, JsonHelper.Deserialize<List<LinksType>>(_fengWu.Content))
                : FengWuListsValidate.Validate(aKey, JsonHelper.Deserialize<List<ListsType>>(_fengWu.Content), _fengWu.HasDesc);
            return _result.IsError ? new List<ValidResult>() { _result } : new List<ValidResult>();
        }

        private static void Add(UploadCheckResult aResult, EUploadDataType aType, EEditStatus aStatus, long aUuid)
        {
            aResult.Result.GetOrAdd(aType, t => new ConcurrentDictionary<EEditStatus, List<long>>()).GetOrAdd(aStatus, s => new List<long>()).Add(aUuid);
        }
    }
}
