using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;

namespace Editor.Application.Center
{
    /// <summary>
    /// 凤舞面板的控制: 建立操作栏(FengWuActionHelper)与编辑面板(FengWuEditHelper), 列表按树的选择与筛选显示凤舞
    /// </summary>
    public class CenterFengWuHelper : CenterPanelHelper
    {
        private readonly FengWuActionHelper mAction;
        private readonly FengWuEditHelper mEdit;

        public CenterFengWuHelper(CenterFengWu aPanel) : base(EDataType.FengWu)
        {
            mAction = new FengWuActionHelper(aPanel.ActionPanel_FengWu) { GetKey = () => MainManager.CurrentDBKey, GetSelectedUuid = GetSelected };
            mEdit = new FengWuEditHelper(aPanel.Edit_FengWu) { GetSelectedUuid = GetSelected };
            InitGrid(aPanel, aPanel.CenterFengWuGrid, aPanel.MyScrollBar, aPanel.SelectAllCheck, aPanel.Filter_LabelControl, aPanel.TextBox_Search, null,
                BFengWu.GridSelectIndexCommand, (k, u) => BFengWu.GetByIndex(k, u),
                mAction.SetRecordCount, mAction.SetSelectedCount, mEdit.ToLoadData, mEdit.ToClear);
        }
    }
}
