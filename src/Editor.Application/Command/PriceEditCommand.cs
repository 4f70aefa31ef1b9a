using System.Collections.Generic;
using Editor.Application.Manager;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Command
{
    /// <summary>
    /// 批量修改出价: 关键词(统一出价或使用推广组出价), 推广组
    /// </summary>
    public class PriceEditCommand
    {
        /// <summary>
        /// 关键词出价
        /// </summary>
        public static void ToEdit(DBKey aKey, List<long> aUuids, PriceEditModel aModel)
        {
            CommandHelper.Run(aKey, "关键词出价批处理", ETaskType.EditTask, t =>
            {
                AdvEditResult result = BKeyword.PriceEdit(t, aKey, aUuids, aModel);
                CheckManager.AdvEditResultCheck(result);
                return result != null && result.Result;
            });
        }

        /// <summary>
        /// 推广组出价
        /// </summary>
        public static void Group(DBKey aKey, List<long> aUuids, PriceEditModel aModel)
        {
            CommandHelper.Run(aKey, "推广组出价批处理", ETaskType.EditTask, t => BGroup.EditPrice(t, aKey, aUuids, aModel.Price));
        }
    }
}
