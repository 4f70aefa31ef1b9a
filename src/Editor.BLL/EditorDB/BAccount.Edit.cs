using Editor.Domain.Common;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 账户: 字段编辑(EditCommand); 改后的账户标记为修改, 上传时更新线上
    /// </summary>
    public partial class BAccount
    {
        /// <summary>
        /// 日预算: 0 为不限, 否则 30 至 1000000 元
        /// </summary>
        public static bool EditBudget(TaskCommand aTask, DBKey aKey, double aBudget)
        {
            return BEdit.Edit(BEditor.Account, aTask, aKey, null, m => m.Budget = aBudget, "Budget");
        }

        /// <summary>
        /// 屏蔽IP: JSON List&lt;string&gt;(对话框已校验), 或 ""
        /// </summary>
        public static bool EditExcludeIps(TaskCommand aTask, DBKey aKey, string aExcludeIps)
        {
            return BEdit.Edit(BEditor.Account, aTask, aKey, null, m => m.ExcludeIps = aExcludeIps ?? "");
        }
    }
}
