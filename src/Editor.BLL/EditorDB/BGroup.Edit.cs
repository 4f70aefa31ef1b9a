using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 推广组: 字段编辑(EditCommand), 批量编辑(PriceEditCommand); 改后的数据标记为修改, 上传时更新线上
    /// </summary>
    public partial class BGroup
    {
        #region 字段编辑

        /// <summary>
        /// 出价
        /// </summary>
        public static bool EditPrice(TaskCommand aTask, DBKey aKey, List<long> aUuids, double aPrice)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Price = aPrice, "Price");
        }

        /// <summary>
        /// 名称(树上的名称一同更新)
        /// </summary>
        public static bool EditName(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aName)
        {
            return BEdit.NotifyTree(aKey, BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Name = aName, BEdit.Columns("Name")), m => m.Name);
        }

        /// <summary>
        /// 启用 / 暂停(树上一同更新)
        /// </summary>
        public static bool EditPause(TaskCommand aTask, DBKey aKey, List<long> aUuids, EPause aPause)
        {
            return BEdit.NotifyTree(aKey, BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Pause = aPause, BEdit.Columns()), null);
        }

        /// <summary>
        /// 否定词 / 精确否定词: 覆盖, 或增删(改后各不超过200个, 每个不超过40个字符, 两者不重复)
        /// </summary>
        public static bool EditNegativeWord(TaskCommand aTask, DBKey aKey, List<long> aUuids, NegativeWordModel aModel)
        {
            List<MGroup> _rows = BEdit.EditNegativeWord(Table, aTask, aKey, aUuids, aModel);
            return _rows != null && _rows.Count > 0;
        }

        #endregion

        #region 批量编辑

        /// <summary>
        /// 出价批量编辑: 统一出价
        /// </summary>
        public static AdvEditResult PriceEdit(TaskCommand aTask, DBKey aKey, List<long> aUuids, PriceEditModel aModel)
        {
            return BEdit.Batch(Table, aTask, aKey, aUuids, false, r =>
            {
                double _price = aModel.Price;
                if (r.Price == _price) return false;
                r.Price = _price;
                return true;
            }, BEdit.Columns("Price"));
        }

        #endregion
    }
}
