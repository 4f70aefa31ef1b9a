using System;
using Editor.Domain.CommEnum;
using Newtonsoft.Json;

namespace Editor.Domain.EditorDB
{
    /// <summary>
    /// 本地数据的共同列(每个账户一个 SQLite 文件, 表见 JW_*)
    /// UUID 本地ID(账户库内各表唯一), ID 线上ID(0 = 本地新增, 未上传)
    /// EditStatus 本地编辑状态(上传读取), Bak 最近一次线上(或新增时)的内容(JSON, 恢复用)
    /// </summary>
    public abstract class MBase
    {
        public long UUID { get; set; }

        public long ID { get; set; }

        public EOnlineStatus OnlineStatus { get; set; }

        /// <summary>
        /// 本地编辑状态: 未修改 / 新增 / 修改 / 删除
        /// </summary>
        public EEditStatus EditStatus { get; set; }

        /// <summary>
        /// 校验或上传的错误: JSON List&lt;LocalStatusModel&gt;
        /// </summary>
        public string LocalStatus { get; set; } = "";

        /// <summary>
        /// 与线上数据冲突(本地修改后线上也被修改)
        /// </summary>
        public long ConflictsStatus { get; set; }

        /// <summary>
        /// 同一上级下内容重复(RepeatKey 相同)时为重复的错误码(Error.resx), 否则为 0
        /// </summary>
        public long RepeatStatus { get; set; }

        /// <summary>
        /// 判断重复的键(UpdateRepeat 计算)
        /// </summary>
        public string RepeatKey { get; set; } = "";

        /// <summary>
        /// 备份: 线上(或新增时)的内容, JSON(UpdateBak 写入, 恢复时读取)
        /// </summary>
        [JsonIgnore]
        public string Bak { get; set; } = "";

        /// <summary>
        /// 本地修改时间
        /// </summary>
        public DateTime EditTime { get; set; }

        /// <summary>
        /// 线上创建时间(UTC)
        /// </summary>
        public DateTime CreateTimeUTC { get; set; }

        /// <summary>
        /// 最近一次从线上下载的时间
        /// </summary>
        public DateTime EslTime { get; set; }

        public string LockSate { get; set; } = "";

        public long LockUser { get; set; }

        /// <summary>
        /// 浅复制(复制、粘贴、删除后重新添加)
        /// </summary>
        public MBase Clone()
        {
            return (MBase)MemberwiseClone();
        }
    }

    /// <summary>
    /// 计划之下的数据: 所属计划与推广组的UUID(计划的 PlanUUID、推广组的 GroupUUID 即自身UUID)
    /// </summary>
    public abstract class MItem : MBase
    {
        public long PlanUUID { get; set; }

        public long GroupUUID { get; set; }

        public EPause Pause { get; set; }
    }

    /// <summary>
    /// 账户
    /// </summary>
    public class MAccount : MBase
    {
        public string Name { get; set; } = "";

        /// <summary>
        /// 余额, -1 为未知
        /// </summary>
        public double Balance { get; set; } = -1;

        /// <summary>
        /// 日预算, 0 为不限
        /// </summary>
        public double Budget { get; set; }

        /// <summary>
        /// JSON List&lt;string&gt;
        /// </summary>
        public string ExcludeIps { get; set; } = "";

        public string Domain { get; set; } = "";

        public string MobileDomain { get; set; } = "";
    }

    /// <summary>
    /// 计划
    /// </summary>
    public class MPlan : MItem
    {
        public string Name { get; set; } = "";

        /// <summary>
        /// 日预算, 0 为不限
        /// </summary>
        public double Budget { get; set; }

        /// <summary>
        /// 移动出价比例
        /// </summary>
        public double PriceRatio { get; set; } = 1;

        public double DevicePriceRatio { get; set; } = 1;

        /// <summary>
        /// 否定词 / 精确否定词: JSON List&lt;long&gt; 否定词UUID(NegativeWordFactory)
        /// </summary>
        public string Negative { get; set; } = "";

        public string ExactNegative { get; set; } = "";

        /// <summary>
        /// 投放时段: "" 全部, 或 JSON List&lt;PlanScheduleModel&gt;
        /// </summary>
        public string Schedule { get; set; } = "";

        /// <summary>
        /// 投放地域: "all" 全部, "" 未选, 或 JSON 地域编码列表
        /// </summary>
        public string Regions { get; set; } = "all";

        /// <summary>
        /// 扩展广告类型: JSON List&lt;string&gt; 或 ""
        /// </summary>
        public string ExtendAdType { get; set; } = "";

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public EPrecise Precise { get; set; }

        public ESearchIntention SearchIntention { get; set; }

        public EDeviceType DeviceType { get; set; }
    }

    /// <summary>
    /// 推广组
    /// </summary>
    public class MGroup : MItem
    {
        public string Name { get; set; } = "";

        public double Price { get; set; }

        /// <summary>
        /// 否定词 / 精确否定词: JSON List&lt;long&gt; 否定词UUID
        /// </summary>
        public string Negative { get; set; } = "";

        public string ExactNegative { get; set; } = "";
    }

    /// <summary>
    /// 关键词
    /// </summary>
    public class MKeyword : MItem
    {
        public string Word { get; set; } = "";

        public double Price { get; set; }

        public EMatchType MatchType { get; set; }

        public string VisitUrl { get; set; } = "";

        public string MobileVisitUrl { get; set; } = "";

        public double PCLowestPrice { get; set; }

        public double MobileLowestPrice { get; set; }

        /// <summary>
        /// Group: 使用推广组出价
        /// </summary>
        public ETagType Tag { get; set; }

        public EOnlineStatus MobileOnlineStatus { get; set; }

        public int Quality { get; set; }

        public int MobileQuality { get; set; }
    }

    /// <summary>
    /// 创意
    /// </summary>
    public class MIdea : MItem
    {
        public string Title { get; set; } = "";

        public string Desc1 { get; set; } = "";

        public string Desc2 { get; set; } = "";

        public string VisitUrl { get; set; } = "";

        public string ShowUrl { get; set; } = "";

        public string MobileVisitUrl { get; set; } = "";

        public string MobileShowUrl { get; set; } = "";

        public EOnlineStatus MobileOnlineStatus { get; set; }

        public int Quality { get; set; }
    }

    /// <summary>
    /// 子链
    /// </summary>
    public class MSublink : MItem
    {
        public string Desc { get; set; } = "";

        public string DescUrl { get; set; } = "";

        public EDeviceType DeviceType { get; set; }
    }

    /// <summary>
    /// 电话
    /// </summary>
    public class MPhone : MItem
    {
        public string Num { get; set; } = "";
    }

    /// <summary>
    /// 凤舞: Content 为 JSON List&lt;WindowsType / GuidesType / LinksType / ListsType&gt;(按 FWType)
    /// </summary>
    public class MFengWu : MItem
    {
        public string Name { get; set; } = "";

        public EFWType FWType { get; set; }

        public string Content { get; set; } = "";

        /// <summary>
        /// 列表是否带描述
        /// </summary>
        public bool HasDesc { get; set; }
    }
}
