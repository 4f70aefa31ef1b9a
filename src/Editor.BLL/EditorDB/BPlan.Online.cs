using System.Collections.Generic;
using System.Linq;
using Editor.BLL.Factory;
using Editor.BLL.Online;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Online;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 计划(线上)
    /// </summary>
    public partial class BPlan
    {
        /// <summary>
        /// 账户在360的全部计划(线上ID, 名称, 设备, 暂停, 状态); 读取失败为 null, 信息在 aNetMessage
        /// </summary>
        public static List<MPlan> GetOnlinePlansInfo(DBKey aKey, ref string aNetMessage)
        {
            APIAuthHeader _auth = AccountManager.GetAuthHeader(aKey);
            if (_auth == null)
            {
                aNetMessage = "账户不存在或未登录";
                return null;
            }
            List<OnlineItem> _list = OnlineTables.Plan.GetList(_auth, null, ref aNetMessage);
            if (_list == null) return null;
            return _list.Cast<CampaignInfo>().Select(c => new MPlan()
            {
                ID = c.id,
                Name = c.name ?? "",
                DeviceType = (EDeviceType)c.device,
                Pause = c.pause ? EPause.Pause : EPause.Normal,
                OnlineStatus = (EOnlineStatus)c.status
            }).ToList();
        }
    }
}
