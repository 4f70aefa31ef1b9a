using System;
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Export;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;

namespace Editor.BLL.ImportExport.Export
{
    /// <summary>
    /// 导出的共同部分: 未删除的数据按 360 的 CSV 列(导入模板的列)写出, 详细程度与是否带线上ID按所选;
    /// 文件为 .xlsx 时每类一个工作表(计划 / 单元 / 关键词 / 创意), 否则为 CSV(可再导入)
    /// </summary>
    public abstract class ExportBase
    {
        protected readonly TaskCommand mTask;

        protected readonly DBKey mKey;

        protected readonly ExportSelectModel mSelect;

        /// <summary>
        /// 所选数据(账户导出为所选计划)的UUID
        /// </summary>
        protected readonly List<long> mUuids;

        protected ExportBase(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aSelect)
        {
            mTask = aTask;
            mKey = aKey;
            mUuids = aUuids;
            mSelect = aSelect;
        }

        /// <summary>
        /// 某列(UUID / PlanUUID)在给定UUID中的未删除数据
        /// </summary>
        protected List<MItem> Rows(EDataType aType, string aColumn, List<long> aUuids)
        {
            return BEditor.Children(BEditor.Conn(mKey), BEditor.Get(aType), aColumn, aUuids);
        }

        /// <summary>
        /// 写出各类数据, 成功返回 true
        /// </summary>
        protected bool Export(params KeyValuePair<EDataType, List<MItem>>[] aRows)
        {
            try
            {
                Dictionary<long, string> _names = BEditor.Plan.GetList(mKey, null, null).ToDictionary(p => p.UUID, p => p.Name);
                BEditor.Group.GetList(mKey, null, null).ForEach(g => _names[g.UUID] = g.Name);
                int _done = 0, _total = aRows.Sum(r => r.Value.Count);
                List<ExcelSheet> _sheets = new List<ExcelSheet>();
                foreach (KeyValuePair<EDataType, List<MItem>> _type in aRows)
                {
                    List<ExcelColumn> _columns = ExcelColumns.Columns(_type.Key, mSelect.ExportType, mSelect.NeedID);
                    ExcelSheet _sheet = new ExcelSheet() { Name = ExcelColumns.SheetNames[_type.Key], Headers = ExcelColumns.Headers(_type.Key, _columns) };
                    foreach (MItem _row in _type.Value)
                    {
                        if (mTask != null && mTask.IsCancel) return false;
                        Dictionary<string, object> _values = _columns.ToDictionary(c => c.Name, c => c.Get(_row));
                        _values[ExcelColumns.PLAN] = _names[_row.PlanUUID];
                        if (_type.Key != EDataType.Plan) _values[ExcelColumns.GROUP] = _names[_row.GroupUUID];
                        _sheet.Rows.Add(_values);
                        if (mTask != null) mTask.ReportValue(++_done, _total);
                    }
                    _sheets.Add(_sheet);
                }
                ExcelFile.Write(mSelect.FilePath, _sheets);
                return true;
            }
            catch (Exception ex)
            {
                Log.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }

        protected static KeyValuePair<EDataType, List<MItem>> Data(EDataType aType, List<MItem> aRows)
        {
            return new KeyValuePair<EDataType, List<MItem>>(aType, aRows);
        }
    }

    /// <summary>
    /// 导出账户: 所选计划及其下的推广组、关键词、创意
    /// </summary>
    public class AccountExport : ExportBase
    {
        public AccountExport(TaskCommand aTask, DBKey aKey, ExportSelectModel aSelect) : base(aTask, aKey, aSelect.SelectUuids, aSelect)
        {
        }

        public bool ToAccountExport()
        {
            return Export(Data(EDataType.Plan, Rows(EDataType.Plan, "UUID", mUuids)), Data(EDataType.Group, Rows(EDataType.Group, "PlanUUID", mUuids)),
                Data(EDataType.Keyword, Rows(EDataType.Keyword, "PlanUUID", mUuids)), Data(EDataType.Idea, Rows(EDataType.Idea, "PlanUUID", mUuids)));
        }
    }

    /// <summary>
    /// 导出所选计划
    /// </summary>
    public class PlanExportCsv : ExportBase
    {
        public PlanExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aSelect) : base(aTask, aKey, aUuids, aSelect)
        {
        }

        public bool ToPlanExport()
        {
            return Export(Data(EDataType.Plan, Rows(EDataType.Plan, "UUID", mUuids)));
        }
    }

    /// <summary>
    /// 导出所选推广组
    /// </summary>
    public class GroupExportCsv : ExportBase
    {
        public GroupExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aSelect) : base(aTask, aKey, aUuids, aSelect)
        {
        }

        public bool ToGroupExport()
        {
            return Export(Data(EDataType.Group, Rows(EDataType.Group, "UUID", mUuids)));
        }
    }

    /// <summary>
    /// 导出所选关键词
    /// </summary>
    public class KeywordExportCsv : ExportBase
    {
        public KeywordExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aSelect) : base(aTask, aKey, aUuids, aSelect)
        {
        }

        public bool ToKeywordExport()
        {
            return Export(Data(EDataType.Keyword, Rows(EDataType.Keyword, "UUID", mUuids)));
        }
    }

    /// <summary>
    /// 导出所选创意
    /// </summary>
    public class IdeaExportCsv : ExportBase
    {
        public IdeaExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aSelect) : base(aTask, aKey, aUuids, aSelect)
        {
        }

        public bool ToIdeaExport()
        {
            return Export(Data(EDataType.Idea, Rows(EDataType.Idea, "UUID", mUuids)));
        }
    }
}
