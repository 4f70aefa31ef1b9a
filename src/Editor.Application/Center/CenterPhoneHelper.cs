using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;

namespace Editor.Application.CustomControls.MyControls.PhonePanel
{
    /// <summary>
    /// 电话面板的控制: 建立操作栏(PhoneActionHelper)与编辑面板(PhoneEditHelper), 列表按树的选择与筛选显示电话
    /// </summary>
    public class CenterPhoneHelper : CenterPanelHelper
    {
        private readonly PhoneActionHelper mAction;
        private readonly PhoneEditHelper mEdit;

        public CenterPhoneHelper(CenterPhone aPanel) : base(EDataType.Phone)
        {
            mAction = new PhoneActionHelper(aPanel.ActionPanel_Phone) { GetKey = () => MainManager.CurrentDBKey, GetSelectedUuid = GetSelected };
            mEdit = new PhoneEditHelper(aPanel.Edit_Phone) { GetSelectedUuid = GetSelected };
            InitGrid(aPanel, aPanel.CenterPhoneGrid, aPanel.MyScrollBar, aPanel.SelectAllCheck, aPanel.Filter_LabelControl, aPanel.TextBox_Search, new DataGridColumn[] { aPanel.RCost, aPanel.RClick, aPanel.RImpression, aPanel.RCpc, aPanel.RCtr },
                BPhone.GridSelectIndexCommand, (k, u) => BPhone.GetByIndex(k, u),
                mAction.SetRecordCount, mAction.SetSelectedCount, mEdit.ToLoadData, mEdit.ToClear);
        }
    }
}
