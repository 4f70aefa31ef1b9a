using System.Collections.Generic;
using Editor.Domain.CommEnum;

namespace Editor.Domain.Common
{
    #region 批量编辑

    /// <summary>
    /// 批量编辑的结果
    /// </summary>
    public class AdvEditResult
    {
        public bool Result { get; set; }

        public int SuccessCount { get; set; }

        public int FailCount { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// 批量文字编辑对话框的结果: EditModel 为 Word*EditModel 或 FW*EditModel
    /// </summary>
    public class WordEditModel
    {
        public EWordEditType EditType { get; set; }

        public object EditModel { get; set; }
    }

    /// <summary>
    /// 插入文字(Coloums 为模型的列名)
    /// </summary>
    public class WordInsertEditModel
    {
        public List<string> Coloums { get; set; }

        public string InsertString { get; set; }

        public EWordInsertPost Post { get; set; }

        public bool NeedBackup { get; set; }
    }

    /// <summary>
    /// 替换文字
    /// </summary>
    public class WordReplaceEditModel
    {
        public List<string> Coloums { get; set; }

        public string FindString { get; set; }

        public string ReplaceString { get; set; }

        public EWordReplaceOpt ROpt { get; set; }

        public bool NeedBackup { get; set; }
    }

    /// <summary>
    /// 删除文字
    /// </summary>
    public class WordDeleteEditModel
    {
        public List<string> Coloums { get; set; }

        public string DeleteString { get; set; }

        public bool NeedBackup { get; set; }
    }

    /// <summary>
    /// URL 批量编辑(Coloums 为模型的URL列名)
    /// </summary>
    public class URLEditModel
    {
        public List<string> Coloums { get; set; }

        public EURLEditOpt URLOpt { get; set; }

        public string URLString { get; set; }
    }

    /// <summary>
    /// 出价批量编辑: 统一出价, 或使用推广组出价
    /// </summary>
    public class PriceEditModel
    {
        public double Price { get; set; }

        public bool UseGroupPrice { get; set; }
    }

    /// <summary>
    /// 否定词编辑: 覆盖(Replace*) 或 增删(Common*); 值为否定词的UUID(NegativeWordFactory)
    /// </summary>
    public class NegativeWordModel
    {
        public NegativeWordEditType EditType { get; set; }

        public List<long> ReplaceNegative { get; set; } = new List<long>();

        public List<long> ReplaceExactNegative { get; set; } = new List<long>();

        public List<long> CommonNegativeAdd { get; set; } = new List<long>();

        public List<long> CommonNegativeDelete { get; set; } = new List<long>();

        public List<long> CommonExactNegativeAdd { get; set; } = new List<long>();

        public List<long> CommonExactNegativeDelete { get; set; } = new List<long>();
    }

    /// <summary>
    /// 新建计划的否定词(否定词UUID)
    /// </summary>
    public class AddNegativeWordModel
    {
        public List<long> Negative { get; set; } = new List<long>();

        public List<long> ExactNegative { get; set; } = new List<long>();
    }

    /// <summary>
    /// 凤舞内容编辑的结果: Data 为 List&lt;WindowsType / GuidesType / LinksType / ListsType&gt;
    /// </summary>
    public class FengWuEditModel
    {
        public EFWType FWType { get; set; }

        public object Data { get; set; }

        public bool hasDesc { get; set; }
    }

    /// <summary>
    /// 复制 / 剪切的内容
    /// </summary>
    public class CopyCutPasteModel
    {
        public EDataType DataType { get; set; }

        public List<long> Indexs { get; set; } = new List<long>();

        /// <summary>
        /// 剪切(粘贴后删除原数据)
        /// </summary>
        public bool IsCut { get; set; }
    }

    #endregion

    #region 数据字段

    /// <summary>
    /// 本地状态(LocalStatus 列的 JSON 列表项): 校验或上传的错误码
    /// </summary>
    public class LocalStatusModel
    {
        public long ErrorCode { get; set; }

        /// <summary>
        /// 上传被拒绝时平台给出的信息
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// 计划的投放时段: 一周中的一天(1..7)与24小时(0/1)
    /// </summary>
    public class PlanScheduleModel
    {
        public int week { get; set; }

        public int[] hour { get; set; } = new int[24];
    }

    /// <summary>
    /// 地域(地区 / 省 / 市), 编码按行政区划代码
    /// </summary>
    public class RegionItem
    {
        public string areaname { get; set; }

        public long areacode { get; set; }

        public long parentareacode { get; set; }
    }

    /// <summary>
    /// 地域选择树的节点
    /// </summary>
    public class PlanRegionsModel
    {
        public string Areaname { get; set; }

        public long Areacode { get; set; }

        public PlanRegionsModel Parent { get; set; }

        public List<PlanRegionsModel> Child { get; set; }

        public bool? IsChecked { get; set; }
    }

    #endregion

    #region 树

    /// <summary>
    /// 树的搜索条件键
    /// </summary>
    public enum TreeViewSearchType
    {
        Name,
        Exist,
        Online,
        Pause,
        ID
    }

    /// <summary>
    /// 树的排序
    /// </summary>
    public enum TreeViewSearchSortType
    {
        None,
        Auto
    }

    /// <summary>
    /// 树的搜索: Search[Name] 文字, [Exist] TreeViewSearchExist, [Online] EOnlineStatus, [Pause] EPause, [ID] 数字ID
    /// </summary>
    public class TreeViewSearchTask
    {
        public DBKey Key { get; set; }

        public Dictionary<TreeViewSearchType, object> Search { get; set; } = new Dictionary<TreeViewSearchType, object>();

        public List<long> SelectIndex { get; set; }

        public TreeViewSearchSortType SortType { get; set; } = TreeViewSearchSortType.Auto;

        public long Tag { get; set; }
    }

    /// <summary>
    /// 树的搜索: 推广组下有(ExistStatus=1)/没有(0)某类数据(Type, 凤舞时 Tag 为 EFWType)
    /// </summary>
    public class TreeViewSearchExist
    {
        public int ExistStatus { get; set; }

        public EDataType Type { get; set; }

        public object Tag { get; set; }
    }

    /// <summary>
    /// 树节点的数据
    /// </summary>
    public class TreeViewIndexData
    {
        public long UUID { get; set; }

        public long ID { get; set; }

        public string Name { get; set; }

        public int Pause { get; set; }

        public EDataType ItemType { get; set; }

        /// <summary>
        /// 本地编辑状态(树的编辑标记)
        /// </summary>
        public EEditStatus EditStatus { get; set; }
    }

    /// <summary>
    /// 树加载中的计数
    /// </summary>
    public class LoadingCount
    {
        public int PlanCount;
    }

    /// <summary>
    /// 树: 添加节点
    /// </summary>
    public class TreeFactoryAddModel
    {
        public long ParentIndex { get; set; }

        public EDataType ItemType { get; set; }

        public long UUID { get; set; }

        public long ID { get; set; }

        public string Name { get; set; }

        public EPause Pause { get; set; }
    }

    /// <summary>
    /// 树: 更新名称
    /// </summary>
    public class TreeUpdateNameModel
    {
        public long Index { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// 树: 更新暂停
    /// </summary>
    public class TreeUpdatePauseModel
    {
        public long Index { get; set; }

        public EPause Pause { get; set; }
    }

    #endregion
}
