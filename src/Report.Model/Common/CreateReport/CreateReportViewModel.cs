namespace Report.Model.Common.CreateReport
{
    /// <summary>
    /// 生成报告的步骤(数值参与进度计算, 顺序不可变)
    /// </summary>
    public enum DownloadReportValueStep
    {
        None,
        DownloadRelativeData,
        CreateReportFile,
        UpdatingData,
        GeneratorReport,
        Complate
    }

    /// <summary>
    /// 生成报告的进度: 当前步骤及其进度
    /// </summary>
    public class CreateReportViewModel
    {
        public DownloadReportValueStep Step { get; set; }

        public double StepCurrentValue { get; set; }

        public double StepMaxValue { get; set; }
    }
}
