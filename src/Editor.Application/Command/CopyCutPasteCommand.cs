using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;

namespace Editor.Application.Command
{
    /// <summary>
    /// 复制, 剪切(记入复制板), 粘贴
    /// </summary>
    public class CopyCutPasteCommand
    {
        /// <summary>
        /// 复制所选数据
        /// </summary>
        public static void Copy(DBKey aKey, List<long> aUuids, ExportSelectModel aModel)
        {
            SetModel(aKey, aUuids, false);
        }

        /// <summary>
        /// 剪切所选数据: 粘贴后删除原数据
        /// </summary>
        public static void Cut(DBKey aKey, List<long> aUuids, ExportSelectModel aModel)
        {
            SetModel(aKey, aUuids, true);
        }

        /// <summary>
        /// 粘贴到目标(计划之下的数据为推广组UUID, 推广组为计划UUID)
        /// </summary>
        public static void Paste(DBKey aKey, long aTarget, CopyCutPasteModel aModel)
        {
            if (aModel == null || aModel.Indexs.Count == 0) return;
            CommandHelper.Run(aKey, "粘贴", ETaskType.EditTask, t => ItemPaste(t, aKey, aTarget, aModel), () => AfterPaste(aModel));
        }

        /// <summary>
        /// 粘贴计划
        /// </summary>
        public static void Paste(DBKey aKey, CopyCutPasteModel aModel)
        {
            Paste(aKey, 0, aModel);
        }

        private static void SetModel(DBKey aKey, List<long> aUuids, bool aIsCut)
        {
            if (aUuids == null || aUuids.Count == 0) return;
            CopyCutPasteHelper.SetModel(new CopyCutPasteModel()
            {
                DataType = CommandHelper.GetDataType(aKey, aUuids[0]),
                Indexs = new List<long>(aUuids),
                IsCut = aIsCut
            });
        }

        private static bool ItemPaste(TaskCommand aTask, DBKey aKey, long aTarget, CopyCutPasteModel aModel)
        {
            switch (aModel.DataType)
            {
                case EDataType.Plan: return BLL.EditorDB.BPlan.Paste(aTask, aKey, aModel).Count > 0;
                case EDataType.Group: return BLL.EditorDB.BGroup.Paste(aTask, aKey, aTarget, aModel).Count > 0;
                case EDataType.Keyword: return BLL.EditorDB.BKeyword.Paste(aTask, aKey, aTarget, aModel).Count > 0;
                case EDataType.Idea: return BLL.EditorDB.BIdea.Paste(aTask, aKey, aTarget, aModel).Count > 0;
                case EDataType.Sublink: return BLL.EditorDB.BSublink.Paste(aTask, aKey, aTarget, aModel).Count > 0;
                case EDataType.Phone: return BLL.EditorDB.BPhone.Paste(aTask, aKey, aTarget, aModel).Count > 0;
                case EDataType.FengWu: return BLL.EditorDB.BFengWu.Paste(aTask, aKey, aTarget, aModel).Count > 0;
                default: return false;
            }
        }

        /// <summary>
        /// 剪切的数据只粘贴一次
        /// </summary>
        private static void AfterPaste(CopyCutPasteModel aModel)
        {
            if (aModel.IsCut)
            {
                CopyCutPasteHelper.Clear();
            }
        }
    }
}
