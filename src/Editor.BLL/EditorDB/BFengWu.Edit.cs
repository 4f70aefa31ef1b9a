using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.FWEdit;
using Editor.Domain.EditorDB;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 凤舞: 字段编辑(EditCommand), 批量编辑(WordEditCommand, URLEditCommand, ImageEditCommand); 内容按类型校验,
    /// 改后的数据标记为修改, 上传时更新线上
    /// </summary>
    public partial class BFengWu
    {
        #region 字段编辑

        /// <summary>
        /// 启用 / 暂停
        /// </summary>
        public static bool EditPause(TaskCommand aTask, DBKey aKey, List<long> aUuids, EPause aPause)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Pause = aPause);
        }

        public static bool EditWindows(TaskCommand aTask, DBKey aKey, List<long> aUuids, List<WindowsType> aData)
        {
            return EditContent(aTask, aKey, aUuids, EFWType.Windows, aData, false);
        }

        public static bool EditGuides(TaskCommand aTask, DBKey aKey, List<long> aUuids, List<GuidesType> aData)
        {
            return EditContent(aTask, aKey, aUuids, EFWType.Guides, aData, false);
        }

        public static bool EditLinks(TaskCommand aTask, DBKey aKey, List<long> aUuids, List<LinksType> aData)
        {
            return EditContent(aTask, aKey, aUuids, EFWType.Links, aData, false);
        }

        /// <summary>
        /// 列表(aHasDesc: 带商品描述)
        /// </summary>
        public static bool EditLists(TaskCommand aTask, DBKey aKey, List<long> aUuids, List<ListsType> aData, bool aHasDesc)
        {
            return EditContent(aTask, aKey, aUuids, EFWType.Lists, aData, aHasDesc);
        }

        /// <summary>
        /// 内容: 类型与 JSON 内容, 按类型校验
        /// </summary>
        private static bool EditContent(TaskCommand aTask, DBKey aKey, List<long> aUuids, EFWType aType, object aData, bool aHasDesc)
        {
            List<MFengWu> _rows = BEdit.Edit(Table, aTask, aKey, aUuids, m =>
            {
                m.FWType = aType;
                m.Content = JsonHelper.SerializeObject(aData);
                m.HasDesc = aHasDesc;
            }, BEdit.ValidFengWu);
            return _rows != null && _rows.Count > 0;
        }

        #endregion

        #region 批量编辑

        /// <summary>
        /// 文字替换 / 插入 / 删除(删除时清空所选列): 类型相同的凤舞, 范围内各项的所选列; 要备份时原数据不变, 改后的作为新增
        /// </summary>
        public static AdvEditResult WordReplace(TaskCommand aTask, DBKey aKey, List<long> aUuids, FWReplaceEditModel aModel)
        {
            return BEdit.FengWu(aTask, aKey, aUuids, aModel, aModel.NeedBackup, BEdit.Replace(aModel.FindString, aModel.ReplaceString, aModel.ROpt, true));
        }

        public static AdvEditResult WordInsert(TaskCommand aTask, DBKey aKey, List<long> aUuids, FWInsertEditModel aModel)
        {
            return BEdit.FengWu(aTask, aKey, aUuids, aModel, aModel.NeedBackup, BEdit.Insert(aModel.InsertString, aModel.Post));
        }

        public static AdvEditResult WordDelete(TaskCommand aTask, DBKey aKey, List<long> aUuids, FWDeleteEditModel aModel)
        {
            return BEdit.FengWu(aTask, aKey, aUuids, aModel, aModel.NeedBackup, BEdit.Delete(null));
        }

        /// <summary>
        /// URL 批量编辑(URLEditCommand)
        /// </summary>
        public static AdvEditResult URLEdit(TaskCommand aTask, DBKey aKey, List<long> aUuids, FWURLEditModel aModel)
        {
            return BEdit.FengWu(aTask, aKey, aUuids, aModel, false, BEdit.Url(aModel.URLOpt, aModel.URLString));
        }

        /// <summary>
        /// 图片批量编辑(ImageEditCommand): 橱窗范围内各商品的图片改为给出的图片
        /// </summary>
        public static AdvEditResult ImageEdit(TaskCommand aTask, DBKey aKey, List<long> aUuids, FWImageEditModel aModel)
        {
            return BEdit.FengWu(aTask, aKey, aUuids, aModel, false, s => aModel.ImagePath ?? s);
        }

        #endregion
    }
}
