using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Import;

namespace Editor.BLL.ImportExport.Import
{
    /// <summary>
    /// 导入 360 的 CSV(导出文件或按导入模板整理的表格): 每行一个计划 / 推广组 / 关键词 / 创意,
    /// 推广计划名称、推广组名称指明上级(没有的上级按名称新建)
    /// </summary>
    public class CsvImportQH360 : ImportBase
    {
        public CsvImportQH360(TaskCommand aTask, ImportInfoModel aInfo) : base(aTask, aInfo)
        {
        }

        /// <summary>
        /// 平台的列名 → 360 的列名
        /// </summary>
        protected virtual Dictionary<string, string> Aliases
        {
            get { return null; }
        }

        protected override ImportNode Load()
        {
            ImportNode _root = new ImportNode();
            foreach (Dictionary<string, string> _row in ExcelFile.ReadCsv(mInfo.CsvPath, Aliases))
            {
                string _plan = Cell(_row, ExcelColumns.PLAN), _group = Cell(_row, ExcelColumns.GROUP), _title = Cell(_row, ExcelColumns.TITLE), _word = Cell(_row, ExcelColumns.KEYWORD);
                EDataType _type = _title.Length > 0 ? EDataType.Idea : _word.Length > 0 ? EDataType.Keyword : _group.Length > 0 ? EDataType.Group : EDataType.Plan;
                ImportNode _node = new ImportNode() { DataType = _type, Name = _type == EDataType.Idea ? _title : _type == EDataType.Keyword ? _word : _group, Apply = m => ExcelColumns.Apply(_type, m, _row, mInfo.Setting) };
                if (_plan.Length == 0)
                {
                    _node.Error = ExcelColumns.PLAN + "为空";
                    _root.Children.Add(_node);
                    continue;
                }
                ImportNode _parent = _root.Child(EDataType.Plan, _plan);
                if (_type == EDataType.Plan)
                {
                    _parent.Apply = _node.Apply;
                }
                else if (_type == EDataType.Group)
                {
                    _parent.Child(EDataType.Group, _group).Apply = _node.Apply;
                }
                else if (_group.Length == 0)
                {
                    _node.Error = ExcelColumns.GROUP + "为空";
                    _parent.Children.Add(_node);
                }
                else
                {
                    _parent.Child(EDataType.Group, _group).Children.Add(_node);
                }
            }
            return _root;
        }

        private static string Cell(Dictionary<string, string> aRow, string aName)
        {
            string _value;
            return aRow.TryGetValue(aName, out _value) ? _value : "";
        }
    }

    /// <summary>
    /// 导入百度推广的 CSV(推广单元、创意描述第一行等列名)
    /// </summary>
    public class CsvImportBaidu : CsvImportQH360
    {
        private static readonly Dictionary<string, string> mAliases = new Dictionary<string, string>()
        {
            { "推广单元名称", ExcelColumns.GROUP }, { "关键词名称", ExcelColumns.KEYWORD }, { "匹配模式", "匹配方式" }, { "关键词出价", "出价" }, { "单元出价", "出价" },
            { "启用/暂停", "状态" }, { "推广计划预算", "每日预算" }, { "创意描述第一行", "创意描述1" }, { "创意描述第二行", ExcelColumns.DESC2 }
        };

        public CsvImportBaidu(TaskCommand aTask, ImportInfoModel aInfo) : base(aTask, aInfo)
        {
        }

        protected override Dictionary<string, string> Aliases
        {
            get { return mAliases; }
        }
    }

    /// <summary>
    /// 导入神马搜索的 CSV(推广计划、推广单元、创意描述等列名)
    /// </summary>
    public class CsvImportShenma : CsvImportQH360
    {
        private static readonly Dictionary<string, string> mAliases = new Dictionary<string, string>()
        {
            { "推广计划", ExcelColumns.PLAN }, { "推广单元", ExcelColumns.GROUP }, { "推广单元名称", ExcelColumns.GROUP }, { "创意描述", "创意描述1" }, { "预算", "每日预算" }
        };

        public CsvImportShenma(TaskCommand aTask, ImportInfoModel aInfo) : base(aTask, aInfo)
        {
        }

        protected override Dictionary<string, string> Aliases
        {
            get { return mAliases; }
        }
    }

    /// <summary>
    /// 导入搜狗推广的 CSV(关键词出价、暂停/启用等列名)
    /// </summary>
    public class CsvImportSogou : CsvImportQH360
    {
        private static readonly Dictionary<string, string> mAliases = new Dictionary<string, string>()
        {
            { "关键词出价", "出价" }, { "推广组出价", "出价" }, { "暂停/启用", "状态" }, { "推广计划预算", "每日预算" }
        };

        public CsvImportSogou(TaskCommand aTask, ImportInfoModel aInfo) : base(aTask, aInfo)
        {
        }

        protected override Dictionary<string, string> Aliases
        {
            get { return mAliases; }
        }
    }
}
