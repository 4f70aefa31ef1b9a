using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 创意: 字段编辑(EditCommand), 批量编辑(URLEditCommand); 改后的数据标记为修改, 上传时更新线上
    /// </summary>
    public partial class BIdea
    {
        #region 字段编辑

        /// <summary>
        /// 标题
        /// </summary>
        public static bool EditTitle(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aTitle)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Title = aTitle, "Title");
        }

        /// <summary>
        /// 描述1
        /// </summary>
        public static bool EditDesc1(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aDesc1)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Desc1 = aDesc1, "Desc1");
        }

        /// <summary>
        /// 描述2
        /// </summary>
        public static bool EditDesc2(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aDesc2)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Desc2 = aDesc2, "Desc2");
        }

        /// <summary>
        /// 访问URL
        /// </summary>
        public static bool EditVisitUrl(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aVisitUrl)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.VisitUrl = aVisitUrl, "VisitUrl");
        }

        /// <summary>
        /// 显示URL
        /// </summary>
        public static bool EditShowUrl(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aShowUrl)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.ShowUrl = aShowUrl, "ShowUrl");
        }

        /// <summary>
        /// 移动访问URL
        /// </summary>
        public static bool EditMobileVisitUrl(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aMobileVisitUrl)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.MobileVisitUrl = aMobileVisitUrl, "MobileVisitUrl");
        }

        /// <summary>
        /// 移动显示URL
        /// </summary>
        public static bool EditMobileShowUrl(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aMobileShowUrl)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.MobileShowUrl = aMobileShowUrl, "MobileShowUrl");
        }

        /// <summary>
        /// 启用 / 暂停
        /// </summary>
        public static bool EditPause(TaskCommand aTask, DBKey aKey, List<long> aUuids, EPause aPause)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Pause = aPause);
        }

        #endregion

        #region 批量编辑

        /// <summary>
        /// URL 批量编辑(URLEditCommand)
        /// </summary>
        public static AdvEditResult URLEdit(TaskCommand aTask, DBKey aKey, List<long> aUuids, URLEditModel aModel)
        {
            return BEdit.Text(Table, aTask, aKey, aUuids, aModel.Coloums, new[] { "VisitUrl", "ShowUrl", "MobileVisitUrl", "MobileShowUrl" }, false, BEdit.Url(aModel.URLOpt, aModel.URLString));
        }

        #endregion
    }
}
