using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 关键词: 字段编辑(EditCommand), 批量编辑(URLEditCommand, PriceEditCommand); 改后的数据标记为修改, 上传时更新线上
    /// </summary>
    public partial class BKeyword
    {
        #region 字段编辑

        /// <summary>
        /// 关键词
        /// </summary>
        public static bool EditWord(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aWord)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Word = aWord, "Word");
        }

        /// <summary>
        /// 出价, 0 为使用推广组出价
        /// </summary>
        public static bool EditPrice(TaskCommand aTask, DBKey aKey, List<long> aUuids, double aPrice)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => { m.Price = aPrice; m.Tag = aPrice == 0 ? ETagType.Group : ETagType.None; }, "Price");
        }

        /// <summary>
        /// 匹配方式
        /// </summary>
        public static bool EditMatchType(TaskCommand aTask, DBKey aKey, List<long> aUuids, EMatchType aMatchType)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.MatchType = aMatchType);
        }

        /// <summary>
        /// 启用 / 暂停
        /// </summary>
        public static bool EditPause(TaskCommand aTask, DBKey aKey, List<long> aUuids, EPause aPause)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Pause = aPause);
        }

        /// <summary>
        /// 访问URL
        /// </summary>
        public static bool EditVisitUrl(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aVisitUrl)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.VisitUrl = aVisitUrl, "VisitUrl");
        }

        /// <summary>
        /// 移动访问URL
        /// </summary>
        public static bool EditMobileVisitUrl(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aMobileVisitUrl)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.MobileVisitUrl = aMobileVisitUrl, "MobileVisitUrl");
        }

        /// <summary>
        /// 出价改为计算机最低展现价(有最低价的关键词)
        /// </summary>
        public static bool EditPCLowestPrice(TaskCommand aTask, DBKey aKey, List<long> aUuids)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => { if (m.PCLowestPrice > 0) { m.Price = m.PCLowestPrice; m.Tag = ETagType.None; } }, "Price");
        }

        /// <summary>
        /// 出价改为移动最低展现价(有最低价的关键词)
        /// </summary>
        public static bool EditMobileLowestPrice(TaskCommand aTask, DBKey aKey, List<long> aUuids)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => { if (m.MobileLowestPrice > 0) { m.Price = m.MobileLowestPrice; m.Tag = ETagType.None; } }, "Price");
        }

        #endregion

        #region 批量编辑

        /// <summary>
        /// URL 批量编辑(URLEditCommand)
        /// </summary>
        public static AdvEditResult URLEdit(TaskCommand aTask, DBKey aKey, List<long> aUuids, URLEditModel aModel)
        {
            return BEdit.Text(Table, aTask, aKey, aUuids, aModel.Coloums, new[] { "VisitUrl", "MobileVisitUrl" }, false, BEdit.Url(aModel.URLOpt, aModel.URLString));
        }

        /// <summary>
        /// 出价批量编辑: 统一出价, 或使用推广组出价
        /// </summary>
        public static AdvEditResult PriceEdit(TaskCommand aTask, DBKey aKey, List<long> aUuids, PriceEditModel aModel)
        {
            return BEdit.Batch(Table, aTask, aKey, aUuids, false, r =>
            {
                double _price = aModel.UseGroupPrice ? 0 : aModel.Price;
                if (r.Price == _price && r.Tag == (_price == 0 ? ETagType.Group : ETagType.None)) return false;
                r.Price = _price;
                r.Tag = _price == 0 ? ETagType.Group : ETagType.None;
                return true;
            }, BEdit.Columns("Price"));
        }

        #endregion
    }
}
