using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 子链: 字段编辑(EditCommand), 批量编辑(URLEditCommand); 改后的数据标记为修改, 上传时更新线上
    /// </summary>
    public partial class BSublink
    {
        #region 字段编辑

        /// <summary>
        /// 子链文字
        /// </summary>
        public static bool EditDesc(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aDesc)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Desc = aDesc, "Desc");
        }

        /// <summary>
        /// 子链URL
        /// </summary>
        public static bool EditDescUrl(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aDescUrl)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.DescUrl = aDescUrl, "DescUrl");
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
            return BEdit.Text(Table, aTask, aKey, aUuids, aModel.Coloums, new[] { "DescUrl" }, false, BEdit.Url(aModel.URLOpt, aModel.URLString));
        }

        #endregion
    }
}
