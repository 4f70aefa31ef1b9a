using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.Application.CustomControls.MyControls.IdeaPanel
{
    /// <summary>
    /// 创意面板的控制: 建立操作栏(IdeaActionHelper)与编辑面板(IdeaEditHelper), 列表按树的选择与筛选显示创意
    /// </summary>
    public class CenterIdeaHelper : CenterPanelHelper
    {
        private readonly IdeaActionHelper mAction;
        private readonly IdeaEditHelper mEdit;

        public CenterIdeaHelper(CenterIdea aPanel) : base(EDataType.Idea)
        {
            SetTextColumn(aPanel.ErrorStatus, "错误", "ErrorStatus");
            SetTextColumn(aPanel.Tag, "标记", "Tag");
            SetTextColumn(aPanel.IdeaContent, "创意内容", "IdeaContent");
            SetTextColumn(aPanel.RCost, "消费", "RCost");
            SetTextColumn(aPanel.RClick, "点击", "RClick");
            SetTextColumn(aPanel.RImpression, "展现", "RImpression");
            SetTextColumn(aPanel.RCpc, "平均点击价格", "RCpc");
            SetTextColumn(aPanel.RCtr, "点击率", "RCtr");
            SetTextColumn(aPanel.ExtraColumn1, "访问URL", "VisitUrl");
            SetTextColumn(aPanel.ExtraColumn2, "显示URL", "ShowUrl");
            SetTextColumn(aPanel.ExtraColumn3, "移动访问URL", "MobileVisitUrl");
            SetTextColumn(aPanel.ExtraColumn4, "移动显示URL", "MobileShowUrl");
            SetTextColumn(aPanel.ExtraColumn5, "状态", "OnlineStatus");
            SetTextColumn(aPanel.ExtraColumn6, "移动状态", "MobileOnlineStatus");
            SetTextColumn(aPanel.ExtraColumn7, "暂停", "Pause");
            SetTextColumn(aPanel.ExtraColumn8, "质量度", "Quality");
            SetTextColumn(aPanel.ExtraColumn9, "推广组", "GroupName");
            SetTextColumn(aPanel.ExtraColumn10, "推广计划", "PlanName");
            SetTextColumn(aPanel.LastUpdateTime, "最后更新时间", "LastUpdateTime");
            mAction = new IdeaActionHelper(aPanel.ActionPanel_Idea) { GetKey = () => MainManager.CurrentDBKey, GetSelectedUuid = GetSelected };
            mEdit = new IdeaEditHelper(aPanel.Edit_Idea) { GetSelectedUuid = GetSelected };
            InitGrid(aPanel, aPanel.CenterIdeaGrid, aPanel.MyScrollBar, aPanel.SelectAllCheck, aPanel.Filter_LabelControl, aPanel.TextBox_Search, new DataGridColumn[] { aPanel.RCost, aPanel.RClick, aPanel.RImpression, aPanel.RCpc, aPanel.RCtr },
                BIdea.GridSelectIndexCommand, (k, u) => BIdea.GetByIndex(k, u),
                mAction.SetRecordCount, mAction.SetSelectedCount, mEdit.ToLoadData, mEdit.ToClear);
        }

        protected override GridRow CreateRow(DBKey aKey, MBase aModel)
        {
            GridRow row = base.CreateRow(aKey, aModel);
            MIdea idea = (MIdea)aModel;
            row["IdeaContent"] = idea.Title + " | " + idea.Desc1 + " | " + idea.Desc2;
            return row;
        }
    }
}
