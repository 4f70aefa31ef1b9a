using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Command
{
    /// <summary>
    /// 恢复为最近一次下载的内容
    /// </summary>
    public class RestoreCommand
    {
        public static void Restore(DBKey aKey, List<long> aUuids)
        {
            if (aUuids == null || aUuids.Count == 0) return;
            EDataType type = CommandHelper.GetDataType(aKey, aUuids[0]);
            CommandHelper.Run(aKey, "恢复", ETaskType.EditTask, t => ItemRestore(t, aKey, type, aUuids));
        }

        /// <summary>
        /// 恢复整个账户
        /// </summary>
        public static void Restore(DBKey aKey)
        {
            CommandHelper.Run(aKey, "恢复账户", ETaskType.EditTask, t => BLL.EditorDB.BAccount.Restore(t, aKey));
        }

        private static bool ItemRestore(TaskCommand aTask, DBKey aKey, EDataType aType, List<long> aUuids)
        {
            switch (aType)
            {
                case EDataType.Plan: return BLL.EditorDB.BPlan.Restore(aTask, aKey, aUuids);
                case EDataType.Group: return BLL.EditorDB.BGroup.Restore(aTask, aKey, aUuids);
                case EDataType.Keyword: return BLL.EditorDB.BKeyword.Restore(aTask, aKey, aUuids);
                case EDataType.Idea: return BLL.EditorDB.BIdea.Restore(aTask, aKey, aUuids);
                case EDataType.Sublink: return BLL.EditorDB.BSublink.Restore(aTask, aKey, aUuids);
                case EDataType.Phone: return BLL.EditorDB.BPhone.Restore(aTask, aKey, aUuids);
                case EDataType.FengWu: return BLL.EditorDB.BFengWu.Restore(aTask, aKey, aUuids);
                default: return false;
            }
        }
    }
}
