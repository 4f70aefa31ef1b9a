using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.Application.CustomControls.MyControls.KeywordPanel
{
    /// <summary>
    /// 关键词面板的控制: 建立操作栏(KeywordActionHelper)与编辑面板(KeywordEditHelper), 列表按树的选择与筛选显示关键词
    /// </summary>
    public class CenterKeywordHelper : CenterPanelHelper
    {
        private readonly KeywordActionHelper mAction;
        private readonly KeywordEditHelper mEdit;

        public CenterKeywordHelper(CenterKeyword aPanel) : base(EDataType.Keyword)
        {
            mAction = new KeywordActionHelper(aPanel.ActionPanel_Keyword) { GetKey = () => MainManager.CurrentDBKey, GetSelectedUuid = GetSelected };
            mEdit = new KeywordEditHelper(aPanel.Edit_Keyword) { GetSelectedUuid = GetSelected };
            InitGrid(aPanel, aPanel.CenterKeywordGrid, aPanel.MyScrollBar, aPanel.SelectAllCheck, aPanel.Filter_LabelControl, aPanel.TextBox_Search, new DataGridColumn[] { aPanel.RCost, aPanel.RClick, aPanel.RImpression, aPanel.RCpc, aPanel.RCtr },
                BKeyword.GridSelectIndexCommand, (k, u) => BKeyword.GetByIndex(k, u),
                mAction.SetCountText, mAction.SetSelectedCountText, mEdit.ToLoadData, mEdit.ToClear);
        }

        /// <summary>
        /// 报告列(关键词的报告按设备读取)
        /// </summary>
        public void ShowReportColumn(bool aShow, EDeviceType aDeviceType)
        {
            ShowReportColumn(aShow);
        }

        protected override GridRow CreateRow(DBKey aKey, MBase aModel)
        {
            GridRow row = base.CreateRow(aKey, aModel);
            row["WordLength"] = ((MKeyword)aModel).Word.Length;
            return row;
        }

        /// <summary>
        /// 报告: 关键词的线上ID
        /// </summary>
        protected override string ReportCondition(MBase aModel, out object aValue)
        {
            aValue = aModel.ID;
            return "ID = @v";
        }
    }
}
