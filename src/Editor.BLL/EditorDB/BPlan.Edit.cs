using System;
using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 计划: 字段编辑(EditCommand); 改后的数据标记为修改, 上传时更新线上
    /// </summary>
    public partial class BPlan
    {
        #region 字段编辑

        /// <summary>
        /// 日预算, 0 为不限
        /// </summary>
        public static bool EditBudget(TaskCommand aTask, DBKey aKey, List<long> aUuids, double aBudget)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Budget = aBudget, "Budget");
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
        /// 出价比例(点击溢价)
        /// </summary>
        public static bool EditPriceRatio(TaskCommand aTask, DBKey aKey, List<long> aUuids, double aPriceRatio)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.PriceRatio = aPriceRatio);
        }

        /// <summary>
        /// 投放地域: "all" 全部, 或 JSON 地域编码
        /// </summary>
        public static bool EditRegions(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aRegions)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Regions = aRegions, "Regions");
        }

        /// <summary>
        /// 投放时段: "" 全部, 或 JSON List&lt;PlanScheduleModel&gt;
        /// </summary>
        public static bool EditSchedule(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aSchedule)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Schedule = aSchedule);
        }

        /// <summary>
        /// 否定词 / 精确否定词: 覆盖, 或增删(改后各不超过200个, 每个不超过40个字符, 两者不重复)
        /// </summary>
        public static bool EditNegativeWord(TaskCommand aTask, DBKey aKey, List<long> aUuids, NegativeWordModel aModel)
        {
            List<MPlan> _rows = BEdit.EditNegativeWord(Table, aTask, aKey, aUuids, aModel);
            return _rows != null && _rows.Count > 0;
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public static bool EditStartDate(TaskCommand aTask, DBKey aKey, List<long> aUuids, DateTime aStartDate)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.StartDate = aStartDate, "StartDate");
        }

        /// <summary>
        /// 结束日期(不早于开始日期)
        /// </summary>
        public static bool EditEndDate(TaskCommand aTask, DBKey aKey, List<long> aUuids, DateTime aEndDate)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.EndDate = aEndDate, "EndDate");
        }

        /// <summary>
        /// 扩展广告类型(合作广告): JSON 或 ""
        /// </summary>
        public static bool EditExtendAdType(TaskCommand aTask, DBKey aKey, List<long> aUuids, string aExtendAdType)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.ExtendAdType = aExtendAdType);
        }

        /// <summary>
        /// 搜索意图定位
        /// </summary>
        public static bool EditSearchIntention(TaskCommand aTask, DBKey aKey, List<long> aUuids, ESearchIntention aSearchIntention)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.SearchIntention = aSearchIntention);
        }

        /// <summary>
        /// 精准投放
        /// </summary>
        public static bool EditPrecise(TaskCommand aTask, DBKey aKey, List<long> aUuids, EPrecise aPrecise)
        {
            return BEdit.Edit(Table, aTask, aKey, aUuids, m => m.Precise = aPrecise);
        }

        #endregion
    }
}
