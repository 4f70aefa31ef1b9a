using System;
using System.Collections.Generic;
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
using Pro.QH360API.Services;
using Report.Model;

namespace Editor.BLL.Online
{
    /// <summary>
    /// 账户库的一个表与360的一类线上对象(下载与上传共用)
    /// </summary>
    internal interface IOnlineTable
    {
        IBTable Local { get; }

        EUploadDataType UploadType { get; }

        DownloadReportValueStep Step { get; }

        /// <summary>
        /// 读取线上对象: 计划按计划ID(null 为全部), 推广组按计划ID, 其余按推广组ID; 失败为 null, 信息在 aMessage
        /// </summary>
        List<OnlineItem> GetList(APIAuthHeader aAuth, List<long> aIds, ref string aMessage);

        MItem ToLocal(DBKey aKey, OnlineItem aItem);

        /// <summary>
        /// 显示的名称(计划名, 关键词, 创意标题 …)
        /// </summary>
        string NameOf(MItem aRow);

        /// <summary>
        /// 上传一行(按本地编辑状态新增 / 修改 / 删除), 新增与修改返回平台给出的对象
        /// </summary>
        APIResult Upload(APIAuthHeader aAuth, DBKey aKey, MItem aRow, long aPlanID, long aGroupID, out OnlineItem aResult);
    }

    internal class OnlineTable<TInfo, T> : IOnlineTable where TInfo : OnlineItem where T : MItem, new()
    {
        private readonly Func<APIAuthHeader, OnlineService<TInfo>> mService;
        private readonly Func<DBKey, TInfo, T> mToLocal;
        private readonly Func<DBKey, T, TInfo> mToOnline;
        private readonly Func<T, string> mName;

        public OnlineTable(BTable<T> aLocal, EUploadDataType aUploadType, DownloadReportValueStep aStep, Func<APIAuthHeader, OnlineService<TInfo>> aService,
            Func<DBKey, TInfo, T> aToLocal, Func<DBKey, T, TInfo> aToOnline, Func<T, string> aName)
        {
            Local = aLocal;
            UploadType = aUploadType;
            Step = aStep;
            mService = aService;
            mToLocal = aToLocal;
            mToOnline = aToOnline;
            mName = aName;
        }

        public IBTable Local { get; private set; }

        public EUploadDataType UploadType { get; private set; }

        public DownloadReportValueStep Step { get; private set; }

        public List<OnlineItem> GetList(APIAuthHeader aAuth, List<long> aIds, ref string aMessage)
        {
            List<TInfo> _list;
            APIResult _result = mService(aAuth).getList(aIds, out _list);
            if (_result.Status != ResultStatus.OK)
            {
                aMessage = OnlineTables.Message(_result);
                return null;
            }
            return _list.Cast<OnlineItem>().ToList();
        }

        public MItem ToLocal(DBKey aKey, OnlineItem aItem)
        {
            return mToLocal(aKey, (TInfo)aItem);
        }

        public string NameOf(MItem aRow)
        {
            return mName((T)aRow);
        }

        public APIResult Upload(APIAuthHeader aAuth, DBKey aKey, MItem aRow, long aPlanID, long aGroupID, out OnlineItem aResult)
        {
            aResult = null;
            OnlineService<TInfo> _service = mService(aAuth);
            if (aRow.EditStatus == EEditStatus.Delete) return _service.deleteById(aRow.ID);
            TInfo _item = mToOnline(aKey, (T)aRow), _back;
            _item.campaignId = aPlanID;
            _item.groupId = aGroupID;
            APIResult _result = aRow.EditStatus == EEditStatus.Add ? _service.add(_item, out _back) : _service.update(_item, out _back);
            aResult = _back;
            return _result;
        }
    }

    /// <summary>
    /// 各表(按上传顺序: 计划, 推广组, 关键词, 创意, 子链, 电话, 凤舞)与读取线上数据
    /// </summary>
    internal static class OnlineTables
    {
        public static readonly IOnlineTable Plan = new OnlineTable<CampaignInfo, MPlan>(BEditor.Plan, EUploadDataType.Plan, DownloadReportValueStep.Plan,
            a => new CampaignService(a), OnlineConvert.ToLocal, OnlineConvert.ToOnline, m => m.Name);

        public static readonly IOnlineTable Group = new OnlineTable<GroupInfo, MGroup>(BEditor.Group, EUploadDataType.Group, DownloadReportValueStep.Group,
            a => new GroupService(a), OnlineConvert.ToLocal, OnlineConvert.ToOnline, m => m.Name);

        public static readonly IOnlineTable FengWu = new OnlineTable<FengWuInfo, MFengWu>(BEditor.FengWu, EUploadDataType.FengWu, DownloadReportValueStep.FengWu,
            a => new FengWuService(a), OnlineConvert.ToLocal, OnlineConvert.ToOnline, m => m.Name);

        public static readonly IOnlineTable[] All =
        {
            Plan, Group,
            new OnlineTable<KeywordInfo, MKeyword>(BEditor.Keyword, EUploadDataType.Keyword, DownloadReportValueStep.Keyword,
                a => new KeywordService(a), OnlineConvert.ToLocal, OnlineConvert.ToOnline, m => m.Word),
            new OnlineTable<CreativeInfo, MIdea>(BEditor.Idea, EUploadDataType.Idea, DownloadReportValueStep.Idea,
                a => new CreativeService(a), OnlineConvert.ToLocal, OnlineConvert.ToOnline, m => m.Title),
            new OnlineTable<SublinkInfo, MSublink>(BEditor.Sublink, EUploadDataType.Sublink, DownloadReportValueStep.Sublink,
                a => new SublinkService(a), OnlineConvert.ToLocal, OnlineConvert.ToOnline, m => m.Desc),
            new OnlineTable<PhoneInfo, MPhone>(BEditor.Phone, EUploadDataType.Phone, DownloadReportValueStep.Phone,
                a => new PhoneService(a), OnlineConvert.ToLocal, OnlineConvert.ToOnline, m => m.Num),
            FengWu
        };

        /// <summary>
        /// 失败结果的信息
        /// </summary>
        public static string Message(APIResult aResult)
        {
            return aResult.Failures.Count > 0 ? aResult.Failures[0].message : "请求失败(" + aResult.ResultCode + ")";
        }

        /// <summary>
        /// 读取所选计划(null 为全部)及其下的线上数据(不含凤舞时跳过), 逐表报告进度; 失败或取消为 null
        /// </summary>
        public static Dictionary<IOnlineTable, List<OnlineItem>> Fetch(TaskCommand aTask, APIAuthHeader aAuth, List<long> aPlanIDs, bool aFengWu)
        {
            Dictionary<IOnlineTable, List<OnlineItem>> _result = new Dictionary<IOnlineTable, List<OnlineItem>>();
            List<long> _plans = aPlanIDs, _groups = null;
            for (int i = 0; i < All.Length; i++)
            {
                IOnlineTable _table = All[i];
                if (aTask.IsCancel) return null;
                if (_table == FengWu && !aFengWu) continue;
                aTask.ReportValue(i + 2, All.Length + 3, new DownloadReportValueModel() { Step = _table.Step, StepCurrentValue = 0, StepMaxValue = 1 });
                string _message = null;
                List<OnlineItem> _items = _table.GetList(aAuth, _table == Plan || _table == Group ? _plans : _groups, ref _message);
                aTask.ReportMessage(new DownloadReportDetailItemModel() { Title = _table.Step.GetAttachBinderData(), Content = _items == null ? _message : _items.Count + "个" });
                if (_items == null) return null;
                _result[_table] = _items;
                if (_table == Plan) _plans = _items.Select(p => p.id).ToList();
                if (_table == Group) _groups = _items.Select(g => g.id).ToList();
            }
            return _result;
        }
    }
}
