using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;

namespace Editor.Application.CustomControls.MyControls.SublinkPanel
{
    /// <summary>
    /// 子链面板的控制: 建立操作栏(SublinkActionHelper)与编辑面板(SublinkEditHelper), 列表按树的选择与筛选显示子链
    /// </summary>
    public class CenterSublinkHelper : CenterPanelHelper
    {
        private readonly SublinkActionHelper mAction;
        private readonly SublinkEditHelper mEdit;

        public CenterSublinkHelper(CenterSublink aPanel) : base(EDataType.Sublink)
        {
            mAction = new SublinkActionHelper(aPanel.ActionPanel_Sublink) { GetKey = () => MainManager.CurrentDBKey, GetSelectedUuid = GetSelected };
            mEdit = new SublinkEditHelper(aPanel.Edit_Sublink) { GetSelectedUuid = GetSelected };
            InitGrid(aPanel, aPanel.CenterSublinkGrid, aPanel.MyScrollBar, aPanel.SelectAllCheck, aPanel.Filter_LabelControl, aPanel.TextBox_Search, new DataGridColumn[] { aPanel.RCost, aPanel.RClick, aPanel.RImpression, aPanel.RCpc, aPanel.RCtr },
                BSublink.GridSelectIndexCommand, (k, u) => BSublink.GetByIndex(k, u),
                mAction.SetCount, mAction.SetSelectCount, mEdit.ToLoadData, mEdit.ToClear);
        }
    }
}
