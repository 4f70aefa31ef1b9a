using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Command
{
    /// <summary>
    /// 删除, 删除后重新添加
    /// </summary>
    public class DeleteCommand
    {
        /// <summary>
        /// 删除: 本地新增的直接删去, 线上的标记为删除
        /// </summary>
        public static void Delete(DBKey aKey, List<long> aUuids)
        {
            if (aUuids == null || aUuids.Count == 0) return;
            EDataType type = CommandHelper.GetDataType(aKey, aUuids[0]);
            CommandHelper.Run(aKey, "删除", ETaskType.EditTask, t => ItemDelete(t, aKey, type, aUuids));
        }

        /// <summary>
        /// 删除后重新添加: 原数据标记为删除, 复制为新增
        /// </summary>
        public static void DeleteReAdd(DBKey aKey, List<long> aUuids)
        {
            if (aUuids == null || aUuids.Count == 0) return;
            EDataType type = CommandHelper.GetDataType(aKey, aUuids[0]);
            CommandHelper.Run(aKey, "删除并重新添加", ETaskType.EditTask, t => ItemDeleteReAdd(t, aKey, type, aUuids) != null);
        }

        private static bool ItemDelete(TaskCommand aTask, DBKey aKey, EDataType aType, List<long> aUuids)
        {
            switch (aType)
            {
                case EDataType.Plan: return BLL.EditorDB.BPlan.Delete(aTask, aKey, aUuids);
                case EDataType.Group: return BLL.EditorDB.BGroup.Delete(aTask, aKey, aUuids);
                case EDataType.Keyword: return BLL.EditorDB.BKeyword.Delete(aTask, aKey, aUuids);
                case EDataType.Idea: return BLL.EditorDB.BIdea.Delete(aTask, aKey, aUuids);
                case EDataType.Sublink: return BLL.EditorDB.BSublink.Delete(aTask, aKey, aUuids);
                case EDataType.Phone: return BLL.EditorDB.BPhone.Delete(aTask, aKey, aUuids);
                case EDataType.FengWu: return BLL.EditorDB.BFengWu.Delete(aTask, aKey, aUuids);
                default: return false;
            }
        }

        private static List<long> ItemDeleteReAdd(TaskCommand aTask, DBKey aKey, EDataType aType, List<long> aUuids)
        {
            switch (aType)
            {
                case EDataType.Plan: return BLL.EditorDB.BPlan.DeleteReAdd(aTask, aKey, aUuids);
                case EDataType.Group: return BLL.EditorDB.BGroup.DeleteReAdd(aTask, aKey, aUuids);
                case EDataType.Keyword: return BLL.EditorDB.BKeyword.DeleteReAdd(aTask, aKey, aUuids);
                case EDataType.Idea: return BLL.EditorDB.BIdea.DeleteReAdd(aTask, aKey, aUuids);
                case EDataType.Sublink: return BLL.EditorDB.BSublink.DeleteReAdd(aTask, aKey, aUuids);
                case EDataType.Phone: return BLL.EditorDB.BPhone.DeleteReAdd(aTask, aKey, aUuids);
                case EDataType.FengWu: return BLL.EditorDB.BFengWu.DeleteReAdd(aTask, aKey, aUuids);
                default: return null;
            }
        }
    }
}
