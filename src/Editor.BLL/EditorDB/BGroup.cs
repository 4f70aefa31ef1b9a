using System.Collections.Generic;
using System.Linq;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 推广组(读取与结构; 编辑、在线操作等见其他部分)
    /// </summary>
    public partial class BGroup : BEditorItem<MGroup>
    {
        /// <summary>
        /// 树的推广组条件: 名称(模糊), 线上状态, 暂停, 线上ID, 有/没有某类数据
        /// </summary>
        public static List<SqlWhere> GetGroupSearchWheres(TreeViewSearchTask aTask)
        {
            return BTreeSearch.GetWheres(Table.Dal, aTask, JW_Group.GroupName, JW_Group.FN_ID, true);
        }

        /// <summary>
        /// 所选推广组共有的否定词与精确否定词(否定词UUID)
        /// </summary>
        public static void GetSameNegativeWord(DBKey aKey, List<long> aUuids, ref List<long> aNegative, ref List<long> aExactNegative)
        {
            List<MGroup> _groups = Table.GetByIndexs(aKey, aUuids);
            aNegative = BTreeSearch.Same(_groups.Select(p => p.Negative));
            aExactNegative = BTreeSearch.Same(_groups.Select(p => p.ExactNegative));
        }
    }
}
