using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.BLL.ImportExport.Export;
using Editor.BLL.ImportExport.Import;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.Common.Import;
using Editor.Domain.Common.Report;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MiniExcelLibs;
using Xunit;

namespace QH360Enterprise.Tests.EditorImportExport
{
    /// <summary>
    /// 编辑器的导入(各平台 CSV、另一账户的计划)与导出(账户 .xlsx, 各类数据 CSV), 经 ImportWindow / ExportCommand 的业务调用
    /// </summary>
    public class ImportExportTests
    {
        private static long mLastAccount = DateTime.Now.Ticks % 1000000000 + 500000000;

        #region 准备

        private static DBKey NewAccount(string aName = "测试账户")
        {
            long _id = Interlocked.Increment(ref mLastAccount);
            DBKey _key = new DBKey() { DBType = EDBType.Account, Key = _id.ToString() };
            Assert.True(BAccount.InitAccountData(_key, _id, aName));
            return _key;
        }

        /// <summary>
        /// 导入的结果与 ImportWindow 按 ReportValue 统计的各类成功/失败数、错误
        /// </summary>
        private class ImportRun
        {
            public ImportResult Result;
            public ConcurrentDictionary<EDataType, ImportDataTypeResultModel> Counts = new ConcurrentDictionary<EDataType, ImportDataTypeResultModel>();

            public int Success(EDataType aType) { return Counts.TryGetValue(aType, out var m) ? m.SuccessCount : 0; }
            public int Fail(EDataType aType) { return Counts.TryGetValue(aType, out var m) ? m.FailCount : 0; }
            public List<ImportErrorModel> Errors { get { return Counts.Values.SelectMany(c => c.Errors).ToList(); } }
        }

        /// <summary>
        /// 与 ImportWindow 相同: 任务 "ImportExport_Import" 执行导入, ReportValue 的 ImportReportModel 按类型计数
        /// </summary>
        private static ImportRun Import(DBKey aKey, ImportInfoModel aInfo, Func<TaskCommand, ImportInfoModel, ImportResult> aImport)
        {
            ImportRun _run = new ImportRun();
            TaskCommand _task = new TaskCommand(aKey, "ImportExport_Import", (t, p) => _run.Result = aImport(t, (ImportInfoModel)p[0]), ETaskType.Other, false);
            _task.ReportValueEvent += (t, v, m, o) =>
            {
                ImportReportModel _model = o as ImportReportModel;
                if (_model == null) return;
                ImportDataTypeResultModel _count = _run.Counts.GetOrAdd(_model.DataType, d => new ImportDataTypeResultModel() { DataType = d });
                if (_model.isError) { _count.FailCount += 1; _count.Errors.Add(_model.ErrorData); }
                else _count.SuccessCount += 1;
            };
            _task.Excute(aInfo);
            return _run;
        }

        private static ImportInfoModel CsvInfo(EPlatformType aPlatform, string aPath, ImportOperat aOpt = ImportOperat.InsertUpdate, Desc2Operat aDesc2 = Desc2Operat.Reserve)
        {
            return new ImportInfoModel() { PlatformType = aPlatform, ImportType = EImportType.Csv, CsvPath = aPath, Setting = new ImportSettingModel() { ImportOpt = aOpt, Desc2Opt = aDesc2 } };
        }

        /// <summary>
        /// 写 CSV(GBK, 如各平台导出的文件)
        /// </summary>
        private static string WriteCsv(params string[] aLines)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            string _path = Path.Combine(Environment.GetEnvironmentVariable("QH360_DATA_DIR"), Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(_path, string.Join("\r\n", aLines) + "\r\n", Encoding.GetEncoding("GBK"));
            return _path;
        }

        private static List<T> All<T>(DBKey aKey) where T : MItem, new()
        {
            return BEditorItem<T>.GetList(aKey, new List<SqlWhere>());
        }

        private static ImportResult ImportCsv(TaskCommand aTask, ImportInfoModel aInfo)
        {
            return new CsvImportQH360(aTask, aInfo).Import();
        }

        #endregion

        #region CSV 导入

        /// <summary>
        /// 按导入模板的列(四个模板的列合在一个 360 CSV 中)导入计划、推广组、关键词、创意: 各类计数, 内容, 描述2 按设置忽略; 没有的上级按名称新建
        /// </summary>
        [Fact]
        public void CsvImportQH360_TemplateColumns_AddsPlansGroupsKeywordsIdeas()
        {
            TestSettings.NewDataFolder();
            DBKey _key = NewAccount();
            List<string> _headers = ExcelSheets(Path.Combine(EditorConfig.EditorImportTemplate, "计划.xlsx"), "单元", "关键词", "创意")
                .SelectMany(h => h).Distinct().ToList();
            Func<Dictionary<string, string>, string> _line = v => string.Join(",", _headers.Select(h => v.TryGetValue(h, out string s) ? s : ""));
            string _path = WriteCsv(string.Join(",", _headers),
                _line(new Dictionary<string, string>() { { "推广计划名称", "计划一" }, { "每日预算", "300" }, { "状态", "暂停" }, { "开始日期", "2024-01-02" } }),
                _line(new Dictionary<string, string>() { { "推广计划名称", "计划一" }, { "推广组名称", "组一" }, { "出价", "1.5" } }),
                _line(new Dictionary<string, string>() { { "推广计划名称", "计划一" }, { "推广组名称", "组一" }, { "关键词", "鲜花" }, { "匹配方式", "精确" }, { "出价", "2.3" }, { "访问URL", "http://a.com/1" } }),
                _line(new Dictionary<string, string>() { { "推广计划名称", "计划一" }, { "推广组名称", "组一" }, { "关键词", "\"玫瑰, 红色\"" }, { "匹配方式", "广泛" } }),
                _line(new Dictionary<string, string>() { { "推广计划名称", "计划二" }, { "推广组名称", "组二" }, { "创意标题", "买花{鲜花}" }, { "创意描述1", "描述一" }, { "创意描述2", "描述二" }, { "显示URL", "a.com" }, { "访问URL", "http://a.com/2" } }));

            ImportRun _run = Import(_key, CsvInfo(EPlatformType.QH360, _path, aDesc2: Desc2Operat.Ignore), ImportCsv);

            Assert.True(_run.Result.Result, _run.Result.Message);
            Assert.Empty(_run.Errors);
            Assert.Equal(new[] { 2, 2, 2, 1 }, new[] { EDataType.Plan, EDataType.Group, EDataType.Keyword, EDataType.Idea }.Select(_run.Success));
            MPlan _plan = All<MPlan>(_key).Single(p => p.Name == "计划一");
            Assert.Equal(new object[] { 300d, EPause.Pause, new DateTime(2024, 1, 2), EEditStatus.Add, 0L }, new object[] { _plan.Budget, _plan.Pause, _plan.StartDate, _plan.EditStatus, _plan.ID });
            MGroup _group = All<MGroup>(_key).Single(g => g.Name == "组一");
            Assert.Equal(new object[] { 1.5, _plan.UUID }, new object[] { _group.Price, _group.PlanUUID });
            List<MKeyword> _keywords = All<MKeyword>(_key).OrderBy(k => k.UUID).ToList();
            Assert.Equal(new[] { "鲜花", "玫瑰, 红色" }, _keywords.Select(k => k.Word));
            Assert.Equal(new object[] { EMatchType.MatchExact, 2.3, "http://a.com/1", _group.UUID }, new object[] { _keywords[0].MatchType, _keywords[0].Price, _keywords[0].VisitUrl, _keywords[0].GroupUUID });
            Assert.Equal(EMatchType.MatchBroad, _keywords[1].MatchType);
            MIdea _idea = All<MIdea>(_key).Single();
            Assert.Equal(new[] { "买花{鲜花}", "描述一", "", "a.com" }, new[] { _idea.Title, _idea.Desc1, _idea.Desc2, _idea.ShowUrl });
            Assert.Equal("组二", All<MGroup>(_key).Single(g => g.UUID == _idea.GroupUUID).Name);
        }

        /// <summary>
        /// 导入设置: 仅新增不改已有的; 仅更新改已有的(标记为修改), 没有的记为失败; 新增并更新两者都做
        /// </summary>
        [Fact]
        public void CsvImportQH360_ImportOperat_InsertOnlyUpdateOnly()
        {
            TestSettings.NewDataFolder();
            DBKey _key = NewAccount();
            string _first = WriteCsv("推广计划名称,推广组名称,关键词,出价", "计划一,组一,鲜花,1");
            Assert.Equal(1, Import(_key, CsvInfo(EPlatformType.QH360, _first), ImportCsv).Success(EDataType.Keyword));
            MKeyword _flower = All<MKeyword>(_key).Single();
            MakeOnline(_key, _flower.UUID);
            string _second = WriteCsv("推广计划名称,推广组名称,关键词,出价", "计划一,组一,鲜花,5", "计划一,组一,玫瑰,6");

            ImportRun _insert = Import(_key, CsvInfo(EPlatformType.QH360, _second, ImportOperat.Insert), ImportCsv);
            Assert.Equal(new[] { 1, 0 }, new[] { _insert.Success(EDataType.Keyword), _insert.Fail(EDataType.Keyword) });
            Assert.Equal(1d, All<MKeyword>(_key).Single(k => k.Word == "鲜花").Price);

            ImportRun _update = Import(_key, CsvInfo(EPlatformType.QH360, WriteCsv("推广计划名称,推广组名称,关键词,出价", "计划一,组一,鲜花,5", "计划一,组一,百合,7"), ImportOperat.Update), ImportCsv);
            Assert.Equal(new[] { 1, 1 }, new[] { _update.Success(EDataType.Keyword), _update.Fail(EDataType.Keyword) });
            Assert.Equal("百合", _update.Errors.Single().Name);
            MKeyword _updated = All<MKeyword>(_key).Single(k => k.Word == "鲜花");
            Assert.Equal(new object[] { 5d, EEditStatus.Edit, _flower.UUID }, new object[] { _updated.Price, _updated.EditStatus, _updated.UUID });
            Assert.Equal(new[] { "玫瑰", "鲜花" }, All<MKeyword>(_key).Select(k => k.Word).OrderBy(w => w));
        }

        /// <summary>
        /// 百度的 CSV(推广单元、关键词名称、创意描述第一行等列名, GBK)
        /// </summary>
        [Fact]
        public void CsvImportBaidu_BaiduColumns_Imported()
        {
            TestSettings.NewDataFolder();
            DBKey _key = NewAccount();
            string _path = WriteCsv("推广计划名称,推广单元名称,关键词名称,匹配模式,关键词出价,启用/暂停,创意标题,创意描述第一行,创意描述第二行,访问URL",
                "百度计划,百度单元,鲜花速递,短语-核心包含,3.5,暂停,,,,",
                "百度计划,百度单元,,,,,鲜花速递送到家,第一行,第二行,http://b.com");

            ImportRun _run = Import(_key, CsvInfo(EPlatformType.Baidu, _path), (t, m) => new CsvImportBaidu(t, m).Import());

            Assert.True(_run.Result.Result);
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { EDataType.Plan, EDataType.Group, EDataType.Keyword, EDataType.Idea }.Select(_run.Success));
            MKeyword _keyword = All<MKeyword>(_key).Single();
            Assert.Equal(new object[] { "鲜花速递", EMatchType.MatchPhrase, 3.5, EPause.Pause }, new object[] { _keyword.Word, _keyword.MatchType, _keyword.Price, _keyword.Pause });
            MIdea _idea = All<MIdea>(_key).Single();
            Assert.Equal(new[] { "第一行", "第二行" }, new[] { _idea.Desc1, _idea.Desc2 });
            Assert.Equal("百度单元", All<MGroup>(_key).Single().Name);
        }

        /// <summary>
        /// 出错的行进入错误列表(连同其下级), 其余的照常导入; 没有推广计划名称列的文件不导入并给出消息
        /// </summary>
        [Fact]
        public void CsvImport_BadRows_InErrorListOthersImported()
        {
            TestSettings.NewDataFolder();
            DBKey _key = NewAccount();
            string _path = WriteCsv("推广计划名称,推广组名称,关键词,出价,每日预算",
                "坏计划,,,,很多",
                "坏计划,组,好词,1,",
                "计划,组,好词,1,",
                "计划,组,坏价,abc,",
                "计划,组,这是一个超过四十个字节的关键词一二三四五六七八九十,1,",
                "计划,,无组词,1,",
                ",组,无计划词,1,");

            ImportRun _run = Import(_key, CsvInfo(EPlatformType.QH360, _path), ImportCsv);

            Assert.True(_run.Result.Result);
            Assert.Equal(new[] { "好词" }, All<MKeyword>(_key).Select(k => k.Word));
            Assert.Equal(new[] { "计划" }, All<MPlan>(_key).Select(p => p.Name));
            Dictionary<string, string> _errors = _run.Errors.ToDictionary(e => e.Name, e => e.Message);
            Assert.Equal(new[] { "坏计划", "组", "好词", "坏价", "这是一个超过四十个字节的关键词一二三四五六七八九十", "无组词", "无计划词" }.OrderBy(n => n, StringComparer.Ordinal),
                _errors.Keys.OrderBy(n => n, StringComparer.Ordinal));
            ImportErrorModel _long = _run.Errors.Single(e => e.Name.StartsWith("这是"));
            Assert.Equal(new object[] { 1052L, Pro.GardeLio.ErrorManager.GetValidationResult(1052).Message, EDataType.Keyword }, new object[] { _long.ErrorCode, _long.Message, _long.DataType });
            Assert.Contains("每日预算", _errors["坏计划"]);
            Assert.Contains("所属计划", _errors["组"]);
            Assert.Contains("推广组名称", _errors["无组词"]);

            ImportRun _wrong = Import(_key, CsvInfo(EPlatformType.QH360, WriteCsv("名称,出价", "x,1")), ImportCsv);
            Assert.False(_wrong.Result.Result);
            Assert.Contains("推广计划名称", _wrong.Result.Message);
        }

        #endregion

        #region 另一账户导入

        /// <summary>
        /// 另一本地账户的所选计划以新名称导入, 连同推广组、关键词、创意; 否定词换成当前账户的否定词
        /// </summary>
        [Fact]
        public void AccountImportQH360_SelectedPlans_ImportedUnderNewNames()
        {
            TestSettings.NewDataFolder();
            DBKey _from = NewAccount("来源账户");
            string _csv = WriteCsv("推广计划名称,推广组名称,关键词,创意标题,创意描述1,访问URL,出价", "计划一,组一,,,,,1", "计划一,组一,鲜花,,,,", "计划一,组一,,标题,描述,http://a.com,", "计划二,组二,玫瑰,,,,");
            Import(_from, CsvInfo(EPlatformType.QH360, _csv), ImportCsv);
            MPlan _source = All<MPlan>(_from).Single(p => p.Name == "计划一");
            _source.Negative = JsonHelper.SerializeObject(new List<long>() { NegativeWordFactory.GetNegativeUUID(_from, "免费") });
            BPlan.Update(_from, _source);
            DBKey _key = NewAccount();
            NegativeWordFactory.GetNegativeUUID(_key, "其他");
            // ImportPlan: 另一账户的计划列表(按名称搜索), 所选计划与导入名称; 列与表即 ImportPlanViewModel.NAME / TableName(该类带 WPF 类型, 测试中不用)
            ImportPlanSelectModel _select = new ImportPlanSelectModel() { Key = new DBKey() { DBType = EDBType.Default, Key = _from.Key } };
            SqlColumn[] _columns = { new SqlColumn() { ColumnName = "UUID" }, new SqlColumn() { ColumnName = JW_Plan.PlanName } };
            SqlWhere _search = new SqlWhere() { TableName = JW_Plan.TableName, ColumnName = JW_Plan.PlanName, Connection = ESqlConnectionSign.And, Search = ESqlSearchSign.Like, Value = "%划一%" };
            using (DbDataReader _reader = BPlan.GridSelectIndexCommand(_select.Key, new GridReportFilter(), new List<SqlWhere>() { _search }, null, _columns).ExecuteReader())
            {
                while (_reader.Read()) _select.DicSelectPlans[Convert.ToInt64(_reader["UUID"])] = "新" + _reader[JW_Plan.PlanName];
            }
            Assert.Equal(new[] { _source.UUID }, _select.DicSelectPlans.Keys);
            ImportInfoModel _info = new ImportInfoModel() { PlatformType = EPlatformType.QH360, ImportType = EImportType.Plan, PlanSelect = _select, Setting = new ImportSettingModel() };

            ImportRun _run = Import(_key, _info, (t, m) => new AccountImportQH360(t, m).Import());

            Assert.True(_run.Result.Result);
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { EDataType.Plan, EDataType.Group, EDataType.Keyword, EDataType.Idea }.Select(_run.Success));
            MPlan _plan = All<MPlan>(_key).Single();
            Assert.Equal(new object[] { "新计划一", EEditStatus.Add, 0L }, new object[] { _plan.Name, _plan.EditStatus, _plan.ID });
            Assert.Equal("免费", NegativeWordFactory.GetNegativeWord(_key, JsonHelper.Deserialize<List<long>>(_plan.Negative).Single()));
            Assert.Equal("鲜花", All<MKeyword>(_key).Single().Word);
            Assert.Equal(_plan.UUID, All<MIdea>(_key).Single().PlanUUID);
            Assert.Equal(2, All<MPlan>(_from).Count);
        }

        #endregion

        #region 导出

        /// <summary>
        /// 与 ExportCommand 相同: 任务中执行导出
        /// </summary>
        private static bool Export(DBKey aKey, Func<TaskCommand, bool> aExport)
        {
            bool _result = false;
            new TaskCommand(aKey, "strExport", (t, p) => _result = aExport(t), ETaskType.Transclude, true).Excute();
            return _result;
        }

        private static List<List<string>> ExcelSheets(string aPath, params string[] aMoreFiles)
        {
            return new[] { aPath }.Concat(aMoreFiles.Select(f => Path.Combine(Path.GetDirectoryName(aPath), f + ".xlsx")))
                .Select(p => ((IDictionary<string, object>)MiniExcel.Query(p).First()).Values.Select(v => v.ToString()).ToList()).ToList();
        }

        /// <summary>
        /// 账户导出为 .xlsx: 所选计划之下的各类数据各一个工作表, 按详细程度与线上ID; 删除的不导出
        /// 关键词导出为 CSV: 所选关键词, 可再导入另一账户
        /// </summary>
        [Fact]
        public void Export_AccountXlsxAndKeywordCsv_ReadBack()
        {
            string _folder = TestSettings.NewDataFolder();
            DBKey _key = NewAccount();
            Import(_key, CsvInfo(EPlatformType.QH360, WriteCsv("推广计划名称,推广组名称,关键词,出价,访问URL", "计划一,组一,鲜花,2,http://a.com", "计划一,组一,玫瑰,3,",
                "计划二,组二,百合,4,")), ImportCsv);
            List<MPlan> _plans = All<MPlan>(_key);
            MKeyword _rose = All<MKeyword>(_key).Single(k => k.Word == "玫瑰");
            MakeOnline(_key, _rose.UUID);
            BKeyword.Delete(null, _key, new List<long>() { _rose.UUID });
            string _xlsx = Path.Combine(_folder, "账户.xlsx");
            ExportSelectModel _select = new ExportSelectModel() { Key = _key, ExportType = EExportSelectType.Small, NeedID = true, SelectUuids = _plans.Where(p => p.Name == "计划一").Select(p => p.UUID).ToList(), FilePath = _xlsx };

            Assert.True(Export(_key, t => new AccountExport(t, _key, _select).ToAccountExport()));

            Assert.Equal(new[] { "计划", "单元", "关键词", "创意" }, MiniExcel.GetSheetNames(_xlsx));
            List<IDictionary<string, object>> _rows = MiniExcel.Query(_xlsx, true, "关键词").Cast<IDictionary<string, object>>().ToList();
            Assert.Equal(new[] { "关键词ID", "推广计划名称", "推广组名称", "关键词", "匹配方式", "出价" }, _rows[0].Keys);
            Assert.Equal(new object[] { 0d, "计划一", "组一", "鲜花", "短语", 2d }, _rows.Single().Values);
            Assert.Single(MiniExcel.Query(_xlsx, true, "计划"));

            string _csv = Path.Combine(_folder, "关键词.csv");
            List<long> _uuids = All<MKeyword>(_key).Where(k => k.Word != "百合").Select(k => k.UUID).ToList();
            ExportSelectModel _all = new ExportSelectModel() { Key = _key, ExportType = EExportSelectType.All, FilePath = _csv };
            Assert.True(Export(_key, t => new KeywordExportCsv(t, _key, _uuids, _all).ToKeywordExport()));
            string[] _lines = File.ReadAllLines(_csv, Encoding.UTF8);
            Assert.Equal("推广计划名称,推广组名称,关键词,匹配方式,出价,状态,访问URL,移动访问URL", _lines[0]);
            Assert.Equal("计划一,组一,鲜花,短语,2,启用,http://a.com,", _lines[1]);
            DBKey _other = NewAccount();
            Assert.Equal(1, Import(_other, CsvInfo(EPlatformType.QH360, _csv), ImportCsv).Success(EDataType.Keyword));
            Assert.Equal("http://a.com", All<MKeyword>(_other).Single().VisitUrl);
        }

        /// <summary>
        /// 当作已下载的线上数据: 有线上ID, 未修改
        /// </summary>
        private static void MakeOnline(DBKey aKey, long aUuid)
        {
            MKeyword _row = BKeyword.GetByIndex(aKey, aUuid);
            _row.ID = 1000 + aUuid;
            _row.EditStatus = EEditStatus.None;
            DalFactory.EditorDB.Keyword.Update(DalFactory.DBManager.DBConn.GetConn(aKey), new[] { _row });
        }

        #endregion
    }
}
