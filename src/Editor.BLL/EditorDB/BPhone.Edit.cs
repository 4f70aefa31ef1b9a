using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 电话: 字段编辑(EditCommand); 改后的数据标记为修改, 上传时更新线上
    /// </summary>
    public partial class BPhone
    {
        #region 字段编辑

        /// <summary>
        /// 启用 / 暂停
        /// </summary>
        public static bool EditPause(TaskCommand aTask, DBKey aKey, List<long> aUuids, EPause aPause)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Pause = aPause);
        }

        /// <summary>
        /// 电话号码
        /// </summary>
        public static bool EditNum(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aNum)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Num = aNum, "Num");
        }

        #endregion
    }
}
