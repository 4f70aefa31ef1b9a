using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.Common.Download;
using Editor.Domain.EditorDB;
using Pro.QH360API.Model.Online;

namespace Editor.BLL.Online.Download.DownloadQuality
{
    /// <summary>
    /// 更新已下载的计划: 所选计划及其下的本地数据取线上的状态与质量度(内容与本地修改不变), 不加入其他计划和数据
    /// </summary>
    public class DownloadQuality : DownloadData.DownloadData
    {
        public DownloadQuality(TaskCommand aTask, DownloadSelectInfo aSelect)
            : base(aTask, new DownloadSelectInfo() { Type = aSelect.Type, PlanIDs = aSelect.PlanIDs ?? new List<long>(), IsDownloadFengWu = true })
        {
        }

        private protected override int Save(DbConnection aConn, DBKey aKey, Dictionary<IOnlineTable, List<OnlineItem>> aOnline)
        {
            int _count = 0;
            foreach (KeyValuePair<IOnlineTable, List<OnlineItem>> _table in aOnline)
            {
                Dictionary<long, OnlineItem> _items = _table.Value.GroupBy(i => i.id).ToDictionary(g => g.Key, g => g.First());
                List<MBase> _rows = _table.Key.Local.SelectBase(aConn, null).Where(r => r.ID != 0 && _items.ContainsKey(r.ID)).ToList();
                foreach (MBase _row in _rows)
                {
                    MItem _online = _table.Key.ToLocal(aKey, _items[_row.ID]);
                    _row.OnlineStatus = _online.OnlineStatus;
                    _row.EslTime = BEditor.Now();
                    MKeyword _keyword = _row as MKeyword;
                    if (_keyword != null)
                    {
                        _keyword.MobileOnlineStatus = ((MKeyword)_online).MobileOnlineStatus;
                        _keyword.Quality = ((MKeyword)_online).Quality;
                        _keyword.MobileQuality = ((MKeyword)_online).MobileQuality;
                    }
                    MIdea _idea = _row as MIdea;
                    if (_idea != null)
                    {
                        _idea.MobileOnlineStatus = ((MIdea)_online).MobileOnlineStatus;
                        _idea.Quality = ((MIdea)_online).Quality;
                    }
                }
                _table.Key.Local.UpdateBase(aConn, _rows);
                _count += _rows.Count;
            }
            return _count;
        }
    }
}
