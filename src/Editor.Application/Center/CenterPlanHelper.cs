using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.Application.CustomControls.MyControls.PlanPanel
{
    /// <summary>
    /// 计划面板的控制: 建立操作栏(PlanActionHelper)与编辑面板(PlanEditHelper), 列表按树的选择与筛选显示计划
    /// </summary>
    public class CenterPlanHelper : CenterPanelHelper
    {
        private readonly PlanActionHelper mAction;
        private readonly PlanEditHelper mEdit;

        public CenterPlanHelper(CenterPlan aPanel) : base(EDataType.Plan)
        {
            mAction = new PlanActionHelper(aPanel.ActionPanel_Plan) { GetKey = () => MainManager.CurrentDBKey, GetSelectedUuid = GetSelected };
            mEdit = new PlanEditHelper(aPanel.Edit_Plan) { GetSelectedUuid = GetSelected };
            InitGrid(aPanel, aPanel.CenterPlanGrid, aPanel.MyScrollBar, aPanel.SelectAllCheck, aPanel.Filter_LabelControl, aPanel.TextBox_Search, new DataGridColumn[] { aPanel.RCost, aPanel.RClick, aPanel.RImpression, aPanel.RCpc, aPanel.RCtr },
                BPlan.GridSelectIndexCommand, (k, u) => BPlan.GetByIndex(k, u),
                mAction.SetRecordCount, mAction.SetSelectedCount, mEdit.ToLoadData, mEdit.ToClear);
        }

        /// <summary>
        /// 报告: 计划名称
        /// </summary>
        protected override string ReportCondition(MBase aModel, out object aValue)
        {
            aValue = ((MPlan)aModel).Name;
            return "PlanName = @v";
        }
    }
}
