using System.Collections.Generic;
using System.Linq;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 计划(读取与结构; 编辑、在线操作等见其他部分)
    /// </summary>
    public partial class BPlan : BEditorItem<MPlan>
    {
        /// <summary>
        /// 添加计划, 返回新计划的UUID
        /// </summary>
        public static List<long> Add(TaskCommand aTask, DBKey aKey, List<MPlan> aModels)
        {
            return Add(aTask, aKey, null, aModels);
        }

        /// <summary>
        /// 粘贴复制/剪切的计划(连同其下数据)
        /// </summary>
        public static List<long> Paste(TaskCommand aTask, DBKey aKey, CopyCutPasteModel aModel)
        {
            return Paste(aTask, aKey, 0, aModel);
        }

        /// <summary>
        /// 树的计划条件: 名称(模糊), 线上状态, 暂停, 线上ID
        /// </summary>
        public static List<SqlWhere> GetPlanSearchWheres(TreeViewSearchTask aTask)
        {
            return BTreeSearch.GetWheres(Table.Dal, aTask, JW_Plan.PlanName, JW_Plan.FN_ID, false);
        }

        /// <summary>
        /// 所选计划共有的否定词与精确否定词(否定词UUID)
        /// </summary>
        public static void GetSameNegativeWord(DBKey aKey, List<long> aUuids, out List<long> aNegative, out List<long> aExactNegative)
        {
            List<MPlan> _plans = Table.GetByIndexs(aKey, aUuids);
            aNegative = BTreeSearch.Same(_plans.Select(p => p.Negative));
            aExactNegative = BTreeSearch.Same(_plans.Select(p => p.ExactNegative));
        }
    }
}
