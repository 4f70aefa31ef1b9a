using System.Collections.Generic;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.GardeLio;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 计划及其下数据共有的校验(B*.ToValid)与文字批量编辑(WordEditCommand; 凤舞的见 BFengWu)
    /// </summary>
    public abstract partial class BEditorItem<T>
    {
        /// <summary>
        /// 文字批量编辑的默认列
        /// </summary>
        private static readonly Dictionary<EDataType, string[]> TextColumns = new Dictionary<EDataType, string[]>()
        {
            { EDataType.Plan, new[] { "Name" } },
            { EDataType.Group, new[] { "Name" } },
            { EDataType.Keyword, new[] { "Word" } },
            { EDataType.Idea, new[] { "Title", "Desc1", "Desc2" } },
            { EDataType.Sublink, new[] { "Desc" } },
            { EDataType.Phone, new[] { "Num" } },
            { EDataType.FengWu, new string[0] }
        };

        /// <summary>
        /// 校验(只查给定的列, null 为全部列; 出价只在 aCheckPrice 时查), 返回错误
        /// </summary>
        public static List<ValidResult> ToValid(DBKey aKey, T aModel, List<string> aColumns = null, bool aCheckPrice = true)
        {
            return ItemValidate.Validate(aModel, aColumns, aCheckPrice);
        }

        /// <summary>
        /// 文字替换 / 插入 / 删除: 模型给出的列(没有时为默认列); 要备份时原数据不变, 改后的作为新增
        /// </summary>
        public static AdvEditResult WordReplace(TaskCommand aTask, DBKey aKey, List<long> aUuids, WordReplaceEditModel aModel)
        {
            return BEdit.Text(Table, aTask, aKey, aUuids, aModel.Coloums, TextColumns[DataType], aModel.NeedBackup, BEdit.Replace(aModel.FindString, aModel.ReplaceString, aModel.ROpt, false));
        }

        public static AdvEditResult WordInsert(TaskCommand aTask, DBKey aKey, List<long> aUuids, WordInsertEditModel aModel)
        {
            return BEdit.Text(Table, aTask, aKey, aUuids, aModel.Coloums, TextColumns[DataType], aModel.NeedBackup, BEdit.Insert(aModel.InsertString, aModel.Post));
        }

        public static AdvEditResult WordDelete(TaskCommand aTask, DBKey aKey, List<long> aUuids, WordDeleteEditModel aModel)
        {
            return BEdit.Text(Table, aTask, aKey, aUuids, aModel.Coloums, TextColumns[DataType], aModel.NeedBackup, BEdit.Delete(aModel.DeleteString));
        }
    }
}
