using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Editor.Domain.CommEnum;
using Pro.Common;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 下拉框的一项: 显示文本与值
    /// </summary>
    public class CommonControlItem
    {
        public string Text { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// 下拉框数据源
    /// 凤舞范围的值是序号列表(从0起), 列的值是该类型内容的列号(见各源的注释)
    /// </summary>
    public static class CommonDataSource
    {
        #region 构造

        private static ObservableCollection<CommonControlItem> Items(params object[] aTextValues)
        {
            ObservableCollection<CommonControlItem> _items = new ObservableCollection<CommonControlItem>();
            for (int i = 0; i + 1 < aTextValues.Length; i += 2)
            {
                _items.Add(new CommonControlItem() { Text = (string)aTextValues[i], Value = aTextValues[i + 1] });
            }
            return _items;
        }

        private static ObservableCollection<CommonControlItem> FromEnum<T>(params T[] aValues) where T : struct, Enum
        {
            return new ObservableCollection<CommonControlItem>(aValues.Select(v => new CommonControlItem() { Text = v.GetAttachBinderData(), Value = v }));
        }

        /// <summary>
        /// 范围: 全部, 第1个 … 第n个
        /// </summary>
        private static ObservableCollection<CommonControlItem> Range(int aCount)
        {
            ObservableCollection<CommonControlItem> _items = Items("全部", Enumerable.Range(0, aCount).ToList());
            for (int i = 0; i < aCount; i++)
            {
                _items.Add(new CommonControlItem() { Text = "第" + (i + 1) + "个", Value = new List<int>() { i } });
            }
            return _items;
        }

        #endregion

        #region 属性

        public static ObservableCollection<CommonControlItem> PauseSource { get { return FromEnum(EPause.Normal, EPause.Pause); } }

        public static ObservableCollection<CommonControlItem> MatchTypeSource { get { return FromEnum(EMatchType.MatchExact, EMatchType.MatchPhrase, EMatchType.MatchBroad); } }

        public static ObservableCollection<CommonControlItem> PreciseSource { get { return FromEnum(EPrecise.Close, EPrecise.Accurate); } }

        public static ObservableCollection<CommonControlItem> SearchIntentionSource { get { return FromEnum(ESearchIntention.Close, ESearchIntention.Open); } }

        public static ObservableCollection<CommonControlItem> ADSublinkSource { get { return FromEnum(EADSublink.合作广告, EADSublink.不通投); } }

        public static ObservableCollection<CommonControlItem> AccountReportDeviceTypeSource { get { return FromEnum(EDeviceType.All, EDeviceType.PC, EDeviceType.Mobile); } }

        public static ObservableCollection<CommonControlItem> ImportPlatformSource { get { return FromEnum(EPlatformType.QH360, EPlatformType.Baidu, EPlatformType.Shenma, EPlatformType.Sogou); } }

        public static ObservableCollection<CommonControlItem> ExportSearchSource { get { return FromEnum(EDataSearchType.WordSearch, EDataSearchType.UuidSearch); } }

        /// <summary>
        /// 下载账户的筛选: 0 全部, 1 只看推广中的
        /// </summary>
        public static ObservableCollection<CommonControlItem> DownloadSearchSource { get { return Items("全部", 0, "推广中", 1); } }

        #endregion

        #region 筛选模板(各列表)

        public static ObservableCollection<CommonControlItem> PlanSearchSource { get { return FromEnum(ETemplateSearch.None, ETemplateSearch.Quality, ETemplateSearch.Lock); } }

        public static ObservableCollection<CommonControlItem> GroupSearchSource { get { return FromEnum(ETemplateSearch.None, ETemplateSearch.Quality, ETemplateSearch.Lock, ETemplateSearch.Check, ETemplateSearch.Status); } }

        public static ObservableCollection<CommonControlItem> KeywordSearchSource { get { return FromEnum(ETemplateSearch.None, ETemplateSearch.Quality, ETemplateSearch.Lock, ETemplateSearch.TimeHalfOne, ETemplateSearch.TimeOneMonth, ETemplateSearch.TimeThreeMonth); } }

        public static ObservableCollection<CommonControlItem> IdeaSearchSource { get { return FromEnum(ETemplateSearch.None, ETemplateSearch.Quality, ETemplateSearch.Lock, ETemplateSearch.Read); } }

        public static ObservableCollection<CommonControlItem> SublinkSearchSource { get { return FromEnum(ETemplateSearch.None, ETemplateSearch.Quality, ETemplateSearch.Lock); } }

        public static ObservableCollection<CommonControlItem> PhoneSearchSource { get { return FromEnum(ETemplateSearch.None, ETemplateSearch.Quality, ETemplateSearch.Lock); } }

        public static ObservableCollection<CommonControlItem> FengWuSearchSource { get { return FromEnum(ETemplateSearch.None, ETemplateSearch.Quality, ETemplateSearch.Lock); } }

        #endregion

        #region URL 批量编辑的范围(值为模型的URL列名)

        public static ObservableCollection<CommonControlItem> IdeaURLEditSource
        {
            get
            {
                return Items("全部URL", new List<string>() { "VisitUrl", "ShowUrl", "MobileVisitUrl", "MobileShowUrl" },
                    "访问URL", new List<string>() { "VisitUrl" }, "显示URL", new List<string>() { "ShowUrl" },
                    "移动访问URL", new List<string>() { "MobileVisitUrl" }, "移动显示URL", new List<string>() { "MobileShowUrl" });
            }
        }

        public static ObservableCollection<CommonControlItem> KeyURLURLEditSource
        {
            get
            {
                return Items("全部URL", new List<string>() { "VisitUrl", "MobileVisitUrl" },
                    "访问URL", new List<string>() { "VisitUrl" }, "移动访问URL", new List<string>() { "MobileVisitUrl" });
            }
        }

        public static ObservableCollection<CommonControlItem> SublinkURLEditSource { get { return Items("子链URL", new List<string>() { "DescUrl" }); } }

        #endregion

        #region 凤舞批量编辑

        public static ObservableCollection<CommonControlItem> FWTypeSource { get { return FromEnum(EFWType.Windows, EFWType.Guides, EFWType.Links, EFWType.Lists); } }

        /// <summary>
        /// 橱窗: 4个商品; 列 0 标题, 1 描述, 2 URL, 3 图片
        /// </summary>
        public static ObservableCollection<CommonControlItem> WindowsRangeSource { get { return Range(4); } }

        public static ObservableCollection<CommonControlItem> WindowsWordColoumSource { get { return Items("标题", 0, "描述", 1); } }

        public static ObservableCollection<CommonControlItem> WindowsURLColoumSource { get { return Items("URL", 2); } }

        public static ObservableCollection<CommonControlItem> WindowsImageColoumSource { get { return Items("图片", 3); } }

        /// <summary>
        /// 导航: 3组; 列 0 组标题, 1 链接文字, 2 链接URL
        /// </summary>
        public static ObservableCollection<CommonControlItem> GuidesRangeSource { get { return Range(3); } }

        public static ObservableCollection<CommonControlItem> GuidesWordColoumSource { get { return Items("标题", 0, "链接文字", 1); } }

        public static ObservableCollection<CommonControlItem> GuidesURLColoumSource { get { return Items("链接URL", 2); } }

        /// <summary>
        /// 链接: 最多10个; 列 0 文字, 1 URL
        /// </summary>
        public static ObservableCollection<CommonControlItem> LinksRangeSource { get { return Range(10); } }

        public static ObservableCollection<CommonControlItem> LinksWordColoumSource { get { return Items("文字", 0); } }

        public static ObservableCollection<CommonControlItem> LinksURLColoumSource { get { return Items("URL", 1); } }

        /// <summary>
        /// 列表: 最多10项; 列 0 标题, 1 描述, 2 文字, 3 点击标题, 4 URL
        /// </summary>
        public static ObservableCollection<CommonControlItem> ListsRangeSource { get { return Range(10); } }

        public static ObservableCollection<CommonControlItem> ListsWordColoumSource { get { return Items("标题", 0, "描述", 1, "文字", 2, "点击标题", 3); } }

        public static ObservableCollection<CommonControlItem> ListsURLColoumSource { get { return Items("URL", 4); } }

        public static ObservableCollection<CommonControlItem> FWListsLableTypeSource { get { return Items("热销", "热销", "推荐", "推荐", "新品", "新品", "特价", "特价"); } }

        #endregion
    }
}
