using Microsoft.Office.Interop.PowerPoint;

namespace Report.Bll.BCommons
{
    /// <summary>
    /// PowerPoint 报告文件操作: 打开, 写文本/表格/图表数据, 删行删页, 另存为 PPTX 或 PDF
    /// (幻灯片, 形状, 行, 列都从1开始)
    /// </summary>
    public class BPPTHelper
    {
        private readonly Application mApplication;
        private readonly Presentation mPresentation;
        private Chart mChart;
        private Workbook mChartBook;
        private string mChartRange;

        public BPPTHelper(string aPath)
        {
            mApplication = new Application();
            mPresentation = mApplication.Presentations.Open(aPath);
        }

        private Shape GetShape(int aSlide, int aShape)
        {
            return mPresentation.Slides[aSlide].Shapes[aShape];
        }

        public void SetTextValue(int aSlide, int aShape, string aValue)
        {
            GetShape(aSlide, aShape).TextFrame.TextRange.Text = aValue;
        }

        public void SetTableValue(int aSlide, int aShape, int aRow, int aColumn, string aValue)
        {
            GetShape(aSlide, aShape).Table.Cell(aRow, aColumn).Shape.TextFrame.TextRange.Text = aValue;
        }

        public void DeleteRow(int aSlide, int aShape, int aRow)
        {
            GetShape(aSlide, aShape).Table.Rows[aRow].Delete();
        }

        public void DeletePage(int aSlide)
        {
            mPresentation.Slides[aSlide].Delete();
        }

        /// <summary>
        /// 开始写一个图表的数据, 图表显示 aFromCell:aToCell
        /// </summary>
        public void InitChart(int aSlide, int aShape, string aFromCell, string aToCell)
        {
            mChart = GetShape(aSlide, aShape).Chart;
            mChart.ChartData.Activate();
            mChartBook = mChart.ChartData.Workbook;
            mChartRange = aFromCell + ":" + aToCell;
        }

        public void SetChartValue(string aCell, string aValue)
        {
            mChartBook.Worksheets[1].get_Range(aCell).Value2 = aValue;
        }

        /// <summary>
        /// 图表数据写完: 设置数据区域, 关闭数据表
        /// </summary>
        public void CommitChartValue()
        {
            mChart.SetSourceData("Sheet1!" + mChartRange);
            mChartBook.Close();
            mChart = null;
            mChartBook = null;
        }

        public void SaveAsDefault(string aPath)
        {
            mPresentation.SaveAs(aPath, PpSaveAsFileType.ppSaveAsDefault);
        }

        public void SaveAsPDF(string aPath)
        {
            mPresentation.SaveAs(aPath, PpSaveAsFileType.ppSaveAsPDF);
        }

        public void Close()
        {
            mPresentation.Close();
            mApplication.Quit();
        }
    }
}
