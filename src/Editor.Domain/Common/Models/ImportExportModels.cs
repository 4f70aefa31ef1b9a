using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;

namespace Editor.Domain.Common.Import
{
    /// <summary>
    /// 导入的设置: 平台, 来源(CSV 文件 / 另一账户的计划), 方式
    /// </summary>
    public class ImportInfoModel
    {
        public EPlatformType PlatformType { get; set; }

        public EImportType ImportType { get; set; }

        public string CsvPath { get; set; }

        public ImportPlanSelectModel PlanSelect { get; set; }

        public ImportSettingModel Setting { get; set; } = new ImportSettingModel();
    }

    /// <summary>
    /// 导入方式: 新增并更新 / 只新增 / 只更新
    /// </summary>
    public enum ImportOperat
    {
        InsertUpdate,
        Insert,
        Update
    }

    /// <summary>
    /// 创意描述2: 保留 / 忽略
    /// </summary>
    public enum Desc2Operat
    {
        Reserve,
        Ignore
    }

    public class ImportSettingModel
    {
        public ImportOperat ImportOpt { get; set; }

        public Desc2Operat Desc2Opt { get; set; }
    }

    /// <summary>
    /// 从另一账户导入的计划: 计划UUID → 导入后的名称
    /// </summary>
    public class ImportPlanSelectModel
    {
        public DBKey Key { get; set; }

        public ConcurrentDictionary<long, string> DicSelectPlans { get; set; } = new ConcurrentDictionary<long, string>();
    }

    /// <summary>
    /// 导入的结果
    /// </summary>
    public class ImportResult
    {
        public bool Result { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// 导入失败的一行
    /// </summary>
    public class ImportErrorModel
    {
        public EDataType DataType { get; set; }

        public string Name { get; set; }

        public long ErrorCode { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Name, Message);
        }
    }

    /// <summary>
    /// 导入进度(TaskCommand.ReportValue 的数据): 一行的结果
    /// </summary>
    public class ImportReportModel
    {
        public EDataType DataType { get; set; }

        public bool isError { get; set; }

        public ImportErrorModel ErrorData { get; set; }
    }

    /// <summary>
    /// 一种数据的导入统计
    /// </summary>
    public class ImportDataTypeResultModel
    {
        public EDataType DataType { get; set; }

        public int SuccessCount { get; set; }

        public int FailCount { get; set; }

        public List<ImportErrorModel> Errors { get; set; } = new List<ImportErrorModel>();
    }

    /// <summary>
    /// 导入进度页的一行
    /// </summary>
    public class ImportViewModel : NotifyModel
    {
        private string mName;
        private int mSuccessCount;
        private int mFailCount;
        private Visibility mButtonVisibility = Visibility.Collapsed;

        public EDataType DataType { get; set; }

        public string Name { get { return mName; } set { Set(ref mName, value); } }

        public int SuccessCount { get { return mSuccessCount; } set { Set(ref mSuccessCount, value); } }

        public int FailCount { get { return mFailCount; } set { Set(ref mFailCount, value); } }

        public Visibility ButtonVisibility { get { return mButtonVisibility; } set { Set(ref mButtonVisibility, value); } }
    }

    /// <summary>
    /// 从另一账户导入时的计划列表行
    /// </summary>
    public class ImportPlanViewModel : NotifyModel
    {
        /// <summary>
        /// 名称列与表(用于搜索)
        /// </summary>
        public static string NAME = JW_Plan.PlanName;

        public static string TableName = JW_Plan.TableName;

        private string mName;
        private string mImportName;
        private bool mProSelected;
        private string mSelectStatus;
        private Visibility mButtonVisibility = Visibility.Collapsed;

        public long UUID { get; set; }

        public string Name { get { return mName; } set { Set(ref mName, value); } }

        public string ImportName { get { return mImportName; } set { Set(ref mImportName, value); } }

        public bool ProSelected { get { return mProSelected; } set { Set(ref mProSelected, value); } }

        public string SelectStatus { get { return mSelectStatus; } set { Set(ref mSelectStatus, value); } }

        public Visibility ButtonVisibility { get { return mButtonVisibility; } set { Set(ref mButtonVisibility, value); } }

        public void Copy(ImportPlanViewModel aSource)
        {
            UUID = aSource.UUID;
            Name = aSource.Name;
            ImportName = aSource.ImportName;
            ProSelected = aSource.ProSelected;
            SelectStatus = aSource.SelectStatus;
            ButtonVisibility = aSource.ButtonVisibility;
        }
    }
}
