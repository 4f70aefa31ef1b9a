using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;

namespace Editor.Application.CustomControls.MyControls.GroupPanel
{
    /// <summary>
    /// 推广组面板的控制: 建立操作栏(GroupActionHelper)与编辑面板(GroupEditHelper), 列表按树的选择与筛选显示推广组
    /// </summary>
    public class CenterGroupHelper : CenterPanelHelper
    {
        private readonly GroupActionHelper mAction;
        private readonly GroupEditHelper mEdit;

        public CenterGroupHelper(CenterGroup aPanel) : base(EDataType.Group)
        {
            mAction = new GroupActionHelper(aPanel.ActionPanel_Group) { GetKey = () => MainManager.CurrentDBKey, GetSelectedUuid = GetSelected };
            mEdit = new GroupEditHelper(aPanel.Edit_Group) { GetSelectedUuid = GetSelected };
            InitGrid(aPanel, aPanel.CenterGroupGrid, aPanel.MyScrollBar, aPanel.SelectAllCheck, aPanel.Filter_LabelControl, aPanel.TextBox_Search, new DataGridColumn[] { aPanel.RCost, aPanel.RClick, aPanel.RImpression, aPanel.RCpc, aPanel.RCtr },
                BGroup.GridSelectIndexCommand, (k, u) => BGroup.GetByIndex(k, u),
                mAction.SetRecordCountTxt, mAction.SetChooseCountTxt, mEdit.ToLoadData, mEdit.ToClear);
        }

        /// <summary>
        /// 报告: 推广组名称
        /// </summary>
        protected override string ReportCondition(MBase aModel, out object aValue)
        {
            aValue = ((MGroup)aModel).Name;
            return "GroupName = @v";
        }
    }
}
